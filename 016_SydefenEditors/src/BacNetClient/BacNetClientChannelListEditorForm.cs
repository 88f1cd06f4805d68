/*
 * Lets the user edit a list of BACnet client channels in a tree list and hands the edited list
 * back as a new BacNetClientChannelList through EditValue. The setter stores the lookup
 * dictionaries, builds the text-reference and unit combo entries, clones the channels and fills
 * the tree. After that the tree nodes are the working state: every action reads them back with
 * TreeListToBacNetClientTcpChannelList, changes or merges the channels, and redraws them with
 * BacNetClientTcpChannelListToTreeList. The actions are EDE import, device discovery, XML import
 * and export, CSV export, per-device settings and deletion. _NextEntryID supplies the ID for each
 * new channel, and OK is refused while ValidateObjects finds two channels with the same device,
 * object type and instance.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Editors.BacNetCommon;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace Sydefen.Editors.BacNetClient
{
    public partial class BacNetClientChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Names the channel-name generator must avoid; EditValue copies them in and out rather
        /// than passing this instance on.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Holds the clones made by the EditValue setter before they are drawn; later actions work
        /// from the tree, not from this list.
        /// </summary>
        private Definitions.BacNetClient.BacNetClientChannelList _BacNetClientTcpChannelEntryList = new Definitions.BacNetClient.BacNetClientChannelList();
        /// <summary>
        /// Multi-state text sets by reference id, taken from the incoming list and handed back by
        /// the getter as the same dictionary instance.
        /// </summary>
        private Dictionary<long, List<string>> MultiStateRepresentations = new Dictionary<long, List<string>>();
        /// <summary>
        /// Reference id to the combo display string, such as "3 (Off;On)", plus a -1 entry for
        /// "n.a."; used both to fill the combo and to map a chosen string back to its id.
        /// </summary>
        private Dictionary<long, string> MultiStateRepresentationsTextStrings = new Dictionary<long, string>();
        private Dictionary<BacnetObjectTypes, int> ObjectTypeIds = new Dictionary<BacnetObjectTypes, int>();
        /// <summary>
        /// BACnet unit id to unit name, used to build "name (id)" combo strings.
        /// </summary>
        private Dictionary<long, string> Units = new Dictionary<long, string>();
        List<int> DeviceId = new List<int>();
        /// <summary>
        /// Set only by deletion; while true, Cancel asks DataChanged.CheckYesNo before choosing a
        /// dialog result.
        /// </summary>
        private bool _Modified = false;
        /// <summary>
        /// Channel ID counter; the setter, EDE import (by ref), discovery and XML import all move
        /// it forward.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Discovery dialog, created on first use and then reused, so its selections and state
        /// carry over between clicks.
        /// </summary>
        private BacnetDiscoverFormNew CustomBrowser;
        private Definitions.BacNetCommon.BacNetCommunicationSettings BacNetCommunicationSettings;
        public BacNetClientChannelListEditorForm()
        {
            // Must run first, because the lines below fill combo and list items that it creates.
            InitializeComponent();
            // The order added here is the order the read-type combo shows; GetReadTypeFromString
            // maps these same four strings back.
            repositoryItemComboBoxUpdateType.Items.Add(InvisibleRes.BACNETCLIENT_POLLING);
            repositoryItemComboBoxUpdateType.Items.Add(InvisibleRes.BACNETCLIENT_COV);
            repositoryItemComboBoxUpdateType.Items.Add(InvisibleRes.BACNETCLIENT_POLLING_AND_COV);
            repositoryItemComboBoxUpdateType.Items.Add(InvisibleRes.BACNETCLIENT_NONE);

            // Separator choices for EDE import; GetSeperatorFromString reverses these strings when
            // an import reads the chosen item.
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.AUTO));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.Semicolon));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.Comma));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.Tabulator));
            // Index 0 is the AUTO entry added first, so an import tries to detect the separator
            // unless the user picks another.
            barListItem_Seperator.ItemIndex = 0;
            treeList1.ColumnPanelRowHeight = 20;
        }
        public Definitions.BacNetClient.BacNetClientChannelList EditValue
        {
            get
            {
                // Builds a new list from the current tree rows on each read, so edits made in the
                // grid show up without any explicit save step.
                Definitions.BacNetClient.BacNetClientChannelList temp = new Definitions.BacNetClient.BacNetClientChannelList();
                TreeListToBacNetClientTcpChannelList(treeList1.Nodes, temp);
                // These three dictionaries are the form's own instances, so the caller and the
                // form share them after this assignment.
                temp.ObjectTypeIds = ObjectTypeIds;
                temp.MultiStateRepresentations = MultiStateRepresentations;
                temp.Units = Units;
                temp.BacNetCommunicationSettings = BacNetCommunicationSettings;
                // A new StringList is filled from _UnallowedNames so the returned list does not
                // hold the form's instance.
                temp.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    temp.UnallowedNames.AddRange(_UnallowedNames);
                }
                return temp;
            }
            set
            {
                // A null value leaves the form unchanged.
                if (value != null)
                {
                    // Any channels from an earlier assignment are dropped before the new ones are
                    // cloned in.
                    _BacNetClientTcpChannelEntryList.Clear();

                    // Dictionaries are taken by reference from value, not copied.
                    ObjectTypeIds = value.ObjectTypeIds;
                    MultiStateRepresentations = value.MultiStateRepresentations;
                    BacNetCommunicationSettings = value.BacNetCommunicationSettings;

                    // do text references
                    MultiStateRepresentationsTextStrings.Add(-1, "n.a.");
                    // Builds one display string per reference id from its non-empty texts joined
                    // by ';'; for id 3 with texts "Off", "" and "On" the entry becomes "3
                    // (Off;On)". The -1 "n.a." entry added just above is the choice for no
                    // reference.
                    foreach (long id in MultiStateRepresentations.Keys)
                    {
                        // The long key is narrowed to int, both for the lookup below (which widens
                        // back to long) and for the key of the text-string dictionary.
                        int intid = (int)id;
                        string textRepresentation = "";
                        foreach (string text in MultiStateRepresentations[intid])
                        {
                            if (text != "")
                            {
                                if (textRepresentation != "")
                                {
                                    textRepresentation += ";";
                                }
                                textRepresentation += text;
                            }
                        }

                        // The "id (texts)" form is what TreeListToBacNetClientTcpChannelList
                        // detects by its '(' and maps back through this dictionary.
                        MultiStateRepresentationsTextStrings.Add(intid, intid + " (" + textRepresentation + ")");
                    }

                    // The combo lists exactly the display strings built above, the "n.a." entry
                    // included.
                    repositoryItemComboBoxTextReference.Items.Clear();
                    repositoryItemComboBoxTextReference.Items.AddRange(MultiStateRepresentationsTextStrings.Values);

                    //do units
                    Units = value.Units;
                    // Unit combo entries use the same "name (id)" format that
                    // GetUnitCodeFromString parses back.
                    repositoryItemComboBoxUnit.Items.Clear();
                    foreach (long id in Units.Keys)
                    {
                        repositoryItemComboBoxUnit.Items.Add(GetUnitCodeString((int)id));
                    }


                    // Keys must be numeric strings, since Convert.ToInt32 throws otherwise; each
                    // channel is cloned so edits do not reach the caller's objects until EditValue
                    // is read.
                    foreach (string readStr in value.Keys)
                    {
                        _BacNetClientTcpChannelEntryList.Add(readStr, (Definitions.BacNetClient.BacNetClientChannel)value[readStr].Clone());

                        // Tracks the highest key; with keys "4", "17" and "9" the counter ends at
                        // 17 and the increment below makes it 18.
                        int keyValue = Convert.ToInt32(readStr);
                        if (keyValue > _NextEntryID)
                        {
                            _NextEntryID = keyValue;
                        }
                    }
                    // After this the counter is one above the highest key.
                    _NextEntryID++;

                    // The tree is filled only after the text-reference and unit dictionaries are
                    // ready, because the row builder formats both columns through them.
                    BacNetClientTcpChannelListToTreeList(_BacNetClientTcpChannelEntryList, treeList1);
                    // Cleared first so that names from an earlier assignment don't linger.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                    // Updates the title suffix for the number of rows just loaded.
                    CheckLicense();
                }
            }
        }

        /// <summary>
        /// Adds " - Lite" to the title when the tree has at most 300 top-level nodes and removes it
        /// above that: 300 rows shows Lite, 301 does not. The Contains check keeps the suffix from
        /// being added twice on repeated calls.
        /// </summary>
        private void CheckLicense()
        {
            if (treeList1.Nodes.Count <= 300)
            {
                this.Text = !this.Text.Contains("Lite") ? string.Format("{0} - {1}", this.Text, "Lite") : this.Text;
            }
            else
            {
                this.Text = this.Text.Replace(" - Lite", "");
            }
        }
        /// <summary>
        /// Maps a separator display string back to its enum; a string matching none of the four
        /// resource strings gives Semicolon.
        /// </summary>
        private EDESeperator GetSeperatorFromString(string sValue)
        {
            EDESeperator retValue = EDESeperator.Semicolon;
            if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA)
            {
                retValue = EDESeperator.Comma;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON)
            {
                retValue = EDESeperator.Semicolon;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR)
            {
                retValue = EDESeperator.Tabulator;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO)
            {
                retValue = EDESeperator.AUTO;
            }
            return retValue;
        }
        /// <summary>
        /// Gives the resource display string for a separator; a value outside the four cases falls
        /// back to the semicolon string.
        /// </summary>
        private string GetSeparatorString(EDESeperator type)
        {
            string retStr = InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON;
            switch (type)
            {
                case EDESeperator.Comma: retStr = InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA; break;
                case EDESeperator.Semicolon: retStr = InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON; break;
                case EDESeperator.Tabulator: retStr = InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR; break;
                case EDESeperator.AUTO: retStr = InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO; break;
            }
            return retStr;
        }
        /// <summary>
        /// Reverses GetObjectTypeString. Localized names map straight to their types, and any other
        /// string is read as "name &lt;id&gt;", with the number between the last '&lt;' and '&gt;'
        /// cast to the enum.
        /// </summary>
        private BacnetObjectTypes GetObjectTypeFromString(string sValue)
        {
            BacnetObjectTypes retValue = BacnetObjectTypes.BINARY_VALUE;
            if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT)
            {
                retValue = BacnetObjectTypes.BINARY_INPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT)
            {
                retValue = BacnetObjectTypes.BINARY_OUTPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE)
            {
                retValue = BacnetObjectTypes.BINARY_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT)
            {
                retValue = BacnetObjectTypes.ANALOG_INPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT)
            {
                retValue = BacnetObjectTypes.ANALOG_OUTPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE)
            {
                retValue = BacnetObjectTypes.ANALOG_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE)
            {
                retValue = BacnetObjectTypes.LARGE_ANALOG_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_TRENDLOG)
            {
                retValue = BacnetObjectTypes.TRENDLOG;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT)
            {
                retValue = BacnetObjectTypes.MULTI_STATE_INPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT)
            {
                retValue = BacnetObjectTypes.MULTI_STATE_OUTPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE)
            {
                retValue = BacnetObjectTypes.MULTI_STATE_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE)
            {
                retValue = BacnetObjectTypes.INTEGER_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE)
            {
                retValue = BacnetObjectTypes.POSITIVE_INTEGER_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE)
            {
                retValue = BacnetObjectTypes.OCTETSTRING_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE)
            {
                retValue = BacnetObjectTypes.CHARACTERSTRING_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE)
            {
                retValue = BacnetObjectTypes.TIME_PATTERN_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_VALUE)
            {
                retValue = BacnetObjectTypes.TIME_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE)
            {
                retValue = BacnetObjectTypes.DATE_PATTERN_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_VALUE)
            {
                retValue = BacnetObjectTypes.DATE_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE)
            {
                retValue = BacnetObjectTypes.DATETIME_PATTERN_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE)
            {
                retValue = BacnetObjectTypes.DATETIME_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE)
            {
                retValue = BacnetObjectTypes.LIGHTING_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE)
            {
                retValue = BacnetObjectTypes.FILE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS)
            {
                retValue = BacnetObjectTypes.NOTIFICATION_CLASS;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_SCHEDULE)
            {
                retValue = BacnetObjectTypes.SCHEDULE;
            }
            //here we hope that the string contains also the obecttype id in < >
            else
            {
                // succ stays false unless a number is parsed, and then the type becomes -1.
                bool succ = false;
                if (sValue.Contains("<") && sValue.Contains(">"))
                {
                    try
                    {
                        // LastIndexOf takes the last bracket pair, so "A <1> B <56>" yields 56.
                        int startdm = sValue.LastIndexOf("<");
                        int enddm = sValue.LastIndexOf(">");
                        // When '>' comes before '<', as in "a>b<", the length is negative and
                        // Substring throws; the catch leaves succ false and the result is -1.
                        string number = sValue.Substring(startdm + 1, enddm - startdm - 1);

                        int objectId = -1;
                        if (int.TryParse(number, out objectId))
                        {
                            // The parsed number is cast to the enum whether or not it names a
                            // defined member.
                            retValue = (BacnetObjectTypes)objectId;
                            succ = true;
                        }
                    }
                    catch
                    {
                    }
                }
                if (!succ)
                {
                    retValue = (BacnetObjectTypes)(-1);
                }
            }
            return retValue;
        }
        /// <summary>
        /// Gives the localized name for the listed types. Any other type becomes "ENUMNAME
        /// &lt;typeId&gt;", a form that GetObjectTypeFromString parses back through the number in
        /// brackets.
        /// </summary>
        private string GetObjectTypeString(BacnetObjectTypes type, int typeId)
        {
            string retStr = "";
            switch (type)
            {
                case BacnetObjectTypes.BINARY_INPUT: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT; break;
                case BacnetObjectTypes.BINARY_OUTPUT: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT; break;
                case BacnetObjectTypes.BINARY_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE; break;
                case BacnetObjectTypes.ANALOG_INPUT: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT; break;
                case BacnetObjectTypes.ANALOG_OUTPUT: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT; break;
                case BacnetObjectTypes.ANALOG_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE; break;
                case BacnetObjectTypes.LARGE_ANALOG_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE; break;
                case BacnetObjectTypes.TRENDLOG: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TRENDLOG; break;
                case BacnetObjectTypes.MULTI_STATE_INPUT: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT; break;
                case BacnetObjectTypes.MULTI_STATE_OUTPUT: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT; break;
                case BacnetObjectTypes.MULTI_STATE_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE; break;
                case BacnetObjectTypes.INTEGER_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE; break;
                case BacnetObjectTypes.POSITIVE_INTEGER_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE; break;
                case BacnetObjectTypes.OCTETSTRING_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE; break;
                case BacnetObjectTypes.CHARACTERSTRING_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE; break;
                case BacnetObjectTypes.TIME_PATTERN_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE; break;
                case BacnetObjectTypes.TIME_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_VALUE; break;
                case BacnetObjectTypes.DATE_PATTERN_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE; break;
                case BacnetObjectTypes.DATE_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_VALUE; break;
                case BacnetObjectTypes.DATETIME_PATTERN_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE; break;
                case BacnetObjectTypes.DATETIME_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE; break;
                case BacnetObjectTypes.LIGHTING_VALUE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE; break;
                case BacnetObjectTypes.FILE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE; break;
                case BacnetObjectTypes.NOTIFICATION_CLASS: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS; break;
                case BacnetObjectTypes.SCHEDULE: retStr = InvisibleRes.ENUM_BACNET_OBJECTTYPE_SCHEDULE; break;
                // typeId is used only here, so rows for types without a resource string keep their
                // numeric id when read back.
                default: retStr = type.ToString() + " <" + typeId + ">"; break;

            }
            return retStr;
        }
        /// <summary>
        /// Maps a read-type combo string back to the enum; anything unrecognized, including null,
        /// becomes Polling.
        /// </summary>
        private ValueUpdateTypes GetReadTypeFromString(string sValue)
        {
            ValueUpdateTypes retValue = ValueUpdateTypes.Polling;
            if (sValue == InvisibleRes.BACNETCLIENT_POLLING)
            {
                retValue = ValueUpdateTypes.Polling;
            }
            else if (sValue == InvisibleRes.BACNETCLIENT_COV)
            {
                retValue = ValueUpdateTypes.COV;
            }
            else if (sValue == InvisibleRes.BACNETCLIENT_POLLING_AND_COV)
            {
                retValue = ValueUpdateTypes.Polling_and_COV;
            }
            else if (sValue == InvisibleRes.BACNETCLIENT_NONE)
            {
                retValue = ValueUpdateTypes.None;
            }
            return retValue;
        }
        /// <summary>
        /// Gives the combo string for a read type; a value outside the four cases shows as the
        /// polling string.
        /// </summary>
        private string GetReadTypeString(ValueUpdateTypes type)
        {
            string retStr = InvisibleRes.BACNETCLIENT_POLLING;
            switch (type)
            {
                case ValueUpdateTypes.Polling: retStr = InvisibleRes.BACNETCLIENT_POLLING; break;
                case ValueUpdateTypes.COV: retStr = InvisibleRes.BACNETCLIENT_COV; break;
                case ValueUpdateTypes.Polling_and_COV: retStr = InvisibleRes.BACNETCLIENT_POLLING_AND_COV; break;
                case ValueUpdateTypes.None: retStr = InvisibleRes.BACNETCLIENT_NONE; break;
            }
            return retStr;
        }
        /// <summary>
        /// Rebuilds channel objects from the top-level tree rows and adds them to ssel keyed by
        /// their ID as a string. Cells are read by each column's AbsoluteIndex, so the columns can
        /// be reordered on screen without breaking this. A row that throws while being converted is
        /// traced and left out, and the other rows are still read.
        /// </summary>
        public void TreeListToBacNetClientTcpChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Definitions.BacNetClient.BacNetClientChannelList ssel)
        {
            // read from tree list
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                try
                {
                    Definitions.BacNetClient.BacNetClientChannel sel = new Definitions.BacNetClient.BacNetClientChannel();
                    string name = (string)node.GetValue(tcChannelName.AbsoluteIndex);
                    // A null name cell leaves the channel's default Name.
                    if (name != null)
                    {
                        sel.Name = name;
                    }

                    // Direct casts unbox the stored cell values, so SPID and ID must still hold
                    // exactly SharedPropertyID and int; any other type throws and the row is
                    // skipped.
                    sel.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    sel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    sel.KeyName = Convert.ToString(node.GetValue(tcKeyName.AbsoluteIndex));

                    sel.BacNetObjectName = Convert.ToString(node.GetValue(tcObjectName.AbsoluteIndex));
                    sel.ObjectInstance = Convert.ToUInt32(node.GetValue(tcObjectInstance.AbsoluteIndex));
                    // The type comes back from its display string, and ObjectTypeId is then taken
                    // from the enum value; an unparseable string gives -1 for both.
                    sel.ObjectType = GetObjectTypeFromString(Convert.ToString(node.GetValue(tcObjectType.AbsoluteIndex)));
                    sel.ObjectTypeId = (int)sel.ObjectType;
                    sel.DeviceID = Convert.ToUInt32(node.GetValue(tcDeviceId.AbsoluteIndex));
                    sel.UseAsStatusIndicator = Convert.ToBoolean(node.GetValue(tcUseAsStatus.AbsoluteIndex));
                    sel.MinPresentValue = System.Convert.ToSingle(node.GetValue(tcMinValue.AbsoluteIndex));
                    sel.MaxPresentValue = System.Convert.ToSingle(node.GetValue(tcMaxValue.AbsoluteIndex));
                    sel.LowerLimit = System.Convert.ToSingle(node.GetValue(tcLowerLimit.AbsoluteIndex));
                    sel.UpperLimit = System.Convert.ToSingle(node.GetValue(tcUpperLimit.AbsoluteIndex));
                    sel.Setable = Convert.ToBoolean(node.GetValue(tcSetable.AbsoluteIndex));
                    sel.ValueReadUpdateType = GetReadTypeFromString(Convert.ToString(node.GetValue(tcReadType.AbsoluteIndex)));
                    // Convert.ToUInt16 throws above 65535 and the row is then skipped; the
                    // interval editor itself stops at 3600.
                    sel.PollingIntervalSeconds = Convert.ToUInt16(node.GetValue(tcPollingInterval.AbsoluteIndex));
                    sel.BacNetDescription = Convert.ToString(node.GetValue(tcDescription.AbsoluteIndex));

                    // Goes through Int16, so the cell value must fit in a short.
                    sel.Priority = (int)System.Convert.ToInt16(node.GetValue(tcPriority.AbsoluteIndex));
                    sel.Use = Convert.ToBoolean(node.GetValue(tcUse.AbsoluteIndex));
                    sel.Factor = Convert.ToDouble(node.GetValue(tcFactor.AbsoluteIndex));

                    // The state-text cell holds "n.a.", a bare number, or an "id (texts)" string
                    // chosen from the combo.
                    string textRefString = (string)node.GetValue(tcStateText.AbsoluteIndex);
                    sel.TextReferenceId = -1;
                    // A string with no '(' is parsed as a plain id: "12" gives 12, while "n.a."
                    // fails to parse and gives -1.
                    if (!textRefString.Contains("("))
                    {
                        int id;
                        if (!Int32.TryParse(textRefString, out id))
                        {
                            id = -1;
                        }
                        sel.TextReferenceId = id;
                    }
                    else if (MultiStateRepresentationsTextStrings.ContainsValue(textRefString))
                    {
                        // A display string is mapped back through
                        // MultiStateRepresentationsTextStrings, so "3 (Off;On)" gives 3; a string
                        // with '(' that is not in the dictionary keeps -1.
                        sel.TextReferenceId = (int)MultiStateRepresentationsTextStrings.FirstOrDefault(x => x.Value == textRefString).Key;
                    }

                    sel.UnitCode = GetUnitCodeFromString((string)node.GetValue(tcUnit.AbsoluteIndex));
                    // Channels are keyed by ID, so a second row with the same ID collides with the
                    // first in ssel.
                    ssel.Add(sel.ID.ToString(), sel);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }
        /// <summary>
        /// Reads the number inside the last parentheses of a "name (id)" string: "Name (62)" and
        /// "(62)" both give 62.
        /// </summary>
        private int GetUnitCodeFromString(string unitString)
        {
            // 95 is kept only when the string has no '(' at all; when there is a '(' but no number
            // after it, TryParse sets id to 0.
            int id = 95;
            string[] parts = unitString.Split("(".ToCharArray());
            if (parts.Length >= 2)
            {
                string text = parts[parts.Length - 1].Replace(")", "");
                Int32.TryParse(text, out id);
            }
            return id;
        }
        /// <summary>
        /// Replaces all rows with the channels of ssel, sorted by CompareStringsWithDigits and
        /// written as display strings. The tl parameter is not read; the form's own treeList1 is
        /// always used.
        /// </summary>
        public void BacNetClientTcpChannelListToTreeList(Definitions.BacNetClient.BacNetClientChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {// clear list
            // Clearing first means the tree shows only ssel afterwards, so callers pass the
            // complete merged list.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            // Batches the appends until EndUnboundLoad below so the grid does not redraw after
            // every row.
            treeList1.BeginUnboundLoad();

            // sort them
            ArrayList values = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                Definitions.BacNetClient.BacNetClientChannel sel = ssel[key];
                values.Add(sel);
            }
            IComparer mySorter = new CompareStringsWithDigits();
            values.Sort(mySorter);

            for (int i = 0; i < values.Count; i++)
            {
                Definitions.BacNetClient.BacNetClientChannel sel = (Definitions.BacNetClient.BacNetClientChannel)values[i];
                // Units and text references are written as display strings so the combos show them
                // and the reverse mapping can read them back.
                string unit = GetUnitCodeString(sel.UnitCode);
                string textRef = "n.a.";
                if (MultiStateRepresentationsTextStrings.ContainsKey(sel.TextReferenceId))
                {
                    textRef = MultiStateRepresentationsTextStrings[sel.TextReferenceId];
                }
                else
                {
                    // An id without a known representation is shown as its bare number, which the
                    // reverse mapping parses back as a plain id.
                    textRef = sel.TextReferenceId.ToString();
                }
                // DEVICE objects get no row, so they drop out of the list on the next read-back
                // from the tree.
                if (sel.ObjectType != BacnetObjectTypes.DEVICE)
                {
                    // Values must follow the order of the columns in treeList1.Columns, from
                    // channel name through ID; a new column needs its value inserted at the same
                    // position. Parent -1 makes each row a top-level node.
                    treeList1.AppendNode(new object[] { sel.Name, sel.Use, sel.KeyName, sel.BacNetObjectName, sel.BacNetDescription, sel.ObjectInstance, GetObjectTypeString(sel.ObjectType, sel.ObjectTypeId), sel.DeviceID, textRef, unit, sel.Factor, sel.UseAsStatusIndicator, sel.MinPresentValue, sel.MaxPresentValue, sel.LowerLimit, sel.UpperLimit, sel.Setable, GetReadTypeString(sel.ValueReadUpdateType), sel.PollingIntervalSeconds, sel.Priority, sel.GetInUse(), sel.SPID, sel.ID }, -1);
                }
            }

            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }
        /// <summary>
        /// Builds the combo text for a unit: "Name (62)" when the id is in Units (its name trimmed)
        /// and "(62)" otherwise, so the id always survives a round trip through
        /// GetUnitCodeFromString.
        /// </summary>
        private string GetUnitCodeString(int bacnetUnitsId)
        {
            string unitStr = "";
            if (Units.ContainsKey(bacnetUnitsId))
            {
                unitStr = Units[bacnetUnitsId].Trim()+" ";
            }
            unitStr += "(" + bacnetUnitsId.ToString() + ")";
            return unitStr;
        }
        
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a deletion sets _Modified, so other edits close with Cancel without asking.
                if (_Modified)
                {


                    DialogResult res = DataChanged.CheckYesNo(this);
                    // A Yes answer closes with Cancel and any other answer with OK, overriding the
                    // Cancel result set on the button in the designer.
                    if (res == DialogResult.Yes)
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
            catch (Exception p_exc)
            {
                MsgBoxes.Error(p_exc.Message);
                SimpleTrace.Error(p_exc.ToString());
            }
        }
        /// <summary>
        /// Runs before a cell editor opens and cancels it where the row's object type does not
        /// allow the column. Other columns are left to their designer settings.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;
            int columnIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;

            // The type is parsed from the row's display string, so a type shown as "name <id>"
            // becomes whatever the number casts to.
            BacnetObjectTypes type = GetObjectTypeFromString(Convert.ToString(node.GetValue(tcObjectType.AbsoluteIndex)));

            // Types whose row may be marked as the status indicator: the analog, binary and
            // multi-state input and value types, plus the integer values.
            bool isValueType = type == BacnetObjectTypes.ANALOG_INPUT || type == BacnetObjectTypes.ANALOG_VALUE || type == BacnetObjectTypes.LARGE_ANALOG_VALUE ||
                type == BacnetObjectTypes.BINARY_INPUT || type == BacnetObjectTypes.BINARY_VALUE || type == BacnetObjectTypes.MULTI_STATE_INPUT || type == BacnetObjectTypes.MULTI_STATE_VALUE || type == BacnetObjectTypes.INTEGER_VALUE || type == BacnetObjectTypes.POSITIVE_INTEGER_VALUE;

            // Types whose Factor may be edited: the analog input, value and output types and the
            // large analog value.
            bool isWriteableValueType = type == BacnetObjectTypes.ANALOG_INPUT || type == BacnetObjectTypes.ANALOG_VALUE || type == BacnetObjectTypes.LARGE_ANALOG_VALUE || type == BacnetObjectTypes.ANALOG_OUTPUT;
            if (columnIndex == tcUseAsStatus.AbsoluteIndex)
            {
                if (!isValueType)
                {
                    e.Cancel = true;
                }
            }
            else if (columnIndex == tcFactor.AbsoluteIndex)
            {
                if (!isWriteableValueType)
                {
                    e.Cancel = true;
                }
            }
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonAddEDE_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportChannelsFromEDE(false);
        }
        /// <summary>
        /// Reads an EDE text file chosen by the user and merges its channels into the tree;
        /// freshImport true drops old rows that the file does not match. The header row is found,
        /// the separator is chosen or detected, and the mandatory columns are checked.
        /// BacNetExportHelper.ImportEde then builds the channels from the data rows, and the result
        /// is merged and drawn.
        /// </summary>
        private void ImportChannelsFromEDE(bool freshImport)
        {
            bool error = false;
            try
            {
                EDESeperator seperator = EDESeperator.Semicolon;
                try
                {
                    // A failed lookup of the selected item leaves Semicolon in place.
                    string seperatorValText = barListItem_Seperator.Strings[barListItem_Seperator.ItemIndex];
                    seperator = GetSeperatorFromString(seperatorValText);
                }
                catch { }
                char charSep = ';';
                switch (seperator)
                {
                    case EDESeperator.Comma: { charSep = ','; break; }
                    case EDESeperator.Semicolon: { charSep = ';'; break; }
                    case EDESeperator.Tabulator: { charSep = (char)9; break; }
                    // '?' stands for "detect later"; the real character is chosen once the header
                    // row is known.
                    case EDESeperator.AUTO: { charSep = '?'; break; }
                }
                Definitions.BacNetClient.BacNetClientChannelList temp = new Definitions.BacNetClient.BacNetClientChannelList();
                OpenFileDialog openFile = new OpenFileDialog();
                openFile.Filter = "CSV files |*.csv|Text files (*.txt)|*.txt|EDE files (*.ede)|*.ede|All files (*.*)|*.*";
                openFile.DefaultExt = "csv";
                List<string[]> lines = new List<string[]>();
                EDEindex indexList = new EDEindex();
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    string[] allLines = System.IO.File.ReadAllLines(openFile.FileName);
                    int foundColumn = 0;
                    // Finds the first line containing "keyname" (matched case-sensitively here,
                    // unlike GetIndices). An empty file throws on allLines[0] and is reported by
                    // the outer catch.
                    while (!allLines[foundColumn].Contains("keyname"))
                    {
                        if (foundColumn < allLines.Length - 1)
                        {
                            foundColumn++;
                        }
                        else
                        {
                            MsgBoxes.Error("Mandatory column \"keyname\" not found. Please make sure EDE file has the right format.");
                            return;
                        }
                    }
                    #region Autodetect seperator
                    if (seperator == EDESeperator.AUTO)
                    {
                        // Detection reads the line just above the header, so AUTO needs the header
                        // row not to be the first line of the file.
                        char autoSeperator = GetAutoSeparatorFromLine(allLines[foundColumn - 1]);
                        if (!autoSeperator.Equals('?'))
                        {
                            charSep = autoSeperator;
                        }
                        else
                        {
                            MsgBoxes.Error("Could not autodetect separator. Please select separator manually from menu.");
                            return;
                        }
                    }
                    #endregion
                    // Column positions come from the header split by the chosen separator; a wrong
                    // separator usually leaves keyname at -1 and stops the import with a message.
                    indexList = GetIndices(allLines[foundColumn].Split(new char[] { charSep }));

                    if (indexList.keyName == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"keyname\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + charSep + "\"");
                        return;
                    }
                    if (indexList.deviceID == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"device object instance\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + charSep + "\"");
                        return;
                    }
                    if (indexList.objectName == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"object-name\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + charSep + "\"");
                        return;
                    }
                    if (indexList.objectType == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"object-type\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + charSep + "\"");
                        return;
                    }
                    if (indexList.objectInstance == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"object-instance\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + charSep + "\"");
                        return;
                    }

                    // Data rows start on the line after the header.
                    foundColumn++;

                    for (int i = foundColumn; i < allLines.Length; i++)
                    {
                        // Separators inside quotes are masked first so quoted text is not split
                        // into extra fields.
                        string modified = MaskSeperatorsSuroundedByQuotationMarks(allLines[i], charSep);

                        lines.Add(modified.Split(charSep));
                    }

                    // _NextEntryID is passed by ref so the IDs given to the imported channels keep
                    // counting from the form's counter. A false return only sets the flag for the
                    // summary message shown at the end.
                    error = !(BacNetExportHelper.ImportEde(lines, charSep, ObjectTypeIds, indexList, ref _NextEntryID, out temp, out string retMsg));

                    if (!string.IsNullOrEmpty(retMsg))
                    {
                        MsgBoxes.Error(retMsg);
                    }
                    // The tree is rebuilt from temp, the list that AddOrUpdateChannels has just
                    // worked on in place: matched channels take the old ID and Factor, and
                    // unmatched old channels are handed to temp.AddCandidate.
                    AddOrUpdateChannels(temp, freshImport);
                    BacNetClientTcpChannelListToTreeList(temp, treeList1);
                    CheckLicense();
                }
            }
            catch (Exception)
            {
                // Any exception from file reading, detection or parsing lands here with a general
                // message.
                MsgBoxes.Error("Error imporing file");
            }
            if (error)
            {
                MsgBoxes.Error("At leat one error during import. Please check logfile (warning level must be activated)");
            }
        }
        /// <summary>
        /// Swaps each separator found between double quotes for the literal "#SEPERATOR#" and keeps
        /// the quotes themselves. With ';', the text a;"b;c";d becomes a;"b#SEPERATOR#c";d, which
        /// splits into three fields.
        /// </summary>
        string MaskSeperatorsSuroundedByQuotationMarks(string text, char seperatorToUse)
        {
            string modified = "";
            bool open = false;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i].Equals('"'))
                {
                    // Every quote flips the state, so a doubled quote "" opens and closes straight
                    // away.
                    open = !open;
                }
                if (text[i].Equals(seperatorToUse) && open)
                {
                    modified += "#SEPERATOR#";
                }
                else
                {
                    modified += text[i];
                }
            }
            return modified;
        }
        /// <summary>
        /// Detects the separator from a line of "mandatory" markers. For
        /// "keyname;mandatory;mandatory;mandatory;x", splitting on "mandatory" gives "keyname;",
        /// ";", ";" and ";x", and the text between the first two markers, ";", is returned. '?'
        /// means no detection.
        /// </summary>
        char GetAutoSeparatorFromLine(string line)
        {
            char retVal = '?';
            if (line.Length > 3)
            {
                // A leading '#' is dropped so a commented header line is read the same way.
                if (line.StartsWith("#"))
                {
                    line = line.Substring(1);
                }
                string[] parts = line.Split(new string[] { "mandatory" }, StringSplitOptions.None);
                // At least three markers are needed, and the gaps after the first and second
                // markers must match.
                if (parts.Length > 3)
                {
                    if (parts[1].Equals(parts[2]))
                    {
                        if (!string.IsNullOrEmpty(parts[1]))
                        {
                            // Convert.ToChar needs exactly one character, so a gap such as "; "
                            // throws, and the import's outer catch reports it.
                            retVal = Convert.ToChar(parts[1]);
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Maps header cells to column positions by case-insensitive substring tests; fields that
        /// are never matched keep the EDEindex defaults, which the caller treats as -1 for not
        /// found. The tests run in order and the first match wins for a cell, so "device object
        /// instance" goes to deviceID, never to objectInstance. A later cell matching the same test
        /// overwrites an earlier one.
        /// </summary>
        public static EDEindex GetIndices(string[] parts)
        {
            EDEindex retVal = new EDEindex();
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].ToLower().Contains("keyname"))
                {
                    retVal.keyName = i;
                }
                else if (parts[i].ToLower().Contains("description"))
                {
                    retVal.description = i;
                }
                else if (parts[i].ToLower().Contains("device"))
                {
                    retVal.deviceID = i;
                }
                else if (parts[i].ToLower().Contains("object") && parts[i].ToLower().Contains("name"))
                {
                    retVal.objectName = i;
                }
                else if (parts[i].ToLower().Contains("object") && parts[i].ToLower().Contains("type"))
                {
                    retVal.objectType = i;
                }
                else if (parts[i].ToLower().Contains("object") && parts[i].ToLower().Contains("instance"))
                {
                    retVal.objectInstance = i;
                }
                else if (parts[i].ToLower().Contains("text") && parts[i].ToLower().Contains("reference"))
                {
                    retVal.textRefID = i;
                }
                else if (parts[i].ToLower().Contains("unit") && parts[i].ToLower().Contains("code"))
                {
                    retVal.unitCode = i;
                }
                else if (parts[i].ToLower().Contains("hi") && parts[i].ToLower().Contains("limit"))
                {
                    retVal.highLimit = i;
                }
                else if (parts[i].ToLower().Contains("lo") && parts[i].ToLower().Contains("limit"))
                {
                    retVal.lowLimit = i;
                }
                else if (parts[i].ToLower().Contains("commandable") || parts[i].ToLower().Contains("settable"))
                {
                    retVal.commandable = i;
                }
                else if (parts[i].ToLower().Contains("min") && parts[i].ToLower().Contains("present") && parts[i].ToLower().Contains("value"))
                {
                    retVal.presentValueMin = i;
                }
                else if (parts[i].ToLower().Contains("max") && parts[i].ToLower().Contains("present") && parts[i].ToLower().Contains("value"))
                {
                    retVal.presentValueMax = i;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Merges newList with the channels now in the tree. An old and a new channel match when
        /// device ID, object type and object instance are equal; the new one then takes the old ID
        /// and Factor. When freshImport is false, unmatched old channels are kept. With an empty
        /// tree the outer loop never runs, so no Factor is reset and new channels keep the Factor
        /// they came with. Example: old A (device 1, AI 5, ID 7, Factor 2.5) and old B (AI 6), new
        /// A' (AI 5): A' gets ID 7 and Factor 2.5, and B survives only when freshImport is false.
        /// </summary>
        private Definitions.BacNetClient.BacNetClientChannelList AddOrUpdateChannels(Definitions.BacNetClient.BacNetClientChannelList newList, bool freshImport)
        {
            Definitions.BacNetClient.BacNetClientChannelList sorted = new Definitions.BacNetClient.BacNetClientChannelList();
            Definitions.BacNetClient.BacNetClientChannelList oldList = new Definitions.BacNetClient.BacNetClientChannelList();
            // The old state is read from the rows before they may be cleared below.
            TreeListToBacNetClientTcpChannelList(treeList1.Nodes, oldList);

            if (freshImport)
            {
                // The rows are cleared at once, but the caller redraws the tree from the merge
                // result anyway.
                treeList1.Nodes.Clear();
            }

            List<Definitions.BacNetClient.BacNetClientChannel> removedItems = new List<Definitions.BacNetClient.BacNetClientChannel>();
            List<Definitions.BacNetClient.BacNetClientChannel> matchedNew = new List<Definitions.BacNetClient.BacNetClientChannel>();
            foreach (Definitions.BacNetClient.BacNetClientChannel old in oldList.Values)
            {
                bool candFound = false;
                foreach (Definitions.BacNetClient.BacNetClientChannel newC in newList.Values)
                {
                    // Factor is set to 1 on each new channel that has not been matched yet. A new
                    // channel that matches no old channel therefore ends with Factor 1.
                    if (!matchedNew.Exists(m => ReferenceEquals(m, newC)))
                    {
                        newC.Factor = 1;//reset factor because it is not part of EDE file
                    }
                    if (old.DeviceID == newC.DeviceID && old.ObjectType == newC.ObjectType && old.ObjectInstance == newC.ObjectInstance)
                    {
                        newC.ID = old.ID;
                        if (newC.Factor != old.Factor)
                        {
                            Console.WriteLine(newC.Name + " -> " + old.Factor);
                        }
                        newC.Factor = old.Factor;
                        matchedNew.Add(newC);
                        // A clone goes into the result, while newC itself is also changed in
                        // place, so the caller's list carries the new ID and Factor too.
                        sorted.AddCandidate((Definitions.BacNetClient.BacNetClientChannel)newC.Clone());
                        candFound = true;
                        // Stops at the first match, so each old channel hands its ID to at most
                        // one new channel.
                        break;
                    }
                }
                if (!freshImport && !candFound)
                {
                    // Unmatched old channels are collected so they can also be handed to newList
                    // below.
                    removedItems.Add(old);
                    sorted.AddCandidate((Definitions.BacNetClient.BacNetClientChannel)old.Clone());
                }
            }
            foreach (Definitions.BacNetClient.BacNetClientChannel remove in removedItems)
            {
                newList.AddCandidate(remove);
            }
            foreach (Definitions.BacNetClient.BacNetClientChannel New in newList.Values)
            {
                // New channels not already present in sorted (as its Contains decides) are added
                // last, so unmatched new channels follow the matched and kept old ones.
                if (!sorted.Contains(New))
                {
                    sorted.AddCandidate((Definitions.BacNetClient.BacNetClientChannel)New.Clone());
                }
            }
            return sorted;
        }

        /// <summary>
        /// Replaces the typed key name with the result of EditorUtils.GenerateChannelName, given
        /// the key-name column, the name base, _UnallowedNames and "000". An exception is traced
        /// and leaves the typed value in place.
        /// </summary>
        private void repItemTextEdit_Name_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string KeyName = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcKeyName.AbsoluteIndex, KeyName, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception p_excep)
            {
                SimpleTrace.Error(p_excep.ToString());
            }
        }

        private void barButtonDiscover_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DiscoverForm();
        }
        /// <summary>
        /// Opens the discovery dialog and, on OK, adds the chosen server objects as channels with
        /// new IDs. The result is merged with the current rows through AddOrUpdateChannels, using
        /// the dialog's FreshImport flag.
        /// </summary>
        private void DiscoverForm()
        {
            if (CustomBrowser == null)
            {
                // The communication settings in effect at first creation are used for this dialog
                // from then on.
                CustomBrowser = new BacnetDiscoverFormNew(BacNetCommunicationSettings);
            }

            Definitions.BacNetClient.BacNetClientChannelList addedObjectsTemp = new Definitions.BacNetClient.BacNetClientChannelList();

            if (CustomBrowser.ShowDialog() == DialogResult.OK)
            {
                List<string> selectedChannelNames = new List<string>();
                // With "only selected objects" checked, the selected object names are collected
                // without duplicates and used as a name filter below.
                if (CustomBrowser.checkEdit_OnlySelectedObjects.Checked)
                {
                    foreach (Definitions.BacNetClient.BacNetClientChannel objectItem in CustomBrowser.listBoxControl_ServerObjects.SelectedItems)
                    {
                        if (!selectedChannelNames.Contains(objectItem.Name))
                        {
                            selectedChannelNames.Add(objectItem.Name);
                        }
                    }
                }

                foreach (MyBacnetDeviceClass serverItem in CustomBrowser.listBoxControl_Server.SelectedItems)
                {
                    foreach (Definitions.BacNetClient.BacNetClientChannel objectItem in serverItem.channels)
                    {
                        // The filter compares names only, so an object on another selected server
                        // with a listed name is also taken.
                        if (!CustomBrowser.checkEdit_OnlySelectedObjects.Checked || selectedChannelNames.Contains(objectItem.Name))
                        {
                            // Pre-increment: with the counter at 18 the first channel gets 19 and
                            // the counter ends at the last ID handed out. The browser's own
                            // channel objects receive these IDs.
                            objectItem.ID = ++_NextEntryID;
                            addedObjectsTemp.AddCandidate(objectItem);
                        }
                    }
                }

                addedObjectsTemp = AddOrUpdateChannels(addedObjectsTemp, CustomBrowser.FreshImport);

                // Unlike the EDE path, the tree is drawn from the list that AddOrUpdateChannels
                // returns.
                BacNetClientTcpChannelListToTreeList(addedObjectsTemp, treeList1);
                CheckLicense();
            }
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Removes every row; the license suffix is then updated for the empty tree.
            treeList1.Nodes.Clear();
            CheckLicense();
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Nothing happens, and _Modified stays as it was, when no row is selected.
                if (treeList1.Selection.Count > 0)
                {
                    List<DevExpress.XtraTreeList.Nodes.TreeListNode> selList = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                    //create new list because deleted nodes are missing..
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        selList.Add(treeList1.Selection[i]);
                    }
                    treeList1.SuspendLayout();
                    treeList1.BeginUnboundLoad();
                    // Deleting from the copied list avoids walking the Selection collection while
                    // DeleteNode changes it.
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in selList)
                    {
                        treeList1.DeleteNode(node);
                    }
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();
                    CheckLicense();
                    // Marks the form as changed so Cancel asks before closing.
                    _Modified = true;
                }
            }
            catch (Exception p_exc)
            {
                MsgBoxes.Error(p_exc.Message);
                SimpleTrace.Error(p_exc.ToString());
            }
        }

        /// <summary>
        /// Keeps at most one status indicator per device instance group. Checking a row clears the
        /// flag on every other top-level row with the same device ID and a different instance
        /// number, then sets the focused row. Rows on the same device with the same instance
        /// number, whatever their object type, are left as they are, and unchecking changes nothing
        /// else.
        /// </summary>
        private void repositoryItemCheckEdit_UseAsStatus_EditValueChanged(object sender, EventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;
            DevExpress.XtraEditors.CheckEdit focusedCheckbox = (DevExpress.XtraEditors.CheckEdit)sender;

            // Read from the focused row, the one whose check box raised the event.
            int focusedDevice = Convert.ToInt32(node.GetValue(tcDeviceId.AbsoluteIndex));
            int focusedInstance = Convert.ToInt32(node.GetValue(tcObjectInstance.AbsoluteIndex));

            if (focusedCheckbox.Checked)
            {
                //uncheck all other on the same device
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode currentNode in treeList1.Nodes)
                {
                    int currentDevice = Convert.ToInt32(currentNode.GetValue(tcDeviceId.AbsoluteIndex));
                    int currentInstance = Convert.ToInt32(currentNode.GetValue(tcObjectInstance.AbsoluteIndex));
                    bool currentIsStatus = Convert.ToBoolean(currentNode.GetValue(tcUseAsStatus.AbsoluteIndex));

                    if (focusedDevice == currentDevice && focusedInstance != currentInstance)
                    {
                        if (currentIsStatus)
                        {
                            currentNode.SetValue(tcUseAsStatus.AbsoluteIndex, false);
                        }
                    }
                }

                // Set explicitly so the row value is true at once, not only after the editor posts
                // its value.
                node.SetValue(tcUseAsStatus.AbsoluteIndex, true);
            }
        }

        private void barButtonItem_Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportChannelsFromEDE(true);
        }
        /// <summary>
        /// Lets the user set read type, polling interval and priority per device in one step; the
        /// designer hides this button. Each distinct device ID among the rows gets a fresh
        /// BacnetDevice for the dialog to fill.
        /// </summary>
        private void barButtonItem_ChangeDeviceSettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BacnetChangeChannelSettingsForm bcf = new BacnetChangeChannelSettingsForm();
            bcf.Devices = new Dictionary<uint, BacnetDevice>();
            Definitions.BacNetClient.BacNetClientChannelList cil = new Definitions.BacNetClient.BacNetClientChannelList();
            TreeListToBacNetClientTcpChannelList(treeList1.Nodes, cil);
            foreach (Definitions.BacNetClient.BacNetClientChannel ch in cil.Values)
            {
                if (!bcf.Devices.ContainsKey(ch.DeviceID))
                {
                    bcf.Devices.Add(ch.DeviceID, new BacnetDevice());
                }
            }
            if (bcf.ShowDialog() == DialogResult.OK)
            {
                foreach (uint deviceId in bcf.Devices.Keys)
                {
                    BacnetDevice device = bcf.Devices[deviceId];
                    // NoUpdate means the read type stays as it is for that device's channels.
                    if (device.UpdateType != ValueUpdateTypes.NoUpdate)
                    {
                        foreach (Definitions.BacNetClient.BacNetClientChannel ch in cil.Values)
                        {
                            if (ch.DeviceID == deviceId)
                            {
                                ch.ValueReadUpdateType = device.UpdateType;
                            }
                        }
                    }

                    // A negative interval means no change; any other value is cast to ushort and
                    // written to every channel of the device.
                    if (device.UpdateInterval >= 0)
                    {
                        foreach (Definitions.BacNetClient.BacNetClientChannel ch in cil.Values)
                        {
                            if (ch.DeviceID == deviceId)
                            {
                                ch.PollingIntervalSeconds = (ushort)device.UpdateInterval;
                            }
                        }
                    }

                    // Priority -2 or below means no change, so -1 is still written.
                    if (device.Priority > -2)
                    {
                        foreach (Definitions.BacNetClient.BacNetClientChannel ch in cil.Values)
                        {
                            if (ch.DeviceID == deviceId)
                            {
                                ch.Priority = device.Priority;
                            }
                        }
                    }
                }
            }
            // The tree is redrawn from cil even when the dialog was cancelled, which re-sorts the
            // rows and drops DEVICE objects.
            BacNetClientTcpChannelListToTreeList(cil, treeList1);
        }

        /// <summary>
        /// Writes one line per channel without a header: name, object name, description, device ID,
        /// object instance and the enum name of the object type, joined by ';' without quoting.
        /// </summary>
        private void barButtonItem_ExportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Definitions.BacNetClient.BacNetClientChannelList cil = new Definitions.BacNetClient.BacNetClientChannelList();
            TreeListToBacNetClientTcpChannelList(treeList1.Nodes, cil);
            List<string> lines = new List<string>();
            foreach (Definitions.BacNetClient.BacNetClientChannel ch in cil.Values)
            {
                string line = "";
                line += ch.Name + ";";
                line += ch.BacNetObjectName + ";";
                line += ch.BacNetDescription + ";";
                line += ch.DeviceID.ToString() + ";";
                line += ch.ObjectInstance.ToString() + ";";
                line += ch.ObjectType.ToString();
                lines.Add(line);
            }

            SaveFileDialog sFile = new SaveFileDialog();
            if (sFile.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllLines(sFile.FileName, lines);
            }
        }

        private void barButtonItem_Import_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }
        /// <summary>
        /// Replaces all rows with channels read from an XML file by XmlSerializer; there is no
        /// merge with the current rows. The counter is raised so later IDs stay above every
        /// imported one.
        /// </summary>
        private void Import()
        {
            TextReader reader = null;

            OpenFileDialog openFile = new OpenFileDialog();
            Definitions.BacNetClient.BacNetClientChannelList cil = new Definitions.BacNetClient.BacNetClientChannelList();

            // Set filter for file extension and default file extension 
            openFile.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFile.DefaultExt = "xml";

            if (openFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(openFile.FileName);
                    XmlSerializer serializer = new XmlSerializer(cil.GetType());
                    cil = (Definitions.BacNetClient.BacNetClientChannelList)serializer.Deserialize(reader);
                    foreach (Definitions.BacNetClient.BacNetClientChannel ch in cil.Values)
                    {
                        // With imported IDs 4 and 30 and the counter at 10, the counter ends at
                        // 31.
                        if (ch.ID >= _NextEntryID)
                        {
                            _NextEntryID = ch.ID + 1;
                        }
                    }
                    BacNetClientTcpChannelListToTreeList(cil, treeList1);
                }
                catch (Exception ex)
                {
                    // A read or deserialize failure is traced only; the tree keeps its rows
                    // because the redraw above was not reached.
                    SimpleTrace.Error("BacNetclient Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    // The file is closed whether or not deserialization succeeded.
                    if (reader != null)
                        reader.Close();
                }
            }
        }

        /// <summary>
        /// Serializes the current rows, read back through TreeListToBacNetClientTcpChannelList, to
        /// an XML file; this format is what Import reads.
        /// </summary>
        private void Export()
        {
            SaveFileDialog openFile = new SaveFileDialog();

            // Set filter for file extension and default file extension 
            openFile.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFile.DefaultExt = "xml";

            if (openFile.ShowDialog() == DialogResult.OK)
            {
                Definitions.BacNetClient.BacNetClientChannelList cil = new Definitions.BacNetClient.BacNetClientChannelList();
                TreeListToBacNetClientTcpChannelList(treeList1.Nodes, cil);
                TextWriter writer = null;
                try
                {
                    writer = new StreamWriter(openFile.FileName);
                    XmlSerializer serializer = new XmlSerializer(cil.GetType());
                    serializer.Serialize(writer, cil);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("BacNetServer Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    // The writer is closed even after a failure, which flushes whatever was
                    // written.
                    if (writer != null)
                        writer.Close();
                }
            }
        }

        /// <summary>
        /// Reports groups of channels that share device ID, object type and object instance, and
        /// returns true only when there are none. Channels are grouped in a device, then type, then
        /// instance dictionary. For each duplicate group the list gets a "DeviceId" line and an
        /// "ObjectType" line the first time the device and the type come up, then an
        /// "InstanceNumber" line naming the members joined by " | ".
        /// </summary>
        private bool ValidateObjects()
        {
            Definitions.BacNetClient.BacNetClientChannelList cil = new Definitions.BacNetClient.BacNetClientChannelList();
            TreeListToBacNetClientTcpChannelList(treeList1.Nodes, cil);
            List<string> doublettes = new List<string>();

            if (cil != null)
            {
                Dictionary<uint, Dictionary<BacnetObjectTypes, Dictionary<uint, List<Definitions.BacNetClient.BacNetClientChannel>>>> devices = new Dictionary<uint, Dictionary<BacnetObjectTypes, Dictionary<uint, List<Definitions.BacNetClient.BacNetClientChannel>>>>();
                foreach (Definitions.BacNetClient.BacNetClientChannel ch in cil.Values)
                {
                    if (!devices.ContainsKey(ch.DeviceID))
                    {
                        devices.Add(ch.DeviceID, new Dictionary<BacnetObjectTypes, Dictionary<uint, List<Definitions.BacNetClient.BacNetClientChannel>>>());
                    }
                    if (!devices[ch.DeviceID].ContainsKey(ch.ObjectType))
                    {
                        devices[ch.DeviceID].Add(ch.ObjectType, new Dictionary<uint, List<Definitions.BacNetClient.BacNetClientChannel>>());
                    }
                    if (!devices[ch.DeviceID][ch.ObjectType].ContainsKey(ch.ObjectInstance))
                    {
                        devices[ch.DeviceID][ch.ObjectType].Add(ch.ObjectInstance, new List<Definitions.BacNetClient.BacNetClientChannel>());
                    }
                    devices[ch.DeviceID][ch.ObjectType][ch.ObjectInstance].Add(ch);
                }
                foreach (uint dev in devices.Keys)
                {
                    // Reset for each device so its header line is written once, before its first
                    // duplicate.
                    bool deviceMessage = false;
                    foreach (BacnetObjectTypes obj in devices[dev].Keys)
                    {
                        // Reset for each type so the type line is written once for each device and
                        // type pair.
                        bool objectMessage = false;
                        foreach (uint inst in devices[dev][obj].Keys)
                        {
                            if (devices[dev][obj][inst].Count > 1)
                            {
                                if (!deviceMessage)
                                {
                                    doublettes.Add(string.Format("DeviceId = {0}", dev));
                                }
                                if (!objectMessage)
                                {
                                    doublettes.Add(string.Format("ObjectType = {0}", obj));
                                }
                                deviceMessage = true;
                                objectMessage = true;
                                doublettes.Add(string.Format("InstanceNumber {0}: {1}", inst, string.Join(" | ", devices[dev][obj][inst])));
                            }
                        }
                    }
                }
                if (doublettes.Count > 0)
                {
                    List<string> textList = doublettes;
                    // The message box shows the first ten lines plus a note; the file option below
                    // saves them all.
                    if (doublettes.Count > 10)
                    {
                        textList = doublettes.Take(10).ToList();
                        textList.Add("... more doublettes no shown here.");
                    }
                    if (MsgBoxes.YesNoQuestion("Invalid doublettes detected: \r\n\r\n" + string.Join("\r\n", textList) + "\r\n\r\nSave all doublettes in file?", "Validation Error") == DialogResult.Yes)
                    {
                        SaveFileDialog saveFile = new SaveFileDialog();
                        if (saveFile.ShowDialog() == DialogResult.OK)
                        {
                            try
                            {
                                // A failed write is ignored; the method still returns false
                                // because duplicates exist.
                                File.WriteAllText(saveFile.FileName, string.Join("\r\n", doublettes));
                            }
                            catch { }
                        }
                    }
                }
            }
            return doublettes.Count == 0;
        }
        private void btnOkay_Click(object sender, EventArgs e)
        {
            if (!ValidateObjects())
            {
                // None cancels the close that the button's OK result would cause, so the form
                // stays open while duplicates exist.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Runs the duplicate check on demand and confirms with a message when there are none;
        /// failures show the validation dialog from ValidateObjects.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ValidateObjects())
            {
                MsgBoxes.Info("Validation OK");
            }
        }
    }
}
