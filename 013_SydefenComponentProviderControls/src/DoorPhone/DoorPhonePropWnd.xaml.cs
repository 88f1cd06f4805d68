/*
 * Edits the settings of one door phone: signal endpoint, SIP address, number, light switch and
 * door open tokens, default flag and camera connection. SetValues copies a DoorPhoneProperties
 * into the editors. On OK, GetValues writes the editors back into dpProperties, while GetEditValue
 * writes them into a row the caller passes. Port fields are parsed to int, giving 0 for empty or
 * unparsable text, and text fields become empty strings when the editor holds null. Errors are
 * logged and not rethrown, and OK closes the dialog with true even when copying failed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Utils.WpfUtils;
using DevExpress.Xpf.Editors;
using Sydefen.Definitions.DoorPhone;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone
{
    /// <summary>
    /// Interaction logic for DoorPhonePropWnd.xaml
    /// </summary>
    public partial class DoorPhonePropWnd : ThemeAwareWindow
    {
        private DoorPhoneProperties _dpProperties;
        public DoorPhoneProperties dpProperties
        {
            get { return _dpProperties; }
            set { _dpProperties = value; }
        }


        public DoorPhonePropWnd()
        {
            _dpProperties = new DoorPhoneProperties();
            InitializeComponent();
        }

        public DoorPhonePropWnd(object row)
        {
            // as yields null for any other type, so dpProperties is then null and GetValues on OK
            // throws inside its own try, writing nothing.
            dpProperties = row as DoorPhoneProperties;
            InitializeComponent();
        }

        private void BtnButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                GetValues();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            // Set after GetValues whether or not it succeeded, since GetValues logs its own
            // errors; setting DialogResult also closes a window shown as a dialog.
            DialogResult = true;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public void SetValues(DoorPhoneProperties dpp)
        {
            try
            {
                // Port values are stored as they are, so the editors may hold ints rather than
                // strings after this call.
                txtSignalPort.EditValue = dpp.SignalEndPointPort;
                txtSignalIP.EditValue = dpp.SignalEndPointIP;
                txtSIPAddress.EditValue = dpp.SIPAddress;
                txtNumber.EditValue = dpp.Number;
                txtLightSwitchToken.EditValue = dpp.LightSwitchToken;
                chkDefault.IsChecked = dpp.DefaultPhone;
                txtCameraIP.EditValue = dpp.CameraIP;
                txtCameraPort.EditValue = dpp.CameraPort;
                txtDoorOpenToken.EditValue = dpp.DoorOpenToken;
                txtCameraUsername.EditValue = dpp.CameraUserName;
                txtCameraPassword.EditValue = dpp.CameraPassword;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void GetValues()
        {
            try
            {
                // Fields are written in order and the first exception skips the rest, so a failed
                // field leaves the later ones unchanged. EditValue is cast to string before
                // parsing, which throws if the editor holds a non-string such as an int set by
                // SetValues; GetEditValue converts through ToString instead.
                dpProperties.SignalEndPointPort = txtSignalPort.EditValue == null ? 0 : MyConvertToInt((string)txtSignalPort.EditValue);
                dpProperties.SignalEndPointIP = txtSignalIP.EditValue == null ? String.Empty : (string)txtSignalIP.EditValue;
                dpProperties.SIPAddress = txtSIPAddress.EditValue == null ? string.Empty : (string)txtSIPAddress.EditValue;
                dpProperties.Number = txtNumber.EditValue == null ? string.Empty : (string)txtNumber.EditValue;
                dpProperties.LightSwitchToken = txtLightSwitchToken.EditValue == null ? string.Empty : (string)txtLightSwitchToken.EditValue;
                // IsChecked is bool?, so this cast throws when the box is indeterminate.
                dpProperties.DefaultPhone = (bool)chkDefault.IsChecked;
                dpProperties.CameraIP = txtCameraIP.EditValue == null ? String.Empty : (string)txtCameraIP.EditValue;
                dpProperties.CameraPort = txtCameraPort.EditValue == null ? 0 : MyConvertToInt((string)txtCameraPort.EditValue);
                dpProperties.DoorOpenToken = txtDoorOpenToken.EditValue == null ? String.Empty : (string)txtDoorOpenToken.EditValue;
                dpProperties.CameraUserName = txtCameraUsername.EditValue == null ? string.Empty : (string)txtCameraUsername.EditValue;
                dpProperties.CameraPassword = txtCameraPassword.EditValue == null ? string.Empty : (string)txtCameraPassword.EditValue;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }


        }

        public void GetEditValue(DoorPhoneProperties row)
        {
            try
            {
                // Converts any EditValue type: the int 5060 and the text "5060" both give 5060.
                row.SignalEndPointPort = ConvertObjectToInt(txtSignalPort.EditValue);
                row.SignalEndPointIP = txtSignalIP.EditValue == null ? string.Empty : (string)txtSignalIP.EditValue;
                row.SIPAddress = txtSIPAddress.EditValue == null ? string.Empty : (string)txtSIPAddress.EditValue;
                row.Number = txtNumber.EditValue == null ? string.Empty : (string)txtNumber.EditValue;
                row.LightSwitchToken = txtLightSwitchToken.EditValue == null ? string.Empty : (string)txtLightSwitchToken.EditValue;
                row.DefaultPhone = (bool)chkDefault.IsChecked;
                row.CameraIP = txtCameraIP.EditValue == null ? string.Empty : (string)txtCameraIP.EditValue;
                row.CameraPort = ConvertObjectToInt(txtCameraPort.EditValue);
                row.DoorOpenToken = txtDoorOpenToken.EditValue == null ? string.Empty : (string)txtDoorOpenToken.EditValue;
                row.CameraUserName = txtCameraUsername.EditValue == null ? string.Empty : (string)txtCameraUsername.EditValue;
                row.CameraPassword = txtCameraPassword.EditValue == null ? string.Empty : (string)txtCameraPassword.EditValue;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private int ConvertObjectToInt(object value)
        {
            int ret = 0;
            int temp;
            // TryParse fails on null, non-numeric text or values outside the int range, such as
            // "abc" or "3000000000", and ret then stays 0.
            bool bResult = int.TryParse(value?.ToString(), out temp);
            if (bResult == true)
            {
                ret = temp;
            }

            return ret;

        }
        /// <summary>
        /// Same as ConvertObjectToInt but takes text only: "8080" gives 8080, and "" gives 0.
        /// </summary>
        private int MyConvertToInt(string value)
        {
            int ret = 0;
            int temp;
            bool bResult = int.TryParse(value, out temp);
            if (bResult == true)
            {
                ret = temp;
            }

            return ret;
        }
    }
}
