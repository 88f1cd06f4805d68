/*
 * Lets the user view and edit one door phone VoIP configuration, held in a
 * VoipConfigurationContainer. When the control loads, it copies the configuration from a
 * DataContext that implements IVoipClientMachineSettings into the editors. GetSettings later reads
 * the editors back into a new container. Video and audio codecs are shown as lists of CheckBox;
 * the move buttons reorder these lists, and GetSettings writes them back in that order. The door
 * phone property list is the same object shown in the grid and returned by GetSettings, and the
 * new, edit and delete actions keep one entry marked as default. GetSettings needs the load
 * handler to have built the codec lists first; otherwise the codec step throws, the error is
 * traced and a partly filled container is returned.
 */
namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone
{
    using Sydefen.Definitions;
    using Sydefen.Definitions.DoorPhone;
    using Sydefen.Definitions.VoIP;
    using Sydefen.Editors.BrushEditor.Utils;
    using Sydefen.Utils.NetworkTools;
    using Sydefen.Utils.VoIP;
    using System.Collections.Generic;
    using System.Media;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System;
    using Ozeki.VoIP;
    using Ozeki.VoIP.SDK;

    /// <summary>
    /// Interaction logic for DoorPhoneExpertSettingsUC.xaml
    /// </summary>
    public partial class DoorPhoneExpertSettingsUC : UserControl
    {
        #region Data
        /// <summary>
        /// Shared with GridControl and returned by GetSettings. On load it is replaced by the
        /// configuration's own list, so edits made in the grid change that same list instance.
        /// </summary>
        private DoorPhonePropertiesList _DpPropertesList = new DoorPhonePropertiesList();
        /// <summary>
        /// One CheckBox per video codec: Content holds the codec name and IsChecked holds its
        /// selected flag. The move buttons swap entries here and GetVideoSettingsFromList reads it
        /// back in this order. It stays null until the load handler finds video settings.
        /// </summary>
        private List<CheckBox> vList;
        /// <summary>
        /// Audio counterpart of vList. It is built from AudioCodecInfoList, reordered by the audio
        /// move buttons and read back by GetAudioSettingsFromList.
        /// </summary>
        private List<CheckBox> aList;
        /// <summary>
        /// Mirrors VideoCodecSettings.SelectedIndex through its selection handler. -1 means no row
        /// is selected, which the move-up guard treats like the first row.
        /// </summary>
        private int SelectedIndex = -1;
        /// <summary>
        /// Mirrors AudioCodecSettings.SelectedIndex in the same way, for the audio move buttons.
        /// </summary>
        private int AudioSelectedIndex = -1;
        #endregion
        public DoorPhoneExpertSettingsUC()
        {
            this.InitializeComponent();
            // The combo items are boxed enum values, so the load handler can select them by
            // assigning the stored enum value to SelectedItem, and GetSettings can unbox EditValue
            // straight back to the enum.
            this.cmbEditNoiseRedLevel.ItemsSource = Enum.GetValues(typeof(EiBNoiseReductionLevel));
            this.cmbEditVideoQuality.ItemsSource = Enum.GetValues(typeof(EiBVideoQuality));
            this.cmbEditKeepAliveMode.ItemsSource = Enum.GetValues(typeof(EibKeepAliveMode));
            // The local IP choices come from SoftPhoneFactory.GetAddressList. The load handler
            // sets EditValue to a string, which MyConvertToIPAddress accepts as well as an
            // IPAddress.
            this.cmbEditLocalIP.ItemsSource = SoftPhoneFactory.GetAddressList();
            this.cmbEditSRTPMode.ItemsSource = Enum.GetValues(typeof(EibSRTPMode));
            this.cmbEditTransportType.ItemsSource = Enum.GetValues(typeof(EibTransportType));
        }

        #region public methods
        /// <summary>
        /// Builds a new configuration from the current editor values, using a fixed default for
        /// each blank or unreadable field. If any step throws, the exception is traced and the
        /// container is returned as far as it was filled.
        /// </summary>
        public VoipConfigurationContainer GetSettings()
        {
            // Stays null only when the container constructor itself fails.
            VoipConfigurationContainer container = null;
            try
            {
                container = new VoipConfigurationContainer();
                // For text fields, a null EditValue becomes an empty string; an EditValue that is
                // not a string becomes null through the as cast. For the port, a blank or
                // non-numeric value falls back to 5060, so "abc" gives 5060 and "5070" gives 5070.
                container.SIPAccount = new SydefenSIPAccount()
                {
                    DisplayName = this.txtDisplayName.EditValue != null ? this.txtDisplayName.EditValue as string : string.Empty,
                    DomainHost = this.txtDomain.EditValue != null ? this.txtDomain.EditValue as string : string.Empty,
                    Proxy = this.txtProxy.EditValue != null ? this.txtProxy.EditValue as string : string.Empty,
                    RegistrationRequired = this.chkRegisterRequired.IsChecked.Value,
                    UserName = this.txtUserName.EditValue != null ? this.txtUserName.EditValue as string : string.Empty,
                    RegisterPassword = this.txtPassword.EditValue != null ? this.txtPassword.EditValue as string : string.Empty,
                    RegisterName = this.txtRegisterName.EditValue != null ? this.txtRegisterName.EditValue as string : string.Empty,
                    DomainPort = MyConvertToInt(this.txtPort.EditValue, 5060)
                };
                // These three fields use the same null-to-empty mapping as the SIP account.
                container.DPSettings = new DoorPhoneSettings()
                {
                    DoorPhoneNumber = this.txtDoorphoneNumber.EditValue != null ? this.txtDoorphoneNumber.EditValue as string : string.Empty,
                    KeyDtmfSignal = this.txtDtmfKey.EditValue != null ? this.txtDtmfKey.EditValue as string : string.Empty,
                    LightDtmfSignal = this.txtDtmfLight.EditValue != null ? this.txtDtmfLight.EditValue as string : string.Empty
                };
                // A blank echo delay becomes 250 and a blank max gain becomes 30. The noise
                // reduction EditValue is unboxed to the enum and round-tripped through int; with
                // no selection the level is the enum value 0.
                container.VoiceQualitySettings = new VoiceQuality()
                {
                    EchoCancellation = this.chkEchoCancellation.IsChecked.Value,
                    AutoGainControl = this.chkAutoGainControl.IsChecked.Value,
                    EchoDelay = MyConvertToInt(this.txtEchoDelay.EditValue,250),
                    MaxGain = MyConvertToInt(this.txtMaxGain.EditValue,30),
                    NoiseReductionLevel = (EiBNoiseReductionLevel)(this.cmbEditNoiseRedLevel.EditValue != null ? (int)(EiBNoiseReductionLevel)this.cmbEditNoiseRedLevel.EditValue : 0)
                };

                // GetVideoSettingsFromList creates a fresh list, so VideoQuality has to be set
                // after this call or it would be lost.
                container.VideoCodecSettings = GetVideoSettingsFromList();
                // With nothing selected, the video quality defaults to DQCif.
                container.VideoCodecSettings.VideoQuality = (EiBVideoQuality)(this.cmbEditVideoQuality.EditValue != null ? (int)(EiBVideoQuality)this.cmbEditVideoQuality.EditValue : (int)EiBVideoQuality.DQCif);

                container.AudioCodecSettings = GetAudioSettingsFromList();

                // A blank keep-alive interval becomes 0 and an unselected mode becomes Auto.
                container.PhoneLineSetting = new PhoneLineSettings()
                {
                    AutoAnswer = this.chkAutoAnswer.IsChecked.Value,
                    KeepAliveInterval = MyConvertToInt(this.txtEditKeepAliveIntervall.EditValue,0),
                    KeepAliveMode = (EibKeepAliveMode)(this.cmbEditKeepAliveMode.EditValue != null ? (int)(EibKeepAliveMode)this.cmbEditKeepAliveMode.EditValue : (int)EibKeepAliveMode.Auto)
                };
                // These fields use direct (string) casts. A non-string EditValue therefore throws
                // here and ends the method through the catch, leaving later sections unset.
                container.IPCamSettings = new DpIPCameraSettings()
                {
                    DpIPCameraUrl = this.txtIPCamUrl.EditValue != null ? (string)this.txtIPCamUrl.EditValue : string.Empty,
                    DpIPCameraFramesPerSecond = MyConvertToInt(this.txtIPCamFramesPerSeconds.EditValue,0),
                    DpIPCameraUsername = this.txtIPCamUserName.EditValue != null ? (string)this.txtIPCamUserName.EditValue : string.Empty,
                    DpIPCameraPassword = this.txtIPCamPassword.EditValue != null ? (string)this.txtIPCamPassword.EditValue : string.Empty
                };
                // The local IP falls back to the machine address, or to loopback, when the combo
                // is empty or unparsable. SRTP mode defaults to None and the transport type
                // defaults to Sips.
                container.NetworkSetting = new NetworkSettings()
                {
                    LocalIP = MyConvertToIPAddress(this.cmbEditLocalIP.EditValue),
                    AutoDetectNat = this.chkAutoDetectNat.IsChecked.Value,
                    SRTPMode = (EibSRTPMode)(this.cmbEditSRTPMode.EditValue != null ? (int)(EibSRTPMode)this.cmbEditSRTPMode.EditValue : (int)EibSRTPMode.None),
                    TransportType = (EibTransportType)(this.cmbEditTransportType.EditValue != null ? (int)(EibTransportType)this.cmbEditTransportType.EditValue : (int)EibTransportType.Sips)
                };
                // Hands over the same list instance the grid edits, not a copy.
                container.DpPropertiesList = _DpPropertesList;
                // The ring tone combo holds either a file path or one of the entries "Default" and
                // "None".
                container.RingToneFilePath = this.cmbRingToneFile.EditValue != null ? (string)this.cmbRingToneFile.EditValue : string.Empty;
                // Only "None" switches the ring tone off.
                if (container.RingToneFilePath.Equals("None"))
                {
                    container.RingToneOn = false;
                }
                else
                {
                    container.RingToneOn = true;
                }
                // "Default" and "None" are both stored as an empty path, so RingToneOn is what
                // tells them apart. "None" gives off with empty, "Default" gives on with empty,
                // and a file path gives on with that path.
                if (container.RingToneFilePath.Equals("Default")||container.RingToneFilePath.Equals("None"))
                {
                    container.RingToneFilePath = string.Empty;
                }
                // The ringback file only maps "Default" to an empty path and has no off state.
                container.RingToneBackFilePath = this.cmbRingToneBackFile.EditValue != null ? (string)this.cmbRingToneBackFile.EditValue : string.Empty;
                if (container.RingToneBackFilePath.Equals("Default"))
                {
                    container.RingToneBackFilePath = string.Empty;
                }

                // GetValueOrDefault turns an indeterminate or null check state into false.
                container.AudioCallOnly = this.chkAudioCallOnly.IsChecked.GetValueOrDefault();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return container;
        }

        #endregion


        #region private methods

        /// <summary>
        /// Runs when the control loads and fills the editors from the stored configuration. It does
        /// nothing when the DataContext lacks the interface or returns no configuration. Each
        /// section is guarded by its own null check, so a missing section leaves its editors at
        /// their initial values.
        /// </summary>
        private void DoorPhoneExpertSettingsUC_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var ctx = this.DataContext as IVoipClientMachineSettings;
                if (ctx != null)
                {
                    VoipConfigurationContainer config = ctx.GetCurrentVoipSettings();
                    if (config == null)
                    {
                        return;
                    }
                    if (config.SIPAccount != null)
                    {
                        this.txtDisplayName.Text = config.SIPAccount.DisplayName;
                        this.txtDomain.Text = config.SIPAccount.DomainHost;
                        this.txtPassword.Text = config.SIPAccount.RegisterPassword;
                        this.txtProxy.Text = config.SIPAccount.Proxy;
                        this.txtRegisterName.Text = config.SIPAccount.RegisterName;
                        this.txtUserName.Text = config.SIPAccount.UserName;
                        this.chkRegisterRequired.IsChecked = config.SIPAccount.RegistrationRequired;
                        // The port is set as an int EditValue, which MyConvertToInt passes through
                        // unchanged when reading it back.
                        this.txtPort.EditValue = config.SIPAccount.DomainPort;
                    }
                    if (config.DPSettings != null)
                    {
                        this.txtDoorphoneNumber.EditValue = config.DPSettings.DoorPhoneNumber;
                        this.txtDtmfLight.EditValue = config.DPSettings.LightDtmfSignal;
                        this.txtDtmfKey.EditValue = config.DPSettings.KeyDtmfSignal;
                    }
                    if (config.VoiceQualitySettings != null)
                    {
                        this.txtEchoDelay.EditValue = config.VoiceQualitySettings.EchoDelay;
                        this.txtMaxGain.EditValue = config.VoiceQualitySettings.MaxGain;
                        this.chkEchoCancellation.IsChecked = config.VoiceQualitySettings.EchoCancellation;
                        this.chkAutoGainControl.IsChecked = config.VoiceQualitySettings.AutoGainControl;
                        // Selecting by enum value matches the boxed enum items assigned to the
                        // combo in the constructor.
                        this.cmbEditNoiseRedLevel.SelectedItem = config.VoiceQualitySettings.NoiseReductionLevel;
                    }
                    if (config.VideoCodecSettings != null)
                    {
                        // An empty codec list is filled by FillList before the checkboxes are
                        // built, so the user always gets entries to tick and reorder.
                        if (config.VideoCodecSettings.Count == 0)
                        {
                            config.VideoCodecSettings.FillList();
                        }
                        vList = SetVList(config.VideoCodecSettings);
                        // The audio list is handled inside the video block, so the audio
                        // checkboxes are built only when video settings exist.
                        if (config.AudioCodecSettings.Count == 0)
                        {
                            config.AudioCodecSettings.FillList();
                        }
                        aList = SetAList(config.AudioCodecSettings);
                        // Both controls bind to the same list instances the move buttons later
                        // swap in place.
                        this.VideoCodecSettings.ItemsSource = vList;
                        this.AudioCodecSettings.ItemsSource = aList;
                        this.cmbEditVideoQuality.SelectedItem = config.VideoCodecSettings.VideoQuality;
                        // Selecting the first row of each list gives the move buttons a starting
                        // row, through the selection handlers that copy SelectedIndex.
                        SelectFirstItem();
                    }

                    if (config.PhoneLineSetting != null)
                    {
                        this.txtEditKeepAliveIntervall.EditValue = config.PhoneLineSetting.KeepAliveInterval;
                        this.chkAutoAnswer.IsChecked = config.PhoneLineSetting.AutoAnswer;
                        this.cmbEditKeepAliveMode.SelectedItem = config.PhoneLineSetting.KeepAliveMode;
                    }

                    if (config.IPCamSettings != null)
                    {
                        this.txtIPCamUrl.EditValue = config.IPCamSettings.DpIPCameraUrl;
                        this.txtIPCamFramesPerSeconds.EditValue = config.IPCamSettings.DpIPCameraFramesPerSecond;
                        this.txtIPCamUserName.EditValue = config.IPCamSettings.DpIPCameraUsername;
                        this.txtIPCamPassword.EditValue = config.IPCamSettings.DpIPCameraPassword;
                    }

                    if (config.NetworkSetting != null)
                    {
                        this.chkAutoDetectNat.IsChecked = config.NetworkSetting.AutoDetectNat;
                        // LocalIP is shown as text. A null address becomes an empty string, which
                        // GetSettings later replaces with the machine or loopback address.
                        this.cmbEditLocalIP.EditValue = config.NetworkSetting.LocalIP != null ? config.NetworkSetting.LocalIP.ToString() : string.Empty;
                        this.cmbEditSRTPMode.SelectedItem = config.NetworkSetting.SRTPMode;
                        this.cmbEditTransportType.SelectedItem = config.NetworkSetting.TransportType;
                    }

                    if (config.DpPropertiesList != null)
                    {
                        // Adopts the configuration's own list, so grid edits and GetSettings both
                        // work on the object the configuration already holds.
                        _DpPropertesList = config.DpPropertiesList;
                        this.GridControl.ItemsSource = _DpPropertesList;
                    }
                    // FillRingToneCmbs is called once per combo, so each combo binds to its own
                    // result.
                    this.cmbRingToneFile.ItemsSource = config.FillRingToneCmbs();
                    this.cmbRingToneBackFile.ItemsSource = config.FillRingToneCmbs();
                    bool found = false;
                    // ItemsSource is cast to string[], so a result of another type throws here and
                    // is traced by the catch.
                    foreach (var item in (string[])cmbRingToneFile.ItemsSource)
                    {
                        // Matching is exact on the stored path. An empty path, as written for
                        // "Default" or "None", only matches an entry that is itself empty.
                        if (item.Equals(config.RingToneFilePath))
                        {
                            this.cmbRingToneFile.SelectedItem = item;
                            found = true;
                            break;
                        }
                    }
                    // When no entry matches, the choice falls to index 1 if the ring tone is on
                    // and index 0 if it is off. This lets the empty path saved by GetSettings come
                    // back as one of the first two entries.
                    if (!found)
                    {
                        if (config.RingToneOn)
                        {
                            this.cmbRingToneFile.SelectedIndex = 1;
                        }
                        else
                        {
                            this.cmbRingToneFile.SelectedIndex = 0;
                        }
                    }
                    found = false;
                    // The ringback combo compares each item's ToString with the stored path and
                    // falls back to index 0 when nothing matches.
                    foreach (var item in cmbRingToneBackFile.Items)
                    {
                        if (item.ToString().Equals(config.RingToneBackFilePath))
                        {
                            this.cmbRingToneBackFile.SelectedItem = item;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        this.cmbRingToneBackFile.SelectedIndex = 0;
                    }
                    this.chkAudioCallOnly.IsChecked = config.AudioCallOnly;

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Moves the selected video codec one place up. The guard returns when the first row is
        /// selected or nothing is selected (-1). For example, with index 2 selected, entries 1 and
        /// 2 swap and vList[1], the moved codec, is selected again, so repeated clicks keep moving
        /// it up.
        /// </summary>
        private void BtnMoveUp_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SelectedIndex <= 0)
                {
                    return;
                }

                int index = SelectedIndex - 1;
                var tmp = vList[SelectedIndex - 1];
                vList[SelectedIndex - 1] = vList[SelectedIndex];
                vList[SelectedIndex] = tmp;
                // ItemsSource is cleared first because assigning the same list instance again
                // would not refresh the displayed order.
                VideoCodecSettings.ItemsSource = null;
                this.VideoCodecSettings.ItemsSource = vList;
                // Reselecting the moved item fires the selection handler, which updates
                // SelectedIndex to the new position.
                VideoCodecSettings.SelectedItem = vList[index];
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Moves the selected video codec one place down. The guard returns when the last row is
        /// selected. For example, with index 0 selected in three rows, entries 0 and 1 swap and
        /// vList[1] becomes the selection.
        /// </summary>
        private void BtnMoveDown_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SelectedIndex == VideoCodecSettings.Items.Count - 1)
                {
                    return;
                }

                int index = SelectedIndex + 1;
                var tmp = vList[SelectedIndex + 1];
                vList[SelectedIndex + 1] = vList[SelectedIndex];
                vList[SelectedIndex] = tmp;
                VideoCodecSettings.ItemsSource = null;
                this.VideoCodecSettings.ItemsSource = vList;
                VideoCodecSettings.SelectedItem = vList[index];
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps SelectedIndex in step with the list, because the move handlers read the field
        /// rather than the control.
        /// </summary>
        private void VideoCodecSettings_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedIndex = VideoCodecSettings.SelectedIndex;
        }

        /// <summary>
        /// Audio version of the move-up handler, working on aList and AudioSelectedIndex with the
        /// same guard and reselect steps.
        /// </summary>
        private void BtnAudioMoveUp_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (AudioSelectedIndex <= 0)
                {
                    return;
                }

                int index = AudioSelectedIndex - 1;
                var tmp = aList[AudioSelectedIndex - 1];
                aList[AudioSelectedIndex - 1] = aList[AudioSelectedIndex];
                aList[AudioSelectedIndex] = tmp;
                AudioCodecSettings.ItemsSource = null;
                this.AudioCodecSettings.ItemsSource = aList;
                AudioCodecSettings.SelectedItem = aList[index];
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Audio version of the move-down handler. It returns when the last audio row is selected.
        /// </summary>
        private void BtnAudioMoveDown_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (AudioSelectedIndex == AudioCodecSettings.Items.Count - 1)
                {
                    return;
                }

                int index = AudioSelectedIndex + 1;
                var tmp = aList[AudioSelectedIndex + 1];
                aList[AudioSelectedIndex + 1] = aList[AudioSelectedIndex];
                aList[AudioSelectedIndex] = tmp;
                AudioCodecSettings.ItemsSource = null;
                this.AudioCodecSettings.ItemsSource = aList;
                AudioCodecSettings.SelectedItem = aList[index];
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps AudioSelectedIndex in step with the audio list for the audio move handlers.
        /// </summary>
        private void AudioCodecSettings_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AudioSelectedIndex = AudioCodecSettings.SelectedIndex;
        }

        /// <summary>
        /// Selects row 0 of each codec list when that list has any rows. An empty list is left
        /// without a selection.
        /// </summary>
        private void SelectFirstItem()
        {
            if (VideoCodecSettings.Items.Count > 0)
            {
                VideoCodecSettings.SelectedItem = VideoCodecSettings.Items[0];
            }
            if (AudioCodecSettings.Items.Count > 0)
            {
                AudioCodecSettings.SelectedItem = AudioCodecSettings.Items[0];
            }
        }

        /// <summary>
        /// Maps each audio codec to a CheckBox, taking IsChecked from the codec flag and Content
        /// from the name, and keeps the list order.
        /// </summary>
        private List<CheckBox> SetAList(AudioCodecInfoList CodecInfoList)
        {
            List<CheckBox> res = new List<CheckBox>();
            foreach (var item in CodecInfoList)
            {
                res.Add(new CheckBox() { IsChecked = item.IsChecked, Content = item.Name });
            }

            return res;
        }

        /// <summary>
        /// Same as SetAList for video codecs, except that the checkbox state comes from IsSelected.
        /// </summary>
        private List<CheckBox> SetVList(VideoCodecInfoList CodecInfoList)
        {
            List<CheckBox> res = new List<CheckBox>();
            foreach (var item in CodecInfoList)
            {
                res.Add(new CheckBox() {IsChecked = item.IsSelected, Content=item.Name});
            }
            return res;
        }

        /// <summary>
        /// Rebuilds the audio codec list from the checkboxes in their current displayed order. The
        /// name comes back from Content.ToString and the flag from the tick state.
        /// </summary>
        private AudioCodecInfoList GetAudioSettingsFromList()
        {
            AudioCodecInfoList res = new AudioCodecInfoList();
            res.Clear();
            foreach (var item in aList)
            {
                res.Add(new VoipAudioCodecInfo() { IsChecked = item.IsChecked.Value, Name = item.Content.ToString() });
            }

            return res;
        }

        /// <summary>
        /// Rebuilds the video codec list from vList in displayed order. GetSettings then sets
        /// VideoQuality on the result.
        /// </summary>
        private VideoCodecInfoList GetVideoSettingsFromList()
        {
            VideoCodecInfoList res = new VideoCodecInfoList();
            res.Clear();
            foreach (var item in vList)
            {
                res.Add(new VoipVideoCodecInfo() { IsSelected = item.IsChecked.Value, Name = item.Content.ToString() });
            }
            return res;
        }

        /// <summary>
        /// Opens the property dialog as a modal window owned by the enclosing Window. Only a true
        /// DialogResult adds the entry.
        /// </summary>
        private void ItemNew_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                DoorPhonePropWnd wnd = new DoorPhonePropWnd()
                {
                    Owner = VisualTreeHelpers.FindAncestor<Window>(this)
                };
                wnd.ShowDialog();
                if (wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                {
                    // The new entry is appended, so the last index passed to CheckDefaultSetting
                    // is the item just added.
                    _DpPropertesList.Add(wnd.dpProperties);
                    // check default setting
                    CheckDefaultSetting(_DpPropertesList, _DpPropertesList[_DpPropertesList.Count - 1]);
                    // The grid is rebound and refreshed so that the added row and any changed
                    // default flags are shown.
                    this.GridControl.ItemsSource = _DpPropertesList;
                    this.GridControl.RefreshData();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Edits the focused grid row in place. SetValues fills the dialog from the row, and on OK
        /// GetEditValue writes the values back into the same object, so the list needs no
        /// replacement.
        /// </summary>
        private void ItemEdit_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                DoorPhoneProperties selObj = GridControl.GetRow(GridControl.View.FocusedRowHandle) as DoorPhoneProperties;
                if (selObj != null)
                {
                    DoorPhonePropWnd wnd = new DoorPhonePropWnd()
                    {
                        Owner = VisualTreeHelpers.FindAncestor<Window>(this)
                    };
                    wnd.SetValues(selObj);
                    wnd.ShowDialog();
                    if (wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                    {
                        wnd.GetEditValue(selObj);
                        // check default setting
                        CheckDefaultSetting(_DpPropertesList, selObj);

                        this.GridControl.RefreshData();
                    }

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes the focused row by reference, then makes sure a default entry still exists.
        /// </summary>
        private void ItemDelete_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                DoorPhoneProperties selObj = GridControl.GetRow(GridControl.View.FocusedRowHandle) as DoorPhoneProperties;
                if (selObj != null)
                {
                    for (int i = 0; i < _DpPropertesList.Count; i++)
                    {
                        if (_DpPropertesList[i] == selObj)
                        {
                            _DpPropertesList.Remove(_DpPropertesList[i]);
                        }
                    }
                    // If the deleted entry was the default, the last remaining entry becomes the
                    // default.
                    CheckSettingsAfterDel(_DpPropertesList);

                    this.GridControl.RefreshData();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// If no entry is marked default and the list is not empty, the last entry becomes the
        /// default. For example, with A, B and C where A was the default and is deleted, C becomes
        /// the default. An empty list is left unchanged.
        /// </summary>
        private void CheckSettingsAfterDel(DoorPhonePropertiesList propList)
        {
            // ensure that at least one phone is default
            bool DefFound = false;
            foreach (DoorPhoneProperties prop in propList)
            {
                if (prop.DefaultPhone)
                {
                    DefFound = true;
                    break;
                }
            }
            if ((!DefFound) && (propList.Count > 0))
            {
                propList[propList.Count - 1].DefaultPhone = true;
            }
        }

        /// <summary>
        /// Keeps a single default after an add or edit. If the given row is default, every other
        /// entry is cleared. If it is not, and no entry is default, the row becomes the default.
        /// For example, with A marked default and B edited to be default, A is cleared. Unticking A
        /// while B is not default sets A back to default.
        /// </summary>
        private void CheckDefaultSetting(DoorPhonePropertiesList propList, DoorPhoneProperties row)
        {
            if (row.DefaultPhone)
            {
                foreach (var prop in propList)
                {
                    if (prop != row)
                    {
                        prop.DefaultPhone = false;
                    }
                }
            }
            else
            {
                bool found = false;
                foreach (var prop in propList)
                {
                    if (prop.DefaultPhone)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    row.DefaultPhone = true;
                }
            }
        }

        /// <summary>
        /// Converts a combo value to an address. It starts from the machine's local address, or
        /// loopback when that lookup returns null. A parsable string or an IPAddress instance
        /// replaces that fallback; an unparsable string, an empty string or any other type keeps
        /// it.
        /// </summary>
        private IPAddress MyConvertToIPAddress(object value)
        {
            IPAddress resultR = NetworkTools.GetLocalIPAddress() ?? IPAddress.Parse("127.0.0.1");
            try
            {
                if (value != null)
                {
                    if (value is string)
                    {
                        IPAddress IP;
                        var b = IPAddress.TryParse(value as string, out IP);
                        if (b)
                        {
                            resultR = IP;
                        }
                    }
                    if (value is IPAddress)
                    {
                        resultR = value as IPAddress;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return resultR;
        }

        /// <summary>
        /// Converts an editor value to an int. Null, empty or unparsable strings give DefaultValue,
        /// and a boxed int passes through. Any other type, such as a double, gives 0. For example,
        /// ("abc", 250) gives 250 and ("42", 250) gives 42.
        /// </summary>
        private int MyConvertToInt(object value, int DefaultValue)
        {
            int resultR = 0;
            try
            {
                if (value == null)
                {
                    resultR = DefaultValue;
                }
                else if(value==string.Empty)
                {
                    resultR = DefaultValue;
                }
                else if (value is string)
                {
                    // TryParse leaves resultR at 0 on failure, so the default has to be restored
                    // explicitly.
                    bool parsed = int.TryParse(value as string, out resultR);
                    if (!parsed)
                    {
                        resultR = DefaultValue;
                    }
                }
                else if (value is int)
                {
                    resultR = (int)value;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return resultR;
        }

        /// <summary>
        /// On a double-click, the combo's tooltip shows the selected entry and that entry is played
        /// as a sound file. A selection that is not a playable path makes SoundPlayer throw, and
        /// the exception is traced.
        /// </summary>
        private void CmbRingToneFile_OnMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            try  
            {
                this.cmbRingToneFile.ToolTip = cmbRingToneFile.SelectedItem;
                SoundPlayer player = new SoundPlayer(cmbRingToneFile.SelectedItem as string);
                player.Play();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Does the same for the ringback combo, showing the selection as a tooltip and playing it,
        /// with failures traced.
        /// </summary>
        private void CmbRingToneBackFile_OnMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            try
            {
                this.cmbRingToneBackFile.ToolTip = cmbRingToneBackFile.SelectedItem;
                SoundPlayer player = new SoundPlayer(cmbRingToneBackFile.SelectedItem as string);
                player.Play();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
    }
}
