/*
 * Supplies a DevExpress button editor for a lamp list property. Its ellipsis button opens a modal
 * editor form and writes an accepted value back to the grid. Initialize builds the repository item
 * and hooks its button click and value change. ButtonPressed passes the cell's value to the form
 * and, on OK, GetEditValue stores the result in the active editor or in the focused vertical grid
 * cell. A value change then posts the editor when ImmediateChange is set. InvokeEditorForm offers
 * the same dialog without a grid, and Dispose removes both handlers.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.ZigbeeLightLink;
using System.ComponentModel;

namespace Sydefen.Editors.ZigbeeLightLink
{
    public class ZigbeeLightLinkLampListEditorDescriptor : EditorDescriptor
    {
        public ZigbeeLightLinkLampListEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit AEditor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton AButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value can change only through the dialog.
            AEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clearing first leaves the ellipsis as the single button.
            AEditor.Buttons.Clear();
            AEditor.Buttons.Add(AButton);
            AEditor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            this.Editor = AEditor;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object Sender, ButtonPressedEventArgs e)
        {
            // A value of any other type becomes null here, and the form opens with null.
            ZigbeeLightLinkChannelList AValue = (Sender as BaseEdit).EditValue as ZigbeeLightLinkChannelList;

            ZigbeeLightLinkLampListEditorForm AEditorForm = new ZigbeeLightLinkLampListEditorForm();

            // Restores a saved form position before showing it, and WriteUcPosition stores it
            // after closing, whether or not the user accepted.
            ReadUcPosition(AEditorForm);

            AEditorForm.EditValue = AValue;
            if (AEditorForm.ShowDialog() == DialogResult.OK)
                GetEditValue((Sender as BaseEdit), AEditorForm.EditValue);

            WriteUcPosition(AEditorForm);
            AEditorForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit Sender, object value)
        {
            try
            {
                VGridControl VGrid = (EditorContainer as VGridControl);
                // With an editor open, the value goes into it and its EditValueChanged handler
                // posts it; otherwise the focused cell is set directly.
                if (VGrid.ActiveEditor != null)
                    Sender.EditValue = value;
                else
                    VGrid.SetCellValue(VGrid.FocusedRow, VGrid.FocusedRecord, value);
            }
            catch (Exception AException)
            {
                // Failures, including a container that is not a VGridControl, are traced rather
                // than thrown.
                SimpleTrace.Error(AException.ToString());
            }
        }

        private void EditValueChanged(object Sender, EventArgs e)
        {
            try
            {
                // Without a container or ImmediateChange, the new value stays in the editor until
                // it is posted elsewhere.
                if (EditorContainer != null && ImmediateChange)
                    PostEditor(EditorContainer);
            }
            catch (Exception AException)
            {
                SimpleTrace.Warning(AException.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            ZigbeeLightLinkChannelList AValue = PropertyValue as ZigbeeLightLinkChannelList;

            ZigbeeLightLinkLampListEditorForm AEditorForm = new ZigbeeLightLinkLampListEditorForm();

            AEditorForm.EditValue = AValue;
            if (AEditorForm.ShowDialog() == DialogResult.OK)
                SetEditValue((object)AEditorForm.EditValue);
            AEditorForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Handlers are removed only when Editor is still the button edit created in
            // Initialize.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
