using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// Property-grid editor of the MultiIO component's entries (MultiIOComponent.Entries): an
    /// ellipsis button opens the entry list dialog for the transport the list's settings name; OK
    /// writes the edited list back.
    /// </summary>
    public class MultiIOEditorDescriptorEntryList : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit();
            buttonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            buttonEdit.Buttons.Clear();
            buttonEdit.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            buttonEdit.ButtonClick += ButtonPressed;
            Editor = buttonEdit;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            MultiIOEntryList entries = (sender as BaseEdit).EditValue as MultiIOEntryList;
            MultiIOTransportTypes transport = entries?.Settings != null ? entries.Settings.TransportType : default(MultiIOTransportTypes);
            using (MultiIOEntryListTcpEditorForm form = new MultiIOEntryListTcpEditorForm(transport))
            {
                ReadUcPosition(form);
                form.EditValue = entries;
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        VGridControl gridControl = EditorContainer as VGridControl;
                        if (gridControl == null || gridControl.ActiveEditor != null)
                            (sender as BaseEdit).EditValue = form.EditValue;
                        else
                            gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, form.EditValue);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
                WriteUcPosition(form);
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit buttonEdit)
            {
                buttonEdit.ButtonClick -= ButtonPressed;
                buttonEdit.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
