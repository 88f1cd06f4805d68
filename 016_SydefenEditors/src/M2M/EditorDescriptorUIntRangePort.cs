/*
 * Limits the integer editor to the port range 0 to 65535, set before the base initializes.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.M2M
{
  public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 0;
      m_MaxValue = UInt16.MaxValue;
      base.Initialize(AType, value, data);
    }
  }
}
