using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.HomeConnect;
using Sydefen.Resources;

namespace Sydefen.Editors.HomeConnect
{
    public class HomeConnectChannelsEditorDescriptor : EditorDescriptor
    {
        public HomeConnectChannelsEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton editorB = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(editorB);
            editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
            Editor = editor;
            Editor.EditValueChanged += new System.EventHandler(this.EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            HomeConnectChannelList value = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as HomeConnectChannelList;
            HomeConnectChannelListEditorForm editorForm = new HomeConnectChannelListEditorForm();
            ReadUcPosition(editorForm);
            editorForm.EditValue = value;
            if (editorForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, editorForm.EditValue);
            }
            WriteUcPosition(editorForm);
            editorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            HomeConnectChannelList value = PropertyValue as HomeConnectChannelList;
            HomeConnectChannelListEditorForm editorForm = new HomeConnectChannelListEditorForm();
            editorForm.EditValue = value;
            if (editorForm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(editorForm.EditValue);
            }
            editorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl cont = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (cont.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    cont.SetCellValue(cont.FocusedRow, cont.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (EditorContainer != null &&
                    ImmediateChange)
                {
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
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new System.EventHandler(this.EditValueChanged);
            }
            base.Dispose();
        }
    }
}
