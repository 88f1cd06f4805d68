/*
 * Supplies a property-grid editor for fault manager message definition lists. An ellipsis button,
 * with its text box disabled, opens a modal editor form seeded with the current list and with user
 * names taken from the editor helper. On OK the result is written back, either into the active
 * grid editor or straight into the focused grid cell. InvokeEditorForm shows the same dialog
 * without a grid and stores the result through SetEditValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sydefen.Definitions;
using EditorDescriptorHelper = Sydefen.Definitions.EditorDescriptorHelper;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.Rights;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Editors.FaultManager
{
    public class FaultManagerMessageDefinitionsEditorDescriptor : EditorDescriptor
    {

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize( AType, value, AData);

            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            // A new button repository item and new handlers are created on each call, so every
            // initialization wires its own ButtonPressed and EditValueChanged pair.
            RepositoryItemButtonEdit EditButton = new RepositoryItemButtonEdit();

            EditorButton btn = new EditorButton(ButtonPredefines.Ellipsis);

            // With typing disabled, the ellipsis dialog is the only way to change the value.
            EditButton.TextEditStyle = TextEditStyles.DisableTextEditor;
            EditButton.Buttons.Clear();
            EditButton.Buttons.Add(btn);
            EditButton.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            this.Editor = EditButton;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Values are posted only when the editor sits in a container and ImmediateChange
                // is on; exceptions are logged as warnings instead of propagating out of the
                // event.
                if (EditorContainer != null && (ImmediateChange == true))
                {
                    PostEditor(EditorContainer);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // GetUserManagerInfo returns null when no consumption helper is present; the dialog
            // then opens with no user names.
            UserManagerInfo userInfo = this.GetUserManagerInfo();
            // The names are projected from userInfo.Users; the list is empty when no suitable
            // helper exists.
            List<string> UserNameList = userInfo == null ? new List<string>() : (from c in userInfo.Users select c.Name).ToList<string>();

            FaultManagerMessageDefinitionList mld = ((BaseEdit)sender).EditValue as FaultManagerMessageDefinitionList;
            FaultManagerMessageEditorForm _FaultManagerMessageEditorForm = new FaultManagerMessageEditorForm(UserNameList);

            // The form's position is read before it is shown and written back after it closes,
            // whether or not the user pressed OK.
            ReadUcPosition(_FaultManagerMessageEditorForm);
            _FaultManagerMessageEditorForm.UserNameList = UserNameList;
            _FaultManagerMessageEditorForm.EditValue = mld;
            if (_FaultManagerMessageEditorForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((BaseEdit)sender, _FaultManagerMessageEditorForm.EditValue);
            }
            WriteUcPosition(_FaultManagerMessageEditorForm);
            _FaultManagerMessageEditorForm.Dispose();
            // These calls force a full collection, wait for the finalizers of the disposed form's
            // objects, and then collect again to reclaim what those finalizers released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl theGrid = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

                // With an in-place editor open, the value goes into that editor; otherwise it is
                // set directly on the focused row and record.
                if (theGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    theGrid.SetCellValue(theGrid.FocusedRow, theGrid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private UserManagerInfo GetUserManagerInfo()
        {
            UserManagerInfo result = null;
            // Only a helper implementing the consumption interface can fill user info; any other
            // helper gives the same null result as no helper.
            if (_EditorHelper != null && _EditorHelper is EditorDescriptorHelper.IConsumptionValueEditorDescriptorHelper)
            {
                EditorDescriptorHelper.IConsumptionValueEditorDescriptorHelper helper = _EditorHelper as EditorDescriptorHelper.IConsumptionValueEditorDescriptorHelper;
                result = new UserManagerInfo();
                helper.FillUserManagerInfo(result);
            }
            return result;
        }

        /// <summary>
        /// Mirrors ButtonPressed, but it has no grid sender, keeps no form position, and stores the
        /// result through SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            UserManagerInfo userInfo = GetUserManagerInfo();
            List<string> UserNameList = userInfo == null ? new List<string>() : (from c in userInfo.Users select c.Name).ToList<string>();
            FaultManagerMessageDefinitionList mld = PropertyValue as FaultManagerMessageDefinitionList;
            FaultManagerMessageEditorForm _FaultManagerMessageEditorForm = new FaultManagerMessageEditorForm(UserNameList);
            _FaultManagerMessageEditorForm.EditValue = mld;
            if (_FaultManagerMessageEditorForm.ShowDialog() == DialogResult.OK)
            {
                this.SetEditValue((object)_FaultManagerMessageEditorForm.EditValue);
            }
            _FaultManagerMessageEditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

    }
}
