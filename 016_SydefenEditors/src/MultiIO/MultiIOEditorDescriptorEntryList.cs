using System;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// Property editor of the MultiIO component's entries (<see cref="MultiIOEntryList"/>): the
    /// ellipsis opens the entry list dialog for the list's transport type, with the list's settings,
    /// prefix/postfix list and data filters; OK writes the edited list back.
    /// </summary>
    public class MultiIOEditorDescriptorEntryList : EditorDescriptor
    {
        #region --- member functions ---
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit repositoryItemButtonEdit = new RepositoryItemButtonEdit();
            repositoryItemButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            repositoryItemButtonEdit.Buttons.Clear();
            repositoryItemButtonEdit.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            repositoryItemButtonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = repositoryItemButtonEdit;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            MultiIOEntryList entries = (sender as BaseEdit).EditValue as MultiIOEntryList ?? new MultiIOEntryList();
            using (MultiIOEntryListTcpEditorForm form = new MultiIOEntryListTcpEditorForm(entries.TransportType))
            {
                base.ReadUcPosition(form);
                form.Settings = entries.Settings;
                form.PrePostfixList = entries.PrePostfixList;
                form.DataFilterEntryList = entries.FilterList;
                form.EditValue = entries;
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    MultiIOEntryList edited = form.EditValue;
                    edited.Settings = entries.Settings;
                    edited.PrePostfixList = entries.PrePostfixList;
                    edited.FilterList = entries.FilterList;
                    SetEditValue(sender as BaseEdit, edited);
                }
                base.WriteUcPosition(form);
            }
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl gridControl = EditorContainer as VGridControl;
                if (gridControl.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            if (EditorContainer != null && ImmediateChange)
            {
                PostEditor();
            }
        }

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
        #endregion
    }
}
