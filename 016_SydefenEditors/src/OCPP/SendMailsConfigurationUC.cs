/*
 * Lets the user edit a SendMailsConfiguration inside a popup owned by the PopupContainerEdit in
 * OwnerEdit. Setting EditValue stores a clone, or a new default object for null, and loads it into
 * the controls. OK copies every control back into that clone and closes the popup. Cancel only
 * cancels the popup, so the clone keeps the values it was set with. OwnerEdit must be assigned
 * before either button is clicked.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Editors.Common;

namespace Sydefen.Editors.OCPP
{
    public partial class SendMailsConfigurationUC : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Initialized here so EditValue never returns null, even before it is first set.
        /// </summary>
        private Sydefen.Definitions.OCPP.SendMailsConfiguration Config = new Sydefen.Definitions.OCPP.SendMailsConfiguration();

        public SendMailsConfigurationUC()
        {
            InitializeComponent();
        }

        public Sydefen.Definitions.OCPP.SendMailsConfiguration EditValue
        {
            get { return Config; }
            set
            {
                // Cloning keeps edits away from the caller's object until EditValue is read back.
                if (value != null)
                    Config = (Sydefen.Definitions.OCPP.SendMailsConfiguration)value.Clone();
                else
                    Config = new Sydefen.Definitions.OCPP.SendMailsConfiguration();

                FillControl();
            }
        }

        private void FillControl()
        {
            // Clearing first keeps repeated sets of EditValue from adding the five intervals
            // again.
            combobox_AutoSummaryInterval.Properties.Items.Clear();
            combobox_AutoSummaryInterval.Properties.Items.Add(MonthIntervals.Monthly);
            combobox_AutoSummaryInterval.Properties.Items.Add(MonthIntervals.Halyearly);
            combobox_AutoSummaryInterval.Properties.Items.Add(MonthIntervals.Quaterly);
            combobox_AutoSummaryInterval.Properties.Items.Add(MonthIntervals.Weekly);
            combobox_AutoSummaryInterval.Properties.Items.Add(MonthIntervals.Yearly);
            combobox_AutoSummaryInterval.SelectedItem = Config.SendSummary_Interval;

            checkEdit_User_TXSummary.Checked = Config.SendToUsersTxSummary;
            checkEdit_User_TxDone.Checked = Config.SendToUsersAfterTxDone;
            checkEdit_User_Suspend.Checked = Config.SendToUsersOnSuspend;

            checkEdit_Admin_StationsSummary.Checked = Config.SendSummaryToAdmin_IncludeStations;
            checkEdit_Admin_UsersSummary.Checked = Config.SendSummaryToAdmin_IncludeUsers;
            checkEdit_Admin_MeterSummary.Checked = Config.SendSummaryToAdmin_IncludeMeter;
            checkEdit_Admin_TXSummary.Checked = Config.SendToAdminTxSummary;
            
            checkEdit_Service_Connection.Checked = Config.SendSummaryToService_ConnectionError;
            checkEdit_Service_StationErrors.Checked = Config.SendSummaryToService_StationErrors;

            textBox_AdminAddress.Text = Config.MailAddresses_Admin;
            textBox_ServiceAddress.Text = Config.MailAddresses_Service;
            textBox_AlternativeAddress.Text = Config.MailAddresses_UnknownUserAlternative;
        }

        /// <summary>
        /// Writes into the clone held in Config, so a later EditValue read returns the edited copy.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.SendSummaryToService_ConnectionError = checkEdit_Service_Connection.Checked;
            Config.SendSummaryToService_StationErrors = checkEdit_Service_StationErrors.Checked;

            Config.SendToUsersTxSummary = checkEdit_User_TXSummary.Checked;
            Config.SendToUsersAfterTxDone = checkEdit_User_TxDone.Checked;
            Config.SendToUsersOnSuspend = checkEdit_User_Suspend.Checked;

            // Unboxing needs a selected item; the list holds only the five MonthIntervals values
            // added in FillControl.
            Config.SendSummary_Interval = (MonthIntervals)combobox_AutoSummaryInterval.SelectedItem;
            Config.SendSummaryToAdmin_IncludeStations = checkEdit_Admin_StationsSummary.Checked;
            Config.SendSummaryToAdmin_IncludeUsers = checkEdit_Admin_UsersSummary.Checked;
            Config.SendSummaryToAdmin_IncludeMeter = checkEdit_Admin_MeterSummary.Checked;
            Config.SendToAdminTxSummary = checkEdit_Admin_TXSummary.Checked;

            Config.MailAddresses_Admin = textBox_AdminAddress.Text;
            Config.MailAddresses_Service = textBox_ServiceAddress.Text;
            Config.MailAddresses_UnknownUserAlternative = textBox_AlternativeAddress.Text;

            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Controls are not copied back, so Config stays as it was last set.
            OwnerEdit.CancelPopup();
        }
    }
}
