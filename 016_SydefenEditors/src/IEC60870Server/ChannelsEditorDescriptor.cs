/*
 * Presents a ChannelList property as a button edit whose ellipsis opens ChannelListEditorForm as a
 * modal dialog. Initialize builds the repository item and hooks two handlers. ButtonPressed runs
 * the dialog and, on OK, hands the result to GetEditValue, which writes it either through the
 * active in-place editor or straight into the focused cell of the vertical grid. EditValueChanged
 * then posts the editor to the container when ImmediateChange is set. InvokeEditorForm opens the
 * same form without the grid and reports through SetEditValue, and Dispose detaches the handlers
 * Initialize attached.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.IEC60870Server;

namespace Sydefen.Editors.IEC60870Server
{
    public class ChannelsEditorDescriptor : EditorDescriptor
    {
        public ChannelsEditorDescriptor() :
            base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // ImmediateChange gates the PostEditor call in EditValueChanged, so a dialog result
            // reaches the property without the user leaving the cell.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit LEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton LButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value only changes through the dialog.
            LEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            LEdit.Buttons.Clear();
            LEdit.Buttons.Add(LButton);
            LEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            this.Editor = LEdit;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A value that is not a ChannelList reaches the form as null.
            ChannelList LEditValue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as ChannelList;
            using (ChannelListEditorForm LForm = new ChannelListEditorForm())
            {
                // Placement is read before the dialog opens and written back after it closes,
                // whether the dialog ended in OK or not.
                ReadUcPosition(LForm);
                LForm.EditValue = LEditValue;

                if (LForm.ShowDialog() == DialogResult.OK)
                {
                    this.GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, LForm.EditValue);
                }
                WriteUcPosition(LForm);
            }
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        ///  Open editor form externally to display and modify PropertyValue
        /// </summary>
        /// <param name="PropertyValue">Original value of edited property</param>
        /// <remarks>Calling SetEditValue will write the edited value to the property editor</remarks>
        public override void InvokeEditorForm(object PropertyValue)
        {
            ChannelList LEditValue = PropertyValue as ChannelList;
            using (ChannelListEditorForm LForm = new ChannelListEditorForm())
            {
                LForm.EditValue = LEditValue;

                if (LForm.ShowDialog() == DialogResult.OK)
                {
                    SetEditValue(LForm.EditValue);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl LEditor = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

                // With an in-place editor open, setting the sender's EditValue raises
                // EditValueChanged and so the post; with none open, the cell at the focused row
                // and record is set directly. Any failure is logged and the edited value is not
                // applied.
                if (LEditor.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    LEditor.SetCellValue(LEditor.FocusedRow, LEditor.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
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
            // Unhooking happens only while Editor is still the button edit created in Initialize.
            if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                this.Editor.EditValueChanged -= this.EditValueChanged;
            }
            base.Dispose();
        }

    }
}
