/*
 * Edits a DeviceProfileList in a property grid with a button that has only an ellipsis.
 * ButtonPressed, used from the grid, and InvokeEditorForm, called from outside, both open a
 * DeviceProfileListEditorForm for the OpcUaToTelegram component type. Both write the edited list
 * back only when the dialog returns OK. Changes reach the grid at once through EditValueChanged,
 * and Dispose removes the handlers that Initialize added.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using Sydefen.Components.Device;
using Sydefen.Components.Runtime;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Enums.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Raw;
using Sydefen.Editors.Common;

namespace Sydefen.Editors.TTNv2
{
    /// <summary>
    /// Für das Property <see cref="DeviceProfileList"/> am Gateway
    /// </summary>
    public class TTNv2DeviceProfilesEditorDescriptor : EditorDescriptor
    {
        public TTNv2DeviceProfilesEditorDescriptor()
            : base()
        { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With ImmediateChange set, EditValueChanged posts each change to the container
            // straight away.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            // Editor
            RepositoryItemButtonEdit button = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // The text box is hidden and the default buttons are removed, so the single ellipsis
            // button is the only input.
            button.TextEditStyle = TextEditStyles.HideTextEditor;
            button.Buttons.Clear();
            button.Buttons.Add(eb);
            button.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = button;
            // Events hinzufügen
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as cast gives null for any value that is not a DeviceProfileList, and the form
            // then gets null.
            DeviceProfileList profilelst = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as DeviceProfileList;
            DeviceProfileListEditorForm form = new DeviceProfileListEditorForm(Sydefen.Definitions.Common.ComponentType.OpcUaToTelegram);
            form.EditValue = profilelst;
            if (form.ShowDialog() == DialogResult.OK)
            {
                // When the dialog is cancelled the value is left untouched; the form is disposed
                // in either case.
                GetEditValue((BaseEdit)sender, form.EditValue);
            }
            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            DeviceProfileList profilelst = PropertyValue as DeviceProfileList;
            DeviceProfileListEditorForm form = new DeviceProfileListEditorForm(Sydefen.Definitions.Common.ComponentType.OpcUaToTelegram);
            form.EditValue = profilelst;
            if (form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // The container is expected to be a VGridControl; otherwise pgc is null and the
                // exception is caught and logged. With an active editor the value goes into that
                // editor and so raises EditValueChanged; otherwise it is written straight into the
                // focused row and record.
                DevExpress.XtraVerticalGrid.VGridControl pgc = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (pgc.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    pgc.SetCellValue(pgc.FocusedRow, pgc.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The dynamic call resolves PostEditor at runtime, so failures are only logged as
                // warnings.
                if ((dynamic)this.EditorContainer != null && this.ImmediateChange)
                {
                    ((dynamic)this.EditorContainer).PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Removing works with new delegate instances because delegates compare equal by target
            // and method. Nothing is removed if Editor was replaced by another type.
            if(this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
                this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);

            }
            base.Dispose();
        }

    }
}
