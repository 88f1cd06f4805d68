/*
 * Provides the property-grid editor for a ProfibusChannelList. It is a button edit whose text
 * cannot be typed into and whose only button is an ellipsis that opens
 * ProfibusChannelListEditorForm. On OK, the form's value is pushed back into the grid, either
 * through the open in-place editor or straight into the focused cell. While ImmediateChange is
 * set, every change on the editor is posted to the container at once. InvokeEditorForm shows the
 * same dialog without a grid editor and hands the result to SetEditValue.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Profibus;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace Sydefen.Editors.Profibus
{
    public class EditorDescriptorChannels : EditorDescriptor
    {
        public EditorDescriptorChannels()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit repositoryItemButtonEdit = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);

            repositoryItemButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Removes the default button so the ellipsis is the only one.
            repositoryItemButtonEdit.Buttons.Clear();
            repositoryItemButtonEdit.Buttons.Add(button);
            repositoryItemButtonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = repositoryItemButtonEdit;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            ProfibusChannelList value = ((BaseEdit)sender).EditValue as ProfibusChannelList;

            ProfibusChannelListEditorForm editorForm = new ProfibusChannelListEditorForm();


            // The stored window position is applied before the dialog opens and saved back after
            // it closes, whether or not the user pressed OK.
            ReadUcPosition(editorForm);
            editorForm.EditValue = value;

            if (editorForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((BaseEdit)sender, editorForm.EditValue);
            }

            WriteUcPosition(editorForm);

            editorForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl vGridControl = EditorContainer as VGridControl;
                // When an in-place editor is open, setting its EditValue raises EditValueChanged,
                // which posts the value. When no editor is open, the value is written directly to
                // the focused row and record.
                if (vGridControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vGridControl.SetCellValue(vGridControl.FocusedRow, vGridControl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting commits the in-place editor's value to the container.
                if (EditorContainer != null && this.ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            ProfibusChannelList ProfibusChannelList = null;
            ProfibusChannelList = PropertyValue as ProfibusChannelList;

            ProfibusChannelListEditorForm ProfibusChannelListEditorForm = new ProfibusChannelListEditorForm();
            ProfibusChannelListEditorForm.EditValue = ProfibusChannelList;
            if (ProfibusChannelListEditorForm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(ProfibusChannelListEditorForm.EditValue);
            }

            ProfibusChannelListEditorForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // A new delegate for the same method and instance compares equal, so -= removes the
            // handlers attached in Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
