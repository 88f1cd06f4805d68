/*
 * Lets the user edit a list of MQTT client channels in a DevExpress tree list and returns the
 * edited list. The EditValue setter fills lookup maps for device profiles, copies the channels,
 * sets the next free channel ID and builds one tree row per channel. The tree then holds the
 * working state. The getter, the exports and the merge steps all rebuild channel objects from the
 * rows through TreeListToMqttClientChannelList, and every reload goes back through
 * MqttClientChannelListToTreeList. Imports from XML, CSV, topic discovery and the special sources
 * all go through the same reload; the CSV and special imports first pass through
 * PatchExistingChannels, which asks whether to keep rows whose topic already exists. The _topics
 * list mirrors the Topic column so the topic editor can reject duplicates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;
using System.IO;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Inhouse;
using Sydefen.Definitions.MqttClient;

using Sydefen.Utils.Sorting;
using Sydefen.Utils;

using Sydefen.Resources;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using DevExpress.XtraEditors.Repository;

using MQTTnet.Protocol;

namespace Sydefen.Editors.MqttClient
{
   public partial class MqttClientChannelsEditorForm : DevExpress.XtraEditors.XtraForm
   {
        #region members

        /// <summary>
        /// Next ID to give a new channel. The EditValue setter sets it to the highest existing key
        /// plus one. New, CSV import and discovery each take the current value and then increment
        /// it; XML import and the special import move it forward past imported IDs.
        /// </summary>
        private int _NextEntryID;

        /// <summary>
        /// Connection settings taken from the value passed to EditValue, copied back into every
        /// value the getter returns, and handed to the topic discovery dialog.
        /// </summary>
        MqttClientConnectionConfig  _Connection = null;
        
        /// <summary>
        /// Copied in and out through EditValue; the details export uses it to decide whether to
        /// append "&lt;name&gt;" to the full topic.
        /// </summary>
        bool                _AddNameToTopic = false;
        /// <summary>
        /// Copied in and out through EditValue; used as the prefix of the full topic in the details
        /// export and passed on to the CSV export.
        /// </summary>
        string              _TopicBase = null;

        /// <summary>
        /// Names copied in and out through EditValue and passed to the name generator when the New
        /// button creates a channel.
        /// </summary>
        StringList          _UnallowedNames = new StringList();
        
        /// <summary>
        /// Device profiles from EditValue; only entries whose ParentId is -1 become choices in the
        /// Profile column.
        /// </summary>
        DeviceProfileList   _Profiles = null;
        
        /// <summary>
        /// Maps the text shown in the Profile column to a profile ID. It is read when rows are
        /// converted back into channels, so every choice in the Profile combo except "n.a." needs
        /// an entry here.
        /// </summary>
        private Dictionary<string, string>  _ProfileIdsByName = new Dictionary<string, string>();
        /// <summary>
        /// Reverse of _ProfileIdsByName, used to choose the Profile text for each row; a channel
        /// whose ID is missing here is shown as "n.a.".
        /// </summary>
        private Dictionary<string, string>  _NameIdsByProfileId = new Dictionary<string, string>();

        /// <summary>
        /// Topics of the current rows, used by the Topic editor validation to reject duplicates. It
        /// is rebuilt on every tree reload, grows with New and shrinks with Delete.
        /// </summary>
        List<string>    _topics = new List<string>();

        /// <summary>
        /// Channels as passed into EditValue. Edits live in the tree, not here; the XML import uses
        /// this list to carry SPIDs over to imported channels with the same name.
        /// </summary>
        MqttClientChannelList           _MqttClientChannelEntryList = new MqttClientChannelList();
        /// <summary>
        /// Set by New and Delete; the Cancel button asks about discarding changes only when this is
        /// true.
        /// </summary>
        bool        _Modified = false;

        #endregion
        #region constructor

        /// <summary>
        /// Fills the combo boxes the tree columns use as cell editors and hooks the editor guard.
        /// </summary>
        public MqttClientChannelsEditorForm()
		{
			InitializeComponent();

            // Cells store display text. These items must be exactly the strings
            // GetCodingTypeStringValue returns, because GetCodingTypeEnumValue maps the cell text
            // back by exact comparison.
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_JSON);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_SINGLE_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_SINGLE_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_DOUBLE_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_DOUBLE_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_BYTE_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_BYTE_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_INT32_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_INT32_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_INT64_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_INT64_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_UINT32_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_UINT32_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_UINT64_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_UINT64_BITCONVERTER);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_BYTEARRAY);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_TTN_UPSTREAM);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MQTT_CODING_TTN_DOWNSTREAM);
                

            // The same exact-text rule holds for QoS: these strings are the ones GetQosStringValue
            // writes and GetQosEnumValue reads back.
            repositoryItemComboBoxQos.Items.Add(InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE);
            repositoryItemComboBoxQos.Items.Add(InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE);
            repositoryItemComboBoxQos.Items.Add(InvisibleRes.ENUM_MQTT_QOS_EXACTONE);

            // barButtonItem_ImportSpecial_ItemClick compares the chosen text with these literals,
            // so a change here must be made there too.
            repositoryItemComboBox1.Items.Add("CYTEZA (CSV)");
            repositoryItemComboBox1.Items.Add("CYTEZA (XML)");
            repositoryItemComboBox1.Items.Add("Modbus");
            repositoryItemComboBox1.Items.Add("Bacnet (Server)");
            repositoryItemComboBox1.Items.Add("Bacnet (Client)");
            // Subscribed here rather than in the designer code; the handler blocks editing of
            // cells that do not apply to the row's coding type.
            treeList1.ShowingEditor += treeList1_ShowingEditor;
        }

        #endregion

        #region public properties

        /// <summary>
        /// The channel list being edited. Set it before the form is shown; read it after the dialog
        /// closes.
        /// </summary>
        public MqttClientChannelList EditValue
        {
            // Builds a new list from the tree rows on every read, so the result reflects the
            // current edits. The connection, profiles, topic base and name flag come from the
            // fields. Unallowed names go into a fresh StringList so the caller does not share the
            // form's list.
            get
            {
                MqttClientChannelList tmp = new MqttClientChannelList();
                TreeListToMqttClientChannelList(treeList1.Nodes, tmp);

                tmp.Connection = _Connection;
                
                tmp._Profiles = _Profiles;
                
                tmp.TopicBase = _TopicBase;
                tmp.AddNameToTopic = _AddNameToTopic;
                
                tmp.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    tmp.UnallowedNames.AddRange(_UnallowedNames);
                }

                return tmp;
            }
            // A null value is ignored. The profile maps must be filled before
            // MqttClientChannelListToTreeList runs, because that step looks up the display text of
            // each channel's profile.
            set
            {
                if (value != null)
                {
                    _Connection = value.Connection;

                    _Profiles = value._Profiles;
                              
                    _TopicBase = value.TopicBase;
                    _AddNameToTopic = value.AddNameToTopic;

                    // "n.a." is the first choice. It is the text rows show when they have no known
                    // profile, and since it is not in _ProfileIdsByName, it converts back to no
                    // profile ID.
                    repositoryItemComboBox_Profile.Items.Add("n.a.");
                    if (_Profiles != null)
                    {
                        foreach (DeviceProfile profile in _Profiles.Values)
                        {
                            if (profile.ParentId == -1)     // only master profiles
                            {
                                // Display text is name plus ID, e.g. profile "Pump" with ID "12"
                                // becomes "Pump (12)". With duplicate texts or IDs the first
                                // profile wins in each map.
                                string name = profile.Name + " (" + profile.ProfileId + ")";
                                
                                if (!_ProfileIdsByName.ContainsKey(name))
                                {
                                    _ProfileIdsByName.Add(name, profile.ProfileId);
                                }

                                if (!_NameIdsByProfileId.ContainsKey(profile.ProfileId))
                                {
                                    _NameIdsByProfileId.Add(profile.ProfileId, name);
                                }

                                if (!repositoryItemComboBox_Profile.Items.Contains(name))
                                {
                                    repositoryItemComboBox_Profile.Items.Add(name);
                                }
                            }
                        }
                    }

                    // A channel that refers to a profile ID no longer in the list gets a
                    // "_removed_ (12)" style entry in both maps and the combo. When the row is
                    // converted back, that text maps to the same ID, so the reference is not lost.
                    foreach (string refId in value.Keys)
                    {
                        MqttClientChannel channel = value[refId];
                        if (channel.ProfileId != "" && !_NameIdsByProfileId.ContainsKey(channel.ProfileId))
                        {
                            // profile was removed, show this as "_removed_"

                            string name = "_removed_ (" + channel.ProfileId + ")";
                                
                            if (!_ProfileIdsByName.ContainsKey(name))
                            {
                                _ProfileIdsByName.Add(name, channel.ProfileId);
                            }

                            if (!_NameIdsByProfileId.ContainsKey(channel.ProfileId))
                            {
                                _NameIdsByProfileId.Add(channel.ProfileId, name);
                            }

                            if (!repositoryItemComboBox_Profile.Items.Contains(name))
                            {
                                repositoryItemComboBox_Profile.Items.Add(name);
                            }
                        }
                    }

                    // Copies the channels and tracks the largest numeric key. Keys "3", "7" and
                    // "5" leave 7, and the increment below makes the next ID 8. With no keys the
                    // field only goes up by one. A key that is not an integer makes
                    // Convert.ToInt32 throw out of the setter.
                    _MqttClientChannelEntryList.Clear();
                    foreach (string refId in value.Keys)
                    {
                        _MqttClientChannelEntryList.Add(refId, value[refId]);
                        
                        int id = Convert.ToInt32(refId);
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                    }

                    _NextEntryID++;
                    MqttClientChannelListToTreeList(_MqttClientChannelEntryList, treeList1);

                    // Replaces the form's unallowed names with a copy of the incoming ones; a null
                    // list leaves it empty.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        #endregion
        #region string conversion

        /// <summary>
        /// Returns the combo text for a coding type. A value with no case returns an empty string,
        /// and GetCodingTypeEnumValue reads that back as ByteArray.
        /// </summary>
        private string GetCodingTypeStringValue(CodingTypes dataType)
        {
            string type = string.Empty;

            switch (dataType)
            {
                case CodingTypes.JSON:
                    type = InvisibleRes.ENUM_MQTT_CODING_JSON;
                    break;
                case CodingTypes.Boolean_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_STRING;
                    break;
                case CodingTypes.Boolean_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_BITCONVERTER;
                    break;
                    
                case CodingTypes.String:
                    type = InvisibleRes.ENUM_MQTT_CODING_STRING;
                    break;
                    
                case CodingTypes.Single_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_SINGLE_STRING;
                    break;
                case CodingTypes.Single_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_SINGLE_BITCONVERTER;
                    break;
                    
                case CodingTypes.Double_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_DOUBLE_STRING;
                    break;
                case CodingTypes.Double_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_DOUBLE_BITCONVERTER;
                    break;

                case CodingTypes.Byte_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_BYTE_STRING;
                    break;
                case CodingTypes.Byte_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_BYTE_BITCONVERTER;
                    break;

                case CodingTypes.Int32_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_INT32_STRING;
                    break;
                case CodingTypes.Int32_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_INT32_BITCONVERTER;
                    break;

                case CodingTypes.Int64_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_INT64_STRING;
                    break;
                case CodingTypes.Int64_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_INT64_BITCONVERTER;
                    break;

                case CodingTypes.UInt32_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_UINT32_STRING;
                    break;
                case CodingTypes.UInt32_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_UINT32_BITCONVERTER;
                    break;

                case CodingTypes.UInt64_String:
                    type = InvisibleRes.ENUM_MQTT_CODING_UINT64_STRING;
                    break;
                case CodingTypes.UInt64_BitConverter:
                    type = InvisibleRes.ENUM_MQTT_CODING_UINT64_BITCONVERTER;
                    break;

                case CodingTypes.ByteArray:
                    type = InvisibleRes.ENUM_MQTT_CODING_BYTEARRAY;
                    break;

                case CodingTypes.TTN_Upstream:
                    type = InvisibleRes.ENUM_MQTT_CODING_TTN_UPSTREAM;
                    break;
                case CodingTypes.TTN_Downstream:
                    type = InvisibleRes.ENUM_MQTT_CODING_TTN_DOWNSTREAM;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Maps combo text back to a coding type by exact, case-sensitive comparison. Unknown or
        /// empty text yields ByteArray.
        /// </summary>
        private CodingTypes GetCodingTypeEnumValue(string sValue)
        {
            CodingTypes type = CodingTypes.ByteArray;

            if (sValue == InvisibleRes.ENUM_MQTT_CODING_JSON)
            {
                type = CodingTypes.JSON;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BYTEARRAY)
            {
                type = CodingTypes.ByteArray;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_BITCONVERTER)
            {
                type = CodingTypes.Boolean_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_STRING)
            {
                type = CodingTypes.Boolean_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BYTE_BITCONVERTER)
            {
                type = CodingTypes.Byte_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BYTE_STRING)
            {
                type = CodingTypes.Byte_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_DOUBLE_BITCONVERTER)
            {
                type = CodingTypes.Double_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_DOUBLE_STRING)
            {
                type = CodingTypes.Double_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT32_BITCONVERTER)
            {
                type = CodingTypes.Int32_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT32_STRING)
            {
                type = CodingTypes.Int32_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT64_BITCONVERTER)
            {
                type = CodingTypes.Int64_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT64_STRING)
            {
                type = CodingTypes.Int64_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT32_BITCONVERTER)
            {
                type = CodingTypes.UInt32_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT32_STRING)
            {
                type = CodingTypes.UInt32_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT64_BITCONVERTER)
            {
                type = CodingTypes.UInt64_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT64_STRING)
            {
                type = CodingTypes.UInt64_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_SINGLE_BITCONVERTER)
            {
                type = CodingTypes.Single_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_SINGLE_STRING)
            {
                type = CodingTypes.Single_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_STRING)
            {
                type = CodingTypes.String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_TTN_UPSTREAM)
            {
                type = CodingTypes.TTN_Upstream;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_TTN_DOWNSTREAM)
            {
                type = CodingTypes.TTN_Downstream;
            }

            return type;
        }

        /// <summary>
        /// Returns the combo text for a QoS level; a level with no case gives an empty string.
        /// </summary>
        private string GetQosStringValue(MqttQualityOfServiceLevel dataType)
        {
            string type = string.Empty;

            switch (dataType)
            {
                case MqttQualityOfServiceLevel.AtLeastOnce:
                    type = InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE;
                    break;
                case MqttQualityOfServiceLevel.AtMostOnce:
                    type = InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE;
                    break;
                case MqttQualityOfServiceLevel.ExactlyOnce:
                    type = InvisibleRes.ENUM_MQTT_QOS_EXACTONE;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Maps combo text back to a QoS level; unknown or empty text yields AtLeastOnce.
        /// </summary>
        private MqttQualityOfServiceLevel GetQosEnumValue(string sValue)
        {
            MqttQualityOfServiceLevel type = MqttQualityOfServiceLevel.AtLeastOnce;

            if (sValue == InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE)
            {
                type = MqttQualityOfServiceLevel.AtLeastOnce;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE)
            {
                type = MqttQualityOfServiceLevel.AtMostOnce;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_QOS_EXACTONE)
            {
                type = MqttQualityOfServiceLevel.ExactlyOnce;
            }

            return type;
        }

        #endregion

        #region button handlers

        /// <summary>
        /// Appends a new channel row with a generated name and focuses it.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits an edit still open in a cell, so the name generator and the values
                // copied below see the edited value.
                treeList1.PostEditor();

                string defaultBaseName = InvisibleRes.MQTTCLIENT_CHANNEL_NAME_BASE;
                // The generator gets the Topic column index, the base name, the unallowed names
                // and "000". The name it returns goes into the Topic column of the new row.
                string name = EditorUtils.GenerateChannelName(treeList1, tcTopic.AbsoluteIndex, "", defaultBaseName, _UnallowedNames, "000");

                // Defaults used when no row is focused.
                CodingTypes type = CodingTypes.Double_String;
                MqttQualityOfServiceLevel qos = MqttQualityOfServiceLevel.AtLeastOnce;
                bool retain = false;
                bool publish = true;
                bool subscribe = true;

                // The new row copies coding type, QoS, retain, publish and subscribe from the
                // focused row. If a conversion throws, the error is swallowed; values read before
                // the failure stay and the rest keep their defaults.
                try
                {
                    if (treeList1.FocusedNode != null)
                    {
                        TreeListNode node = treeList1.FocusedNode;

                        type = GetCodingTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));
                        
                        qos = GetQosEnumValue(Convert.ToString(node.GetValue(tcQos.AbsoluteIndex)));
                        retain = Convert.ToBoolean(node.GetValue(tcRetain.AbsoluteIndex));

                        publish = Convert.ToBoolean(node.GetValue(tcPublish.AbsoluteIndex));
                        subscribe = Convert.ToBoolean(node.GetValue(tcSubscribe.AbsoluteIndex));
                    }
                }
                catch { }

                // A new row is never in use and gets a fresh SPID.
                bool inUse = false;
                SharedPropertyID spid = new SharedPropertyID();

                // The value order must match the column order in treeList1.Columns: Topic, Name,
                // DataType, TrueString, FalseString, Factor, Qos, Retain, Publish, Subscribe,
                // Profile, Cyteza, Modbus, Bacnet, InUse, SPID, ID. Here the generated name goes into
                // the Topic column, and the Name column stays empty.
                TreeListNode tmp = treeList1.AppendNode(new object[] {name, "", GetCodingTypeStringValue(type), true.ToString(), false.ToString(), 1, 
                            GetQosStringValue(qos), retain, publish, subscribe, "n.a.", "", "", "", inUse, spid, _NextEntryID}, null);

                // Incremented after use, so the next new row gets a different ID.
                _NextEntryID++;
                treeList1.FocusedNode = tmp;

                _Modified = true;

                // Registers the topic so the Topic editor rejects it as a duplicate.
                if (!_topics.Contains(name))
                {
                    _topics.Add(name);
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes every selected row and frees its topic.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    // Copies the selection first, because deleting nodes changes
                    // treeList1.Selection while the loop would still be walking it.
                    List<TreeListNode>  nodesToDelete = new List<TreeListNode>();
                    
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        nodesToDelete.Add(treeList1.Selection[i]);
                    }

                    // The updates are batched between Begin/EndUnboundLoad and
                    // Suspend/ResumeLayout, and the tree is refreshed once at the end.
                    treeList1.SuspendLayout();
                    treeList1.BeginUnboundLoad();
                    foreach (TreeListNode node in nodesToDelete)
                    {
                        // Freed topics can be used again by the Topic editor.
                        _topics.Remove(Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex)));
                        treeList1.DeleteNode(node);
                    }
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();

                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        #region conversion

        /// <summary>
        /// Converts each node of the given collection into a channel and adds it to ssel. Only that
        /// level is visited; child nodes are not. A node whose SPID or ID cell has the wrong type
        /// throws, which is traced, and that node is left out.
        /// </summary>
        public void TreeListToMqttClientChannelList(TreeListNodes nodes, MqttClientChannelList ssel)
        {
            foreach(TreeListNode node in nodes)
            {
                MqttClientChannel entry = new MqttClientChannel();
                try
                {
                    string name = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        entry.Name = name;
                    }
                    entry.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    // The ID cell must hold a boxed int; the rows built in this file always put an
                    // int there.
                    entry.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

                    entry.Name = Convert.ToString(node.GetValue(tcName.AbsoluteIndex));
                    entry.Topic = Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex));
                    entry.CodingType = GetCodingTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));

                    entry.Factor = Convert.ToDouble(node.GetValue(tcFactor.AbsoluteIndex));

                    entry.Qos = GetQosEnumValue(Convert.ToString(node.GetValue(tcQos.AbsoluteIndex)));
                    entry.Retain = Convert.ToBoolean(node.GetValue(tcRetain.AbsoluteIndex));

                    entry.Publish = Convert.ToBoolean(node.GetValue(tcPublish.AbsoluteIndex));
                    entry.Subscribe = Convert.ToBoolean(node.GetValue(tcSubscribe.AbsoluteIndex));

                    entry.TrueString = Convert.ToString(node.GetValue(tcBoolStringTrue.AbsoluteIndex));
                    entry.FalseString = Convert.ToString(node.GetValue(tcBoolStringFalse.AbsoluteIndex));

                    // A profile text not in the map, such as "n.a.", leaves ProfileId as the new
                    // channel holds it.
                    string profileName = Convert.ToString(node.GetValue(tcProfile.AbsoluteIndex));
                    if (_ProfileIdsByName.ContainsKey(profileName))
                    {
                        entry.ProfileId = _ProfileIdsByName[profileName];
                    }

                    entry.CytezaReference = Convert.ToString(node.GetValue(tcCytezaReference.AbsoluteIndex));
                    entry.ModbusReference = Convert.ToString(node.GetValue(tcModbusReference.AbsoluteIndex));
                    entry.BacnetReference = Convert.ToString(node.GetValue(tcBacnetServerReference.AbsoluteIndex));

                    // Keyed by the ID as text, e.g. ID 7 under "7", the same form the EditValue
                    // setter parses back with Convert.ToInt32.
                    ssel.Add(entry.ID.ToString(), entry);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces all rows of treeList1 with the channels of ssel.
        /// </summary>
        public void MqttClientChannelListToTreeList( MqttClientChannelList ssel, TreeList tl )
        {
            // _topics is cleared along with the rows and refilled below, so it always matches the
            // Topic column after a reload.
            treeList1.Nodes.Clear();
            _topics.Clear();
            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();

            // sort
            ArrayList list = new ArrayList();
            // The entries are copied into an ArrayList so they can be ordered with
            // CompareStringsWithDigits before the rows are added.
            foreach( string key in ssel.Keys )
            {
                MqttClientChannel entry = (MqttClientChannel)ssel[key];
                list.Add(entry);
            }
            
            CompareStringsWithDigits comparer = new CompareStringsWithDigits();
            list.Sort(comparer);

            for (int i = 0; i < list.Count; i++)
            {
                MqttClientChannel entry = (MqttClientChannel)list[i];

                _topics.Add(entry.Topic);

                // Channels with an unknown or empty profile ID show "n.a.".
                string profileName = "n.a.";
                if (_NameIdsByProfileId.ContainsKey(entry.ProfileId))
                {
                    profileName = _NameIdsByProfileId[entry.ProfileId];
                }

                // The value order must match the column order in treeList1.Columns, as described
                // at btnNew_ItemClick.
                treeList1.AppendNode( new object[] {
                    entry.Topic, entry.Name, GetCodingTypeStringValue(entry.CodingType), entry.TrueString, entry.FalseString,
                    entry.Factor, 
                    GetQosStringValue(entry.Qos), entry.Retain,
                    entry.Publish, entry.Subscribe, 
                    profileName, entry.CytezaReference, entry.ModbusReference, entry.BacnetReference,
                    entry.GetInUse(), 
                    entry.SPID, entry.ID }, -1 );
            }

            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();

            // Sorts the displayed rows by the Topic column in ascending order.
            treeList1.Columns["Topic"].SortOrder = SortOrder.Ascending;
        }

        #endregion

        #region button clicks

        /// <summary>
        /// Sets the dialog result for the Cancel button. With no changes it cancels. With changes
        /// it asks through DataChanged.CheckYesNo: Yes maps to Cancel and any other answer to OK.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult result = DataChanged.CheckYesNo(this);
                    if (result == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        #region value checks

        /// <summary>
        /// Wired to the Name editor in the designer. It never sets e.Cancel, so every name passes.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        #endregion

        #region show editor

        /// <summary>
        /// Blocks editing of cells that do not apply to the row's coding type, which is read from
        /// the focused row's DataType cell.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            var node = treeList1.FocusedNode;

            int col = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            CodingTypes type = GetCodingTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));
            // Profiles can be chosen only for String and JSON channels.
            if ((col == tcProfile.AbsoluteIndex) && (type != CodingTypes.String) && (type != CodingTypes.JSON))
            {
                e.Cancel = true;
                return;
            }

            // The true and false texts are editable only for Boolean_String channels.
            if ((col == tcBoolStringFalse.AbsoluteIndex) || (col == tcBoolStringTrue.AbsoluteIndex))
            {
                if (type != CodingTypes.Boolean_String)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // The factor is not editable for these text, boolean, byte-array and TTN_Upstream
            // codings; every other coding, including TTN_Downstream, allows it.
            if (col == tcFactor.AbsoluteIndex)
            {
                switch (type)
                {
                    case CodingTypes.String:
                    case CodingTypes.JSON:
                    case CodingTypes.Boolean_String:
                    case CodingTypes.Boolean_BitConverter:
                    case CodingTypes.ByteArray:
                    case CodingTypes.TTN_Upstream:
                        e.Cancel = true;
                        return;

                    default:
                        break;
                }
            }
        }

        #endregion

        #region more button clicks

        /// <summary>
        /// Bound to btnHelp, which the designer hides.
        /// </summary>
        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        #endregion

        #region import/export

        /// <summary>
        /// Loads channels from an XML file. It first tries this form's channel list format, then
        /// the broker channel list format, and then assigns SPIDs and IDs before loading the tree.
        /// </summary>
        void Import()
        {
            TextReader tr = null;

            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fd.DefaultExt = "xml";

            MqttClientChannelList  tmp = new MqttClientChannelList();

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                bool readOk = false;

                // On success the tree is loaded at once, and again after the SPID step below.
                try
                {
                    tr = new StreamReader(fd.FileName);
                    var serializer = new XmlSerializer(tmp.GetType());
                    tmp = (MqttClientChannelList)serializer.Deserialize(tr);
                    readOk = true;

                    MqttClientChannelListToTreeList(tmp, treeList1);
                }
                catch (Exception ex)
                {
                    // A failure is only traced; control falls through to the broker format.
                    SimpleTrace.Error("MqttClient Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (tr != null)
                    {
                        tr.Close();
                    }
                }

                // Runs only when the first read failed. Each broker channel is turned into a
                // client channel with the listed fields; all other fields keep the defaults of a
                // new MqttClientChannel.
                if (!readOk)
                {
                    try
                    {
                        Sydefen.Definitions.MqttBroker.MqttBrokerChannelList  tmp2 = new Sydefen.Definitions.MqttBroker.MqttBrokerChannelList();

                        tr = new StreamReader(fd.FileName);
                        var serializer = new XmlSerializer(tmp2.GetType());
                        tmp2 = (Sydefen.Definitions.MqttBroker.MqttBrokerChannelList)serializer.Deserialize(tr);
                        readOk = true;

                        foreach(Sydefen.Definitions.MqttBroker.MqttBrokerChannel brokerChannel in tmp2.Values)
                        {
                            MqttClientChannel channel = new MqttClientChannel()
                            {
                                CodingType = TranslateCodingType(brokerChannel.CodingType),
                                Factor = brokerChannel.Factor,
                                ID = brokerChannel.ID,
                                Name = brokerChannel.Name,
                                Qos = brokerChannel.Qos,
                                Retain = brokerChannel.Retain,
                                Topic = brokerChannel.Topic
                            };

                            tmp.AddCandidate(channel);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("MqttClient Channel Editor - Error importing channels: " + ex.Message);
                    }
                    finally
                    {
                        if (tr != null)
                        {
                            tr.Close();
                        }
                    }

                }

                // If both reads failed, the tree stays as it was and the errors are only traced.
                if (readOk)
                {
                    // try to copy SPIDs of existing channels
                    foreach (MqttClientChannel channel in tmp.Values)
                    {
                        // Looks for a loaded channel with the same Name; the first match is used,
                        // and its SPID is copied so the identity carries over.
                        MqttClientChannel oldChannel = null;
                        
                        foreach (MqttClientChannel mc in _MqttClientChannelEntryList.Values)
                        {
                            if (channel.Name == mc.Name)
                            {
                                oldChannel = mc;
                                break;
                            }
                        }

                        if (oldChannel != null)
                        {
                            channel.SetSPID(oldChannel.GetSPID());
                        }
                        else
                        {
                            channel.SetSPID(new SharedPropertyID());
                        }
                        // Moves the next ID past imported IDs: with _NextEntryID 5 and an imported
                        // ID 9 it becomes 10, and an ID of 3 leaves it at 5.
                        if (channel.ID >= _NextEntryID)
                        {
                            _NextEntryID = channel.ID + 1;
                        }
                    }

                    MqttClientChannelListToTreeList(tmp, treeList1);

                }
            }
        }

        /// <summary>
        /// Maps a broker coding type to the client enum by name. A value with no case yields
        /// Boolean_BitConverter.
        /// </summary>
        private CodingTypes TranslateCodingType(Sydefen.Definitions.MqttBroker.CodingTypes codingType)
        {
            CodingTypes result = CodingTypes.Boolean_BitConverter;

            switch (codingType)
            {
                case Sydefen.Definitions.MqttBroker.CodingTypes.JSON:
                    result = CodingTypes.JSON;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.String:
                    result = CodingTypes.String;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.Single_String:
                    result = CodingTypes.Single_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.Single_BitConverter:
                    result = CodingTypes.Single_BitConverter;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.Double_String:
                    result = CodingTypes.Double_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.Double_BitConverter:
                    result = CodingTypes.Double_BitConverter;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.Boolean_String:
                    result = CodingTypes.Boolean_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.Boolean_BitConverter:
                    result = CodingTypes.Boolean_BitConverter;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.Byte_String:
                    result = CodingTypes.Byte_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.Byte_BitConverter:
                    result = CodingTypes.Byte_BitConverter;
                    break;
                                                            
                case Sydefen.Definitions.MqttBroker.CodingTypes.Int32_String:
                    result = CodingTypes.Int32_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.Int32_BitConverter:
                    result = CodingTypes.Int32_BitConverter;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.Int64_String:
                    result = CodingTypes.Int64_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.Int64_BitConverter:
                    result = CodingTypes.Int64_BitConverter;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.UInt32_String:
                    result = CodingTypes.UInt32_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.UInt32_BitConverter:
                    result = CodingTypes.UInt32_BitConverter;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.UInt64_String:
                    result = CodingTypes.UInt64_String;
                    break;
                case Sydefen.Definitions.MqttBroker.CodingTypes.UInt64_BitConverter:
                    result = CodingTypes.UInt64_BitConverter;
                    break;

                case Sydefen.Definitions.MqttBroker.CodingTypes.ByteArray:
                    result = CodingTypes.ByteArray;
                    break;                               
                                                
            }

            return result;
        }

        /// <summary>
        /// Writes the current rows as an XML-serialized MqttClientChannelList to a chosen file.
        /// </summary>
        private void Export()
        {
            SaveFileDialog  fd = new SaveFileDialog();
            fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fd.DefaultExt = "xml";

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MqttClientChannelList    tmp = new MqttClientChannelList();
                TreeListToMqttClientChannelList(treeList1.Nodes, tmp);

                TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(fd.FileName);

                    var serializer = new XmlSerializer(tmp.GetType());
                    serializer.Serialize(tw, tmp);

                    // The return inside try still runs the finally block, which closes the writer.
                    return;
                }
                catch (Exception ex)
                {
                    // On failure the full exception text is shown and traced; the writer is still
                    // closed.
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("MqttClient Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (tw != null)
                    {
                        tw.Close();
                    }
                }
            }
        }
        
        #endregion

        private void repositoryItemSpinEditNumber_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
           
        }

        /// <summary>
        /// Checks a Topic cell edit. An empty topic is rejected. A changed topic is rejected if
        /// another row already uses it; otherwise _topics swaps the old text for the new. For
        /// example, "a/b" becomes "a/c" only when "a/c" is not yet in _topics.
        /// </summary>
        private void repositoryItemTextEditTopic_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string oldValue = (string)((DevExpress.XtraEditors.TextEdit)sender).OldEditValue;
                string newValue = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                if (newValue == "")
                {
                    e.Cancel = true;
                }
                else if (oldValue != newValue)
                {
                    if (_topics.Contains(newValue))
                    {
                        // duplicate topic
                        e.Cancel = true;
                    }
                    else
                    {
                        if (_topics.Contains(oldValue))
                        {
                            _topics.Remove(oldValue);
                        }

                        _topics.Add(newValue);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Asks for the export kind. The checks are tested in order and the first one ticked is
        /// used; with none ticked nothing is exported.
        /// </summary>
        private void barButtonItem_ExportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var expForm = new ExportForm();

            if (expForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (expForm.checkEdit_CSV.Checked)
                {
                    // simple csv export without name
                    ExportCsv(false);
                }
                else if (expForm.checkEdit_CSVBase.Checked)
                {
                    // sophisticated csv export with name and base topic
                    ExportCsv(true);
                }
                else if (expForm.checkEdit_Details.Checked)
                {
                    ExportDetails();
                }
            }
        }

        /// <summary>
        /// Writes one line per channel to a chosen file, each with base, topic, full topic and
        /// settings.
        /// </summary>
        private void ExportDetails()
        {
            // ask for destination file
            SaveFileDialog fd = new SaveFileDialog();
            fd.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            fd.DefaultExt = "csv";

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                List<string> lines = new List<string>();
                var channelList = new MqttClientChannelList();
                TreeListToMqttClientChannelList(treeList1.Nodes, channelList);

                // Fields are separated by tabs, although the dialog offers a .csv extension.
                lines.Add("Base\tTopic\tFullTopic\tName\tDatatype\tFactor\tQoS\tRetain\tPublish\tSubscribe\tTrueString\tFalseString");

                foreach (MqttClientChannel channel in channelList.Values)
                {
                    // With base "plant", topic "t1", name "n" and _AddNameToTopic set, the first
                    // fields are "plant", "t1" and "plant/t1<n>". With no base, the first field is
                    // empty and the full topic is just "t1".
                    string line = string.IsNullOrEmpty(_TopicBase) ? "" : _TopicBase;
                    line += "\t" + channel.Topic;

                    if (string.IsNullOrEmpty(_TopicBase))
                    {
                        line += "\t" + channel.Topic;
                    }
                    else
                    {
                        line += "\t" + _TopicBase + "/" + channel.Topic;
                    }

                    if (_AddNameToTopic && !string.IsNullOrEmpty(channel.Name))
                    {
                        line += "<" + channel.Name + ">";
                    }

                    line += "\t" + channel.Name;
                    // The coding type is written as its enum name and QoS as its number, e.g.
                    // AtLeastOnce as 1.
                    line += string.Format("\t{0}", channel.CodingType);
                    line += string.Format("\t{0}", channel.Factor);

                    line += string.Format("\t{0}", (int)channel.Qos);
                    line += string.Format("\t{0}", channel.Retain);
                    line += string.Format("\t{0}", channel.Publish);
                    line += string.Format("\t{0}", channel.Subscribe);

                    line += "\t" + channel.TrueString;
                    line += "\t" + channel.FalseString;

                    lines.Add(line);
                }

                try
                {
                    // Write errors are shown and traced; nothing is written then.
                    File.WriteAllLines(fd.FileName, lines);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.Message);
                    SimpleTrace.Error(ex.ToString());
                }
            }

        }

        /// <summary>
        /// Writes the rows to a CSV file through HelperFunctions.ExportCsv and reports success or
        /// the message it returns.
        /// </summary>
        private void ExportCsv(bool includeBaseTopic)
        {
            // ask for destination file
            SaveFileDialog fd = new SaveFileDialog();
            fd.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            fd.DefaultExt = "csv";

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var channelList = new MqttClientChannelList();
                TreeListToMqttClientChannelList(treeList1.Nodes, channelList);

                string resultMsg;
                bool ok = HelperFunctions.ExportCsv(fd.FileName, channelList, includeBaseTopic, _TopicBase, out resultMsg);

                if (ok)
                {
                    MsgBoxes.Info("Export of MQTT topics to file <" + fd.FileName + "> done.");
                }
                else
                {
                    MsgBoxes.Info("Export of MQTT topics to file <" + fd.FileName + "> failed: " + resultMsg);
                }
            }
        }

        /// <summary>
        /// Reads semicolon-separated channel lines and reloads the tree. When keepOldChannels is
        /// true, existing rows whose topics are not in the file are kept. A failure to read the
        /// file is swallowed and leaves the tree unchanged.
        /// </summary>
        private void ImportCsv(bool keepOldChannels)
        {
            // ask for source file
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            fd.DefaultExt = "csv";

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    List<string> lines = new List<string>();

                    lines = File.ReadAllLines(fd.FileName).ToList();

                    Dictionary<string, MqttClientChannel> channels = new Dictionary<string, MqttClientChannel>();
                    foreach (string line in lines)
                    {
                        try
                        {
                            MqttClientChannel channel = new MqttClientChannel();

                            // Field 0 is not read. Fields 1 to 6 are Name, Topic, coding type
                            // name, factor, QoS number and Retain; field 7 is skipped; 8 to 12 are
                            // Publish, Subscribe, ProfileId, TrueString and FalseString. A line
                            // that throws while parsing is dropped silently.
                            string[] splits = line.Split(';');
                            if (splits.Length >= 12)
                            {
                                int i = 1;

                                channel.Name = splits[i++];
                                channel.Topic = splits[i++];
                                // Enum.Parse needs the exact CodingTypes name, such as
                                // "Double_String", the same form the details export writes.
                                channel.CodingType = (CodingTypes)Enum.Parse(typeof(CodingTypes), splits[i++]);
                                channel.Factor = double.Parse(splits[i++]);

                                int qosInt = int.Parse(splits[i++]);
                                channel.Qos = (MqttQualityOfServiceLevel)qosInt;
                                
                                channel.Retain = bool.Parse(splits[i++]);
                                i++;
                                channel.Publish = bool.Parse(splits[i++]);
                                channel.Subscribe = bool.Parse(splits[i++]);

                                channel.ProfileId = splits[i++];
                                
                                // An unknown profile ID gets a "_removed_ (id)" entry, as in the
                                // EditValue setter, so the row can show and keep it.
                                if (channel.ProfileId != "" && !_NameIdsByProfileId.ContainsKey(channel.ProfileId))
                                {
                                    // profile was removed, show this as "_removed_"

                                    string name = "_removed_ (" + channel.ProfileId + ")";
                                
                                    if (!_ProfileIdsByName.ContainsKey(name))
                                    {
                                        _ProfileIdsByName.Add(name, channel.ProfileId);
                                    }

                                    if (!_NameIdsByProfileId.ContainsKey(channel.ProfileId))
                                    {
                                        _NameIdsByProfileId.Add(channel.ProfileId, name);
                                    }

                                    if (!repositoryItemComboBox_Profile.Items.Contains(name))
                                    {
                                        repositoryItemComboBox_Profile.Items.Add(name);
                                    }
                                }

                                channel.TrueString = splits[i++];
                                channel.FalseString = splits[i++];

                                // Imported lines get fresh IDs from _NextEntryID; any ID in the
                                // file is not used.
                                channel.ID = _NextEntryID++;

                                // When several lines share a topic, only the first is kept.
                                if (!channels.ContainsKey(channel.Topic))
                                {
                                    channels.Add(channel.Topic, channel);
                                }
                            }
                        }
                        catch { }
                    }

                    // Old rows are added only for topics the file did not define, so for a shared
                    // topic the file's line takes part in PatchExistingChannels.
                    if (keepOldChannels)
                    {
                        var oldChannels = new MqttClientChannelList();
                        TreeListToMqttClientChannelList(treeList1.Nodes, oldChannels);
                        foreach (MqttClientChannel oldChannel in oldChannels.Values)
                        {
                            if (!channels.ContainsKey(oldChannel.Topic))
                            {
                                channels.Add(oldChannel.Topic, oldChannel);
                            }
                        }
                    }

                    MqttClientChannelList finalChannels = new MqttClientChannelList(); 
                    foreach (var entry in channels.Values)
                    {
                        finalChannels.AddCandidate(entry);
                    }

                    // A null result means the user cancelled the keep-data question, and the tree
                    // is left unchanged.
                    finalChannels = PatchExistingChannels(finalChannels);

                    if (finalChannels != null)
                    {
                        MqttClientChannelListToTreeList(finalChannels, treeList1);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds the topics found by the discovery dialog. If the dialog asks to clear, they replace
        /// all rows; otherwise existing rows stay unchanged and only topics not yet present are
        /// added.
        /// </summary>
        private void barButtonItem_DiscoverAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bool clearExisting;
            var discoveredTopics = DiscoverTopics(out clearExisting);

            if (discoveredTopics != null)
            {
                MqttClientChannelList finalChannels;

                if (clearExisting)
                {
                    finalChannels = discoveredTopics;
                }
                else
                {
                    finalChannels = new MqttClientChannelList();

                    // old list
                    TreeListToMqttClientChannelList(treeList1.Nodes, finalChannels);
                    var oldTopics = new List<string>();
                    foreach (MqttClientChannel item in finalChannels.Values)
                    {
                        oldTopics.Add(item.Topic);
                    }

                    // add new channels, don't touch existing ones
                    foreach (MqttClientChannel item in discoveredTopics.Values)
                    {
                        if (!oldTopics.Contains(item.Topic))
                        {
                            finalChannels.AddCandidate(item);
                        }
                    }
                }
                MqttClientChannelListToTreeList(finalChannels, treeList1);
            }

        }

        /// <summary>
        /// Shows the discovery dialog and turns each collected topic into a channel with a fresh
        /// ID, the topic as both name and topic, and its retain flag. Returns null if the dialog is
        /// not confirmed or collects nothing; clearExisting then stays true, but the caller ignores
        /// it.
        /// </summary>
        private MqttClientChannelList DiscoverTopics(out bool clearExisting)
        {
            clearExisting = true;
            MqttClientChannelList result = null;

            var discoverForm = new TopicCollectorForm(_Connection);

            if (discoverForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (discoverForm._topics != null)
                {
                    result = new MqttClientChannelList();
                    clearExisting = discoverForm.checkEdit_ClearExisting.Checked;

                    foreach (TopicCollectorForm.TopicInfo topic in discoverForm._topics)
                    {
                        var channel = new MqttClientChannel();

                        channel.ID = _NextEntryID++;
                        channel.Name = topic.Topic;
                        channel.Topic = topic.Topic;

                        channel.Retain = topic.Retain;

                        // QoS numbers 0, 1 and 2 map to the three levels; any other number leaves
                        // the channel's default.
                        if (topic.Qos == 0)
                            channel.Qos = MqttQualityOfServiceLevel.AtMostOnce;
                        else if (topic.Qos == 1)
                            channel.Qos = MqttQualityOfServiceLevel.AtLeastOnce;
                        else if (topic.Qos == 2)
                            channel.Qos = MqttQualityOfServiceLevel.ExactlyOnce;

                        result.AddCandidate(channel);
                    }
                }
            }
            return result;
        }



        /// <summary>
        /// Replaces all rows with the CSV contents.
        /// </summary>
        private void barButtonItem_ImportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportCsv(false);
        }

        /// <summary>
        /// Merges the CSV contents into the existing rows.
        /// </summary>
        private void barButtonItem_ImportAddCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportCsv(true);
        }

        /// <summary>
        /// Imports channels from the source chosen in barEditItem_ImportFrom through ImportHelper,
        /// passes them through PatchExistingChannels and loads them.
        /// </summary>
        private void barButtonItem_ImportSpecial_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MqttClientChannelList channelList = null;
            int newNextEntryId = -1;

            // Nothing is done when no source is chosen.
            if (barEditItem_ImportFrom.EditValue == null)
            {
                return;
            }

            // The texts must match the items the constructor adds to repositoryItemComboBox1.
            if (barEditItem_ImportFrom.EditValue.Equals("CYTEZA (CSV)"))
            {
                channelList = ImportHelper.ImportCytezaCsv(out newNextEntryId);
            }

            if (barEditItem_ImportFrom.EditValue.Equals("CYTEZA (XML)"))
            {
                channelList = ImportHelper.ImportCytezaXml(this, out newNextEntryId);
            }

            if (barEditItem_ImportFrom.EditValue.Equals("Modbus"))
            {
                channelList = ImportHelper.ImportModbus(out newNextEntryId);
            }

            if (barEditItem_ImportFrom.EditValue.Equals("Bacnet (Server)"))
            {
                channelList = ImportHelper.ImportBacnetServer(out newNextEntryId);
            }

            if (barEditItem_ImportFrom.EditValue.Equals("Bacnet (Client)"))
            {
                channelList = ImportHelper.ImportBacnetClient(out newNextEntryId);
            }
            
            channelList = PatchExistingChannels(channelList);

            if (channelList != null)
            {
                MqttClientChannelListToTreeList(channelList, treeList1);
                // The next ID is taken from the import helper only when the list is actually
                // loaded.
                _NextEntryID = newNextEntryId;
            }
        }

        /// <summary>
        /// Builds the list to load from newList, one entry per new channel. Existing rows whose
        /// topic is not in newList are not carried into the result. Returns null if the user
        /// cancels.
        /// </summary>
        private MqttClientChannelList PatchExistingChannels(MqttClientChannelList newList)
        {
            // find existing channels:
            // load old list
            var result = new MqttClientChannelList();

            var oldList = new MqttClientChannelList();
            TreeListToMqttClientChannelList(treeList1.Nodes, oldList);
            // Indexes the current rows by topic; with duplicate topics the first row wins.
            var dictOldList = new Dictionary<string, MqttClientChannel>();
            foreach (MqttClientChannel item in oldList.Values)
            {
                if (!dictOldList.ContainsKey(item.Topic))
                {
                    dictOldList.Add(item.Topic, item);
                }
            }

            // if existing, ask to keep
            
            bool? keepOld = null;
            foreach (MqttClientChannel item in newList.Values)
            {
                var channel = item;

                if (dictOldList.ContainsKey(item.Topic))
                {
                    if (keepOld == null)
                    {
                        // Asked once, at the first conflict; the answer applies to every later
                        // conflict.
                        var selResult = MsgBoxes.YesNoCancelQuestion("At least one channel already exists. Do you want to keep the old data?", "Keep data?");
                        if (selResult == DialogResult.Cancel)
                        {
                            return null;
                        }
                        keepOld = selResult == DialogResult.Yes;
                    }

                    // Yes keeps the existing row's channel for that topic; No uses the new one.
                    if ((keepOld != null) && ((bool)keepOld))
                    {
                        // keep old
                        channel = dictOldList[channel.Topic];
                    }
                }

                result.AddCandidate(channel);
            }

            return result;
        }

        /// <summary>
        /// Applies a prefix, a text replacement and a publish/subscribe swap from RenameForm to
        /// every selected row.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var renameForm = new RenameForm();
            if (renameForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    var selection = treeList1.Selection;
                    // Runs only when more than one row is selected; with one or none nothing
                    // changes.
                    if (selection.Count <= 1)
                    {
                        return;
                    }

                    var keepFocusedNode = treeList1.FocusedNode;
                    var keepFocusedColumn = treeList1.FocusedColumn;
                    var keepFocusedColumnAbsoluteIndex = treeList1.FocusedColumn.AbsoluteIndex;

                    foreach (TreeListNode node in selection)
                    {
                        // The prefix is added before the replacement runs. With prefix "a/", Old
                        // "x" and New "y", topic "x1" becomes "a/x1" and then "a/y1".
                        if (renameForm.Prefix != "")
                        {
                            var oldValue = Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex));
                            node.SetValue(tcTopic.AbsoluteIndex, renameForm.Prefix + oldValue);
                        }

                        if (renameForm.Old != "")
                        {
                            var oldValue = Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex));
                            node.SetValue(tcTopic.AbsoluteIndex, oldValue.Replace(renameForm.Old, renameForm.New));
                        }

                        // Swaps the two flags only when they differ, so a publish-only row becomes
                        // subscribe-only and the reverse; rows with both or neither are left as
                        // they are.
                        if (renameForm.Invert)
                        {
                            bool isTransmit = Convert.ToBoolean(node.GetValue(tcSubscribe.AbsoluteIndex));
                            bool isReceive = Convert.ToBoolean(node.GetValue(tcPublish.AbsoluteIndex));
                            if (isTransmit != isReceive)
                            {
                                // just invert
                                node.SetValue(tcPublish.AbsoluteIndex, isTransmit);
                                node.SetValue(tcSubscribe.AbsoluteIndex, isReceive);
                            }
                        }
                    }

                }
                catch(Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
            }

        }
        #region window/form code

        #region members?

        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// The grid holding one row per channel; its columns are added in the order the AppendNode
        /// value arrays follow.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        /// <summary>
        /// Holds each row's SharedPropertyID object.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Holds each row's integer channel ID, which becomes the key in the channel list.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTopic;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditTopic;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DataType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_TtnLoraPort;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportCsv;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcQos;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxQos;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRetain;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditRetain;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_DiscoverAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportAddCsv;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPublish;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Publish;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSubscribe;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Subscribe;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcProfile;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Profile;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportSpecial;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCytezaReference;
        /// <summary>
        /// Holds the source text chosen for the special import.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItem_ImportFrom;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBoolStringTrue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBoolStringFalse;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcModbusReference;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBacnetServerReference;

        #endregion
        #region constructor/destructor

        /// <summary>
        /// Releases the designer components, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion 

        #region component designer

        /// <summary>
        /// Container owning the designer-created components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttClientChannelsEditorForm));
            bar1 = new DevExpress.XtraBars.Bar();
            bar2 = new DevExpress.XtraBars.Bar();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar3 = new DevExpress.XtraBars.Bar();
            btnNew = new DevExpress.XtraBars.BarButtonItem();
            btnDelete = new DevExpress.XtraBars.BarButtonItem();
            btnHelp = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ImportCsv = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ImportAddCsv = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_DiscoverAdd = new DevExpress.XtraBars.BarButtonItem();
            barEditItem_ImportFrom = new DevExpress.XtraBars.BarEditItem();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barButtonItem_ImportSpecial = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            treeList1 = new DevExpress.XtraTreeList.TreeList();
            tcTopic = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEditTopic = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemComboBox_DataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            tcBoolStringTrue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcBoolStringFalse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            tcQos = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemComboBoxQos = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            tcRetain = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemCheckEditRetain = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            tcPublish = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemCheckEdit_Publish = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            tcSubscribe = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemCheckEdit_Subscribe = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            tcProfile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemComboBox_Profile = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            tcCytezaReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcModbusReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcBacnetServerReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemSpinEdit_TtnLoraPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditTopic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox_DataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBoxQos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEditRetain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit_Publish)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit_Subscribe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox_Profile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit_TtnLoraPort)).BeginInit();
            SuspendLayout();
            // 
            // bar1
            // 
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // bar2
            // 
            bar2.BarName = "Custom 1";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.OptionsBar.AllowQuickCustomization = false;
            bar2.OptionsBar.DisableCustomization = true;
            bar2.OptionsBar.DrawDragBorder = false;
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar2, "bar2");
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[]{
            bar3});
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[]{
            btnNew, btnDelete, btnHelp, barButtonItem_ImportCsv, barButtonItem_Export, barButtonItem_DiscoverAdd, 
            barButtonItem_ImportAddCsv, barButtonItem_ImportSpecial, barEditItem_ImportFrom, barButtonItem1});
            barManager1.MainMenu = bar3;
            barManager1.MaxItemId = 19;
            barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]{
            repositoryItemComboBox1});
            // 
            // bar3
            // 
            bar3.BarName = "Custom 1";
            bar3.DockCol = 0;
            bar3.DockRow = 0;
            bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ImportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ImportAddCsv),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_Export),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_DiscoverAdd),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, barEditItem_ImportFrom, "", false, true, true, 110),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ImportSpecial),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem1)});
            bar3.OptionsBar.AllowQuickCustomization = false;
            bar3.OptionsBar.DisableCustomization = true;
            bar3.OptionsBar.DrawDragBorder = false;
            bar3.OptionsBar.MultiLine = true;
            bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar3, "bar3");
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Id = 0;
            btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            btnNew.Name = "btnNew";
            btnNew.ItemClick += btnNew_ItemClick;
            // 
            // btnDelete
            // 
            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Id = 1;
            btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            btnDelete.Name = "btnDelete";
            btnDelete.ItemClick += btnDelete_ItemClick;
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Id = 4;
            btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            btnHelp.Name = "btnHelp";
            btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            btnHelp.ItemClick += btnHelp_ItemClick;
            // 
            // barButtonItem_ImportCsv
            // 
            resources.ApplyResources(barButtonItem_ImportCsv, "barButtonItem_ImportCsv");
            barButtonItem_ImportCsv.Id = 7;
            barButtonItem_ImportCsv.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportCsv.ImageOptions.ImageIndex")));
            barButtonItem_ImportCsv.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportCsv.ImageOptions.LargeImageIndex")));
            barButtonItem_ImportCsv.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportCsv.ImageOptions.SvgImage")));
            barButtonItem_ImportCsv.Name = "barButtonItem_ImportCsv";
            barButtonItem_ImportCsv.ItemClick += barButtonItem_ImportCsv_ItemClick;
            // 
            // barButtonItem_ImportAddCsv
            // 
            resources.ApplyResources(barButtonItem_ImportAddCsv, "barButtonItem_ImportAddCsv");
            barButtonItem_ImportAddCsv.Id = 11;
            barButtonItem_ImportAddCsv.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportAddCsv.ImageOptions.ImageIndex")));
            barButtonItem_ImportAddCsv.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportAddCsv.ImageOptions.LargeImageIndex")));
            barButtonItem_ImportAddCsv.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportAddCsv.ImageOptions.SvgImage")));
            barButtonItem_ImportAddCsv.Name = "barButtonItem_ImportAddCsv";
            barButtonItem_ImportAddCsv.ItemClick += barButtonItem_ImportAddCsv_ItemClick;
            // 
            // barButtonItem_Export
            // 
            resources.ApplyResources(barButtonItem_Export, "barButtonItem_Export");
            barButtonItem_Export.Id = 8;
            barButtonItem_Export.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_Export.ImageOptions.ImageIndex")));
            barButtonItem_Export.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_Export.ImageOptions.LargeImageIndex")));
            barButtonItem_Export.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Export.ImageOptions.SvgImage")));
            barButtonItem_Export.Name = "barButtonItem_Export";
            barButtonItem_Export.ItemClick += barButtonItem_ExportCsv_ItemClick;
            // 
            // barButtonItem_DiscoverAdd
            // 
            resources.ApplyResources(barButtonItem_DiscoverAdd, "barButtonItem_DiscoverAdd");
            barButtonItem_DiscoverAdd.Id = 10;
            barButtonItem_DiscoverAdd.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_DiscoverAdd.ImageOptions.ImageIndex")));
            barButtonItem_DiscoverAdd.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_DiscoverAdd.ImageOptions.LargeImageIndex")));
            barButtonItem_DiscoverAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_DiscoverAdd.ImageOptions.SvgImage")));
            barButtonItem_DiscoverAdd.Name = "barButtonItem_DiscoverAdd";
            barButtonItem_DiscoverAdd.ItemClick += barButtonItem_DiscoverAdd_ItemClick;
            // 
            // barEditItem_ImportFrom
            // 
            resources.ApplyResources(barEditItem_ImportFrom, "barEditItem_ImportFrom");
            barEditItem_ImportFrom.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            barEditItem_ImportFrom.Edit = repositoryItemComboBox1;
            barEditItem_ImportFrom.Id = 14;
            barEditItem_ImportFrom.ImageOptions.ImageIndex = ((int)(resources.GetObject("barEditItem_ImportFrom.ImageOptions.ImageIndex")));
            barEditItem_ImportFrom.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barEditItem_ImportFrom.ImageOptions.LargeImageIndex")));
            barEditItem_ImportFrom.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barEditItem_ImportFrom.ImageOptions.SvgImage")));
            barEditItem_ImportFrom.Name = "barEditItem_ImportFrom";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
            repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]{
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barButtonItem_ImportSpecial
            // 
            resources.ApplyResources(barButtonItem_ImportSpecial, "barButtonItem_ImportSpecial");
            barButtonItem_ImportSpecial.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            barButtonItem_ImportSpecial.Id = 12;
            barButtonItem_ImportSpecial.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportSpecial.ImageOptions.ImageIndex")));
            barButtonItem_ImportSpecial.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportSpecial.ImageOptions.LargeImageIndex")));
            barButtonItem_ImportSpecial.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportSpecial.ImageOptions.SvgImage")));
            barButtonItem_ImportSpecial.Name = "barButtonItem_ImportSpecial";
            barButtonItem_ImportSpecial.ItemClick += barButtonItem_ImportSpecial_ItemClick;
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(barButtonItem1, "barButtonItem1");
            barButtonItem1.Id = 16;
            barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            barButtonItem1.Name = "barButtonItem1";
            barButtonItem1.ItemClick += barButtonItem1_ItemClick;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Manager = barManager1;
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Manager = barManager1;
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Manager = barManager1;
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Manager = barManager1;

            //
            // treeList1
            //
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[]{
            tcTopic,
            tcName,
            tcDataType,
            tcBoolStringTrue,
            tcBoolStringFalse,
            tcFactor,
            tcQos,
            tcRetain,
            tcPublish,
            tcSubscribe,
            tcProfile,
            tcCytezaReference,
            tcModbusReference,
            tcBacnetServerReference,
            tcInUse,
            tcSPID,
            tlcID});
            treeList1.Cursor = Cursors.Default;
            treeList1.Name = "treeList1";
            treeList1.OptionsSelection.MultiSelect = true;
            treeList1.OptionsSelection.SelectNodesOnRightClick = true;
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]{
            repositoryItemTextEditName,
            repositoryItemTextEditTopic,
            repositoryItemComboBox_DataType,
            repositoryItemSpinEditFactor,
            repositoryItemSpinEdit_TtnLoraPort,
            repositoryItemCheckEditRetain,
            repositoryItemComboBoxQos,
            repositoryItemCheckEdit_Publish,
            repositoryItemCheckEdit_Subscribe,
            repositoryItemComboBox_Profile,
            repositoryItemTextEdit1,
            repositoryItemTextEdit2});
            //
            // tcTopic
            //
            resources.ApplyResources(tcTopic, "tcTopic");
            tcTopic.ColumnEdit = repositoryItemTextEditTopic;
            tcTopic.FieldName = "Topic";
            tcTopic.Name = "tcTopic";
            tcTopic.OptionsColumn.AllowMove = false;
            tcTopic.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcTopic.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEditTopic
            // 
            resources.ApplyResources(repositoryItemTextEditTopic, "repositoryItemTextEditTopic");
            repositoryItemTextEditTopic.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.IgnoreMaskBlank")));
            repositoryItemTextEditTopic.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.SaveLiteral")));
            repositoryItemTextEditTopic.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.ShowPlaceHolders")));
            repositoryItemTextEditTopic.Name = "repositoryItemTextEditTopic";
            repositoryItemTextEditTopic.Validating += repositoryItemTextEditTopic_Validating;
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.ColumnEdit = repositoryItemTextEditName;
            tcName.FieldName = "Name";
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowMove = false;
            tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcName.OptionsColumn.ShowInCustomizationForm = false;
            tcName.Tag = "multiselect";
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(repositoryItemTextEditName, "repositoryItemTextEditName");
            repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            repositoryItemTextEditName.ValidateOnEnterKey = true;
            repositoryItemTextEditName.Leave += RepositoryItem_EditValueChanged;
            repositoryItemTextEditName.Validating += repositoryItemTextEdit1_Validating;
            // 
            // tcDataType
            //
            resources.ApplyResources(tcDataType, "tcDataType");
            tcDataType.ColumnEdit = repositoryItemComboBox_DataType;
            tcDataType.FieldName = "DataType";
            tcDataType.Name = "tcDataType";
            tcDataType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_DataType
            // 
            resources.ApplyResources(repositoryItemComboBox_DataType, "repositoryItemComboBox_DataType");
            repositoryItemComboBox_DataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]{
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
            repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
            repositoryItemComboBox_DataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            repositoryItemComboBox_DataType.EditValueChanged += RepositoryItem_EditValueChanged;
            // 
            // tcBoolStringTrue
            // 
            resources.ApplyResources(tcBoolStringTrue, "tcBoolStringTrue");
            tcBoolStringTrue.ColumnEdit = repositoryItemTextEdit1;
            tcBoolStringTrue.FieldName = "True Value (*)";
            tcBoolStringTrue.Name = "tcBoolStringTrue";
            tcBoolStringTrue.Tag = "multiselect";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            repositoryItemTextEdit1.Validating += RepositoryItem_Validating;
            // 
            // tcBoolStringFalse
            // 
            resources.ApplyResources(tcBoolStringFalse, "tcBoolStringFalse");
            tcBoolStringFalse.ColumnEdit = repositoryItemTextEdit2;
            tcBoolStringFalse.FieldName = "False Value (*)";
            tcBoolStringFalse.Name = "tcBoolStringFalse";
            tcBoolStringFalse.Tag = "multiselect";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(repositoryItemTextEdit2, "repositoryItemTextEdit2");
            repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            repositoryItemTextEdit2.Validating += RepositoryItem_Validating;
            //
            // tcFactor
            //
            resources.ApplyResources(tcFactor, "tcFactor");
            tcFactor.ColumnEdit = repositoryItemSpinEditFactor;
            tcFactor.FieldName = "Factor";
            tcFactor.Name = "tcFactor";
            tcFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEditFactor
            // 
            resources.ApplyResources(repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
            repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]{
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons"))))});
            repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
            repositoryItemSpinEditFactor.Leave += RepositoryItem_EditValueChanged;
            //
            // tcQos
            //
            resources.ApplyResources(tcQos, "tcQos");
            tcQos.ColumnEdit = repositoryItemComboBoxQos;
            tcQos.FieldName = "QOS Level";
            tcQos.Name = "tcQos";
            tcQos.Tag = "multiselect";
            // 
            // repositoryItemComboBoxQos
            // 
            resources.ApplyResources(repositoryItemComboBoxQos, "repositoryItemComboBoxQos");
            repositoryItemComboBoxQos.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]{
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxQos.Buttons"))))});
            repositoryItemComboBoxQos.Name = "repositoryItemComboBoxQos";
            repositoryItemComboBoxQos.EditValueChanged += RepositoryItem_EditValueChanged;
            //
            // tcRetain
            //
            resources.ApplyResources(tcRetain, "tcRetain");
            tcRetain.ColumnEdit = repositoryItemCheckEditRetain;
            tcRetain.FieldName = "Retain";
            tcRetain.Name = "tcRetain";
            tcRetain.Tag = "multiselect";
            // 
            // repositoryItemCheckEditRetain
            // 
            resources.ApplyResources(repositoryItemCheckEditRetain, "repositoryItemCheckEditRetain");
            repositoryItemCheckEditRetain.Name = "repositoryItemCheckEditRetain";
            repositoryItemCheckEditRetain.EditValueChanged += RepositoryItem_EditValueChanged;
            //
            // tcPublish
            //
            resources.ApplyResources(tcPublish, "tcPublish");
            tcPublish.ColumnEdit = repositoryItemCheckEdit_Publish;
            tcPublish.FieldName = "Publish";
            tcPublish.Name = "tcPublish";
            tcPublish.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Publish
            // 
            resources.ApplyResources(repositoryItemCheckEdit_Publish, "repositoryItemCheckEdit_Publish");
            repositoryItemCheckEdit_Publish.Name = "repositoryItemCheckEdit_Publish";
            repositoryItemCheckEdit_Publish.EditValueChanged += RepositoryItem_EditValueChanged;
            // 
            // tcSubscribe
            // 
            resources.ApplyResources(tcSubscribe, "tcSubscribe");
            tcSubscribe.ColumnEdit = repositoryItemCheckEdit_Subscribe;
            tcSubscribe.FieldName = "Subscribe";
            tcSubscribe.Name = "tcSubscribe";
            tcSubscribe.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Subscribe
            // 
            resources.ApplyResources(repositoryItemCheckEdit_Subscribe, "repositoryItemCheckEdit_Subscribe");
            repositoryItemCheckEdit_Subscribe.Name = "repositoryItemCheckEdit_Subscribe";
            repositoryItemCheckEdit_Subscribe.EditValueChanged += RepositoryItem_EditValueChanged;
            //
            // tcProfile
            //
            resources.ApplyResources(tcProfile, "tcProfile");
            tcProfile.ColumnEdit = repositoryItemComboBox_Profile;
            tcProfile.FieldName = "Profile";
            tcProfile.Name = "tcProfile";
            tcProfile.Tag = "multiselect";
            // 
            // repositoryItemComboBox_Profile
            // 
            resources.ApplyResources(repositoryItemComboBox_Profile, "repositoryItemComboBox_Profile");
            repositoryItemComboBox_Profile.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]{
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Profile.Buttons"))))});
            repositoryItemComboBox_Profile.Name = "repositoryItemComboBox_Profile";
            repositoryItemComboBox_Profile.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            repositoryItemComboBox_Profile.EditValueChanged += RepositoryItem_EditValueChanged;
            //
            // tcCytezaReference
            //
            resources.ApplyResources(tcCytezaReference, "tcCytezaReference");
            tcCytezaReference.FieldName = "treeListColumn1";
            tcCytezaReference.Name = "tcCytezaReference";
            //
            // tcModbusReference
            //
            resources.ApplyResources(tcModbusReference, "tcModbusReference");
            tcModbusReference.FieldName = "treeListColumn1";
            tcModbusReference.Name = "tcModbusReference";
            //
            // tcBacnetServerReference
            //
            resources.ApplyResources(tcBacnetServerReference, "tcBacnetServerReference");
            tcBacnetServerReference.FieldName = "treeListColumn1";
            tcBacnetServerReference.Name = "tcBacnetServerReference";
            //
            // tcInUse
            //
            resources.ApplyResources(tcInUse, "tcInUse");
            tcInUse.FieldName = "treeListColumn2";
            tcInUse.Name = "tcInUse";
            //
            // tcSPID
            // 
            resources.ApplyResources(tcSPID, "tcSPID");
            tcSPID.FieldName = "SPID";
            tcSPID.Name = "tcSPID";
            tcSPID.OptionsColumn.AllowMove = false;
            tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            //
            // tlcID
            // 
            resources.ApplyResources(tlcID, "tlcID");
            tlcID.FieldName = "ID";
            tlcID.Name = "tlcID";
            tlcID.OptionsColumn.AllowMove = false;
            tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemSpinEdit_TtnLoraPort
            // 
            resources.ApplyResources(repositoryItemSpinEdit_TtnLoraPort, "repositoryItemSpinEdit_TtnLoraPort");
            repositoryItemSpinEdit_TtnLoraPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]{
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_TtnLoraPort.Buttons"))))});
            repositoryItemSpinEdit_TtnLoraPort.MaxValue = new decimal(new int[] { 8, 0, 0, 0 });
            repositoryItemSpinEdit_TtnLoraPort.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            repositoryItemSpinEdit_TtnLoraPort.Name = "repositoryItemSpinEdit_TtnLoraPort";
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = DialogResult.OK;
            btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // MqttClientChannelsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnOkay);
            Controls.Add(btnCancel);
            Controls.Add(treeList1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "MqttClientChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditTopic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox_DataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBoxQos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEditRetain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit_Publish)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit_Subscribe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox_Profile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit_TtnLoraPort)).EndInit();
            ResumeLayout(false);
            PerformLayout();

		}

        #endregion 

        #endregion 
    }
}
