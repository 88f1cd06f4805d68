/*
 * Provides an integer range editor limited to 0 through 3, four values in all, for circular gauge
 * styles, and posts each edited value to its grid container immediately.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.CircularGauge
{
    public class EditorDescriptorUIntRangeStyle : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // The bounds are set before base Initialize runs, so they are already in place when it
            // executes.
            m_MinValue = 0;
            m_MaxValue = 3;
            base.Initialize(AType, value, data);

            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Unlike the channel-list editor, this does not check ImmediateChange; errors are
                // logged only as warnings.
                if (EditorContainer != null)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
    }

}
