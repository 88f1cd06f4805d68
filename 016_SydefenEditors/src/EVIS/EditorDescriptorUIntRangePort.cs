/*
 * Limits the integer range editor to 1 through 256, with the bounds set before base Initialize is
 * called.
 */
using System;

using Sydefen.Definitions;

namespace Sydefen.Editors.EVIS
{
  public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      this.m_MinValue = 1;
      this.m_MaxValue = 256;
      base.Initialize(AType, value, data);
    }
  }
}
