/*
 * Lets a user edit one nested-list doorphone entry in a popup, spread over tab pages for SIP
 * account, phone line, network, codecs, voice quality, doorphones, doorphone defaults and IP
 * camera. The constructor fills the fixed combo boxes and the ringtone lists. Assigning EditValue
 * then pushes the settings into the controls through SetFormValues. On Ok, GetFormValues builds a
 * fresh VoipConfigurationContainer from the controls, stores it in the held settings, makes sure a
 * Guid is set and raises ButtonClicked with a close-up flag of true. Cancel raises the same event
 * with the held value unchanged and a flag of false.
 */
namespace Sydefen.Editors.NestedList.DPSettingsEditor
{
    using System;
    using System.Windows.Forms;
    using Utils.NetworkTools;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using Definitions.VoIP;
    using System.Net;
    using Definitions.DoorPhone;
    using Definitions;
    using System.IO;
    using Definitions.Paths;

    /// <summary>
    /// class for editing a nested list dp settings
    /// </summary>
    public partial class NestedListDPEditPopup : UserControl
    {
        #region Events

        /// <summary>
        /// Delegate for the ButtonClicked event
        /// </summary>
        public delegate void EventDelegate(object sender, CloseUpEventArgs cuea);

        /// <summary>
        /// Event to be called when the ok button is clicked
        /// </summary>
        public event EventDelegate ButtonClicked;

        #endregion

        #region Attributes

        /// <summary>
        /// returns the value from the editing process 
        /// </summary>
        public NestedListDPSettings EditValue
        {
            // Returns the object the popup edits, which on Ok carries the new DpSettings; before
            // any assignment it is the default instance created with the field.
            get { return _EditValue; }
            set
            {
                // A null assignment is ignored, so the previous value and the control contents
                // stay as they were.
                if (value != null)
                {
                    // The popup keeps the object returned by Clone rather than the caller's
                    // reference, and later writes only into that object.
                    _EditValue = (NestedListDPSettings)value.Clone();
                    // Must run after the field is set, because SetFormValues may fill empty codec
                    // lists on this same DpSettings instance.
                    SetFormValues(_EditValue.DpSettings);
                }
            }
        }

        /// <summary>
        /// EditValue member
        /// </summary>
        private NestedListDPSettings _EditValue = new NestedListDPSettings();

        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public NestedListDPEditPopup()
        {
            // Creates the controls first, since every later line adds items to combo boxes that
            // InitializeComponent creates.
            this.InitializeComponent();
            //Initialize Keep Alive Mode ComboBox
            this.cmbKeepAliveMode.Properties.Items.Add(EibKeepAliveMode.None);
            this.cmbKeepAliveMode.Properties.Items.Add(EibKeepAliveMode.Update);
            this.cmbKeepAliveMode.Properties.Items.Add(EibKeepAliveMode.Request);
            // This is only a starting choice. A later EditValue assignment overwrites it with the
            // stored mode.
            this.cmbKeepAliveMode.SelectedItem = EibKeepAliveMode.Request;
            //Initialize Transportmode ComboBox
            this.cmbTransportType.Properties.Items.Add(EibTransportType.UDP);
            this.cmbTransportType.Properties.Items.Add(EibTransportType.TCP);
            this.cmbTransportType.Properties.Items.Add(EibTransportType.SSL);
            this.cmbTransportType.Properties.Items.Add(EibTransportType.UdpAndTcp);
            this.cmbTransportType.Properties.Items.Add(EibTransportType.All);
            // Selects All as the starting transport until SetFormValues applies the stored value.
            this.cmbTransportType.SelectedItem = EibTransportType.All;
            //Initialize SRTP Mode ComboBox
            this.cmbSRTPMode.Properties.Items.Add(EibSRTPMode.None);
            this.cmbSRTPMode.Properties.Items.Add(EibSRTPMode.Mandatory);
            this.cmbSRTPMode.Properties.Items.Add(EibSRTPMode.Optional);
            // Starts with Optional selected; the stored mode replaces it when EditValue is set.
            this.cmbSRTPMode.SelectedItem = EibSRTPMode.Optional;
            //Initialize Noise Reduction ComboBox
            this.cmbNoiseReductionLevel.Properties.Items.Add(EiBNoiseReductionLevel.Off);
            this.cmbNoiseReductionLevel.Properties.Items.Add(EiBNoiseReductionLevel.Level1);
            this.cmbNoiseReductionLevel.Properties.Items.Add(EiBNoiseReductionLevel.Level2);
            this.cmbNoiseReductionLevel.Properties.Items.Add(EiBNoiseReductionLevel.Level3);
            // Level2 is the starting noise reduction level before any settings are loaded.
            this.cmbNoiseReductionLevel.SelectedItem = EiBNoiseReductionLevel.Level2;
            //Initialize Local IP ComboBox
            this.cmbLocalIP.Properties.Items.Add(NetworkTools.GetLocalIPAddress().ToString());
            // The list holds a single entry, the address from NetworkTools, so index 0 is always
            // that address.
            this.cmbLocalIP.SelectedIndex = 0;
            //Initialize Doorphone Treelist Properties
            this.treeListDoorphoneProperties.OptionsView.AutoWidth = false;
            this.treeListDoorphoneProperties.OptionsView.ShowColumns = true;
            // Keeps the first column, the one bound to the doorphone number, at a fixed width;
            // AutoWidth is off, so the grid scrolls horizontally instead of shrinking columns.
            this.treeListDoorphoneProperties.Columns[0].OptionsColumn.FixedWidth = true;
            //Initialize Gloabal Codec ComBoxes
            this.cmbVideoQuality.Properties.Items.Add(EiBVideoQuality.LOW);
            this.cmbVideoQuality.Properties.Items.Add(EiBVideoQuality.AVERAGE);
            this.cmbVideoQuality.Properties.Items.Add(EiBVideoQuality.GOOD);
            this.cmbVideoQuality.Properties.Items.Add(EiBVideoQuality.EXCELLENT);
            // Selects AVERAGE as the starting video quality until stored codec settings are
            // applied.
            this.cmbVideoQuality.SelectedItem = EiBVideoQuality.AVERAGE;
            //Fill Ringtone Comboboxes with data
            this.FillRingToneCmbs();
        }

