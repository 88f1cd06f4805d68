/*
 * Supplies a property-grid editor for a CalendarOutputList value: a button edit with typing
 * disabled and a single ellipsis button that opens a CalendarOutputEntryListEditorForm filled with
 * user names gathered from the editor helper. When the dialog is confirmed, the new value is
 * written back either through the active editor or directly into the focused VGridControl cell.
 * While ImmediateChange is set, each value change is posted to the container at once.
 * InvokeEditorForm shows the same dialog without a grid and hands the result to SetEditValue.
 * Dispose detaches the two handlers that Initialize attaches.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Rights;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Sydefen.Editors.Calendar
{
    public class CalendarOutputEntryListEditorDescriptor : EditorDescriptor
    {
        public CalendarOutputEntryListEditorDescriptor()
        { 
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // EditValueChanged checks this flag, so setting it true makes every value change post
            // to the container immediately.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit repoButton = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            repoButton.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first drops any button the repository item already has, so the ellipsis is
            // the only one.
            repoButton.Buttons.Clear();
            repoButton.Buttons.Add(button);
            repoButton.ButtonClick += ButtonPressed;
            Editor = repoButton;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // GetUserManagerInfo returns no users when the helper cannot supply user info; the
            // dialog then opens with no user names.
            List<string> UserNames = GetUserManagerInfo().Users.Select(c => c.Name).ToList();
            // The sender is the BaseEdit hosting this repository item; a value that is not a
            // CalendarOutputList reaches the form as null.
            object o = ((BaseEdit)sender).EditValue;
            CalendarOutputList outputEntries = (o as CalendarOutputList);

            CalendarOutputEntryListEditorForm editorForm = new CalendarOutputEntryListEditorForm(UserNames);
            // This is paired with WriteUcPosition after the dialog closes, whatever the dialog
            // result.
            ReadUcPosition(editorForm);
            editorForm.EditValue = outputEntries;
            editorForm.UserNameList = UserNames;
            if (editorForm.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result writes back; a cancelled dialog leaves the cell value
                // untouched.
                GetEditValue((BaseEdit)sender, editorForm.EditValue);
            }

            WriteUcPosition(editorForm);
            editorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Starts from an empty UserManagerInfo and lets the helper fill it only when the helper
        /// implements IConsumptionValueEditorDescriptorHelper; otherwise the empty instance is
        /// returned.
        /// </summary>
        private Definitions.Info.UserManagerInfo GetUserManagerInfo()
        {
            Definitions.Info.UserManagerInfo umi = new Definitions.Info.UserManagerInfo();
            if (this._EditorHelper != null && this._EditorHelper is IConsumptionValueEditorDescriptorHelper)
            {
                IConsumptionValueEditorDescriptorHelper ch = this._EditorHelper as IConsumptionValueEditorDescriptorHelper;
                umi = new Definitions.Info.UserManagerInfo();
                ch.FillUserManagerInfo(umi);
            }

            return umi;
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, the cast yields null and the next line
                // throws; the catch logs it and no value is written.
                DevExpress.XtraVerticalGrid.VGridControl edit = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

                // With an editor open, setting sender.EditValue raises EditValueChanged, which
                // posts the value; without one, the value goes straight into the focused row and
                // record.
                if (edit.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    edit.SetCellValue(edit.FocusedRow, edit.FocusedRecord, value);
                }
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
                // Posting commits the editor's value without waiting for focus to leave the cell;
                // failures are only logged as warnings.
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

        /// <summary>
        /// Used when no grid cell is involved: PropertyValue seeds the dialog and an OK result goes
        /// through SetEditValue, with no position read or written.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            List<string> UserNames = GetUserManagerInfo().Users.Select(c => c.Name).ToList();
            CalendarOutputList oe = (PropertyValue as CalendarOutputList);

            CalendarOutputEntryListEditorForm editorForm = new CalendarOutputEntryListEditorForm(UserNames);
            editorForm.EditValue = oe;
            if (editorForm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(editorForm.EditValue);
            }
            editorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The type check matters because the handlers were attached only to the
            // RepositoryItemButtonEdit; a null or different Editor is skipped.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

    }
}
