/*
 * Edits a StopTransactionConfiguration inside a popup owned by a PopupContainerEdit. Assigning
 * EditValue stores a clone, or a fresh default when null, as the private working copy, then copies
 * its fields into the check and spin controls. OK writes every control back into that copy and
 * closes the popup. Cancel only cancels the popup and leaves the copy as it was. OwnerEdit must be
 * set before either button is clicked.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.OcppClient
{
    /// <summary>
    /// Summary description for StopTransactionConfigurationUC.
    /// </summary>
    public partial class StopTransactionConfigurationUC : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by the host; both button handlers call into it.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit = null;

        /// <summary>
        /// The EditValue getter returns this instance itself, so callers see the values OK last
        /// wrote into it.
        /// </summary>
        private Sydefen.Definitions.OcppClient.StopTransactionConfiguration Config = new Definitions.OcppClient.StopTransactionConfiguration();

        public StopTransactionConfigurationUC()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public Sydefen.Definitions.OcppClient.StopTransactionConfiguration EditValue
        {
            get
            {
                return Config;
            }

            set
            {
                // Cloning keeps control edits away from the caller's object until it reads
                // EditValue back.
                if (value != null)
                    Config = (Sydefen.Definitions.OcppClient.StopTransactionConfiguration)value.Clone();
                else
                    Config = new Definitions.OcppClient.StopTransactionConfiguration();

                // Controls are refreshed on every assignment, so they always show the current
                // working copy.
                FillControl();
            }
        }

        private void FillControl()
        {
            checkEdit_Disable.Checked = Config.DisableConnector;
            checkEdit_ZeroCurrent.Checked = Config.SetZeroCurrent;
            checkEdit_StopTransactionRegister.Checked = Config.SetStopTransactionRegister;
            spinEdit_StopTxRegisterValue.Value = Config.SetStopTransactionRegisterValue;
            spinEdit_StartTxRegisterValue.Value = Config.SetStartTransactionRegisterValue;

            checkEdit_StartTxTrigger_Charging.Checked = Config.StartTxOnState_Charging;
            checkEdit_StartTxTrigger_Prepare.Checked = Config.StartTxOnState_Prepare;

            checkEdit_StopTxTrigger_Available.Checked = Config.StopTxOnState_Available;
            checkEdit_StopTxTrigger_Faulted.Checked = Config.StopTxOnState_Faulted;
            checkEdit_StopTxTrigger_Unavailable.Checked = Config.StopTxOnState_NotAvailable;
            checkEdit_StopTxTrigger_Reserved.Checked = Config.StopTxOnState_Reserved;


        }

        private void button_OK_Click(object sender, System.EventArgs e)
        {
            Config.DisableConnector = checkEdit_Disable.Checked;
            Config.SetZeroCurrent = checkEdit_ZeroCurrent.Checked;
            Config.SetStopTransactionRegister = checkEdit_StopTransactionRegister.Checked;
            // The designer caps both spin edits at 65535, the largest UInt16, so the conversion
            // stays in range at the top.
            Config.SetStopTransactionRegisterValue = Convert.ToUInt16(spinEdit_StopTxRegisterValue.Value);
            Config.SetStartTransactionRegisterValue = Convert.ToUInt16(spinEdit_StartTxRegisterValue.Value);

            Config.StartTxOnState_Charging = checkEdit_StartTxTrigger_Charging.Checked;
            Config.StartTxOnState_Prepare = checkEdit_StartTxTrigger_Prepare.Checked;

            Config.StopTxOnState_Available = checkEdit_StopTxTrigger_Available.Checked;
            Config.StopTxOnState_Faulted = checkEdit_StopTxTrigger_Faulted.Checked;
            Config.StopTxOnState_NotAvailable = checkEdit_StopTxTrigger_Unavailable.Checked;
            Config.StopTxOnState_Reserved = checkEdit_StopTxTrigger_Reserved.Checked;

            // Config is filled first, so EditValue already holds the new values when the popup
            // closes.
            OwnerEdit.ClosePopup();

        }

        private void button_Cancel_Click(object sender, System.EventArgs e)
        {
            // Config is not reset, so it keeps the values from the last assignment or OK.
            OwnerEdit.CancelPopup();
        }
    }
}
