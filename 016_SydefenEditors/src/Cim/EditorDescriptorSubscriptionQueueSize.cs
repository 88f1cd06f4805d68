/*
 * Restricts the integer range editor to 0 through 100 by setting both bounds before the base
 * initialization runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.Cim
{
    public class EditorDescriptorSubscriptionQueueSize : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 100;
            base.Initialize(AType, value, data);
        }
    }
}
