/*
 * Two property-grid editor descriptors for SMS settings. The connections descriptor shows a cell
 * with only a button. Its ellipsis opens a modal SMSChannelEditorForm on the current
 * SMSChannelList. On OK the result is written back through the active editor, or straight into the
 * focused VGridControl cell; InvokeEditorForm shows the same dialog outside the grid and stores
 * the result with SetEditValue. The service descriptor uses a popup container that creates one
 * ServiceUserControl, loads it with the cell's Configuration each time it opens, and reads the
 * value back when the popup closes. In both, changes are posted to the container at once while
 * ImmediateChange is set.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.SMS;
using Sydefen.Utils.Settings;

#region EditorDescriptorConnections

namespace Sydefen.Editors.SMS
{
    public class EditorDescriptorConnections : EditorDescriptor
    {
        public EditorDescriptorConnections()
        { 
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;                       // To enable multiple usage at one time ?

            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            editor.ButtonClick += ButtonPressed;

            // With the text box hidden, the ellipsis button is the only way to change the value,
            // so every edit goes through the dialog.
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            var b = new EditorButton {Kind = ButtonPredefines.Ellipsis};

            // The default buttons are cleared first so that exactly one ellipsis button remains.
            editor.Buttons.Clear();
            editor.Buttons.Add(b);

            Editor = editor;
            // Editor is the same RepositoryItemButtonEdit built above; Dispose detaches both this
            // handler and ButtonClick.
            Editor.EditValueChanged += EditValueChanged;
        }


        #region Methods
        /// <summary>
        /// Button in editor pressed, create editor form and show it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The value is read from the clicked editor; a value of any other type becomes null
            // and is passed to the form as null.
            SMSChannelList aValue = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as SMSChannelList;

            SMSChannelEditorForm editForm = new SMSChannelEditorForm();
            ReadUcPosition(editForm);

            editForm.EditValue = aValue;
            // Only an OK result writes back, so cancelling leaves the cell unchanged; the position
            // is saved and the form disposed after either result.
            if (editForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, editForm.EditValue);
            }

            WriteUcPosition(editForm);
            editForm.Dispose();
            editForm = null;
            // Forces a collection of all generations once the form has been released.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// sets the edit value for componentcontainer
        /// </summary>
        /// <param name="value"></param>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // Any exception, including one raised when EditorContainer is not a VGridControl,
                // is logged as an error and not rethrown.
                DevExpress.XtraVerticalGrid.VGridControl editorContainer = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (editorContainer.ActiveEditor != null) // it is not allowed to do the setcellvalue
                    sender.EditValue = value;
                else
                {
                    // With no active editor, the value is written directly to the focused row and
                    // record rather than through the editor.
                    editorContainer.SetCellValue(editorContainer.FocusedRow, editorContainer.FocusedRecord, value);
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
                // Posting happens only when a container is attached and ImmediateChange is set;
                // failures are logged as warnings, not errors.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the same dialog as ButtonPressed but without a grid cell: no position is read or
        /// written, and an OK result is stored through SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            SMSChannelList aValue = PropertyValue as SMSChannelList;

            SMSChannelEditorForm editForm = new SMSChannelEditorForm();
            editForm.EditValue = aValue;
            if (editForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(editForm.EditValue);
            }
            editForm.Dispose();
            editForm = null;
            GC.Collect(GC.MaxGeneration);
        }

        #endregion

        public override void Dispose()
        {
            // The type check guards the casts: the handlers are detached only while Editor is
            // still the button edit built in Initialize, and base cleanup runs afterwards in every
            // case.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }

    }
}
#endregion

#region EditorDescriptorService

namespace Sydefen.Editors.SMS
{
    /// <summary>
    /// Popup-based editor whose dropdown hosts a ServiceUserControl that edits a Configuration; the
    /// value is loaded into the control when the popup opens and read back when it closes.
    /// </summary>
    public class EditorDescriptorService : EditorDescriptor
    {
        #region private members

        // for composite editor
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private ServiceUserControl WinFormsControl;

        #endregion
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            // QueryPopUp fills the control before the popup opens, and QueryResultValue reads it
            // back; the popup also closes when focus is lost or the mouse is clicked outside it.
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;

            popupControl = new PopupContainerControl();

            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(Configuration data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The control's value is copied to the event result and to the editor itself, and
            // IsModified is set so the cell counts as changed before it is posted.
            object anEditValue = WinFormsControl.EditValue;

            e.Value = anEditValue;
            (sender as DevExpress.XtraEditors.BaseEdit).EditValue = anEditValue;
            (sender as DevExpress.XtraEditors.BaseEdit).IsModified = true;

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

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The hosted control is created once and reused by later popups. The popup is the
            // control's size plus the margins from the settings: a 300x200 control with a right
            // margin of 10 and a bottom margin of 20 gives a 310x220 popup.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ServiceUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            // On each open the control is rebound to the current editor and loaded with that
            // editor's value, cast to Configuration.
            WinFormsControl.OwnerEdit = (sender as DevExpress.XtraEditors.BaseEdit) as PopupContainerEdit;
            WinFormsControl.EditValue = (Configuration)((sender as DevExpress.XtraEditors.BaseEdit).EditValue);
            // Leaving Cancel false lets the popup open.
            e.Cancel = false;
        }

        public override void Dispose()
        {
            // Only the control created on the first popup is disposed here; it is still null if
            // the popup never opened.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }

            base.Dispose();
        }
    }
}
#endregion
