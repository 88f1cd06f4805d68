/*
 * Two integer range editor descriptors set their own minimum and maximum before handing off to the
 * base Initialize: 0 to 23 and 0 to 1440.
 */
using System;

namespace Sydefen.Editors.DigitalStrom
{
    public class EditorDescriptorUIntRangeSceneValueUpdateTime : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            // A minimum of 0 and maximum of 23 allow 24 values.
            m_MaxValue = 23;
            base.Initialize(AType, value, data);
        }
    }

    public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = (int)(TimeSpan.TicksPerDay / TimeSpan.TicksPerMinute);  //1440min x 1min
            base.Initialize(AType, value, data);
        }
    }
}
