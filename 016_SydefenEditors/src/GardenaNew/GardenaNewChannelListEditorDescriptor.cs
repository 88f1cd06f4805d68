/*
 * Edits a Gardena channel list through a modal form opened from an ellipsis button, because the
 * text part of the editor is disabled. In the grid, ButtonPressed opens the form on the cell's
 * value. On OK, GetEditValue writes the result either into the active editor or straight into the
 * focused grid cell. A change in the editor raises EditValueChanged, which posts it at once.
 * InvokeEditorForm offers the same dialog outside the grid and passes the result to SetEditValue.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.GardenaNew;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.GardenaNew
{
    public class GardenaNewChannelListEditorDescriptor : EditorDescriptor
    {

        public override void Dispose()
        {
            // The handlers are removed only if Editor is still the button edit that Initialize
            // attached them to.
            if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                ((this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)).ButtonClick -= ButtonPressed;
                ((this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();

            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += ButtonPressed;

            this.Editor = editor;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A cell holding anything other than a channel list gives the form null. The form's
            // position is read from the base before the form is shown and saved back after it
            // closes, whatever the result. The form is then disposed and a full garbage collection
            // is forced.
            GardenaNewChannelList vmulti = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as GardenaNewChannelList;
            GardenaNewChannelListEditorForm frm = new GardenaNewChannelListEditorForm();

            base.ReadUcPosition(frm);

            frm.EditValue = vmulti;

            if (frm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((sender as DevExpress.XtraEditors.BaseEdit), frm.EditValue);
            }

            base.WriteUcPosition(frm);
            frm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a vertical grid, grid is null and the resulting
                // exception is logged as an error. With an editor open, the value goes through
                // that editor so EditValueChanged posts it. Otherwise it is set directly on the
                // focused row and record.
                DevExpress.XtraVerticalGrid.VGridControl grid = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }

            }
            catch (Exception ee)
            {
                SimpleTrace.Error(ee.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.EditorContainer != null && ImmediateChange == true) this.EditorContainer.PostEditor();
            }
            catch (Exception ee)
            {
                SimpleTrace.Warning(ee.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            // Unlike ButtonPressed, this path neither reads nor saves the form position.
            GardenaNewChannelList vmulti = PropertyValue as GardenaNewChannelList;
            GardenaNewChannelListEditorForm frm = new GardenaNewChannelListEditorForm();

            frm.EditValue = vmulti;

            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.SetEditValue(frm.EditValue);
            }
            frm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }
    }
}
