/*
 * Edits BACnet communication settings inside a popup. Setting EditValue stores a clone of the
 * given settings, or fresh defaults when given null, and FillControl loads that working copy into
 * the controls. OK writes every control back into the same copy and closes the owning popup.
 * Cancel closes the popup without writing anything back. OwnerEdit must be assigned by the host
 * before either button is clicked, because both handlers call it. The three transport check boxes
 * share RadioGroupIndex 1, so they act as radio buttons, and their CheckedChanged handlers switch
 * the tab control to the matching page.
 */
using DevExpress.XtraEditors;
using System;
using System.IO.BACnet;
using System.Windows.Forms;

namespace Sydefen.Editors.BacNet
{
    public partial class CommunicationSettingsUC : UserControl
    {
        /// <summary>
        /// Working copy that the controls edit. The getter returns this same object, so it holds
        /// control values only after OK has written them.
        /// </summary>
        private Definitions.BacNetCommon.BacNetCommunicationSettings Config = new Definitions.BacNetCommon.BacNetCommunicationSettings();
        public CommunicationSettingsUC()
        {
            InitializeComponent();

            // The items are boxed enum values, not strings. FillControl can therefore select an
            // item by enum value, and OK can unbox SelectedItem straight back to
            // BacnetMaxSegments.
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG0);
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG2);
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG4);
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG8);
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG16);
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG32);
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG64);
            comboBoxEdit_MaxSegments.Properties.Items.Add(BacnetMaxSegments.MAX_SEG65);
        }

        public Definitions.BacNetCommon.BacNetCommunicationSettings EditValue
        {
            get { return Config; }
            set
            {
                if (value != null)
                {
                    // Keeps the object returned by Clone rather than the caller's reference, so
                    // the popup works on its own instance.
                    Config = (Definitions.BacNetCommon.BacNetCommunicationSettings)value.Clone();
                }
                else
                {
                    Config = new Definitions.BacNetCommon.BacNetCommunicationSettings();
                }
                FillControl();
            }
        }

        private void FillControl()
        {
            // If CommunicationType is none of these three values, no box is checked here and the
            // previously shown tab stays selected.
            if (Config.CommunicationType == Definitions.BacNet.CommunicationType.UDP)
            {
                chk_UDP.Checked = true;
            }
            else if(Config.CommunicationType == Definitions.BacNet.CommunicationType.TCP)

            {
                chk_TCP.Checked = true;
            }
            else if (Config.CommunicationType == Definitions.BacNet.CommunicationType.Secure)
            {
                checkEdit_Secure.Checked = true;
            }

            spinEdit_Retries.Value = (decimal)Config.Retries;
            spinEdit_Timeout.Value = (decimal)Config.Timeout;
            spinEdit_PRopWindowSize.Value = (decimal)Config.ProposedWindowSize;
            // The stored int goes through Byte to the enum type so that it compares equal to one
            // of the eight boxed items added in the constructor.
            comboBoxEdit_MaxSegments.SelectedItem = (BacnetMaxSegments)(Byte)Config.BacnetMaxSegments;
            textEdit_IPAddress.Text = Config.IPAddress;
            // The designer limits the port spin to 47808..47823 and the payload spin to
            // 100..1472.
            spinEdit_Port.Value = Config.Port;
            checkEdit_ExclusivePort.Checked = Config.ExclusivePort;
            checkEdit_DirectedBroadcadsts.Checked = Config.DirectedBroadCasts;
            checkEdit_DontFragment.Checked = Config.DontFragment;
            spinEdit_MaxPayload.Value = Config.MaxPayload;
            textEdit_NetworkAdapterName.Text = Config.TcpInterfaceFriendlyName;
            // SecureConnectionConfig is dereferenced without a check, so the settings object must
            // carry one, including defaults made on null input.
            textEdit_UUID.Text = Config.SecureConnectionConfig.UUID;
            textEdit_HubUri.Text = Config.SecureConnectionConfig.HubUri;
            textEdit_FailoverHubUri.Text =  Config.SecureConnectionConfig.FailoverHubUri;
            checkEdit_DirectConnect.Checked = Config.SecureConnectionConfig.DirectConnect;
            textEdit_Certificate.Text = Config.SecureConnectionConfig.Certificatefile;
            textEdit_CertificatePassword.Text = Config.SecureConnectionConfig.CertificatefilePassword;
            textEdit_HubCertificate.Text = Config.SecureConnectionConfig.HubOrCaCertificatefile;
            checkEdit_VerifyRemoteCertificate.Checked = Config.SecureConnectionConfig.VerifyRemoteCertificate;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // The boxes are tested in UDP, TCP, Secure order. If none is checked,
            // CommunicationType keeps the value it had.
            if (chk_UDP.Checked)
            {
                Config.CommunicationType = Definitions.BacNet.CommunicationType.UDP;
            }
            else if (chk_TCP.Checked)
            {
                Config.CommunicationType = Definitions.BacNet.CommunicationType.TCP;
            }
            else if (checkEdit_Secure.Checked)
            {
                Config.CommunicationType = Definitions.BacNet.CommunicationType.Secure;
            }

            Config.Retries = (int)spinEdit_Retries.Value;
            Config.Timeout = (int)spinEdit_Timeout.Value;
            // The spin range of 1..50 always fits the byte cast.
            Config.ProposedWindowSize =(byte)spinEdit_PRopWindowSize.Value;
            // The int stored here is the enum's numeric value, which FillControl turns back into
            // an enum item.
            Config.BacnetMaxSegments = (int)(BacnetMaxSegments)comboBoxEdit_MaxSegments.SelectedItem;
            Config.IPAddress = textEdit_IPAddress.Text;
            Config.Port = (int)spinEdit_Port.Value;
            Config.ExclusivePort = checkEdit_ExclusivePort.Checked;
            Config.DirectedBroadCasts = checkEdit_DirectedBroadcadsts.Checked;
            Config.DontFragment = checkEdit_DontFragment.Checked;
            Config.MaxPayload = (int)spinEdit_MaxPayload.Value;
            Config.TcpInterfaceFriendlyName = textEdit_NetworkAdapterName.Text;
            // Convert.ToString leaves the text unchanged when it is a string.
            Config.SecureConnectionConfig.UUID = Convert.ToString(textEdit_UUID.Text);
            Config.SecureConnectionConfig.HubUri = Convert.ToString(textEdit_HubUri.Text);
            Config.SecureConnectionConfig.FailoverHubUri = Convert.ToString(textEdit_FailoverHubUri.Text);
            Config.SecureConnectionConfig.DirectConnect = checkEdit_DirectConnect.Checked;
            Config.SecureConnectionConfig.Certificatefile = Convert.ToString(textEdit_Certificate.Text);
            Config.SecureConnectionConfig.CertificatefilePassword = Convert.ToString(textEdit_CertificatePassword.Text);
            Config.SecureConnectionConfig.HubOrCaCertificatefile = Convert.ToString(textEdit_HubCertificate.Text);
            Config.SecureConnectionConfig.VerifyRemoteCertificate = checkEdit_VerifyRemoteCertificate.Checked;

            // Called only after every field has been written into Config, so the copy is complete
            // when the popup closes.
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Writes nothing back, so Config keeps the values FillControl loaded.
            OwnerEdit.CancelPopup();
        }

        private void EditValueChanged(object sender, EventArgs e)
        {

        }

        private void chk_UDP_CheckedChanged(object sender, EventArgs e)
        {
            // The UDP page holds the IP address, port, exclusive port, broadcast, fragmentation
            // and payload controls.
            tabCrtlCommunication.SelectedTabPage = tabPage_UDP;
        }

        private void chk_TCP_CheckedChanged(object sender, EventArgs e)
        {
            // The TCP page holds only the network adapter name field.
            tabCrtlCommunication.SelectedTabPage = tabPage_TCP;
        }

        private void checkEdit_Secure_CheckedChanged(object sender, EventArgs e)
        {
            // The Secure page holds the UUID, hub and failover hub URIs, certificate files,
            // password and verification options.
            tabCrtlCommunication.SelectedTabPage = tabPage_Secure;
        }
    }
}
