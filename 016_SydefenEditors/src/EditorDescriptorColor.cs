/*
 * Supplies a color picker editor and commits each picked color to the hosting container as soon as
 * it changes. Initialize builds the color edit and subscribes the change handler, which asks
 * EditorContainer to post the value, and Dispose removes that subscription before the base
 * cleanup.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors
{
    public class EditorDescriptorColor : EditorDescriptor
    {
        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            this.ImmediateChange = true;
            this.Editor = new RepositoryItemColorEdit();
            this.Editor.EditValueChanged += new System.EventHandler(this.EditValueChanged);
        }

        //----------------------------------------------------------------------

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Without a container there is nowhere to post; any exception from posting is
                // written as a warning and not rethrown, so it does not escape the event.
                if (this.EditorContainer != null)
                        this.EditorContainer.PostEditor();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        //----------------------------------------------------------------------

        public override void Dispose()
        {
            if (Editor != null)
                this.Editor.EditValueChanged -= new System.EventHandler(this.EditValueChanged);
            base.Dispose();
        }

        //----------------------------------------------------------------------

    }

   //------------------------------------------------------------------------

}
