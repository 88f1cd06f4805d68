/*
 * Limits the integer range editor to values from 10 to 120, with bounds set before base
 * initialization runs.
 */
using System;

namespace Sydefen.Editors.OpcUaClient
{
  public class EditorDescriptorUIntRangeRetryInterval : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 10;
      m_MaxValue = 120;
      base.Initialize(AType, value, data);
    }
  }
}
