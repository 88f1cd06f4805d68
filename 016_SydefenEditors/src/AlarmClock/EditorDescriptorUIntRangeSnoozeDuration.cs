/*
 * Sets up an integer range editor limited to 1 through 1438, assigning both bounds before
 * delegating to base initialization.
 */
using System;
using Sydefen.Definitions;
using Sydefen.UI;

namespace Sydefen.Editors.AlarmClock
{
    public class EditorDescriptorUIntRangeSnoozeDuration : Sydefen.Editors.EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 1438;
            base.Initialize(AType, value, data);
        }
    }
}
