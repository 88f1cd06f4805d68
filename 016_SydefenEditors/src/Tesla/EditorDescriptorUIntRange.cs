/*
 * Two int-range editor descriptors that fix their bounds before base initialization runs.
 */
using System;

namespace Sydefen.Editors.Tesla
{
  public class EditorDescriptorUIntRangeCyclicUpdate : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // The bounds are assigned before base.Initialize, so the base call runs with 1 to 3600
      // already set.
      m_MinValue = 1;
      m_MaxValue = 3600;
      base.Initialize(AType, value, data);
    }

    public EditorDescriptorUIntRangeCyclicUpdate() : base() { }
  }


  public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 1;
      // Same pattern, with a range of 1 to 20.
      m_MaxValue = 20;
      base.Initialize(AType, value, data);
    }

    public EditorDescriptorUIntRangeTimeout() : base() { }
  }
}
