/*
 * Supplies a vertical-grid editor for CMSChannelList values: a DevExpress button edit that shows
 * only an ellipsis button, which opens a modal CMSChannelListEditorForm. Initialize builds this
 * repository item and hooks ButtonPressed and EditValueChanged, and Dispose unhooks both. When the
 * dialog returns OK, ButtonPressed writes the new value into the active inline editor or straight
 * into the focused grid cell. While ImmediateChange is set, each value change is posted to the
 * container. InvokeEditorForm opens the same dialog without a grid cell and hands the result to
 * the base SetEditValue.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.CMS;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.CMS
{
    public class CMSChannelListEditorDescriptor : EditorDescriptor
    {
        public CMSChannelListEditorDescriptor()
        {

        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads this flag to decide whether a change is posted to the
            // container at once.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text part hidden, the user changes the value through the dialog instead of
            // by typing.
            editor.TextEditStyle = TextEditStyles.HideTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = editor;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the edit value is not a CMSChannelList, channelList is null and the form receives
            // null.
            CMSChannelList channelList = (sender as BaseEdit).EditValue as CMSChannelList;

            CMSChannelListEditorForm edForm = new CMSChannelListEditorForm();
            this.ReadUcPosition(edForm);
            edForm.EditValue = channelList;

            if (edForm.ShowDialog() == DialogResult.OK)
            {
                // A cancelled dialog leaves the cell value unchanged.
                SetEditValue(sender as BaseEdit, edForm.EditValue);
            }
            this.WriteUcPosition(edForm);

            edForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If an inline editor is open, the value goes through it, otherwise it is written
                // to the focused row and record.
                VGridControl vgc = EditorContainer as VGridControl;
                // es kann der editor angezeigt werden oder nicht
                if (vgc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, so a failed write keeps the old value.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // die Benachrichtigung muss sofort erfolgen
                if (EditorContainer != null && ImmediateChange)
                {
                    // PostEditor commits the editor value on each change instead of waiting for
                    // focus to leave the cell.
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
            CMSChannelList channelList = PropertyValue as CMSChannelList;

            CMSChannelListEditorForm edForm = new CMSChannelListEditorForm();
            edForm.EditValue = channelList;

            if (edForm.ShowDialog() == DialogResult.OK)
            {
                // No cell editor exists here, so the base class stores the value.
                base.SetEditValue(edForm.EditValue);
            }

            edForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Removing the handlers added in Initialize stops the repository item from holding
            // references to this descriptor.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
