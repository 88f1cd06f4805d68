using System;

namespace Sydefen.Editors.PhillipsHue
{
    public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
    {
        /// <summary>
        /// The bridge's states are polled every 1 to 600 seconds (the component's default is 10).
        /// </summary>
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 600;
            base.Initialize(AType, value, data);
        }
    }
}
