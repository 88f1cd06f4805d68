/*
 * Configures an integer range editor for port numbers 1 to 65535 and posts each edit to its
 * container as soon as the value changes. The limits are set before base.Initialize runs, the
 * change handler is attached after it, and Dispose detaches it before the base cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors.SnmpCommon
{
    public class EditorDescriptorUIntRangePort: EditorDescriptorIntRange
    {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 65535;
            base.Initialize(AType, value, data);
            this.Editor.EditValueChanged += new System.EventHandler(EditValueChanged);
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Commits the value to EditorContainer on every change; a failure is traced as a
                // warning and not rethrown.
                if (EditorContainer != null) {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        

        public override void Dispose()
        {
            if (Editor != null)
            {
                this.Editor.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
