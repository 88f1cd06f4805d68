/*
 * Limits the integer range editor to values from 30 to 120, with bounds set before base
 * initialization runs.
 */
using System;

namespace Sydefen.Editors.OpcUaClient
{
  public class EditorDescriptorUIntRangeSessionTimeout : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 30;
      m_MaxValue = 120;
      base.Initialize(AType, value, data);
    }
  }
}
