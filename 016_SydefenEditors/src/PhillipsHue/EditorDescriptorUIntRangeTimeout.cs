using System;

namespace Sydefen.Editors.PhillipsHue
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        /// <summary>
        /// A request to the bridge waits 100 ms to 60 s for its answer (the component's default is 3000 ms).
        /// </summary>
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 100;
            m_MaxValue = 60000;
            base.Initialize(AType, value, data);
        }
    }
}
