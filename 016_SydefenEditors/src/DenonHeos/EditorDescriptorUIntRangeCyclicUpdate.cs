using System;
namespace Sydefen.Editors.DenonHeos
{
    /// <summary>
    /// The seconds between the HEOS component's status polls (default 60): 1 to 255, the range of the
    /// 8-bit data point that also sets it.
    /// </summary>
    public class EditorDescriptorUIntRangeCyclicUpdate : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 255;
            base.Initialize(AType, value, data);
        }
    }
}
