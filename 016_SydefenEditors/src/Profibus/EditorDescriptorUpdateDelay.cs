/*
 * Limits an integer range editor to update delays from 0 to 60.
 */
using System;
using Sydefen.Definitions.PushNotificationSender;

namespace Sydefen.Editors.Profibus
{
    public class EditorDescriptorUpdateDelay : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // The bounds are set before base.Initialize so the base editor uses them.
            m_MinValue = 0;
            m_MaxValue = 60;
            base.Initialize(AType, value, data);
        }
    }
}
