/*
 * Double range editor fixed to 0.0 through 1.0 that posts every value change to the editor
 * container as it happens.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;

namespace Sydefen.Editors.HCL
{
    #region EditorDescriptorRangeCorrectionFactor

    public class EditorDescriptorRangeCorrectionFactor : EditorDescriptorDoubleRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0.0;
            m_MaxValue = 1.0;
            base.Initialize(AType, value, data);

            // Dispose unsubscribes this handler before the base is disposed.
            Editor.EditValueChanged += EditValueChanged;
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting failures are logged as warnings and are not rethrown.
                if (EditorContainer != null)
                    EditorContainer.PostEditor();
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
                Editor.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
     }
     #endregion
}
