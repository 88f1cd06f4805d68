/*
 * Limits the inherited integer range editor to 0 through 4194303 (2^22 − 1), setting the bounds
 * before base Initialize runs.
 */
using System;

namespace Sydefen.Editors.BacNetServer
{
  public class EditorDescriptorUIntRangeDeviceInstanceId : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 0;
      m_MaxValue = 4194303;
      base.Initialize(AType, value, data);
    }


  }
}
