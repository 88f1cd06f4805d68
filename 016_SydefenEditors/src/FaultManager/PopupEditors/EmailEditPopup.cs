using System;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.FaultManager;
using Sydefen.Editors.FaultManager.EnumWrappers;

namespace Sydefen.Editors.FaultManager.PopupEditors
{
    /// <summary>
    /// Pop-up editor for email settings.
    /// </summary>
    public partial class EmailEditPopup : DevExpress.XtraEditors.XtraUserControl
    {
        public EmailEditPopup()
        {
            InitializeComponent();

            // Adding order matters: the "N/A" item must stay at index 0, because Items[0] and the
            // loop in IsEachItemSelected rely on that position. The per-trigger lookups index by
            // these same wrapper instances.
            clbTrigger.Items.Add(_triggerNA);
            clbTrigger.Items.Add(_triggerALARM_TRIGGERED);
            clbTrigger.Items.Add(_triggerALARM_ENDED);
            clbTrigger.Items.Add(_triggerALARM_PARKED);
            clbTrigger.Items.Add(_triggerALARM_CONFIRMED);
        }



        /// <summary>
        /// Gets or sets the editor's EditValue.
        /// </summary>
        public FaultManagerMessageMailSettings EditValue
        {
            get { return BuildEditValueFromSubEditors(); }
            // The incoming value is cloned, so edits in the pop-up never reach the caller's
            // object; only reading EditValue hands the changes back. A null value throws here.
            set { SetSubEditorsValuesFromEditValue((FaultManagerMessageMailSettings)value.Clone()); }
        }
        /// <summary>
        /// Composes the editor value from the sub editors' values.
        /// </summary>
        /// <returns>Resulting editor value.</returns>
        private FaultManagerMessageMailSettings BuildEditValueFromSubEditors()
        {
            // A new instance is built on every read, so callers never share state with the editor
            // or with each other.
            FaultManagerMessageMailSettings retVal = new FaultManagerMessageMailSettings();

            foreach (var item in listBoxToAddresses.Items)
            {
                // The list boxes only hold strings added by the Add buttons or by the EditValue
                // setter, so ToString returns the address text unchanged. Addresses keep their
                // list order.
                retVal.ToAddresses.Add(item.ToString());
            }

            foreach (var item in listBoxCCAddresses.Items)
            {
                retVal.CCAddresses.Add(item.ToString());
            }

            foreach (var item in listBoxBCCAddresses.Items)
            {
                retVal.BCCAddresses.Add(item.ToString());
            }

            retVal.Triggers = GetMalfunctionMessageAutoTriggerFromCheckedItems();

            return retVal;
        }
        /// <summary>
        /// Copies editor value to sub editors and updates sub editor values.
        /// </summary>
        /// <param name="mailSettings">Editor value to copy.</param>
        private void SetSubEditorsValuesFromEditValue(FaultManagerMessageMailSettings mailSettings)
        {
            // To addresses.
            listBoxToAddresses.Items.Clear();
            // Each list is cleared before it is refilled, so a second assignment replaces the
            // earlier addresses instead of appending to them.
            foreach (string item in mailSettings.ToAddresses)
            {
                listBoxToAddresses.Items.Add(item);
            }

            // Cc addresses.
            listBoxCCAddresses.Items.Clear();
            foreach (string item in mailSettings.CCAddresses)
            {
                listBoxCCAddresses.Items.Add(item);
            }

            // Bcc addresses.
            listBoxBCCAddresses.Items.Clear();
            foreach (string item in mailSettings.BCCAddresses)
            {
                listBoxBCCAddresses.Items.Add(item);
            }

            // Triggers.
            SetCheckedItemsFromMalfunctionMessageAutoTrigger(mailSettings.Triggers);
        }
        /// <summary>
        /// Gets MalfunctionMessageAutoTrigger from CheckedListBoxControl's checked items.
        /// </summary>
        /// <returns>Selected MalfunctionMessageAutoTrigger.</returns>
        private MalfunctionMessageAutoTrigger GetMalfunctionMessageAutoTriggerFromCheckedItems()
        {
            // The value starts with no flags, so it stays 0 when nothing is checked. The "N/A"
            // item never adds a flag; it only mirrors the other four.
            MalfunctionMessageAutoTrigger retVal = 0;

            // Alarm triggered.
            if (clbTrigger.Items[_triggerALARM_TRIGGERED].CheckState == System.Windows.Forms.CheckState.Checked)
                retVal |= MalfunctionMessageAutoTrigger.AlarmTriggered;

            // Alarm ended.
            if (clbTrigger.Items[_triggerALARM_ENDED].CheckState == System.Windows.Forms.CheckState.Checked)
                retVal |= MalfunctionMessageAutoTrigger.AlarmEnded;

            // Alarm parked.
            if (clbTrigger.Items[_triggerALARM_PARKED].CheckState == System.Windows.Forms.CheckState.Checked)
                retVal |= MalfunctionMessageAutoTrigger.AlarmParked;

            // Alarm confirmed.
            if (clbTrigger.Items[_triggerALARM_CONFIRMED].CheckState == System.Windows.Forms.CheckState.Checked)
                retVal |= MalfunctionMessageAutoTrigger.AlarmConfirmed;

            return retVal;
        }
        /// <summary>
        /// Sets CheckedListBoxControl's checked items according to given MalfunctionMessageAutoTrigger.
        /// </summary>
        /// <param name="trigger">MalfunctionMessageAutoTrigger to set.</param>
        private void SetCheckedItemsFromMalfunctionMessageAutoTrigger(MalfunctionMessageAutoTrigger trigger)
        {
            // Alarm triggered.
            if (trigger.HasFlag(MalfunctionMessageAutoTrigger.AlarmTriggered))
            {
                // Both branches set a state, so items checked by an earlier value are unchecked
                // when the new value lacks their flag.
                clbTrigger.Items[_triggerALARM_TRIGGERED].CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                clbTrigger.Items[_triggerALARM_TRIGGERED].CheckState = System.Windows.Forms.CheckState.Unchecked;
            }

            // Alarm ended.
            if (trigger.HasFlag(MalfunctionMessageAutoTrigger.AlarmEnded))
            {
                clbTrigger.Items[_triggerALARM_ENDED].CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                clbTrigger.Items[_triggerALARM_ENDED].CheckState = System.Windows.Forms.CheckState.Unchecked;
            }

            // Alarm Parked.
            if (trigger.HasFlag(MalfunctionMessageAutoTrigger.AlarmParked))
            {
                clbTrigger.Items[_triggerALARM_PARKED].CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                clbTrigger.Items[_triggerALARM_PARKED].CheckState = System.Windows.Forms.CheckState.Unchecked;
            }

            // Alarm Confirmed.
            if (trigger.HasFlag(MalfunctionMessageAutoTrigger.AlarmConfirmed))
            {
                clbTrigger.Items[_triggerALARM_CONFIRMED].CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                clbTrigger.Items[_triggerALARM_CONFIRMED].CheckState = System.Windows.Forms.CheckState.Unchecked;
            }

            // Select the "N/A" item if all items are checked.
            if (IsEachItemSelected())
            {
                // This must run after the four trigger items are set, because it reads their new
                // states. Example: with all four checked, "N/A" is shown checked; with any one
                // unchecked, it is shown unchecked.
                clbTrigger.Items[0].CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                clbTrigger.Items[0].CheckState = System.Windows.Forms.CheckState.Unchecked;
            }
        }
        /// <summary>
        /// Checks weather each item except of the first one is selected.
        /// </summary>
        /// <returns>Each item except of the first one is selected: true, else: false.</returns>
        private bool IsEachItemSelected()
        {
            // The first item ("N/A") is skipped.
            for (int i = 1; i < clbTrigger.Items.Count; i++)
            {
                // Only Checked counts as selected; an Indeterminate item makes the result false.
                if (clbTrigger.Items[i].CheckState != System.Windows.Forms.CheckState.Checked)
                    return false;
            }

            // An empty trigger list, or one holding only "N/A", also counts as all selected.
            return true;
        }



        // Rules for "N/A" item - clbTrigger_ItemCheck():
        //
        // 1) Checking or unchecking the "N/A" item checks or unchecks all the other items.
        // 2) If all items are checked, the "N/A" item is shown as checked.

        #region Event handlers

        private void clbTrigger_ItemCheck(Object sender, ItemCheckEventArgs e)
        {
            // Check all (other) items if the "N/A" item is checked.
            if (e.Index == 0)
            {
                // This loop also covers the "N/A" item itself, so every item ends up with the
                // state just given to "N/A". Unchecking one trigger afterwards does not uncheck
                // "N/A" here; only SetCheckedItemsFromMalfunctionMessageAutoTrigger resyncs it.
                foreach (CheckedListBoxItem item in clbTrigger.Items)
                {
                    item.CheckState = e.State;
                }
            }
        }

        #endregion
    }
}
