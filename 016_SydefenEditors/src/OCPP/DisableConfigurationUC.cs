/*
 * Edits a DisableConfiguration through five check boxes inside a DevExpress popup. Setting
 * EditValue stores a clone, or a new object on null, and copies its five flags into the boxes. OK
 * copies the boxes back into that same object and closes the owning popup; Cancel cancels the
 * popup. OwnerEdit must be set before either button is clicked.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions.OCPP;
using System;

namespace Sydefen.Editors.OCPP
{
    public partial class DisableConfigurationUC : System.Windows.Forms.UserControl
    {
        private DisableConfiguration Config = new DisableConfiguration();
        public PopupContainerEdit OwnerEdit;

        public DisableConfigurationUC()
        {
            InitializeComponent();
        }

        public DisableConfiguration EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                if (value != null)
                {
                    // Cloning keeps the caller's object unchanged while the user edits; only the
                    // copy is written on OK.
                    Config = (DisableConfiguration)value.Clone();
                }
                else
                {
                    Config = new DisableConfiguration();
                }
                FillControl();
            }
        }

        private void FillControl()
        {
            // Each flag maps to one check box, and button_OK_Click reverses this exact mapping.
            checkEdit_IdleDisable.Checked = Config.SendAvailableDuringIdle;
            checkEdit_IdleZeroCurrent.Checked = Config.SendZeroCurrentDuringIdle;
            checkEdit_ChargingDisable.Checked = Config.SendAvailableDuringCharge;
            checkEdit_ChargingZeroCurrent.Checked = Config.SendZeroCurrentDuringCharge;
            checkEdit_ChargingStopTransaction.Checked = Config.SendStopTransactionDuringCharge;
        }


        private void button_OK_Click(object sender, EventArgs e)
        {
            // After this write-back the EditValue getter returns the updated clone.
            Config.SendAvailableDuringIdle = checkEdit_IdleDisable.Checked;
            Config.SendZeroCurrentDuringIdle = checkEdit_IdleZeroCurrent.Checked;
            Config.SendAvailableDuringCharge = checkEdit_ChargingDisable.Checked;
            Config.SendZeroCurrentDuringCharge = checkEdit_ChargingZeroCurrent.Checked;
            Config.SendStopTransactionDuringCharge = checkEdit_ChargingStopTransaction.Checked;
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }
    }
}
