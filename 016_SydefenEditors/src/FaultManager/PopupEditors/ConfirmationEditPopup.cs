/*
 * Popup control for editing a message confirmation setting. A checked list chooses which message
 * states (triggered, alarm end) need confirmation, with a select-all entry at index 0, and a combo
 * box chooses the log user mode. Setting EditValue stores a clone of the incoming definition and
 * pushes its flags and user into the controls. Reading it writes the controls back into the stored
 * object and returns a clone. The OK and Cancel buttons both raise ButtonClicked; they differ only
 * in the accept flag and the close mode.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.FaultManager;
using Sydefen.Editors.FaultManager.EnumWrappers;
using Sydefen.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sydefen.Editors.FaultManager.PopupEditors {
    public class ConfirmationEditPopup : XtraUserControl {
        private System.ComponentModel.IContainer components;
        private LabelControl lbHistory;
        private LabelControl lbLogBehaviour;
        private CheckedListBoxControl clbConfirmationTriggers;
        private ComboBoxEdit cbeLogUser;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        /// <summary>
        /// Raised by both buttons, so subscribers must check the accept flag in CloseUpEventArgs to
        /// tell OK from Cancel.
        /// </summary>
        public event EventDelegate ButtonClicked;
        public delegate void EventDelegate(object sender, CloseUpEventArgs cuea);

        /// <summary>
        /// Kept as fields because the checked list is indexed by these same wrapper objects when
        /// flags are read and written.
        /// </summary>
        MessageStateEnumWrapper _stateTRIGGERED = new MessageStateEnumWrapper(Convert.ToInt32(Sydefen.Definitions.FaultManager.MalfunctionMessageState.TRIGGERED));
        MessageStateEnumWrapper _stateALARM_ENDED = new MessageStateEnumWrapper(Convert.ToInt32(Sydefen.Definitions.FaultManager.MalfunctionMessageState.ALARM_END));

        MalfunctionMessageLogUserEnumWrapper _userLOGGED_IN = new MalfunctionMessageLogUserEnumWrapper(Convert.ToInt32(Sydefen.Definitions.FaultManager.MalfunctionMessageLogUser.LOGGED_IN));
        MalfunctionMessageLogUserEnumWrapper _user_REQUEST = new MalfunctionMessageLogUserEnumWrapper(Convert.ToInt32(Sydefen.Definitions.FaultManager.MalfunctionMessageLogUser.REQUEST));

        /// <summary>
        /// Fields that this control does not edit keep their incoming values, since the getter
        /// overwrites only MessageConfirmation and MalfunctionMessageLogUser.
        /// </summary>
        FaultManagerMessageConfirmationEditorContainerDefinition _EditValue = new FaultManagerMessageConfirmationEditorContainerDefinition();
        public FaultManagerMessageConfirmationEditorContainerDefinition EditValue {
            get {
                _EditValue.MessageConfirmation = GetMessageStateFromCheckedItems();
                _EditValue.MalfunctionMessageLogUser = GetLogUserFromComboBox();
                return _EditValue.Clone() as FaultManagerMessageConfirmationEditorContainerDefinition;
            }
            set {
                // A null value is ignored, leaving the stored object and the controls as they
                // were.
                if (value != null) {
                    _EditValue = value.Clone() as FaultManagerMessageConfirmationEditorContainerDefinition;
                    SetCheckedItemsFromMessageState(_EditValue.MessageConfirmation);
                    SetComboboxLogUserFromLogUser(_EditValue.MalfunctionMessageLogUser);
                }
            }
        }

        /// <summary>
        /// Selects the first item whose User matches. If none matches, the previous selection
        /// stays.
        /// </summary>
        private void SetComboboxLogUserFromLogUser(MalfunctionMessageLogUser user) {
            foreach (object item in cbeLogUser.Properties.Items) {
                if (((MalfunctionMessageLogUserEnumWrapper)item).User == (int)user) {
                    cbeLogUser.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Any selection other than LOGGED_IN, including no selection at all, is read as REQUEST.
        /// </summary>
        private MalfunctionMessageLogUser GetLogUserFromComboBox() {
            if (cbeLogUser.SelectedItem != null && ((MalfunctionMessageLogUserEnumWrapper)cbeLogUser.SelectedItem).User == (int)MalfunctionMessageLogUser.LOGGED_IN)
                return MalfunctionMessageLogUser.LOGGED_IN;
            return MalfunctionMessageLogUser.REQUEST;
        }

        public ConfirmationEditPopup() {
            InitializeComponent();
            // Fill confirmation checkbox list
            clbConfirmationTriggers.Items.Add(EnumLocalization.FAULTMANAGER_SELECT_ALL);

            clbConfirmationTriggers.Items.Add(_stateTRIGGERED);
            clbConfirmationTriggers.Items.Add(_stateALARM_ENDED);

            // fill log user combo box
            cbeLogUser.Properties.Items.Add(_userLOGGED_IN);
            cbeLogUser.Properties.Items.Add(_user_REQUEST);
        }

        private void btnOK_Click(object sender, EventArgs e) {
            if (ButtonClicked != null)
                // Eingegebene Werte übernehmen
                ButtonClicked(this, new CloseUpEventArgs(EditValue, true, PopupCloseMode.Normal));
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            if (ButtonClicked != null)
                // Wert nicht übernehmen
                ButtonClicked(this, new CloseUpEventArgs(EditValue, false, PopupCloseMode.Cancel));
        }

        /// <summary>
        /// Builds the flags from NONE. For example, both items checked gives TRIGGERED | ALARM_END,
        /// and neither checked gives NONE. The select-all entry is never read here.
        /// </summary>
        private MalfunctionMessageState GetMessageStateFromCheckedItems() {
            var state = MalfunctionMessageState.NONE;
            if (clbConfirmationTriggers.Items[_stateTRIGGERED].CheckState == CheckState.Checked) {
                state |= MalfunctionMessageState.TRIGGERED;
            }
            if (clbConfirmationTriggers.Items[_stateALARM_ENDED].CheckState == CheckState.Checked) {
                state |= MalfunctionMessageState.ALARM_END;
            }

            return state;
        }

        private void SetCheckedItemsFromMessageState(MalfunctionMessageState state) {
            if (state.HasFlag(MalfunctionMessageState.TRIGGERED))
                clbConfirmationTriggers.Items[_stateTRIGGERED].CheckState = CheckState.Checked;
            else
                clbConfirmationTriggers.Items[_stateTRIGGERED].CheckState = CheckState.Unchecked;
            if (state.HasFlag(MalfunctionMessageState.ALARM_END))
                clbConfirmationTriggers.Items[_stateALARM_ENDED].CheckState = CheckState.Checked;
            else
                clbConfirmationTriggers.Items[_stateALARM_ENDED].CheckState = CheckState.Unchecked;

            // Runs after both flags are applied, so the select-all box shows checked only when
            // every real item is checked.
            if (IsEachItemSelected())
                clbConfirmationTriggers.Items[0].CheckState = CheckState.Checked;
            else
                clbConfirmationTriggers.Items[0].CheckState = CheckState.Unchecked;
        }

        private bool IsEachItemSelected() {
            // Starts at 1 to skip the select-all entry.
            for (int i = 1; i < clbConfirmationTriggers.Items.Count; i++) {
                if (clbConfirmationTriggers.Items[i].CheckState != CheckState.Checked)
                    return false;
            }
            return true;
        }

        private void clbConfirmationTriggers_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
            // Only a change to the select-all entry is propagated: its new state is copied to
            // every item, itself included. Toggling a single item does not update select-all here.
            if (e.Index == 0) {
                foreach (CheckedListBoxItem item in clbConfirmationTriggers.Items) {
                    item.CheckState = e.State;
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: texts, sizes and positions come from the resource file. CheckOnClick
        /// makes the list toggle with a single click. The ItemCheck and button Click handlers are
        /// wired up here.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmationEditPopup));
            lbHistory = new LabelControl();
            lbLogBehaviour = new LabelControl();
            clbConfirmationTriggers = new CheckedListBoxControl();
            cbeLogUser = new ComboBoxEdit();
            btnOk = new SimpleButton();
            btnCancel = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)clbConfirmationTriggers).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbeLogUser.Properties).BeginInit();
            SuspendLayout();
            // 
            // lbHistory
            // 
            resources.ApplyResources(lbHistory, "lbHistory");
            lbHistory.Name = "lbHistory";
            // 
            // lbLogBehaviour
            // 
            resources.ApplyResources(lbLogBehaviour, "lbLogBehaviour");
            lbLogBehaviour.Name = "lbLogBehaviour";
            // 
            // clbConfirmationTriggers
            // 
            resources.ApplyResources(clbConfirmationTriggers, "clbConfirmationTriggers");
            clbConfirmationTriggers.CheckOnClick = true;
            clbConfirmationTriggers.Name = "clbConfirmationTriggers";
            clbConfirmationTriggers.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbConfirmationTriggers_ItemCheck);
            // 
            // cbeLogUser
            // 
            resources.ApplyResources(cbeLogUser, "cbeLogUser");
            cbeLogUser.Name = "cbeLogUser";
            cbeLogUser.Properties.AccessibleDescription = resources.GetString("cbeLogUser.Properties.AccessibleDescription");
            cbeLogUser.Properties.AccessibleName = resources.GetString("cbeLogUser.Properties.AccessibleName");
            cbeLogUser.Properties.AutoHeight = (bool)resources.GetObject("cbeLogUser.Properties.AutoHeight");
            cbeLogUser.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("cbeLogUser.Properties.Buttons"))});
            cbeLogUser.Properties.NullValuePrompt = resources.GetString("cbeLogUser.Properties.NullValuePrompt");
            cbeLogUser.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("cbeLogUser.Properties.NullValuePromptShowForEmptyValue");
            cbeLogUser.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.Name = "btnOk";
            btnOk.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // ConfirmationEditPopup
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(cbeLogUser);
            Controls.Add(clbConfirmationTriggers);
            Controls.Add(lbLogBehaviour);
            Controls.Add(lbHistory);
            Name = "ConfirmationEditPopup";
            ((System.ComponentModel.ISupportInitialize)clbConfirmationTriggers).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbeLogUser.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
