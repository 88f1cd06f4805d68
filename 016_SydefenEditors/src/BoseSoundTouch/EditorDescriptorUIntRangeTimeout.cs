/*
 * Restricts an integer-range editor to 1 through 10 before base initialization, and carries a
 * handler that posts the pending edit to its container.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.BoseSoundTouch
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 10;
            base.Initialize(AType, value, data);
        }

        /// <summary>
        /// Skips posting when no container is attached, and logs any failure as a warning instead
        /// of rethrowing it.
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
