/*
 * Edits a broker's channel list as flat rows in a DevExpress TreeList, one row per channel,
 * holding topic, name, coding, factor, QoS, retain, publish/subscribe flags, allowed clients,
 * profile and source references. Setting EditValue builds the profile display-name lookups, the
 * allowed-client choices and the next free ID, then loads the rows; reading EditValue converts the
 * rows back into a new MqttBrokerChannelList. The rows are the working copy: adding, deleting, XML
 * and CSV import/export, import from other sources and bulk rename all read or rewrite them
 * through TreeListToMqttBrokerChannelList and MqttBrokerChannelListToTreeList. CSV and source
 * imports pass through PatchExistingChannels, which asks once whether rows whose topic already
 * exists keep their current data, and _topics backs the topic-uniqueness check while editing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Editors.MqttClient;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using MQTTnet.Protocol;
using channelsv2 = Sydefen.Definitions.MqttBroker;
using channelsv1 = Sydefen.Definitions.MqttClient;

namespace Sydefen.Editors.MqttBroker
{
    // ReSharper disable once InconsistentNaming
    public partial class MqttBrokerChannelsEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Next ID handed to a new row. The EditValue setter sets it to the highest loaded key plus
        /// one, and each added or CSV-imported row takes it and increments it, so those IDs stay
        /// above every loaded one; the source import overwrites it with the helper's value.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Device profiles received through EditValue and handed back by the getter; only entries
        /// with ParentId -1 become Profile column choices.
        /// </summary>
        private DeviceProfileList _Profiles;
        /// <summary>
        /// Set when rows are added or deleted; btnCancel_Click reads it to decide whether to ask
        /// before discarding.
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Names passed to EditorUtils.GenerateChannelName when a row is added, and copied into the
        /// list returned by EditValue.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Broker clients from the loaded list; their distinct names fill the Allowed Clients
        /// drop-down, and the same list object is returned by the EditValue getter.
        /// </summary>
        private MqttBrokerClientList _clients = new MqttBrokerClientList();

        /// <summary>
        /// Maps profile display text such as "Pump (P7)" to the profile ID; used when rows are read
        /// back to turn the Profile cell into a ProfileId.
        /// </summary>
        private Dictionary<string, string> _ProfileIdsByName = new Dictionary<string, string>();
        /// <summary>
        /// Reverse of _ProfileIdsByName, from profile ID to display text; used when loading rows,
        /// and to decide whether an ID needs a "_removed_" placeholder entry.
        /// </summary>
        private Dictionary<string, string> _NameIdsByProfileId = new Dictionary<string, string>();

        /// <summary>
        /// Topics currently shown, checked by repositoryItemTextEditTopic_Validating so two rows
        /// cannot be edited to the same topic. Rebuilt on every reload and kept in step by add and
        /// delete.
        /// </summary>
        private List<string> _topics = new List<string>();

        /// <summary>
        /// The entries as last set through EditValue; the XML import matches imported channels
        /// against it by name to carry over SPIDs. Edits in the grid do not update it.
        /// </summary>
        private MqttBrokerChannelList _MqttBrokerChannelEntryList = new MqttBrokerChannelList();

        public MqttBrokerChannelsEditorForm()
        {
            InitializeComponent();
            // Display strings for the coding types; GetCodingTypeStringValue and
            // GetCodingTypeEnumValue translate between these strings and channelsv2.CodingTypes,
            // so a type added here must be added to both methods as well.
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

            // Import sources; barButtonItem_Import_ItemClick compares the selected value against
            // these exact strings, so renaming one here requires the same change there.
            repositoryItemComboBox1.Items.Add("CYTEZA (CSV)");
            repositoryItemComboBox1.Items.Add("CYTEZA (XML)");
            repositoryItemComboBox1.Items.Add("Modbus");
            repositoryItemComboBox1.Items.Add("Bacnet (Server)");
            repositoryItemComboBox1.Items.Add("Bacnet (Client)");

            // QoS choices; GetQosStringValue and GetQosEnumValue map between these strings and
            // MqttQualityOfServiceLevel.
            repositoryItemComboBoxQos.Items.Add(InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE);
            repositoryItemComboBoxQos.Items.Add(InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE);
            repositoryItemComboBoxQos.Items.Add(InvisibleRes.ENUM_MQTT_QOS_EXACTONE);

            // treeList1_ShowingEditor cancels editing of Factor and Profile cells for coding types
            // that do not use them.
            treeList1.ShowingEditor += treeList1_ShowingEditor;
            // The Clients editor shares RepositoryItem_EditValueChanged with the data type, QoS,
            // retain, publish, subscribe and profile editors wired in InitializeComponent.
            repositoryItemCheckedComboBoxEdit_Clients.EditValueChanged += RepositoryItem_EditValueChanged;
        }


        /// <summary>
        /// Round trip for the caller: set before the form is shown, read after it closes.
        /// </summary>
        public MqttBrokerChannelList EditValue
        {
            get
            {
                // Always a fresh list built from the rows, so the getter reflects grid edits and
                // never returns the object that was set.
                var branches = new MqttBrokerChannelList();
                TreeListToMqttBrokerChannelList(treeList1.Nodes, branches);

                // Clients and profiles pass through as the same objects; UnallowedNames becomes a
                // new list holding the current names.
                branches.Clients = _clients;
                branches._Profiles = _Profiles;
                branches.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    branches.UnallowedNames.AddRange(_UnallowedNames);
                }

                return branches;
            }
            set
            {
                // A null value is ignored and leaves the form as it was.
                if (value != null)
                {
                    _MqttBrokerChannelEntryList.Clear();

                    // _clients becomes the caller's list object itself, so the getter hands that
                    // same object back.
                    _clients = value.Clients;

                    _Profiles = value._Profiles;
                    // "n.a." is the Profile text for rows without a profile; it matches no key in
                    // _ProfileIdsByName, so such rows read back with ProfileId left at the channel
                    // default.
                    repositoryItemComboBox_Profile.Items.Add("n.a.");
                    if (_Profiles != null)
                    {
                        foreach (var profile in _Profiles.Values)
                        {
                            // Only top-level profiles (ParentId -1) become choices. The display
                            // text is name plus ID in parentheses, e.g. Name "Pump" and ProfileId
                            // "P7" give "Pump (P7)"; the ContainsKey checks keep the first profile
                            // when two produce the same text or ID.
                            if (profile.ParentId == -1)
                            {
                                var itemname = profile.Name + " (" + profile.ProfileId + ")";
                                if (!_ProfileIdsByName.ContainsKey(itemname))
                                {
                                    _ProfileIdsByName.Add(itemname, profile.ProfileId);
                                }

                                if (!_NameIdsByProfileId.ContainsKey(profile.ProfileId))
                                {
                                    _NameIdsByProfileId.Add(profile.ProfileId, itemname);
                                }

                                if (!repositoryItemComboBox_Profile.Items.Contains(itemname))
                                {
                                    repositoryItemComboBox_Profile.Items.Add(itemname);
                                }
                            }
                        }
                    }

                    // Channels may reference profiles absent from _Profiles. Each such ID gets a
                    // placeholder choice "_removed_ (ID)", e.g. "_removed_ (P9)", registered in
                    // both dictionaries so the row shows it and reads back the same ProfileId. An
                    // empty ProfileId means no profile and is skipped.
                    foreach (var mqttBrokerChannelEntry in value.Values)
                    {
                        if (mqttBrokerChannelEntry.ProfileId != "")
                        {
                            if (!_NameIdsByProfileId.ContainsKey(mqttBrokerChannelEntry.ProfileId))
                            {
                                var itemname = "_removed_" + " (" + mqttBrokerChannelEntry.ProfileId + ")";
                                if (!_ProfileIdsByName.ContainsKey(itemname))
                                {
                                    _ProfileIdsByName.Add(itemname, mqttBrokerChannelEntry.ProfileId);
                                }

                                if (!_NameIdsByProfileId.ContainsKey(mqttBrokerChannelEntry.ProfileId))
                                {
                                    _NameIdsByProfileId.Add(mqttBrokerChannelEntry.ProfileId, itemname);
                                }

                                if (!repositoryItemComboBox_Profile.Items.Contains(itemname))
                                {
                                    repositoryItemComboBox_Profile.Items.Add(itemname);
                                }
                            }
                        }
                    }

                    // Keys must be numeric strings: Convert.ToInt32 throws on anything else, and
                    // that exception leaves the setter. _NextEntryID ends as the largest key plus
                    // one, e.g. keys "3", "7", "5" give 8; with no keys, or all keys below the
                    // current value, it only increments, giving 1 on a fresh form.
                    foreach (var id in value.Keys)
                    {
                        _MqttBrokerChannelEntryList.Add(id, value[id]);
                        var branchId = Convert.ToInt32(id);
                        if (branchId > _NextEntryID)
                        {
                            _NextEntryID = branchId;
                        }
                    }

                    _NextEntryID++;

                    // Rebuilt on each assignment. The first item is the display text for "no
                    // restriction"; client names follow, deduplicated by exact name.
                    repositoryItemCheckedComboBoxEdit_Clients.Items.Clear();
                    repositoryItemCheckedComboBoxEdit_Clients.Items.Add(VisualRes.MQTT_NO_RESTRICTIONS);

                    var clientNames = new List<string>();
                    foreach (var client in _clients.Values)
                    {
                        if (!clientNames.Contains(client.Name))
                        {
                            clientNames.Add(client.Name);
                            repositoryItemCheckedComboBoxEdit_Clients.Items.Add(client.Name);
                        }
                    }

                    // Loads from _MqttBrokerChannelEntryList, which now holds exactly the assigned
                    // entries, so the rows show the assigned channels in sorted order.
                    MqttBrokerChannelListToTreeList(_MqttBrokerChannelEntryList, treeList1);

                    // Cleared first so names from an earlier assignment do not remain; the names
                    // are then added into the form's own list rather than keeping the caller's.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of GetCodingTypeEnumValue, giving the text shown in the DataType column; a value
        /// without a case returns an empty string, which GetCodingTypeEnumValue reads back as
        /// ByteArray.
        /// </summary>
        private string GetCodingTypeStringValue(channelsv2.CodingTypes dataType)
        {
            var retString = string.Empty;
            switch (dataType)
            {
                case channelsv2.CodingTypes.JSON:
                    retString = InvisibleRes.ENUM_MQTT_CODING_JSON;
                    break;
                case channelsv2.CodingTypes.String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_STRING;
                    break;
                case channelsv2.CodingTypes.Bool_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_STRING;
                    break;
                case channelsv2.CodingTypes.Bool_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.Single_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_SINGLE_STRING;
                    break;
                case channelsv2.CodingTypes.Single_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_SINGLE_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.Double_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_DOUBLE_STRING;
                    break;
                case channelsv2.CodingTypes.Double_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_DOUBLE_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.Byte_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_BYTE_STRING;
                    break;
                case channelsv2.CodingTypes.Byte_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_BYTE_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.Int32_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_INT32_STRING;
                    break;
                case channelsv2.CodingTypes.Int32_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_INT32_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.Int64_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_INT64_STRING;
                    break;
                case channelsv2.CodingTypes.Int64_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_INT64_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.UInt32_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_UINT32_STRING;
                    break;
                case channelsv2.CodingTypes.UInt32_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_UINT32_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.UInt64_String:
                    retString = InvisibleRes.ENUM_MQTT_CODING_UINT64_STRING;
                    break;
                case channelsv2.CodingTypes.UInt64_BitConverter:
                    retString = InvisibleRes.ENUM_MQTT_CODING_UINT64_BITCONVERTER;
                    break;
                case channelsv2.CodingTypes.ByteArray:
                    retString = InvisibleRes.ENUM_MQTT_CODING_BYTEARRAY;
                    break;
            }
            return retString;
        }

        /// <summary>
        /// Compares against the same resource strings; any unmatched text, including an empty or
        /// null cell, returns ByteArray. treeList1_ShowingEditor depends on this, so a row with an
        /// empty DataType cell has Factor and Profile locked.
        /// </summary>
        private channelsv2.CodingTypes GetCodingTypeEnumValue(string sValue)
        {
            var retValue = channelsv2.CodingTypes.ByteArray;
            if (sValue == InvisibleRes.ENUM_MQTT_CODING_JSON)
            {
                retValue = channelsv2.CodingTypes.JSON;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_STRING)
            {
                retValue = channelsv2.CodingTypes.String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BYTEARRAY)
            {
                retValue = channelsv2.CodingTypes.ByteArray;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.Bool_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BOOLEAN_STRING)
            {
                retValue = channelsv2.CodingTypes.Bool_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BYTE_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.Byte_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_BYTE_STRING)
            {
                retValue = channelsv2.CodingTypes.Byte_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_DOUBLE_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.Double_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_DOUBLE_STRING)
            {
                retValue = channelsv2.CodingTypes.Double_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT32_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.Int32_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT32_STRING)
            {
                retValue = channelsv2.CodingTypes.Int32_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT64_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.Int64_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_INT64_STRING)
            {
                retValue = channelsv2.CodingTypes.Int64_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT32_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.UInt32_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT32_STRING)
            {
                retValue = channelsv2.CodingTypes.UInt32_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT64_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.UInt64_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_UINT64_STRING)
            {
                retValue = channelsv2.CodingTypes.UInt64_String;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_SINGLE_BITCONVERTER)
            {
                retValue = channelsv2.CodingTypes.Single_BitConverter;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_CODING_SINGLE_STRING)
            {
                retValue = channelsv2.CodingTypes.Single_String;
            }
            return retValue;
        }


        //
        //      map Mqtt QoS to string
        //
        //          dataType        input Mqtt QoS type
        //
        //          result          string of Mqtt QoS
        private string GetQosStringValue(MqttQualityOfServiceLevel dataType)
        {
            // A level without a case would leave the empty string; all three MQTT levels are
            // covered.
            var retString = string.Empty;
            switch (dataType)
            {
                case MqttQualityOfServiceLevel.AtLeastOnce:
                    retString = InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE;
                    break;
                case MqttQualityOfServiceLevel.AtMostOnce:
                    retString = InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE;
                    break;
                case MqttQualityOfServiceLevel.ExactlyOnce:
                    retString = InvisibleRes.ENUM_MQTT_QOS_EXACTONE;
                    break;
            }
            return retString;
        }

        //
        //      map string to Mqtt QoS
        //
        //          sValue          input Mqtt QoS string
        //
        //          result          Mqtt QoS
        private MqttQualityOfServiceLevel GetQosEnumValue(string sValue)
        {
            // Unrecognised text falls back to AtLeastOnce, the same level a new row gets when no
            // row is focused.
            var retValue = MqttQualityOfServiceLevel.AtLeastOnce;
            if (sValue == InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE)
            {
                retValue = MqttQualityOfServiceLevel.AtLeastOnce;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE)
            {
                retValue = MqttQualityOfServiceLevel.AtMostOnce;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_QOS_EXACTONE)
            {
                retValue = MqttQualityOfServiceLevel.ExactlyOnce;
            }
            return retValue;
        }

        /// <summary>
        /// Appends one top-level row with a generated topic, copying coding, QoS, retain and the
        /// publish/subscribe flags from the focused row when there is one.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit first, so the name generator and the focused row's
                // values see what the user last typed.
                treeList1.PostEditor();

                // The Topic column index is passed, and the generated value is written into the
                // Topic cell; the Name cell of the new row starts empty.
                var nodeName = EditorUtils.GenerateChannelName(treeList1,
                    tcTopic.AbsoluteIndex, "", InvisibleRes.MQTTCLIENT_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                // Defaults used when no row is focused: Double_String, AtLeastOnce, no retain,
                // publish and subscribe both on.
                var dataType = channelsv2.CodingTypes.Double_String;

                var qos = MqttQualityOfServiceLevel.AtLeastOnce;
                var retain = false;
                var profileId = VisualRes.MQTT_NO_RESTRICTIONS;
                var publish = true;
                var subscribe = true;

                // Any conversion failure is swallowed; values already read from the focused row
                // stay copied and the rest keep their defaults.
                try
                {
                    if (treeList1.FocusedNode != null)
                    {
                        var focusedNode = treeList1.FocusedNode;
                        dataType = GetCodingTypeEnumValue(Convert.ToString(focusedNode.GetValue(tcDataType.AbsoluteIndex)));

                        qos = GetQosEnumValue(Convert.ToString(focusedNode.GetValue(tcQos.AbsoluteIndex)));
                        retain = Convert.ToBoolean(focusedNode.GetValue(tcRetain.AbsoluteIndex));
                        publish = Convert.ToBoolean(focusedNode.GetValue(tcPublish.AbsoluteIndex));
                        subscribe = Convert.ToBoolean(focusedNode.GetValue(tcSubscribe.AbsoluteIndex));
                    }
                }
                catch
                {
                }

                var inUse = false;
                var spid = default(SharedPropertyID);
                // Value order follows the columns: generated text into Topic, empty Name,
                // True/False strings "True" and "False", Factor 1, the "no restrictions" text
                // (held in profileId) into Allowed Clients, "n.a." into Profile, empty references,
                // default SPID and _NextEntryID as ID.
                var node = treeList1.AppendNode(new object[] {
                    nodeName,   
                    "",
                    GetCodingTypeStringValue(dataType),
                    (true).ToString(),
                    (false).ToString(),
                    1,
                    GetQosStringValue(qos),
                    retain,
                    publish,
                    subscribe,
                    profileId,
                    "n.a.",
                    "",
                    "",
                    "",
                    inUse,
                    spid,
                    _NextEntryID
                }, (TreeListNode)null);
                // Incremented after use so the next row gets a new ID; with _NextEntryID at 8 this
                // row gets 8 and the next one 9.
                _NextEntryID++;

                treeList1.FocusedNode = node;

                _Modified = true;

                // Registers the topic so editing another row to the same topic is rejected by
                // repositoryItemTextEditTopic_Validating.
                if (!_topics.Contains(nodeName))
                {
                    _topics.Add(nodeName);
                }
            }
            catch (Exception error)
            {
                MsgBoxes.Error(error.Message);
                SimpleTrace.Error(error.ToString());
            }
        }

        /// <summary>
        /// Deletes every selected row (multi-select is on) and drops each row's topic from _topics
        /// so that topic can be used again. With an empty selection nothing happens.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    // The selection is copied first because deleting a node changes
                    // treeList1.Selection, which would otherwise shift under the loop.
                    var list = new List<TreeListNode>();
                    for (var i = 0; i < treeList1.Selection.Count; i++)
                    {
                        list.Add(treeList1.Selection[i]);
                    }

                    treeList1.SuspendLayout();
                    // Suspending layout and wrapping the deletions in an unbound load batches
                    // them, so the list redraws once after the loop.
                    treeList1.BeginUnboundLoad();
                    foreach (var node in list)
                    {
                        _topics.Remove(Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex)));
                        treeList1.DeleteNode(node);
                    }

                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();
                    _Modified = true;
                }
            }
            catch (Exception error)
            {
                MsgBoxes.Error(error.Message);
                SimpleTrace.Error(error.ToString());
            }
        }

        /// <summary>
        /// Converts each top-level row into a MqttBrokerChannel keyed by its ID as a string; child
        /// nodes are not visited. A row that throws during conversion, for example an SPID or ID
        /// cell of another type or a null Allowed Clients cell, is traced and left out while the
        /// remaining rows continue.
        /// </summary>
        public void TreeListToMqttBrokerChannelList(TreeListNodes nodes, MqttBrokerChannelList ssel)
        {
            foreach (TreeListNode n in nodes)
            {
                var branchData = new MqttBrokerChannel();

                try
                {
                    var name = (string)n.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        branchData.Name = name;
                    }

                    // Direct casts: the SPID cell must hold a SharedPropertyID and the ID cell an
                    // int, as written by btnNew_ItemClick and MqttBrokerChannelListToTreeList.
                    branchData.SPID = (SharedPropertyID)n.GetValue(tcSPID.AbsoluteIndex);
                    branchData.ID = (int)n.GetValue(tlcID.AbsoluteIndex);

                    // Convert.ToString turns a null cell into an empty string, so Name ends
                    // non-null whatever the check above found.
                    branchData.Name = Convert.ToString(n.GetValue(tcName.AbsoluteIndex));
                    branchData.Topic = Convert.ToString(n.GetValue(tcTopic.AbsoluteIndex));
                    branchData.CodingType = GetCodingTypeEnumValue(Convert.ToString(n.GetValue(tcDataType.AbsoluteIndex)));
                    branchData.Factor = Convert.ToDouble(n.GetValue(tcFactor.AbsoluteIndex));

                    branchData.Qos = GetQosEnumValue(Convert.ToString(n.GetValue(tcQos.AbsoluteIndex)));
                    branchData.Retain = Convert.ToBoolean(n.GetValue(tcRetain.AbsoluteIndex));

                    branchData.Publish = Convert.ToBoolean(n.GetValue(tcPublish.AbsoluteIndex));
                    branchData.Subscribe = Convert.ToBoolean(n.GetValue(tcSubscribe.AbsoluteIndex));

                    // Looks the display text up in _ProfileIdsByName; "n.a." and any other unknown
                    // text leave ProfileId at the channel's default.
                    var profileName = Convert.ToString(n.GetValue(tcProfile.AbsoluteIndex));
                    if (_ProfileIdsByName.ContainsKey(profileName))
                    {
                        branchData.ProfileId = _ProfileIdsByName[profileName];
                    }

                    branchData.TrueString = Convert.ToString(n.GetValue(tcTrueString.AbsoluteIndex));
                    branchData.FalseString = Convert.ToString(n.GetValue(tcFalseString.AbsoluteIndex));

                    branchData.CytezaReference = Convert.ToString(n.GetValue(tcCytezaReference.AbsoluteIndex));
                    branchData.ModbusReference = Convert.ToString(n.GetValue(tcModbusReference.AbsoluteIndex));
                    branchData.BacnetReference = Convert.ToString(n.GetValue(tcBacnetServerReference.AbsoluteIndex));

                    // The display text for "no restrictions" is swapped back to
                    // MiscValues.NO_CLIENT_RESTRICTION, the reverse of the swap made when rows are
                    // loaded.
                    branchData.Clients = (string)n.GetValue(tcAllowedClients.AbsoluteIndex);
                    branchData.Clients = branchData.Clients.Replace(VisualRes.MQTT_NO_RESTRICTIONS, MiscValues.NO_CLIENT_RESTRICTION);
                    // Keyed by the row's ID, so the ID column links each row to its list entry.
                    ssel.Add(branchData.ID.ToString(), branchData);
                }
                catch (Exception error)
                {
                    SimpleTrace.Error(error.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces all rows with the channels of ssel, sorted, and rebuilds _topics from them; it
        /// writes to treeList1 directly. The EditValue setter and every import end here, so the
        /// cell types written here are the ones TreeListToMqttBrokerChannelList expects.
        /// </summary>
        public void MqttBrokerChannelListToTreeList(MqttBrokerChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            treeList1.Nodes.Clear();
            _topics.Clear();

            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();

            // An ArrayList so the non-generic IComparer CompareStringsWithDigits can order the
            // channel objects before they are appended.
            var sortlist = new ArrayList();

            foreach (var id in ssel.Keys)
            {
                var servo = ssel[id];
                sortlist.Add(servo);
            }

            IComparer myComparer;
            myComparer = new CompareStringsWithDigits();
            sortlist.Sort(myComparer);

            for (var i = 0; i < sortlist.Count; i++)
            {
                var branchData = (MqttBrokerChannel)sortlist[i];

                // Topics are appended without a duplicate check; the list is cleared above, so
                // it only holds the topics of the rows loaded here.
                _topics.Add(branchData.Topic);
                // A null Clients becomes empty text, so the Allowed Clients cell never holds null
                // and the Replace on read-back does not fail.
                var clients = branchData.Clients;
                if (clients == null)
                {
                    clients = "";
                }

                clients = clients.Replace(MiscValues.NO_CLIENT_RESTRICTION, VisualRes.MQTT_NO_RESTRICTIONS);

                // Profile IDs missing from _NameIdsByProfileId show as "n.a." and read back
                // without a ProfileId; the setter and ImportCsv add "_removed_" entries beforehand
                // so referenced IDs are kept.
                var profileName = "n.a.";
                if (_NameIdsByProfileId.ContainsKey(branchData.ProfileId))
                {
                    profileName = _NameIdsByProfileId[branchData.ProfileId];
                }

                // The value array order must match the designer's column order exactly: Topic,
                // Name, DataType, True, False, Factor, QoS, Retain, Publish, Subscribe, Clients,
                // Profile, CYTEZA, Modbus, BACnet, InUse, SPID, ID.
                treeList1.AppendNode(new object[] {
                    branchData.Topic,   //0 Topic
                    branchData.Name,

                    GetCodingTypeStringValue(branchData.CodingType),

                    branchData.TrueString,
                    branchData.FalseString,

                    branchData.Factor,

                    GetQosStringValue(branchData.Qos),

                    branchData.Retain,

                    branchData.Publish,
                    branchData.Subscribe,

                    clients,

                    profileName,

                    branchData.CytezaReference,
                    branchData.ModbusReference,
                    branchData.BacnetReference,

                    branchData.GetInUse(),
                    branchData.SPID,
                    branchData.ID
                }, -1);
            }

            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();

            // Applies an ascending display sort on the Topic column, so rows are shown by topic
            // whatever order they were appended in.
            treeList1.Columns["Topic"].SortOrder = SortOrder.Ascending;
        }

        /// <summary>
        /// Sets the dialog result when the user cancels, replacing the Cancel result given to
        /// btnCancel in InitializeComponent. Unmodified: Cancel. Modified: DataChanged.CheckYesNo
        /// asks; Yes discards with Cancel, any other answer returns OK so the caller keeps the
        /// edits.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    var r = DataChanged.CheckYesNo(this);
                    if (r == DialogResult.Yes)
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
            catch (Exception error)
            {
                MsgBoxes.Error(error.Message);
                SimpleTrace.Error(error.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Runs before a cell editor opens and cancels it when the column does not apply to the
        /// row's coding type. Factor is locked for String, Bool_String, Bool_BitConverter,
        /// ByteArray and JSON; Profile is editable only for String and JSON.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var focusedNode = treeList1.FocusedNode;
            var colIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            // Read from the focused row's DataType cell; an empty or unknown value maps to
            // ByteArray, which locks both columns.
            var dataType = GetCodingTypeEnumValue(Convert.ToString(focusedNode.GetValue(tcDataType.AbsoluteIndex)));

            if (colIndex == tcFactor.AbsoluteIndex)
            {
                switch (dataType)
                {
                    case channelsv2.CodingTypes.String:
                    case channelsv2.CodingTypes.Bool_String:
                    case channelsv2.CodingTypes.Bool_BitConverter:
                    case channelsv2.CodingTypes.ByteArray:
                    case channelsv2.CodingTypes.JSON:
                        e.Cancel = true;
                        break;
                }
            }

            if (colIndex == tcProfile.AbsoluteIndex)
            {
                if (dataType != channelsv2.CodingTypes.String && dataType != channelsv2.CodingTypes.JSON)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Wired to btnHelp, which InitializeComponent hides with Visibility Never.
        /// </summary>
        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Loads channels from a chosen XML file and replaces the rows. The file is first read as a
        /// MqttBrokerChannelList; if that fails it is read again as a MqttClientChannelList and
        /// converted. SPIDs are then carried over by name from the list set through EditValue.
        /// </summary>
        private void Import()
        {
            System.IO.TextReader readFile = null;

            var OpenFileDialog1 = new OpenFileDialog();
            var importlist = new MqttBrokerChannelList();

            OpenFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
            OpenFileDialog1.DefaultExt = "xml";
            if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                var ok = false;

                // Errors here are only traced; ok stays false, so the second format is tried.
                try
                {
                    readFile = new System.IO.StreamReader(OpenFileDialog1.FileName);
                    var reader = new System.Xml.Serialization.XmlSerializer(importlist.GetType());
                    importlist = (MqttBrokerChannelList)reader.Deserialize(readFile);
                    ok = true;
                }
                catch (Exception err)
                {
                    SimpleTrace.Error("MqttBroker Channel Editor - Error importing channels: " + err.Message);
                }
                finally
                {
                    // Closed in finally so the second attempt below can reopen the same file.
                    if (readFile != null)
                    {
                        readFile.Close();
                    }
                }

                if (!ok)
                {
                    try
                    {
                        // Only topic, name, ID, factor, QoS, retain and coding type are copied;
                        // each converted channel gets no client restriction and keeps
                        // MqttBrokerChannel defaults for the other fields. Coding types pass
                        // through TranslateCodingType.
                        var importListV1 = new MqttClientChannelList();
                        readFile = new System.IO.StreamReader(OpenFileDialog1.FileName);
                        var reader = new System.Xml.Serialization.XmlSerializer(importListV1.GetType());
                        importListV1 = (MqttClientChannelList)reader.Deserialize(readFile);
                        ok = true;

                        foreach (var importEntry in importListV1.Values)
                        {
                            var newChannel = new MqttBrokerChannel()
                            {
                                Clients = MiscValues.NO_CLIENT_RESTRICTION,
                                CodingType = TranslateCodingType(importEntry.CodingType),
                                Factor = importEntry.Factor,
                                ID = importEntry.ID,
                                Name = importEntry.Name,
                                Qos = importEntry.Qos,
                                Retain = importEntry.Retain,
                                Topic = importEntry.Topic
                            };

                            importlist.AddCandidate(newChannel);
                        }
                    }
                    catch (Exception err)
                    {
                        SimpleTrace.Error("MqttBroker Channel Editor - Error importing channels: " + err.Message);
                    }
                    finally
                    {
                        if (readFile != null)
                        {
                            readFile.Close();
                        }
                    }
                }

                // If both formats fail, nothing changes and the failure is only traced, not shown
                // to the user.
                if (ok)
                {
                    foreach (var newEntry in importlist.Values)
                    {
                        MqttBrokerChannel existingEntry = null;
                        // Matching is by exact Name against the entries last set through
                        // EditValue, not the current rows, so channels added in the grid find no
                        // match. A match gives that entry's SPID; otherwise the SPID is reset to
                        // default.
                        foreach (var candidate in _MqttBrokerChannelEntryList.Values)
                        {
                            if (newEntry.Name == candidate.Name)
                            {
                                existingEntry = candidate;
                                break;
                            }
                        }
                        if (existingEntry != null)
                        {
                            newEntry.SetSPID(existingEntry.GetSPID());
                        }
                        else
                        {
                            newEntry.SetSPID(default(SharedPropertyID));
                        }
                    }
                    // The imported list replaces all rows directly, without PatchExistingChannels,
                    // so no keep-data question is asked.
                    MqttBrokerChannelListToTreeList(importlist, treeList1);
                }
            }
        }

        /// <summary>
        /// Maps the client coding enum to the broker one member by member. CodingNotSet and Mapping
        /// become String; a value with no case keeps the initial Bool_BitConverter.
        /// </summary>
        private channelsv2.CodingTypes TranslateCodingType(channelsv1.CodingTypes codingType)
        {
            var retvalue = channelsv2.CodingTypes.Bool_BitConverter;
            switch (codingType)
            {
                case channelsv1.CodingTypes.JSON:
                    retvalue = channelsv2.CodingTypes.JSON;
                    break;
                case channelsv1.CodingTypes.String:
                    retvalue = channelsv2.CodingTypes.String;
                    break;
                case channelsv1.CodingTypes.Single_String:
                    retvalue = channelsv2.CodingTypes.Single_String;
                    break;
                case channelsv1.CodingTypes.Single_BitConverter:
                    retvalue = channelsv2.CodingTypes.Single_BitConverter;
                    break;
                case channelsv1.CodingTypes.Double_String:
                    retvalue = channelsv2.CodingTypes.Double_String;
                    break;
                case channelsv1.CodingTypes.Double_BitConverter:
                    retvalue = channelsv2.CodingTypes.Double_BitConverter;
                    break;
                case channelsv1.CodingTypes.Bool_String:
                    retvalue = channelsv2.CodingTypes.Bool_String;
                    break;
                case channelsv1.CodingTypes.Bool_BitConverter:
                    retvalue = channelsv2.CodingTypes.Bool_BitConverter;
                    break;
                case channelsv1.CodingTypes.Byte_String:
                    retvalue = channelsv2.CodingTypes.Byte_String;
                    break;
                case channelsv1.CodingTypes.Byte_BitConverter:
                    retvalue = channelsv2.CodingTypes.Byte_BitConverter;
                    break;
                case channelsv1.CodingTypes.Int32_String:
                    retvalue = channelsv2.CodingTypes.Int32_String;
                    break;
                case channelsv1.CodingTypes.Int32_BitConverter:
                    retvalue = channelsv2.CodingTypes.Int32_BitConverter;
                    break;
                case channelsv1.CodingTypes.Int64_String:
                    retvalue = channelsv2.CodingTypes.Int64_String;
                    break;
                case channelsv1.CodingTypes.Int64_BitConverter:
                    retvalue = channelsv2.CodingTypes.Int64_BitConverter;
                    break;
                case channelsv1.CodingTypes.UInt32_String:
                    retvalue = channelsv2.CodingTypes.UInt32_String;
                    break;
                case channelsv1.CodingTypes.UInt32_BitConverter:
                    retvalue = channelsv2.CodingTypes.UInt32_BitConverter;
                    break;
                case channelsv1.CodingTypes.UInt64_String:
                    retvalue = channelsv2.CodingTypes.UInt64_String;
                    break;
                case channelsv1.CodingTypes.UInt64_BitConverter:
                    retvalue = channelsv2.CodingTypes.UInt64_BitConverter;
                    break;
                case channelsv1.CodingTypes.ByteArray:
                    retvalue = channelsv2.CodingTypes.ByteArray;
                    break;
                case channelsv1.CodingTypes.CodingNotSet:
                case channelsv1.CodingTypes.Mapping:
                    retvalue = channelsv2.CodingTypes.String;
                    break;
            }

            return retvalue;
        }

        /// <summary>
        /// Writes the current rows, not the list set through EditValue, to an XML file as a
        /// MqttBrokerChannelList, the format Import tries first. Errors are shown and traced.
        /// </summary>
        private void Export()
        {
            var SaveFileDialog1 = new SaveFileDialog();
            SaveFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
            SaveFileDialog1.DefaultExt = "xml";
            if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                var tmplist = new MqttBrokerChannelList();

                // Built from the rows, so uncommitted list state is whatever the grid holds; rows
                // that fail conversion are left out of the file.
                TreeListToMqttBrokerChannelList(treeList1.Nodes, tmplist);

                System.IO.TextWriter writeFile = null;
                try
                {
                    writeFile = new System.IO.StreamWriter(SaveFileDialog1.FileName);
                    var writer = new System.Xml.Serialization.XmlSerializer(tmplist.GetType());
                    writer.Serialize(writeFile, tmplist);
                }
                catch (Exception err)
                {
                    MsgBoxes.Error(err.ToString());
                    SimpleTrace.Error("MqttBroker Channel Editor: Error exporting channels/events." + err.ToString());
                }
                finally
                {
                    if (writeFile != null)
                    {
                        writeFile.Close();
                    }
                }
            }
        }

        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// A topic cell must be non-empty and absent from _topics. Cancelling keeps the editor from
        /// accepting the value. On an accepted change the old topic leaves _topics and the new one
        /// enters, e.g. renaming "a/b" to "a/c" frees "a/b" for other rows.
        /// </summary>
        private void repositoryItemTextEditTopic_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                var oldName = (string)((DevExpress.XtraEditors.TextEdit)sender).OldEditValue;
                var newName = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;

                if (newName == "")
                {
                    e.Cancel = true;
                }
                else if (oldName != newName)
                {
                    // Comparison is exact and case-sensitive, so "A/b" and "a/b" count as
                    // different topics.
                    if (_topics.Contains(newName))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (_topics.Contains(oldName))
                        {
                            _topics.Remove(oldName);
                        }

                        _topics.Add(newName);
                    }
                }
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
            }
        }

        /// <summary>
        /// Writes one semicolon-separated line per row, no header, in the order ID, Name, Topic,
        /// coding type enum name, Factor, QoS number, Retain, Clients, Publish, Subscribe,
        /// ProfileId, True string, False string. A row might give
        /// "8;Pump;plant/pump;Double_String;1;1;False;&lt;clients&gt;;True;True;;True;False".
        /// </summary>
        private void barButtonItem_ExportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var SaveFileDialog1 = new SaveFileDialog();
            SaveFileDialog1.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            SaveFileDialog1.DefaultExt = "csv";
            if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                var lines = new List<string>();

                var tmplist = new MqttBrokerChannelList();

                TreeListToMqttBrokerChannelList(treeList1.Nodes, tmplist);

                // The list comes from TreeListToMqttBrokerChannelList, so rows that fail
                // conversion are missing from the file.
                foreach (var entry in tmplist.Values)
                {
                    var line = entry.ID.ToString();
                    line += ";" + entry.Name;
                    line += ";" + entry.Topic.ToString();
                    line += ";" + entry.CodingType.ToString();
                    line += ";" + entry.Factor.ToString();
                    // QoS is written as its enum number, e.g. AtLeastOnce as 1, which ImportCsv
                    // casts back.
                    line += ";" + ((int)entry.Qos).ToString();
                    line += ";" + entry.Retain.ToString();
                    line += ";" + entry.Clients;
                    line += ";" + entry.Publish.ToString();
                    line += ";" + entry.Subscribe.ToString();
                    line += ";" + entry.ProfileId.ToString();
                    line += ";" + entry.TrueString.ToString();
                    line += ";" + entry.FalseString.ToString();

                    lines.Add(line);
                }

                try
                {
                    // A write failure is reported to the user.
                    System.IO.File.WriteAllLines(SaveFileDialog1.FileName, lines);
                }
                catch (Exception err)
                {
                    MsgBoxes.Error(err.Message);
                    SimpleTrace.Error(err.ToString());
                }
            }
        }

        /// <summary>
        /// Reads a CSV in the ExportCsv layout. With keepOldChannels false the file rows replace
        /// the grid; with true, current rows whose topic is not in the file are kept as well. The
        /// result passes through PatchExistingChannels and is loaded only if that is not cancelled.
        /// </summary>
        private void ImportCsv(bool keepOldChannels)
        {
            var OpenFileDialog1 = new OpenFileDialog();
            OpenFileDialog1.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            OpenFileDialog1.DefaultExt = "csv";
            if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var lines = new List<string>();

                    // Any failure reading the file, or later in this method, is swallowed by the
                    // outer catch without a message.
                    lines = System.IO.File.ReadAllLines(OpenFileDialog1.FileName).ToList();

                    // Keyed by topic, so when a topic appears on several lines only the first line
                    // is kept.
                    var tmpnewchannellist = new Dictionary<string, MqttBrokerChannel>();
                    foreach (var line in lines)
                    {
                        try
                        {
                            var entry = new MqttBrokerChannel();
                            var splitLine = line.Split(';');

                            if (splitLine.Length >= 12)
                            {
                                // Field 0, the exported ID, is skipped; each accepted line gets a
                                // fresh ID from _NextEntryID further down.
                                var idx = 1;
                                entry.Name = splitLine[idx++];
                                entry.Topic = splitLine[idx++];
                                // The coding type must be an enum member name as ExportCsv writes
                                // it; Factor, QoS and the flags use the standard parsers. Any
                                // parse failure throws, and the empty catch drops that line only.
                                entry.CodingType = (channelsv2.CodingTypes)Enum.Parse(typeof(channelsv2.CodingTypes), splitLine[idx++]);
                                entry.Factor = double.Parse(splitLine[idx++]);

                                var iQostValue = int.Parse(splitLine[idx++]);
                                entry.Qos = (MqttQualityOfServiceLevel)iQostValue;

                                entry.Retain = bool.Parse(splitLine[idx++]);
                                // The Clients field is skipped, so imported channels keep
                                // MqttBrokerChannel's default Clients.
                                idx++;          // do not use clients
                                entry.Publish = bool.Parse(splitLine[idx++]);
                                entry.Subscribe = bool.Parse(splitLine[idx++]);

                                entry.ProfileId = splitLine[idx++];
                                // Unknown profile IDs get "_removed_ (ID)" entries as in the
                                // EditValue setter, so the Profile cell can show them and read
                                // back the same ID.
                                if (entry.ProfileId != "")
                                {
                                    if (!_NameIdsByProfileId.ContainsKey(entry.ProfileId))
                                    {
                                        var itemname = "_removed_" + " (" + entry.ProfileId + ")";
                                        if (!_ProfileIdsByName.ContainsKey(itemname))
                                        {
                                            _ProfileIdsByName.Add(itemname, entry.ProfileId);
                                        }

                                        if (!_NameIdsByProfileId.ContainsKey(entry.ProfileId))
                                        {
                                            _NameIdsByProfileId.Add(entry.ProfileId, itemname);
                                        }

                                        if (!repositoryItemComboBox_Profile.Items.Contains(itemname))
                                        {
                                            repositoryItemComboBox_Profile.Items.Add(itemname);
                                        }
                                    }
                                }

                                entry.TrueString = splitLine[idx++];
                                entry.FalseString = splitLine[idx++];

                                // The ID is taken before the topic check, so a skipped duplicate
                                // still uses a number: three lines with one repeated topic advance
                                // _NextEntryID by 3 and add two channels.
                                entry.ID = _NextEntryID++;

                                if (!tmpnewchannellist.ContainsKey(entry.Topic))
                                {
                                    tmpnewchannellist.Add(entry.Topic, entry);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Old rows are read from the grid, not from the list set through EditValue. On
                    // a topic clash the file row wins here, though PatchExistingChannels may still
                    // restore the old data.
                    if (keepOldChannels)
                    {
                        var tmpoldchannellist = new MqttBrokerChannelList();
                        TreeListToMqttBrokerChannelList(treeList1.Nodes, tmpoldchannellist);

                        foreach (var entry in tmpoldchannellist.Values)
                        {
                            if (!tmpnewchannellist.ContainsKey(entry.Topic))
                            {
                                tmpnewchannellist.Add(entry.Topic, entry);
                            }
                        }
                    }

                    // Moved into a MqttBrokerChannelList through AddCandidate, the type
                    // PatchExistingChannels takes.
                    var tmpsortedlist = new MqttBrokerChannelList();
                    foreach (var entry in tmpnewchannellist.Values)
                    {
                        tmpsortedlist.AddCandidate(entry);
                    }

                    // Null means the user cancelled the keep-data question; the grid is then
                    // unchanged, though _NextEntryID and any "_removed_" profile entries added
                    // above remain.
                    tmpsortedlist = PatchExistingChannels(tmpsortedlist);
                    if (tmpsortedlist != null)
                    {
                        MqttBrokerChannelListToTreeList(tmpsortedlist, treeList1);
                    }
                }
                catch
                {
                }
            }
        }


        private void barButtonItem_ImportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportCsv(false);
        }

        private void barButtonItem_ImportAddCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportCsv(true);
        }

        /// <summary>
        /// Imports channels from the source chosen in the combo through ImportHelper, converts them
        /// to broker channels, lets PatchExistingChannels resolve topic clashes, and on success
        /// loads them and takes the helper's next ID.
        /// </summary>
        private void barButtonItem_Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            channelsv1.MqttClientChannelList importedChannels = null;
            var newNextEntryId = -1;

            // No selection means nothing to import. The comparisons below use the exact strings
            // added to repositoryItemComboBox1 in the constructor; text matching none leaves
            // importedChannels null and nothing happens.
            if (barEditItem_ImportSelection.EditValue == null)
            {
                return;
            }

            if (barEditItem_ImportSelection.EditValue.Equals("CYTEZA (CSV)"))
            {
                importedChannels = Sydefen.Editors.MqttClient.ImportHelper.ImportCytezaCsv(out newNextEntryId);
            }

            if (barEditItem_ImportSelection.EditValue.Equals("CYTEZA (XML)"))
            {
                importedChannels = Sydefen.Editors.MqttClient.ImportHelper.ImportCytezaXml(this, out newNextEntryId);
            }

            if (barEditItem_ImportSelection.EditValue.Equals("Modbus"))
            {
                importedChannels = Sydefen.Editors.MqttClient.ImportHelper.ImportModbus(out newNextEntryId);
            }

            if (barEditItem_ImportSelection.EditValue.Equals("Bacnet (Server)"))
            {
                importedChannels = Sydefen.Editors.MqttClient.ImportHelper.ImportBacnetServer(out newNextEntryId);
            }

            if (barEditItem_ImportSelection.EditValue.Equals("Bacnet (Client)"))
            {
                importedChannels = Sydefen.Editors.MqttClient.ImportHelper.ImportBacnetClient(out newNextEntryId);
            }

            // Null when no source matched or the helper returned no list.
            if (importedChannels != null)
            {
                var channelList = new MqttBrokerChannelList();
                foreach (var entry in importedChannels.Values)
                {
                    var newEntry = new MqttBrokerChannel();
                    newEntry.ID = entry.ID;
                    newEntry.Name = entry.Name;
                    newEntry.CytezaReference = entry.CytezaReference;
                    newEntry.ModbusReference = entry.ModbusReference;
                    newEntry.BacnetReference = entry.BacnetReference;
                    newEntry.Topic = entry.Topic;
                    newEntry.Subscribe = entry.Subscribe;
                    newEntry.Publish = entry.Publish;
                    newEntry.Retain = entry.Retain;
                    newEntry.Factor = entry.Factor;
                    // The coding type is converted by member name; a name absent from the broker
                    // enum leaves the channel's default coding type. QoS, clients, profile and the
                    // true/false strings are not copied and keep MqttBrokerChannel defaults.
                    if (channelsv2.CodingTypes.TryParse(entry.CodingType.ToString(), out channelsv2.CodingTypes convertedCodingType))
                    {
                        newEntry.CodingType = convertedCodingType;
                    }

                    channelList.AddCandidate(newEntry);
                }

                // Null means the user cancelled: the rows and _NextEntryID are left untouched.
                channelList = PatchExistingChannels(channelList);
                if (channelList != null)
                {
                    MqttBrokerChannelListToTreeList(channelList, treeList1);
                    // _NextEntryID takes the helper's value rather than one derived from the
                    // loaded IDs, so rows added afterwards are numbered from it.
                    _NextEntryID = newNextEntryId;
                }
            }

        }

        /// <summary>
        /// Builds the list that will replace the rows: a new channel whose topic matches a current
        /// row is either replaced by that row or kept, by one Yes/No/Cancel question asked at the
        /// first clash. Rows whose topic is absent from newList are not carried over. With rows a
        /// and b and a new list b and c, Yes gives old b and new c, No gives new b and new c, a is
        /// dropped either way, and Cancel returns null.
        /// </summary>
        private MqttBrokerChannelList PatchExistingChannels(MqttBrokerChannelList newList)
        {
            var returnList = new MqttBrokerChannelList();

            var existingList = new MqttBrokerChannelList();
            TreeListToMqttBrokerChannelList(treeList1.Nodes, existingList);

            var existingChannels = new Dictionary<string, MqttBrokerChannel>();
            // When two current rows share a topic, the first one read is the one matched.
            foreach (var candidate in existingList.Values)
            {
                if (!existingChannels.ContainsKey(candidate.Topic))
                {
                    existingChannels.Add(candidate.Topic, candidate);
                }
            }

            // Null means not asked yet; the question is asked at most once per call and its answer
            // applies to every later clash.
            bool? hasUserConfirmedDataKeeping = null;

            foreach (var candidate in newList.Values)
            {
                var entryToAdd = candidate;
                if (existingChannels.ContainsKey(candidate.Topic))
                {
                    if (!hasUserConfirmedDataKeeping.HasValue)
                    {
                        var result = MsgBoxes.YesNoCancelQuestion("At least one channel already exists. Do you want to keep the old data?", "Keep data?");
                        if (result == DialogResult.Cancel)
                        {
                            return null;
                        }

                        hasUserConfirmedDataKeeping = (result == DialogResult.Yes);
                    }

                    if (hasUserConfirmedDataKeeping.HasValue && hasUserConfirmedDataKeeping.Value)
                    {
                        entryToAdd = existingChannels[entryToAdd.Topic];
                    }
                }

                returnList.AddCandidate(entryToAdd);
            }

            return returnList;
        }

        /// <summary>
        /// Bulk-edits the selected rows with RenameForm's choices: adds a prefix to each topic,
        /// then replaces text within it, then optionally swaps Publish and Subscribe. At least two
        /// rows must be selected; with one or none nothing changes. Errors go only to the debug
        /// trace.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var renameForm = new RenameForm();
            if (renameForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    //Selection
                    var selection = treeList1.Selection;
                    if (selection.Count <= 1)
                    {
                        return;
                    }

                    var oldFocusedNode = treeList1.FocusedNode;
                    var oldFocusedColumn = treeList1.FocusedColumn;
                    var ColIndex = treeList1.FocusedColumn.AbsoluteIndex;
                    foreach (TreeListNode node in selection)
                    {
                        // The prefix is applied before the replacement, so the replacement sees
                        // the prefixed topic: topic "temp", Prefix "site/", Old "temp", New "t"
                        // gives "site/temp" and then "site/t".
                        if (renameForm.Prefix != "")
                        {
                            var topic = Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex));
                            node.SetValue(tcTopic.AbsoluteIndex, renameForm.Prefix + topic);
                        }

                        // Old is checked for empty because String.Replace rejects an empty search
                        // string; every occurrence of Old in the topic is replaced.
                        if (renameForm.Old != "")
                        {
                            var oldTopic = Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex));
                            node.SetValue(tcTopic.AbsoluteIndex, oldTopic.Replace(renameForm.Old, renameForm.New));
                        }

                        // Each variable reads the opposite column, so writing them back swaps
                        // Publish and Subscribe; when both flags are equal the swap would change
                        // nothing and is skipped.
                        if (renameForm.Invert)
                        {
                            var publish = Convert.ToBoolean(node.GetValue(tcSubscribe.AbsoluteIndex));
                            var subscribe = Convert.ToBoolean(node.GetValue(tcPublish.AbsoluteIndex));
                            if (publish != subscribe)
                            {
                                node.SetValue(tcPublish.AbsoluteIndex, publish);
                                node.SetValue(tcSubscribe.AbsoluteIndex, subscribe);
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    SimpleTrace.DebugError(error.ToString());
                }
            }
        }
    }
}
