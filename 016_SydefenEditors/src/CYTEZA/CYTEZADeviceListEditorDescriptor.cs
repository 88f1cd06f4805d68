/*
 * Provides a property-grid editor for an EIBDeviceList that is edited in an EIBConnectionMenu
 * dialog. Initialize builds a button edit with typing disabled and one ellipsis button. Clicking
 * the button hands the current list to the menu through deviceList and, on OK, writes the returned
 * list back through GetEditValue. InvokeEditorForm opens the same dialog for a given value without
 * a grid edit and stores the result with SetEditValue. EditValueChanged posts each change to the
 * container, and Dispose removes the two handlers that Initialize added.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.CYTEZA;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.CYTEZA
{
    public class CYTEZADeviceListEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // ImmediateChange is the flag EditValueChanged checks before posting each change.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit button = new RepositoryItemButtonEdit();
            EditorButton ed = new EditorButton(ButtonPredefines.Ellipsis);
            // Clearing the default buttons and disabling text entry leaves the ellipsis as the
            // only way to change the list.
            button.TextEditStyle = TextEditStyles.DisableTextEditor;
            button.Buttons.Clear();
            button.Buttons.Add(ed);
            button.ButtonClick += ButtonPressed;
            this.Editor = button;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The whole dialog round-trip is wrapped, so any failure is traced as an error rather
            // than thrown back to the grid.
            try
            {
                EIBDeviceList elList = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as EIBDeviceList;
                EIBConnectionMenu menu = new EIBConnectionMenu();
                // ReadUcPosition runs before the dialog is shown and WriteUcPosition after it
                // closes, on OK and on cancel alike.
                ReadUcPosition(menu);
                menu.deviceList = elList;
                if (menu.ShowDialog() == DialogResult.OK)
                {
                    GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, menu.deviceList);
                }
                WriteUcPosition(menu);
                menu.Dispose();
                GC.Collect(GC.MaxGeneration);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl vControl = EditorContainer as VGridControl;
                // With an editor open in the cell, the list goes to that edit control; otherwise
                // it is set directly on the focused row and record.
                if (vControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vControl.SetCellValue(vControl.FocusedRow, vControl.FocusedRecord, value);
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
                // Posting happens only while ImmediateChange is true, and exceptions from
                // PostEditor are traced as warnings.
                if ((EditorContainer != null) && (ImmediateChange))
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
            // Unlike ButtonPressed, this path reads and writes no position and has no try/catch,
            // so exceptions reach the caller; a value that is not an EIBDeviceList reaches the
            // menu as null.
            EIBDeviceList elList = PropertyValue as EIBDeviceList;
            EIBConnectionMenu menu = new EIBConnectionMenu();
            menu.deviceList = elList;
            if (menu.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(menu.deviceList);
            }
            menu.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Unsubscribing here, before base disposal, matches the two subscriptions made in
            // Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
