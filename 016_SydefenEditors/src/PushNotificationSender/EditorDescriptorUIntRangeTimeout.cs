/*
 * Limits an integer-range timeout editor to values from 1 to 10, setting the bounds before the
 * base initialization runs.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.Editors.PushNotificationSender
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 10;
            base.Initialize(AType, value, data);
        }
    }
}
