/*
 * Modal dialog that edits the TCP/UDP part of a MultiIOSettings: a destination endpoint, an
 * optional source endpoint and, for UDP, an optional multicast address. The EditValue setter
 * stores a clone and fills the controls through UpdateUI, which runs again on Load. The OK handler
 * parses the text boxes into that clone and sets DialogResult.OK only once every enabled field is
 * valid, and the caller reads EditValue back after OK. The checkbox handlers switch the dependent
 * text boxes between read-only and editable.
 */
using System;
using System.Windows.Forms;
using System.Net;

using Sydefen.Definitions;

using Sydefen.Utils;
using Sydefen.Definitions.MultiIO;
using Sydefen.Utils.MultiIO;

namespace Sydefen.Editors.MultiIO {
    public partial class MultiIOTcpUdpSettingsForm : DevExpress.XtraEditors.XtraForm {
        
        public MultiIOSettings EditValue {
            get {
                return _EditValue;
            }
            set {
                if (value != null) {
                    // The form edits the object returned by Clone rather than the caller's
                    // instance, and a null value is replaced by default settings.
                    _EditValue = value.Clone() as MultiIOSettings;
                }
                else {
                    _EditValue = new MultiIOSettings();
                }
                // Filling the controls here lets them reflect the value even when it is set before
                // the form loads.
                this.UpdateUI();
            }
        }
        private MultiIOSettings _EditValue = new MultiIOSettings();
        
        /// <summary>
        /// Defaults to Udp, and any other value makes UpdateUI disable the multicast checkbox.
        /// </summary>
        public MultiIOTransportTypes TransportType = MultiIOTransportTypes.Udp;
        public MultiIOTcpUdpSettingsForm() {
            InitializeComponent();
        }

        private void btnOkay_Click(object sender, EventArgs e) {
            // Starting from None keeps the modal dialog open whenever a later check fails, because
            // only an assignment of OK closes it.
            DialogResult = DialogResult.None;
            
            // The destination is required: when ParseIpEndPoint returns null, only an error is
            // shown and nothing is stored.
            IPEndPoint destIp = MultiIODataTypeConverter.Singleton.ParseIpEndPoint(_tbDestIpPort.Text);
            if (destIp != null) {
                _EditValue.TcpUdpDestination = destIp;
                if (_cbUseIp.Checked) {
                    IPEndPoint srcIp = MultiIODataTypeConverter.Singleton.ParseIpEndPoint(_tbSrcIpPort.Text);
                    if (srcIp != null) {
                        _EditValue.TcpUdpSource = srcIp;
                        DialogResult = DialogResult.OK;
                    }
                    else {
                        MsgBoxes.Error("invalid IP");
                    }
                }
                else {
                    _EditValue.TcpUdpSource = new IPEndPoint(IPAddress.Parse("0.0.0.0"), 0);
                    DialogResult = DialogResult.OK;
                }

                // Multicast is checked only after the endpoints succeeded. An address that cannot
                // be parsed, or that fails the class D check, clears the multicast address and
                // keeps the dialog open.
                if (DialogResult == DialogResult.OK) {
                    if (_cbMulticast.Checked) {
                        try {
                            _EditValue.TcpUdpMulticastIPAddress = IPAddress.Parse(_tbMulticastIp.Text);
                            if (!MultiIOTransportHelper.IsClassDAddress(_EditValue.TcpUdpMulticastIPAddress)) {
                                _EditValue.TcpUdpMulticastIPAddress = null;
                                DialogResult = DialogResult.None;
                                MsgBoxes.Error("invalid class D address");
                            }
                        }
                        catch (Exception) {
                            _EditValue.TcpUdpMulticastIPAddress = null;
                            DialogResult = DialogResult.None;
                            MsgBoxes.Error("invalid IP");
                        }
                    }
                    else {
                        // An unchecked multicast box always clears any earlier multicast address.
                        _EditValue.TcpUdpMulticastIPAddress = null;
                    }
                }
            }
            else {
                MsgBoxes.Error("invalid ip");
            }
           
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            // Cancel closes the dialog, so ButtonPressed writes nothing back.
            DialogResult = DialogResult.Cancel;
        }

        private void TcpUdpPreferencesEditorForm_Load(object sender, EventArgs e) {
            this.UpdateUI();
        }

        private void UpdateUI() {
            if (_EditValue != null) {
                if (_EditValue.TcpUdpSource != null && (_EditValue.TcpUdpSource.Address.ToString() != "0.0.0.0" || _EditValue.TcpUdpSource.Port != 0)) {
                    // This must run before the multicast block, because the _cbUseIp
                    // CheckedChanged handler unchecks multicast, and restoring multicast
                    // afterwards keeps it checked.
                    _cbUseIp.Checked = true;
                    _tbSrcIpPort.ReadOnly = false;
                    _tbSrcIpPort.Text = _EditValue.TcpUdpSource.Address.ToString() + ":" + _EditValue.TcpUdpSource.Port.ToString();
                }
                else {
                    _cbUseIp.Checked = false;
                    _tbSrcIpPort.ReadOnly = true;
                    _tbSrcIpPort.Text = "0.0.0.0:0";
                }            
                
                _tbDestIpPort.Text = _EditValue.TcpUdpDestination.Address.ToString() + ":" + _EditValue.TcpUdpDestination.Port.ToString();
                

                // Multicast state is restored only for UDP, and for any other transport the
                // checkbox is disabled.
                if (this.TransportType == MultiIOTransportTypes.Udp) {
                    if (_EditValue.TcpUdpMulticastIPAddress != null) {
                        _cbMulticast.Checked = true;
                        _tbMulticastIp.ReadOnly = false;
                        _tbMulticastIp.Text = _EditValue.TcpUdpMulticastIPAddress.ToString();
                    }
                }
                else {
                    _cbMulticast.Enabled = false;
                }                            
            }
        }

        /// <summary>
        /// Toggling the source option always clears multicast, and multicast stays enabled only
        /// while a source endpoint is used.
        /// </summary>
        private void _cbUseIp_CheckedChanged(object sender, EventArgs e) {
            if (_cbUseIp.Checked) {
                _tbSrcIpPort.ReadOnly = false;                
                _cbMulticast.Enabled = true;
                _cbMulticast.Checked = false;
            }
            else {
                _tbSrcIpPort.ReadOnly = true;
                _cbMulticast.Checked = false;
                _cbMulticast.Enabled = false;
            }
        }

        /// <summary>
        /// The multicast address can be typed only while multicast is checked.
        /// </summary>
        private void _cbMulticast_CheckedChanged(object sender, EventArgs e) {
            if (_cbMulticast.Checked) {
                _tbMulticastIp.ReadOnly = false;                
            }
            else {
                _tbMulticastIp.ReadOnly = true;
            }
        }



    }
}
