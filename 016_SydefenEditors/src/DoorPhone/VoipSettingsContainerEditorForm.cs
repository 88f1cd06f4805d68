/*
 * Runs a tabbed dialog that edits a VoIP configuration container covering SIP account, phone line,
 * network, codec, voice quality, door station and IP camera settings. The constructor loads the
 * fixed choice lists and the ring tone files, then the EditValue setter pushes a container into
 * the controls through SetFormValues. The EditValue getter and the XML export both build a fresh
 * container from the current control state through GetFormValues. Import reads an XML file into a
 * container and refills the controls without replacing the stored container. The door station grid
 * and the codec lists are plain tree lists, so the column order is shared by the code that fills
 * them and the code that reads them back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraScheduler;
using DevExpress.XtraEditors;
using Sydefen.Utils;

namespace Sydefen.Editors.DoorPhone
{
    #region ---enumeration---
    #endregion ---enumeration---

    #region ---delegate---
    #endregion ---delegate---

    /// <summary>
    /// Represents the form for editing DoorPhone settings.
    /// </summary>
    /// <remarks>
    /// This form allows users to view and modify various settings related to DoorPhone configurations.
    /// </remarks>
    public partial class VoipSettingsContainerEditorForm : DevExpress.XtraEditors.XtraForm
    {
        #region ---constructor---

        /// <summary>
        /// Initializes a new instance of the VoipSettingsContainerEditorForm class.
        /// </summary>
        public VoipSettingsContainerEditorForm()
        {
            // InitializeComponent must run first because every following line uses controls it
            // creates.
            InitializeComponent();

            // Items are stored as enum values, not text, because GetFormValues unboxes
            // SelectedItem straight back to the enum type; the selection set after each list is
            // only a starting value that SetFormValues replaces.
            cmbKeepAliveMode.Properties.Items.Add(Definitions.VoIP.EibKeepAliveMode.None);
            cmbKeepAliveMode.Properties.Items.Add(Definitions.VoIP.EibKeepAliveMode.Option);
            cmbKeepAliveMode.Properties.Items.Add(Definitions.VoIP.EibKeepAliveMode.UpdMessages);
            cmbKeepAliveMode.SelectedItem = Definitions.VoIP.EibKeepAliveMode.UpdMessages;

            cmbTransportType.Properties.Items.Add(Definitions.VoIP.EibTransportType.Auto);
            cmbTransportType.Properties.Items.Add(Definitions.VoIP.EibTransportType.Tcp);
            cmbTransportType.Properties.Items.Add(Definitions.VoIP.EibTransportType.Udp);
            cmbTransportType.Properties.Items.Add(Definitions.VoIP.EibTransportType.Tls);
            cmbTransportType.Properties.Items.Add(Definitions.VoIP.EibTransportType.Sctp);
            cmbTransportType.SelectedItem = Definitions.VoIP.EibTransportType.Sctp;

            cmbSRTPMode.Properties.Items.Add(Definitions.VoIP.EibSRTPMode.Disable);
            cmbSRTPMode.Properties.Items.Add(Definitions.VoIP.EibSRTPMode.Default);
            cmbSRTPMode.Properties.Items.Add(Definitions.VoIP.EibSRTPMode.Optional);
            cmbSRTPMode.SelectedItem = Definitions.VoIP.EibSRTPMode.Optional;

            cmbNoiseReductionLevel.Properties.Items.Add(Definitions.VoIP.EiBNoiseReductionLevel.Dafault1Db);
            cmbNoiseReductionLevel.Properties.Items.Add(Definitions.VoIP.EiBNoiseReductionLevel.Max3Db);
            cmbNoiseReductionLevel.Properties.Items.Add(Definitions.VoIP.EiBNoiseReductionLevel.Min6Db);
            cmbNoiseReductionLevel.Properties.Items.Add(Definitions.VoIP.EiBNoiseReductionLevel.None);
            cmbNoiseReductionLevel.SelectedItem = Definitions.VoIP.EiBNoiseReductionLevel.Min6Db;

            FillIPAddresses();
            cmbLocalIP.SelectedIndex = 0;

            // Column 0 of the door station grid gets a fixed width while automatic column sizing
            // stays off, so the grid scrolls sideways instead of squeezing its ten columns.
            treeListDoorphoneProperties.OptionsView.AutoWidth = false;
            treeListDoorphoneProperties.OptionsView.ShowColumns = true;
            treeListDoorphoneProperties.Columns[0].OptionsColumn.FixedWidth = true;

            cmbVideoQuality.Properties.Items.Add(Definitions.VoIP.EiBVideoQuality.Min);
            cmbVideoQuality.Properties.Items.Add(Definitions.VoIP.EiBVideoQuality.Low);
            cmbVideoQuality.Properties.Items.Add(Definitions.VoIP.EiBVideoQuality.High);
            cmbVideoQuality.Properties.Items.Add(Definitions.VoIP.EiBVideoQuality.Max);
            cmbVideoQuality.SelectedItem = Definitions.VoIP.EiBVideoQuality.Low;

            // Runs last and reads _DpSettingsContainer, which at this point is still the container
            // from the field initializer, so the ring tone lists do not depend on any later
            // EditValue.
            FillRingToneCmbs();
        }

        #endregion ---constructor---

        #region ---method---

        /// <summary>
        /// Lists the addresses returned by IPUtils in their returned order and then adds the two
        /// fixed entries, so the fixed entries are always the last two items.
        /// </summary>
        private void FillIPAddresses()
        {
            Definitions.Common.StringList listIP = Sydefen.Utils.IPUtils.GetIpAddresses();
            listIP.Add("0.0.0.0");
            listIP.Add("127.0.0.1");
            foreach (string item in listIP)
            {
                cmbLocalIP.Properties.Items.Add(item);
            }
        }

        /// <summary>
        /// When _Modified is true the dialog result depends on the CheckYesNo answer: Yes closes
        /// with Cancel and any other answer closes with OK. When _Modified is false the form closes
        /// with Cancel straight away. Errors are shown and traced, and the form stays open.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified == true)
                {
                    DialogResult dlgresult = Sydefen.Utils.DataChanged.CheckYesNo(this);
                    if (dlgresult == DialogResult.Yes)
                    {
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Fills a combo with keypad symbols: i runs from 1 to 11, values 1 to 9 are added as digit
        /// text, 10 becomes "*" and 11 becomes "#", giving eleven items in the order 1 to 9, *, #.
        /// </summary>
        private void GetDtmfItems(ComboBoxEdit cmb)
        {
            for (int i = 1; i < 12; i++)
            {
                if (i == 10)
                {
                    cmb.Properties.Items.Add("*");
                }
                else if (i == 11)
                {
                    cmb.Properties.Items.Add("#");
                }
                else
                {
                    cmb.Properties.Items.Add(i.ToString());
                }
            }
        }

        /// <summary>
        /// Read by btnCancel_Click to decide whether the close needs a CheckYesNo prompt.
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Holds the container last handed to the EditValue setter; it starts as a new container so
        /// FillRingToneCmbs and a null EditValue still have something to read.
        /// </summary>
        private Definitions.VoIP.VoipConfigurationContainer _DpSettingsContainer = new Definitions.VoIP.VoipConfigurationContainer();

        /// <summary>
        /// Sets the Dp settings container for editing and filling the form
        /// </summary>
        public Definitions.VoIP.VoipConfigurationContainer EditValue
        {
            // Does not return the stored container: GetFormValues builds a new one from the
            // controls on every read, so any value the form does not show comes from a new
            // container's defaults.
            get
            {
                return GetFormValues();
            }
            set
            {
                // A null value keeps the container already held, and the form is refilled from it,
                // so a null assignment never leaves the controls empty.
                if (value != null)
                {
                    _DpSettingsContainer = value.Clone() as Definitions.VoIP.VoipConfigurationContainer;
                }
                SetFormValues(_DpSettingsContainer);
            }
        }

        /// <summary>
        /// Forwards straight to the base form's Dispose with the same flag, skipping the components
        /// cleanup done by the designer's Dispose override.
        /// </summary>
        private void DisposeForm(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves the focused codec one place up by giving it its current index minus one, e.g. from
        /// index 2 to index 1; failures, such as having no focused node, are only traced. The list
        /// order is what GetFormValues saves as the codec order.
        /// </summary>
        private void btnAudioCodecMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                this.treeListAudioCodecs.SetNodeIndex(treeListAudioCodecs.FocusedNode,
                                                      (treeListAudioCodecs.GetNodeIndex(treeListAudioCodecs.FocusedNode) - 1));
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the move-up handler but with index plus one, e.g. index 2 becomes 3.
        /// </summary>
        private void btnAudioCodecMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                this.treeListAudioCodecs.SetNodeIndex(treeListAudioCodecs.FocusedNode,
                                                     (treeListAudioCodecs.GetNodeIndex(treeListAudioCodecs.FocusedNode) + 1));
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Video list counterpart of the audio move-up handler.
        /// </summary>
        private void btnVideoCodecMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                this.treeListVideoCodecs.SetNodeIndex(treeListVideoCodecs.FocusedNode,
                                                      (treeListVideoCodecs.GetNodeIndex(treeListVideoCodecs.FocusedNode) - 1));
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Video list counterpart of the audio move-down handler.
        /// </summary>
        private void btnVideoCodecMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                this.treeListVideoCodecs.SetNodeIndex(treeListVideoCodecs.FocusedNode,
                                                     (treeListVideoCodecs.GetNodeIndex(treeListVideoCodecs.FocusedNode) + 1));
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Adds one row per door station without clearing the grid first. The ten values must
        /// follow the grid's column order, starting with Number in the column bound to "Name",
        /// because GetFormValues reads each cell back by that column's AbsoluteIndex.
        /// </summary>
        private void SetDoorPhoneList(Definitions.DoorPhone.DoorPhonePropertiesList DpProperties)
        {

            foreach (Definitions.DoorPhone.DoorPhoneProperties item in DpProperties)
            {
                treeListDoorphoneProperties.Nodes.Add(new object[] { item.Number, item.SIPAddress, item.DoorOpenToken, item.LightSwitchToken, item.SignalEndPointIP, item.SignalEndPointPort, item.CameraIP, item.CameraPort, item.CameraUserName, item.CameraPassword });
            }
        }
       
        #endregion --- method ---

        #region ---event---
        #endregion ---event---

        /// <summary>
        /// Adds an empty row with 0 in both port columns so that Convert.ToInt32 in GetFormValues
        /// finds a number there.
        /// </summary>
        private void barAddNode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            treeListDoorphoneProperties.Nodes.Add(new object[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, string.Empty, 0, string.Empty, string.Empty });
        }

        /// <summary>
        /// Removes the focused row from the root node collection; with no focused row nothing
        /// happens.
        /// </summary>
        private void barDeleteNode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode selNode = treeListDoorphoneProperties.FocusedNode;
                if (selNode != null)
                {
                    treeListDoorphoneProperties.Nodes.Remove(selNode);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            ExportVoipSettingsContainer();
        }

        /// <summary>
        /// Serializes the current control state, not the stored container, so unsaved edits are
        /// exported too. The file dialog offers an XML filter and an all-files filter.
        /// </summary>
        private void ExportVoipSettingsContainer()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML (*.xml)|*.xml| (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                Definitions.VoIP.VoipConfigurationContainer exportContainer = GetFormValues();
                System.IO.TextWriter writer = null;


                try
                {
                    // Erzeuge einen Xml Serializer für den Typ des Datencontainers
                    writer = new System.IO.StreamWriter(sfd.FileName);
                    // The serializer is built for the runtime type of the container, so a derived
                    // container type is written with its own members.
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(exportContainer.GetType());
                    serializer.Serialize(writer, exportContainer);
                }
                catch (Exception ex)
                {
                    Sydefen.Utils.MsgBoxes.Error(ex.ToString());
                    Definitions.SimpleTrace.Error(ex.ToString());
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reads a container from XML and shows it in the controls; the stored _DpSettingsContainer
        /// is left as it was. Failures are only traced, with no message box, and the controls keep
        /// their earlier values if the error comes before SetFormValues.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            System.IO.TextReader reader = null;
            OpenFileDialog ofd = new OpenFileDialog();
            Definitions.VoIP.VoipConfigurationContainer importContainer = new Definitions.VoIP.VoipConfigurationContainer();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new System.IO.StreamReader(ofd.FileName);
                    System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(importContainer.GetType());
                    // The XmlReader is created with DTD processing prohibited and no resolver, so
                    // a file that contains a DTD makes Deserialize throw and ends in the catch
                    // block.
                    importContainer = (Definitions.VoIP.VoipConfigurationContainer) deserializer.Deserialize(System.Xml.XmlReader.Create(reader, new System.Xml.XmlReaderSettings() { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }));
                    SetFormValues(importContainer);
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error(ex.ToString());
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Wired to the keep-alive interval's change event in InitializeComponent and does nothing.
        /// </summary>
        private void spinEditKeepAliveInterval_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to the domain field's change event in InitializeComponent and does nothing.
        /// </summary>
        private void txtDomain_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Plays the selected ring tone only when the selected text is the path of an existing
        /// file; an empty selection or any entry that is not such a path plays nothing and raises
        /// no error.
        /// </summary>
        private void btnPlayRingTone_Click(object sender, EventArgs e)
        {
            try
            {
                if (cmbRingtone.SelectedItem == null)
                {
                    return;
                }
                if (!System.IO.File.Exists(cmbRingtone.SelectedItem.ToString()))
                {
                    return;
                }
                PlaySound(cmbRingtone.SelectedItem.ToString());
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same checks as btnPlayRingTone_Click, applied to the back ring tone combo.
        /// </summary>
        private void btnPlayRingToneBack_Click(object sender, EventArgs e)
        {
            try
            {
                if (cmbRingtoneBack.SelectedItem == null)
                {
                    return;
                }
                if (!System.IO.File.Exists(cmbRingtoneBack.SelectedItem.ToString()))
                {
                    return;
                }
                PlaySound(cmbRingtoneBack.SelectedItem.ToString());
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Copies each section of the container into its tab's controls. Codec lists that are empty
        /// get filled by their own FillList first, which changes the passed container. The ring
        /// tone combos are chosen by matching file path text, or by index when no path is stored.
        /// </summary>
        private void SetFormValues(Definitions.VoIP.VoipConfigurationContainer VoipSettings)
        {
            txtDisplayName.EditValue = VoipSettings.SIPAccount.DisplayName;
            txtUserName.EditValue = VoipSettings.SIPAccount.UserName;
            txtRegisterName.EditValue = VoipSettings.SIPAccount.RegisterName;
            txtPassword.EditValue = VoipSettings.SIPAccount.RegisterPassword;
            txtDomain.EditValue = VoipSettings.SIPAccount.DomainHost;
            txtOutboundProxy.EditValue = VoipSettings.SIPAccount.Proxy;
            spinEditDomainPort.EditValue = VoipSettings.SIPAccount.DomainPort;
            chkRegistrationRequired.Checked = VoipSettings.SIPAccount.RegistrationRequired;

            cmbKeepAliveMode.SelectedItem = VoipSettings.PhoneLineSetting.KeepAliveMode;
            spinEditKeepAliveInterval.EditValue = VoipSettings.PhoneLineSetting.KeepAliveInterval;
            chkAutoAnswer.Checked = VoipSettings.PhoneLineSetting.AutoAnswer;

            // LocalIP is shown as its text form; an address that is not in the list leaves the
            // combo without a matching item.
            cmbLocalIP.SelectedItem = VoipSettings.NetworkSetting.LocalIP == null ? null : VoipSettings.NetworkSetting.LocalIP.ToString();
            cmbTransportType.SelectedItem = VoipSettings.NetworkSetting.TransportType;
            cmbSRTPMode.SelectedItem = VoipSettings.NetworkSetting.SRTPMode;
            chkAutoDetectNat.Checked = VoipSettings.NetworkSetting.AutoDetectNat;

            // An empty audio codec list is filled with its own default entries before display, so
            // the tree is never shown empty from an empty container.
            if (VoipSettings.AudioCodecSettings.Count == 0)
            {
                VoipSettings.AudioCodecSettings.FillList();
            }
            treeListAudioCodecs.Nodes.Clear();
            foreach (Definitions.VoIP.VoipAudioCodecInfo item in VoipSettings.AudioCodecSettings)
            {
                treeListAudioCodecs.Nodes.Add(new object[] { item.Name, item.IsChecked });
            }

            if (VoipSettings.VideoCodecSettings.Count == 0)
            {
                VoipSettings.VideoCodecSettings.FillList();
            }
            treeListVideoCodecs.Nodes.Clear();
            foreach (Definitions.VoIP.VoipVideoCodecInfo item in VoipSettings.VideoCodecSettings)
            {
                treeListVideoCodecs.Nodes.Add(new object[] { item.Name, item.IsSelected });
            }
            cmbVideoQuality.SelectedItem = VoipSettings.VideoCodecSettings.VideoQuality;

            chkEchoCancellation.Checked = VoipSettings.VoiceQualitySettings.EchoCancellation;
            chkAutoGainControl.Checked = VoipSettings.VoiceQualitySettings.AutoGainControl;
            spinEditEchoDelay.EditValue = VoipSettings.VoiceQualitySettings.EchoDelay;
            spinEditMaxGain.EditValue = VoipSettings.VoiceQualitySettings.MaxGain;
            cmbNoiseReductionLevel.SelectedItem = VoipSettings.VoiceQualitySettings.NoiseReductionLevel;

            // SetDoorPhoneList adds rows without clearing the tree, so the tree is cleared first
            // and an import replaces the door stations already shown.
            treeListDoorphoneProperties.Nodes.Clear();
            SetDoorPhoneList(VoipSettings.DpPropertiesList);
            txtNumber.EditValue = VoipSettings.DPSettings.DoorPhoneNumber;
            txtDtmfKey.EditValue = VoipSettings.DPSettings.KeyDtmfSignal;
            txtDtmfLight.EditValue = VoipSettings.DPSettings.LightDtmfSignal;

            txtUrl.EditValue = VoipSettings.IPCamSettings.DpIPCameraUrl;
            spinEditFramesPerSecond.EditValue = VoipSettings.IPCamSettings.DpIPCameraFramesPerSecond;
            txtIPCamUserName.EditValue = VoipSettings.IPCamSettings.DpIPCameraUsername;
            txtIPCamPassword.EditValue = VoipSettings.IPCamSettings.DpIPCameraPassword;

            chkAudioCallOnly.Checked = VoipSettings.AudioCallOnly;
            chkRingToneOn.Checked = VoipSettings.RingToneOn;
            // Every item is compared to the stored path and the last equal item is selected; if
            // nothing matches, the earlier selection stays.
            if (!string.IsNullOrEmpty(VoipSettings.RingToneFilePath))
            {
                foreach (object item in cmbRingtone.Properties.Items)
                {
                    if (item != null && (item as string).Equals(VoipSettings.RingToneFilePath))
                    {
                        cmbRingtone.SelectedItem = item;
                    }
                }
            }
            else
            {
                // GetFormValues stores an empty path both for "Default" (RingToneOn true) and for
                // "None" (RingToneOn false), so here RingToneOn picks index 1 or index 0 of the
                // list loaded by FillRingToneCmbs.
                if (VoipSettings.RingToneOn == true)
                {
                    cmbRingtone.SelectedIndex = 1;
                }
                else
                {
                    cmbRingtone.SelectedIndex = 0;
                }
            }

            // The back ring tone follows the same rules, including the use of RingToneOn when no
            // back path is stored.
            if (!string.IsNullOrEmpty(VoipSettings.RingToneBackFilePath))
            {
                foreach (object item in cmbRingtoneBack.Properties.Items)
                {
                    if (item != null && (item as string).Equals(VoipSettings.RingToneBackFilePath))
                    {
                        cmbRingtoneBack.SelectedItem = item;
                    }
                }
            }
            else
            {
                if (VoipSettings.RingToneOn == true)
                {
                    cmbRingtoneBack.SelectedIndex = 1;
                }
                else
                {
                    cmbRingtoneBack.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Loads the same ring tone list into both combos and attaches the tooltip handlers only
        /// after the items are added. An exception leaves the combos partly filled and the handlers
        /// unattached.
        /// </summary>
        private void FillRingToneCmbs()
        {
            try
            {
                string[] ringToneArray = _DpSettingsContainer.FillRingToneCmbs();
                foreach (string item in ringToneArray)
                {
                    cmbRingtone.Properties.Items.Add(item);
                    cmbRingtoneBack.Properties.Items.Add(item);
                }
                cmbRingtone.SelectedIndexChanged += new System.EventHandler(this.cmbRingtone_SelectedIndexChanged);
                cmbRingtoneBack.SelectedIndexChanged += new System.EventHandler(this.cmbRingtoneBack_SelectedIndexChanged);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the full selected text as the tooltip, so long file paths stay readable in the
        /// narrow combo.
        /// </summary>
        private void cmbRingtoneBack_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbRingtoneBack.SelectedItem != null)
                {
                    cmbRingtoneBack.ToolTip = cmbRingtoneBack.SelectedItem.ToString();
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void cmbRingtone_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbRingtone.SelectedItem != null)
                {
                    cmbRingtone.ToolTip = cmbRingtone.SelectedItem.ToString();
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Checks that the file exists and starts playback through SoundPlayer. Exceptions are
        /// passed back to the calling click handler, which traces them.
        /// </summary>
        private void PlaySound(string wavFilePath)
        {
            try
            {
                if (!System.IO.File.Exists(wavFilePath))
                {
                    return;
                }
                System.Media.SoundPlayer player = new System.Media.SoundPlayer();
                player.SoundLocation = wavFilePath;
                player.Play();
                player.Dispose();
            }
            catch (Exception)
            {

                throw;
            }

        }
        /// <summary>
        /// Builds a new container from the controls. Any exception is traced and the partly filled
        /// container is still returned, with every field after the failing step left at its
        /// default.
        /// </summary>
        private Definitions.VoIP.VoipConfigurationContainer GetFormValues()
        {
            Definitions.VoIP.VoipConfigurationContainer VoipSettings = new Definitions.VoIP.VoipConfigurationContainer();
            try
            {

                VoipSettings.AudioCallOnly = chkAudioCallOnly.Checked;
                // A null or empty selection gives an empty path. Worked cases: "Default" gives an
                // empty path with RingToneOn true, "None" gives an empty path with RingToneOn
                // false, and a file path is kept with RingToneOn true.
                VoipSettings.RingToneFilePath = string.IsNullOrEmpty(cmbRingtone.SelectedItem as string) ? string.Empty : (string)cmbRingtone.SelectedItem;
                if (VoipSettings.RingToneFilePath.Equals("Default"))
                {
                    VoipSettings.RingToneFilePath = string.Empty;
                }
                if (VoipSettings.RingToneFilePath.Equals("None"))
                {
                    VoipSettings.RingToneFilePath = string.Empty;
                    VoipSettings.RingToneOn = false;
                }
                else
                {
                    VoipSettings.RingToneOn = true;
                }
                VoipSettings.RingToneBackFilePath = string.IsNullOrEmpty(cmbRingtoneBack.SelectedItem as string) ? string.Empty : (string)cmbRingtoneBack.SelectedItem;
                if (VoipSettings.RingToneBackFilePath.Equals("Default"))
                {
                    VoipSettings.RingToneBackFilePath = string.Empty;
                }
                VoipSettings.SIPAccount.DisplayName = txtDisplayName.EditValue as string;
                VoipSettings.SIPAccount.UserName = txtUserName.EditValue as string;
                VoipSettings.SIPAccount.RegisterName = txtRegisterName.EditValue as string;
                VoipSettings.SIPAccount.RegisterPassword = txtPassword.EditValue as string;
                VoipSettings.SIPAccount.Proxy = txtOutboundProxy.EditValue as string;
                VoipSettings.SIPAccount.RegistrationRequired = chkRegistrationRequired.Checked;
                VoipSettings.SIPAccount.DomainHost = txtDomain.EditValue as string;
                VoipSettings.SIPAccount.DomainPort = Convert.ToInt32(spinEditDomainPort.EditValue);

                VoipSettings.PhoneLineSetting.AutoAnswer = chkAutoAnswer.Checked;
                // Unboxing SelectedItem to the enum throws when nothing is selected, which stops
                // the copy here through the catch block; the same holds for the other enum combos
                // below.
                VoipSettings.PhoneLineSetting.KeepAliveMode = (Definitions.VoIP.EibKeepAliveMode)cmbKeepAliveMode.SelectedItem;
                int keepAliveInterval = Convert.ToInt32(spinEditKeepAliveInterval.EditValue);
                // Values below 5 are raised to 5, e.g. 0 or 3 become 5 while 30 stays 30.
                VoipSettings.PhoneLineSetting.KeepAliveInterval = (keepAliveInterval < 5) ? 5 : keepAliveInterval;

                // A null selection leaves LocalIP at the container's default; text that is not a
                // valid address makes IPAddress.Parse throw, which ends the copy.
                string stringIpAddress = cmbLocalIP.SelectedItem as string;
                if (stringIpAddress != null)
                {
                    VoipSettings.NetworkSetting.LocalIP = System.Net.IPAddress.Parse(stringIpAddress);
                }
                VoipSettings.NetworkSetting.TransportType = (Definitions.VoIP.EibTransportType)cmbTransportType.SelectedItem;
                VoipSettings.NetworkSetting.SRTPMode = (Definitions.VoIP.EibSRTPMode)cmbSRTPMode.SelectedItem;
                VoipSettings.NetworkSetting.AutoDetectNat = chkAutoDetectNat.Checked;

                // The codec lists are cleared and rebuilt in tree order, so the order set with the
                // move buttons is the order that gets saved.
                VoipSettings.VideoCodecSettings.Clear();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode item in treeListVideoCodecs.Nodes)
                {
                    VoipSettings.VideoCodecSettings.Add(new Definitions.VoIP.VoipVideoCodecInfo() { Name = (string)item.GetValue(tcName.AbsoluteIndex), IsSelected = (bool)item.GetValue(tcSelected.AbsoluteIndex) });
                }
                VoipSettings.AudioCodecSettings.Clear();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode item in treeListAudioCodecs.Nodes)
                {
                    VoipSettings.AudioCodecSettings.Add(new Definitions.VoIP.VoipAudioCodecInfo() { Name = (string)item.GetValue(tcName.AbsoluteIndex), IsChecked = (bool)item.GetValue(tcSelected.AbsoluteIndex) });
                }
                VoipSettings.VideoCodecSettings.VideoQuality = (Definitions.VoIP.EiBVideoQuality)cmbVideoQuality.SelectedItem;

                VoipSettings.VoiceQualitySettings.EchoCancellation = chkEchoCancellation.Checked;
                VoipSettings.VoiceQualitySettings.AutoGainControl = chkAutoGainControl.Checked;
                VoipSettings.VoiceQualitySettings.EchoDelay = Convert.ToInt32(spinEditEchoDelay.EditValue);
                VoipSettings.VoiceQualitySettings.MaxGain = Convert.ToInt32(spinEditMaxGain.EditValue);
                VoipSettings.VoiceQualitySettings.NoiseReductionLevel = (Definitions.VoIP.EiBNoiseReductionLevel)cmbNoiseReductionLevel.SelectedItem;

                // One entry per grid row; null text cells become empty strings, the ports go
                // through Convert.ToInt32, and DefaultPhone is always false.
                VoipSettings.DpPropertiesList.Clear();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode item in treeListDoorphoneProperties.Nodes)
                {
                    VoipSettings.DpPropertiesList.Add(new Definitions.DoorPhone.DoorPhoneProperties()
                    {
                        CameraIP = item.GetValue(tcCameraIP.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcCameraIP.AbsoluteIndex),
                        CameraPassword = item.GetValue(tcCameraPassword.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcCameraPassword.AbsoluteIndex),
                        CameraPort = Convert.ToInt32(item.GetValue(tcCameraPort)),
                        CameraUserName = item.GetValue(tcCameraUserName.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcCameraUserName.AbsoluteIndex),
                        DefaultPhone = false,
                        DoorOpenToken = item.GetValue(tcOpenToken.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcOpenToken.AbsoluteIndex),
                        LightSwitchToken = item.GetValue(tcLightSwitchToken.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcLightSwitchToken.AbsoluteIndex),
                        Number = item.GetValue(tcDisplayName.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcDisplayName.AbsoluteIndex),
                        SignalEndPointIP = item.GetValue(tcSignalIP.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcSignalIP.AbsoluteIndex),
                        SignalEndPointPort = Convert.ToInt32(item.GetValue(tcSignalPort.AbsoluteIndex)),
                        SIPAddress = item.GetValue(tcSIPAddress.AbsoluteIndex) == null ? string.Empty : (string)item.GetValue(tcSIPAddress.AbsoluteIndex),
                    });
                }
                // A null field becomes an empty string; any other value is cast to string.
                VoipSettings.DPSettings.DoorPhoneNumber = txtNumber.EditValue == null ? string.Empty : (string)txtNumber.EditValue;
                VoipSettings.DPSettings.KeyDtmfSignal = txtDtmfKey.EditValue == null ? string.Empty : (string)txtDtmfKey.EditValue;
                VoipSettings.DPSettings.LightDtmfSignal = txtDtmfLight.EditValue == null ? string.Empty : (string)txtDtmfLight.EditValue;

                VoipSettings.IPCamSettings.DpIPCameraUrl = txtUrl.EditValue == null ? string.Empty : (string)txtUrl.EditValue;
                VoipSettings.IPCamSettings.DpIPCameraUsername = txtIPCamUserName.EditValue == null ? string.Empty : (string)txtIPCamUserName.EditValue;
                VoipSettings.IPCamSettings.DpIPCameraPassword = txtIPCamPassword.EditValue == null ? string.Empty : (string)txtIPCamPassword.EditValue;
                VoipSettings.IPCamSettings.DpIPCameraFramesPerSecond = Convert.ToInt32(spinEditFramesPerSecond.EditValue);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
            // Returned both after a full copy and after a caught exception.
            return VoipSettings;
        }
        
    }
}
