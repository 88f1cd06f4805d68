/*
 * Limits the integer range editor to 100 through 1000, with the bounds set before base Initialize
 * runs.
 */
using System;

using Sydefen.Definitions;

namespace Sydefen.Editors.EVIS
{
  public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
  {

    protected override void Initialize(Type AType, object value, object data)
    {
      this.m_MinValue = 100;
      this.m_MaxValue = 1000;
      base.Initialize(AType, value, data);
    }
  }
}
