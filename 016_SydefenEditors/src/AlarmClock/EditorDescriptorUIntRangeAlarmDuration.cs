/*
 * Limits an integer range editor to 2 through 1439 by setting its bounds before the base
 * initialization runs.
 */
using System;
using Sydefen.Definitions;
using Sydefen.UI;

namespace Sydefen.Editors.AlarmClock
{
    public class EditorDescriptorUIntRangeAlarmDuration : Sydefen.Editors.EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 2;
            m_MaxValue = 1439;
            // Bounds are assigned first, so they are already in place when the base initialization
            // uses the value and data.
            base.Initialize(AType, value, data);
        }

        private void EditValueChanged(Object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                    EditorContainer.PostEditor();
            }
            catch (Exception Ex) { Sydefen.Definitions.SimpleTrace.Warning(Ex.ToString()); }
        }
    }
}
