/*
 * Supplies the grid editor for a MediaViewerPlayList value. Initialize builds a button edit that
 * shows only an ellipsis button and wires its click and value-change handlers. A click opens
 * PlayListEditorForm on the current value, and on OK the result goes either into the open in-place
 * editor or straight into the focused grid cell. Value changes are posted to the container at once
 * while ImmediateChange is set. InvokeEditorForm opens the same dialog without a grid editor, and
 * Dispose unhooks both handlers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Editors;
using System;
using System.Drawing.Design;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MediaViewer;

namespace Sydefen.Editors.MediaViewer
{
    public class PlayListEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // ImmediateChange is what lets EditValueChanged below post each new value to the
            // container straight away.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);

            // With the text part hidden, the ellipsis button is the only way to change the value,
            // so every edit goes through the dialog.
            rie.TextEditStyle = TextEditStyles.HideTextEditor;
            // Clearing first drops the default button, so the ellipsis added next is the only one.
            rie.Buttons.Clear();
            rie.Buttons.Add(eb);
            rie.ButtonClick += ButtonPressed;

            Editor = rie;

            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The `as` cast gives null when the cell holds no play list, and the form is then
            // opened with null.
            MediaViewerPlayList ssel = ((BaseEdit)sender).EditValue as MediaViewerPlayList;

            PlayListEditorForm spe = new PlayListEditorForm();
            // The form's position is read before ShowDialog and written after it, whatever the
            // dialog returns.
            this.ReadUcPosition(spe);
            spe.EditValue = ssel;
            if (spe.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result changes the value; any other result leaves the cell as it was.
                SetEditValue((BaseEdit)sender, spe.EditValue);
            }
            this.WriteUcPosition(spe);

            spe.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl the cast gives null, and the exception
                // that follows is traced without setting any value.
                VGridControl mmGridControl = this.EditorContainer as VGridControl;
                // With an in-place editor open, the value goes to that editor so it flows through
                // EditValueChanged; otherwise it is written straight into the focused row and
                // record.
                if (mmGridControl.ActiveEditor is not null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    mmGridControl.SetCellValue(mmGridControl.FocusedRow, mmGridControl.FocusedRecord, value);
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
            }
        }

        private void EditValueChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                if ((EditorContainer is not null) && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Warning(exp.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            MediaViewerPlayList ssel = PropertyValue as MediaViewerPlayList;
            PlayListEditorForm spe = new PlayListEditorForm();
            spe.EditValue = ssel;
            if (spe.ShowDialog() == DialogResult.OK)
            {
                // Without a grid editor to update, the base class overload stores the value.
                base.SetEditValue(spe.EditValue);
            }
            spe.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The type check keeps the cast safe when Editor has been replaced by something other
            // than the button edit built in Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                this.Editor.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
