/*
 * Describes an integer-range editor limited to 0 through 16, with a handler that forwards edits to
 * the editor container and logs failures as warnings.
 */
using System;
using System.Windows.Forms;
using System.Resources;

using Sydefen.Definitions;

namespace Sydefen.Editors.BacNetCommon
{
    public class BacNetEditorDescriptorUIntRangePriority : EditorDescriptorIntRange
    {
        override protected void Initialize(Type AType,
                                                Object value,
                                                Object data)
        {
            // The bounds are assigned before the base call, so they are already set while base
            // initialization runs.
            m_MinValue = 0;
            m_MaxValue = 16;
            
            base.Initialize(AType, value, data);
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // With no container attached, the edit is not forwarded anywhere.
                if (EditorContainer != null)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                // Failures while posting are logged as warnings and not rethrown.
                SimpleTrace.Warning(ex.ToString());
            }
        }

    }
}