        /// <summary>
        /// Puts "Default" at index 0 of both ringtone lists, then appends every .wav path found in
        /// the ringtone folder to each list in the same order. SetFormValues falls back to index 0
        /// for an empty stored path, and GetFormValues turns "Default" back into an empty path.
        /// </summary>
        private void FillRingToneCmbs()
        {
            try
            {
                this.cmbRingtone.Properties.Items.Add("Default");
                this.cmbRingtoneBack.Properties.Items.Add("Default");
                // Directory.GetFiles returns full paths, so the items, the tooltips and the saved
                // ringtone paths are all full file paths.
                string[] FilePaths = Directory.GetFiles(PathDef.GetDoorPhoneRingTonesPath, "*.wav");
                foreach (string str in FilePaths)
                {
                    this.cmbRingtone.Properties.Items.Add(str);
                    this.cmbRingtoneBack.Properties.Items.Add(str);
                }
                // The handlers are attached after the lists are filled. If GetFiles throws, the
                // catch is reached first, so the lists hold only "Default" and no tooltip handlers
                // are attached.
                this.cmbRingtone.SelectedIndexChanged += this.cmbRingtone_SelectedIndexChanged;
                this.cmbRingtoneBack.SelectedIndexChanged += this.cmbRingtoneBack_SelectedIndexChanged;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void cmbRingtone_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem can be null when nothing is chosen; without this check ToString
                // would throw, and the catch would only log the error.
                if (this.cmbRingtone.SelectedItem != null)
                {
                    // Shows the full item text, a complete file path, as the tooltip of the combo
                    // box.
                    this.cmbRingtone.ToolTip = this.cmbRingtone.SelectedItem.ToString();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void cmbRingtoneBack_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Same null guard as for the main ringtone list.
                if (this.cmbRingtoneBack.SelectedItem != null)
                {
                    // Shows the full selected path of the second ringtone list as its tooltip.
                    this.cmbRingtoneBack.ToolTip = this.cmbRingtoneBack.SelectedItem.ToString();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the values from VoipConfigurationContainer to the dialog.
        /// </summary>
        private void SetFormValues(VoipConfigurationContainer VoipSettings)
        {
            // SIPAccount Tab
            this.txtDisplayName.EditValue          = VoipSettings.SIPAccount.DisplayName;
            // Each SIP account field maps one-to-one onto a text edit, and GetFormValues reads the
            // same edits back into the same properties.
            this.txtUserName.EditValue             = VoipSettings.SIPAccount.UserName;
            this.txtRegisterName.EditValue         = VoipSettings.SIPAccount.RegisterName;
            this.txtPassword.EditValue             = VoipSettings.SIPAccount.RegisterPassword;
            this.txtDomain.EditValue               = VoipSettings.SIPAccount.DomainHost;
            this.txtOutboundProxy.EditValue        = VoipSettings.SIPAccount.Proxy;
            this.spinEditDomainPort.EditValue      = VoipSettings.SIPAccount.DomainPort;
            this.chkRegistrationRequired.Checked   = VoipSettings.SIPAccount.RegistrationRequired;

            // Phoneline Tab
            this.cmbKeepAliveMode.SelectedItem     = VoipSettings.PhoneLineSetting.KeepAliveMode;
            // The interval goes into the spin edit unchanged. The lower bound of 5 is applied only
            // when reading the value back.
            this.spinEditKeepAliveInterval.EditValue = VoipSettings.PhoneLineSetting.KeepAliveInterval;
            this.chkAutoAnswer.Checked             = VoipSettings.PhoneLineSetting.AutoAnswer;
            
            // Network Tab
            this.cmbLocalIP.SelectedItem           = VoipSettings.NetworkSetting.LocalIP == null ? null : VoipSettings.NetworkSetting.LocalIP.ToString();
            this.cmbTransportType.SelectedItem     = VoipSettings.NetworkSetting.TransportType;
            this.cmbSRTPMode.SelectedItem          = VoipSettings.NetworkSetting.SRTPMode;
            this.chkAutoDetectNat.Checked          = VoipSettings.NetworkSetting.AutoDetectNat;
            // Codecs Tab
            if (VoipSettings.AudioCodecSettings.Count == 0)
            {
                // existing codec settings was empty, so fill the param.
                VoipSettings.AudioCodecSettings.FillList();
            }
            // Clearing before adding means a second EditValue assignment replaces the rows instead
            // of appending to them.
            this.treeListAudioCodecs.Nodes.Clear();
            foreach (VoipAudioCodecInfo Info in VoipSettings.AudioCodecSettings)
            {
                // Cell values are given in column order, name then checked state, matching tcName
                // and tcSelected.
                this.treeListAudioCodecs.Nodes.Add(new object[] { Info.Name, Info.IsChecked });
            }
            if (VoipSettings.VideoCodecSettings.Count == 0)
            {
                // existing codec settings was empty, so fill the param.
                VoipSettings.VideoCodecSettings.FillList();
            }
            // Rebuilt from scratch for the same reason as the audio list; each row holds the name
            // and the IsSelected flag.
            this.treeListVideoCodecs.Nodes.Clear();
            foreach (VoipVideoCodecInfo Info in VoipSettings.VideoCodecSettings)
            {
                this.treeListVideoCodecs.Nodes.Add(new object[] { Info.Name, Info.IsSelected });
            }
            //Video Quality is a global setting, so assign the value to the correct slot
            this.cmbVideoQuality.SelectedItem = VoipSettings.VideoCodecSettings.VideoQuality;
            // Voice Quality Tab
            this.chkEchoCancellation.Checked = VoipSettings.VoiceQualitySettings.EchoCancellation;
            this.chkAutoGainControl.Checked = VoipSettings.VoiceQualitySettings.AutoGainControl;
            this.spinEditEchoDelay.EditValue = VoipSettings.VoiceQualitySettings.EchoDelay;
            this.spinEditMaxGain.EditValue = VoipSettings.VoiceQualitySettings.MaxGain;
            // The stored enum value is selected directly, which matches because the constructor
            // filled the list with the same enum values.
            this.cmbNoiseReductionLevel.SelectedItem = VoipSettings.VoiceQualitySettings.NoiseReductionLevel;
            // Doorphone Tab
            SetDoorPhoneList(VoipSettings.DpPropertiesList);
            // Doorphone default properties
            this.txtNumber.EditValue = VoipSettings.DPSettings.DoorPhoneNumber;
            this.txtDtmfKey.EditValue = VoipSettings.DPSettings.KeyDtmfSignal;
            this.txtDtmfLight.EditValue = VoipSettings.DPSettings.LightDtmfSignal;
            // IP Camera Tab
            this.txtUrl.EditValue = VoipSettings.IPCamSettings.DpIPCameraUrl;
            this.spinEditFramesPerSecond.EditValue = VoipSettings.IPCamSettings.DpIPCameraFramesPerSecond;
            this.txtIPCamUserName.EditValue = VoipSettings.IPCamSettings.DpIPCameraUsername;
            this.txtIPCamPassword.EditValue = VoipSettings.IPCamSettings.DpIPCameraPassword;
            // The audio-only and ringtone-on flags sit on the Phoneline tab, even though they are
            // set here after the IP camera fields.
            this.chkAudioCall.Checked = VoipSettings.AudioCallOnly;
            this.chkRingToneOn.Checked = VoipSettings.RingToneOn;

            // With an empty stored path, "Default" at index 0 is chosen. Otherwise the item equal
            // to the path is selected, compared by exact string value. If no item matches, the
            // selection stays as it was before.
            if (!string.IsNullOrEmpty(VoipSettings.RingToneFilePath))
            {
                foreach (var cmbitem in this.cmbRingtone.Properties.Items)
               {
                   if (cmbitem != null)
                   {
                       // The null check comes first because Equals is called on the item cast to
                       // string.
                       if ((cmbitem as string).Equals(VoipSettings.RingToneFilePath))
                       {
                           this.cmbRingtone.SelectedItem = cmbitem;
                       }
                   }
               }
            }
            else
            {
                // Index 0 is the "Default" entry added in FillRingToneCmbs.
                this.cmbRingtone.SelectedIndex = 0;
            }

            // Same matching rule for the second ringtone path: an exact match is selected, and an
            // empty path falls back to "Default".
            if (!string.IsNullOrEmpty(VoipSettings.RingToneBackFilePath))
            {
                foreach (var cmbitem in this.cmbRingtoneBack.Properties.Items)
                {
                    if (cmbitem != null)
                    {
                        if ((cmbitem as string).Equals(VoipSettings.RingToneBackFilePath))
                        {
                            this.cmbRingtoneBack.SelectedItem = cmbitem;
                        }
                    }
                }
            }
            else
            {
                this.cmbRingtoneBack.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds the doorphone properties to the doorphone settings dialog.
        /// </summary>
        private void SetDoorPhoneList(DoorPhonePropertiesList DpProperties)
        {
            // Removes old rows so each call shows exactly the entries of DpProperties.
            this.treeListDoorphoneProperties.Nodes.Clear();
            foreach (DoorPhoneProperties properties in DpProperties)
            {
                // The array is stored by column position in the grid's Columns collection, not by
                // display order. So Number goes to the column captioned Displayname, and
                // CameraPort goes to the eighth column even though it is displayed last.
                // GetFormValues reads these positions back.
                this.treeListDoorphoneProperties.Nodes.Add(new object[] { properties.Number, properties.SIPAddress, properties.DoorOpenToken, properties.LightSwitchToken, properties.SignalEndPointIP, properties.SignalEndPointPort, properties.CameraIP, properties.CameraPort, properties.CameraUserName, properties.CameraPassword });
            }
        }

        /// <summary>
        /// Gets the values from dialog.
        /// </summary>
        private VoipConfigurationContainer GetFormValues()
        {
            // A new container is built on each call, so any setting not read from a control keeps
            // that container's default value.
            VoipConfigurationContainer VoipSettings = new VoipConfigurationContainer();
            // Any exception is logged, and the container is returned as filled up to that point,
            // so later fields keep their defaults.
            try
            {
                VoipSettings.AudioCallOnly = this.chkAudioCall.Checked;
                // A non-string or missing selection becomes an empty path. The next line also
                // turns "Default" into an empty path, so, for example, selecting "Default" stores
                // an empty string, and that string selects index 0 again on the next load.
                VoipSettings.RingToneFilePath = string.IsNullOrEmpty(this.cmbRingtone.SelectedItem as string) ? string.Empty : this.cmbRingtone.SelectedItem as string;
                VoipSettings.RingToneFilePath = VoipSettings.RingToneFilePath.Equals("Default") ?  string.Empty : VoipSettings.RingToneFilePath;
                
                // Same two-step mapping for the second ringtone: a missing selection or "Default"
                // becomes an empty path.
                VoipSettings.RingToneBackFilePath = string.IsNullOrEmpty(this.cmbRingtoneBack.SelectedItem as string) ? string.Empty : this.cmbRingtoneBack.SelectedItem as string;
                VoipSettings.RingToneBackFilePath = VoipSettings.RingToneBackFilePath.Equals("Default") ? string.Empty : VoipSettings.RingToneBackFilePath;

                VoipSettings.RingToneOn     = this.chkRingToneOn.Checked;
                // SIPAccount Tab
                VoipSettings.SIPAccount.DisplayName         = this.txtDisplayName.EditValue as string;
                // The "as string" cast yields null for an empty or non-string edit value, so these
                // SIP fields can be stored as null.
                VoipSettings.SIPAccount.UserName            = this.txtUserName.EditValue as string;
                VoipSettings.SIPAccount.RegisterName        = this.txtRegisterName.EditValue as string;
                VoipSettings.SIPAccount.RegisterPassword    = this.txtPassword.EditValue as string;
                VoipSettings.SIPAccount.Proxy               = this.txtOutboundProxy.EditValue as string;
                VoipSettings.SIPAccount.RegistrationRequired = this.chkRegistrationRequired.Checked;
                VoipSettings.SIPAccount.DomainHost          = this.txtDomain.EditValue as string;
                // The spin edit holds a decimal; Convert.ToInt32 turns it into an int, and a null
                // value becomes 0.
                VoipSettings.SIPAccount.DomainPort          = Convert.ToInt32(this.spinEditDomainPort.EditValue);
                // Phoneline Tab
                VoipSettings.PhoneLineSetting.AutoAnswer = this.chkAutoAnswer.Checked;
                // The direct cast assumes a mode is selected, and the constructor preselects one.
                // A null here would throw and end filling at this point.
                VoipSettings.PhoneLineSetting.KeepAliveMode = (EibKeepAliveMode)this.cmbKeepAliveMode.SelectedItem;
                int KeepAlive = Convert.ToInt32(this.spinEditKeepAliveInterval.EditValue);
                // Intervals below 5 seconds are raised to 5. For example, 0 gives 5 and 30 stays
                // 30.
                VoipSettings.PhoneLineSetting.KeepAliveInterval = (KeepAlive < 5) ? 5 : KeepAlive;
                // Network Tab
                string SelectedIP = this.cmbLocalIP.SelectedItem as string;
                // The address is parsed only when a string item is selected; otherwise LocalIP
                // keeps the container's default.
                if (SelectedIP != null)
                {
                    VoipSettings.NetworkSetting.LocalIP = IPAddress.Parse(SelectedIP);
                }
                VoipSettings.NetworkSetting.TransportType = (EibTransportType)this.cmbTransportType.SelectedItem;
                VoipSettings.NetworkSetting.SRTPMode = (EibSRTPMode)this.cmbSRTPMode.SelectedItem;
                VoipSettings.NetworkSetting.AutoDetectNat = this.chkAutoDetectNat.Checked;
                // Codecs Tab
                VoipSettings.VideoCodecSettings.Clear();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode Node in this.treeListVideoCodecs.Nodes)
                {
                    VoipSettings.VideoCodecSettings.Add(new VoipVideoCodecInfo() { Name = (string)Node.GetValue(tcName.AbsoluteIndex), IsSelected = (bool)Node.GetValue(tcSelected.AbsoluteIndex) });
                }
                VoipSettings.AudioCodecSettings.Clear();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode Node in this.treeListAudioCodecs.Nodes)
                {
                    // Each audio row becomes a codec entry in grid order, so the Move Up and Move
                    // Down order in the grid becomes the stored list order.
                    VoipSettings.AudioCodecSettings.Add(new VoipAudioCodecInfo() { Name = (string)Node.GetValue(tcName.AbsoluteIndex), IsChecked = (bool)Node.GetValue(tcSelected.AbsoluteIndex) });
                }
                // Video quality is kept on the video codec collection itself, so it must be set
                // after that collection has been rebuilt.
                VoipSettings.VideoCodecSettings.VideoQuality = (EiBVideoQuality)this.cmbVideoQuality.SelectedItem;
                // Voice Quality Tab
                VoipSettings.VoiceQualitySettings.EchoCancellation = this.chkEchoCancellation.Checked;
                VoipSettings.VoiceQualitySettings.AutoGainControl = this.chkAutoGainControl.Checked;
                VoipSettings.VoiceQualitySettings.EchoDelay = Convert.ToInt32(this.spinEditEchoDelay.EditValue);
                VoipSettings.VoiceQualitySettings.MaxGain = Convert.ToInt32(this.spinEditMaxGain.EditValue);
                // Casts the selected item back to the enum; the constructor's preselection means
                // an item is normally present.
                VoipSettings.VoiceQualitySettings.NoiseReductionLevel = (EiBNoiseReductionLevel)this.cmbNoiseReductionLevel.SelectedItem;
                // Doorphone Tab
                VoipSettings.DpPropertiesList.Clear();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in this.treeListDoorphoneProperties.Nodes)
                {
                    // Text cells that are null become empty strings, port cells go through
                    // Convert.ToInt32 so null gives 0, and DefaultPhone is always false for grid
                    // entries. The first column's value is stored as Number, mirroring
                    // SetDoorPhoneList.
                    VoipSettings.DpPropertiesList.Add(new DoorPhoneProperties() { CameraIP = node.GetValue(tcCameraIP.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcCameraIP.AbsoluteIndex), CameraPassword = node.GetValue(tcCameraPassword.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcCameraPassword.AbsoluteIndex), CameraPort = Convert.ToInt32(node.GetValue(tcCameraPort)), CameraUserName = node.GetValue(tcCameraUserName.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcCameraUserName.AbsoluteIndex), DefaultPhone = false, DoorOpenToken = node.GetValue(tcOpenToken.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcOpenToken.AbsoluteIndex), LightSwitchToken = node.GetValue(tcLightSwitchToken.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcLightSwitchToken.AbsoluteIndex), Number = node.GetValue(tcDisplayName.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcDisplayName.AbsoluteIndex), SignalEndPointIP = node.GetValue(tcSignalIP.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcSignalIP.AbsoluteIndex), SignalEndPointPort = Convert.ToInt32(node.GetValue(tcSignalPort.AbsoluteIndex)), SIPAddress = node.GetValue(tcSIPAddress.AbsoluteIndex) == null ? string.Empty : (string)node.GetValue(tcSIPAddress.AbsoluteIndex) });
                }
                // Doorphone default settings
                VoipSettings.DPSettings.DoorPhoneNumber = this.txtNumber.EditValue == null ? string.Empty : (string)this.txtNumber.EditValue;
                // Missing default doorphone values are stored as empty strings rather than null.
                VoipSettings.DPSettings.KeyDtmfSignal   = this.txtDtmfKey.EditValue == null ? string.Empty : (string)this.txtDtmfKey.EditValue;
                VoipSettings.DPSettings.LightDtmfSignal = this.txtDtmfLight.EditValue == null ? string.Empty : (string)this.txtDtmfLight.EditValue;
                // IP Cam Setting Tab
                VoipSettings.IPCamSettings.DpIPCameraUrl             = this.txtUrl.EditValue == null ? string.Empty : (string)this.txtUrl.EditValue;
                VoipSettings.IPCamSettings.DpIPCameraUsername        = this.txtIPCamUserName.EditValue == null ? string.Empty : (string)this.txtIPCamUserName.EditValue;
                VoipSettings.IPCamSettings.DpIPCameraPassword        = this.txtIPCamPassword.EditValue == null ? string.Empty : (string)this.txtIPCamPassword.EditValue;
                // The frame rate is read through Convert.ToInt32, so an empty spin edit gives 0.
                VoipSettings.IPCamSettings.DpIPCameraFramesPerSecond = Convert.ToInt32(this.spinEditFramesPerSecond.EditValue);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            // Always returns a container, even after a logged exception.
            return VoipSettings;
        }

        /// <summary>
        /// assigns the editValue and raises the ButtonClicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // Replaces the whole DpSettings with the values read from the controls; the object
            // held since the EditValue assignment now carries the edit.
            _EditValue.DpSettings = GetFormValues();
            // Runs before the event is raised, so listeners receive settings with a non-empty
            // DpGuid.
            SetGuid(_EditValue);
            // Without a subscriber, the new values are still stored but nobody is told.
            if (ButtonClicked != null)
                ButtonClicked(this, new CloseUpEventArgs(EditValue, true, PopupCloseMode.Normal));
        }

        /// <summary>
        /// Generates a Guid only when the current one is Guid.Empty, so an entry edited again keeps
        /// its identity. The resulting Guid is written to the trace.
        /// </summary>
        private void SetGuid(NestedListDPSettings settings)
        {
            if (settings.DpGuid.Equals(Guid.Empty))
            {
                settings.DpGuid = Guid.NewGuid();
            }
            SimpleTrace.Error(settings.DpGuid.ToString());
        }

        /// <summary>
        /// raises the ButtonClisked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Raises the same event as Ok, with the held value that Cancel has not changed, a
            // false flag and PopupCloseMode.Cancel.
            if (ButtonClicked != null)
                ButtonClicked(this, new CloseUpEventArgs(EditValue, false, PopupCloseMode.Cancel));
        }

        #endregion
    }
}
