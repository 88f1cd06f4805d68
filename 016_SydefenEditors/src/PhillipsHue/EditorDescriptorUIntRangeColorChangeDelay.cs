using System;

namespace Sydefen.Editors.PhillipsHue
{
    public class EditorDescriptorUIntRangeColorChangeDelay : EditorDescriptorIntRange
    {
        /// <summary>
        /// The lamps' transition time, in tenths of a second as the bridge takes it, as the Zigbee Light Link component bounds its own.
        /// </summary>
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 20;
            base.Initialize(AType, value, data);
        }
    }
}
