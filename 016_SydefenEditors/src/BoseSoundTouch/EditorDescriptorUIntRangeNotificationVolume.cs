/*
 * Restricts an integer-range editor to 0 through 100 before running base initialization, and
 * carries a handler that posts the pending edit to its container.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.BoseSoundTouch
{
    public class EditorDescriptorUIntRangeNotificationVolume : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;   // uint
            m_MaxValue = 100;
            base.Initialize(AType, value, data);
        }

        /// <summary>
        /// Posts only when a container is attached; a failure is logged as a warning and not
        /// rethrown.
        /// </summary>
        private void EditValueChanged(Object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    EditorContainer.PostEditor();
                };
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            };
        }
    }
}
