/*
 * Edits a list of TTN channels in a flat DevExpress tree list with one row per channel, and
 * converts between that grid and a TTNChannelList. A caller sets EditValue to load the channels,
 * which fills the grid and sets the next free ID. The user then adds, deletes and edits rows, and
 * the caller reads EditValue, which rebuilds a fresh list from the rows. Coding types are shown in
 * the grid as resource strings and held in the list as enum values, and two helper methods map
 * between them. Per-row editing rules live in the ShowingEditor and topic Validating handlers,
 * which share the _topics list of assigned topics. XML and semicolon CSV imports replace the
 * grid's rows, and the matching exports write those rows out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Definitions.TTN;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors.TTN
{
    public partial class TTNChannelsEditorForm : DevExpress.XtraEditors.XtraForm 
    {
        /// <summary>
        /// Names handed to the name generator for new rows; EditValue's setter fills it and the
        /// getter returns a copy.
        /// </summary>
        private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
        /// <summary>
        /// Topics currently assigned in the grid. The topic validator checks it to reject
        /// duplicates, and new and delete keep it in step. Every load appends each loaded topic
        /// without clearing the list first.
        /// </summary>
        List<String> _topics = new List<string>();
        
        /// <summary>
        /// ID for the next new row. The setter makes it one above the largest key, and new rows and
        /// imports push it past any ID they add, so it only grows.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Channels as last loaded through EditValue. The XML import matches imported channels
        /// against it by name to carry over their SPIDs; edits in the grid do not update it.
        /// </summary>
        private TTNChannelList _TTNChannelEntryList = new TTNChannelList();

        /// <summary>
        /// Connection taken from the loaded list. Its ApplicationId prefixes generated names, and
        /// the getter passes it back unchanged.
        /// </summary>
        private TTNConnectionConfig _Connection;
        /// <summary>
        /// Set by new, delete and the data type, factor and port editors; the Cancel button reads
        /// it to decide whether to ask before closing.
        /// </summary>
        private bool _Modified;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private TreeListColumn tcName;
        private RepositoryItemTextEdit repositoryItemTextEditName;
        private TreeListColumn tcSPID;
        private TreeListColumn tlcID;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private TreeListColumn tcTopic;
        private RepositoryItemTextEdit repositoryItemTextEditTopic;
        private TreeListColumn tcDataType;
        private RepositoryItemComboBox repositoryItemComboBox_DataType;
        private TreeListColumn tcFactor;
        private TreeListColumn tcInUse;
        private RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private TreeListColumn tcTtnLoraPort;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_TtnLoraPort;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3_ExportCsv;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportCsv;

        #endregion

        public TTNChannelsEditorForm()
        {
            InitializeComponent();

            // These items are the same resource strings that GetCodingTypeStringValue writes into
            // cells and GetCodingTypeEnumValue reads back, so all three must list the same eleven
            // values.
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_BOOLEAN_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_SINGLE_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_DOUBLE_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_BYTE_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_INT32_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_INT64_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_UINT32_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_UINT64_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_TTN_UPSTREAM);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_TTN_CODING_TTN_DOWNSTREAM);
            
            // The handler locks the factor and port cells for coding types that don't use them.
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
        }

        public TTNChannelList EditValue
        {
            get
            {
                // Rebuilt from the grid's rows on every read, so each read returns a new list. The
                // unallowed names go into a new StringList, so later changes to either list do not
                // affect the other.
                TTNChannelList ssel = new TTNChannelList();

                TreeListToTTNChannelList(treeList1.Nodes, ssel);
                ssel.Connection = _Connection;

                ssel.UnallowedNames = new Sydefen.Definitions.Common.StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }
                
                return ssel;
            }
            set
            {
                // A null value is ignored and leaves the grid as it was.
                if (value != null)
                {
                    _Connection = value.Connection;
                    _TTNChannelEntryList.Clear();
                    foreach (string sKey in value.Keys)
                    {
                        _TTNChannelEntryList.Add(sKey, value[sKey]);
                        // Keys must be integer strings; a non-numeric key throws FormatException
                        // out of the setter. Example: keys 3, 7 and 5 with the counter at 0 raise
                        // it to 7, and the increment below makes it 8.
                        int iKey = Convert.ToInt32(sKey);
                        if (iKey > _NextEntryID)
                        {
                            _NextEntryID = iKey;
                        }
                    }
                    // After the scan the counter is one past the largest key; with no keys it just
                    // moves one past its previous value.
                    _NextEntryID++;
                    // Fills the grid from the stored copy, which Clear emptied before the loop
                    // refilled it.
                    TTNChannelListToTreeList(_TTNChannelEntryList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// An enum value with no case here returns an empty string, which GetCodingTypeEnumValue
        /// would then read back as Boolean.
        /// </summary>
        private string GetCodingTypeStringValue(CodingTypes dataType)
        {
            string sResult = string.Empty;
            
            switch(dataType)
            {
                
                case CodingTypes.Boolean:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_BOOLEAN_STRING;
                    break;
                }
                case CodingTypes.String:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_STRING;
                    break;
                }
                case CodingTypes.Single:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_SINGLE_STRING;
                    break;
                }
                case CodingTypes.Double:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_DOUBLE_STRING;
                    break;
                }
                case CodingTypes.Byte:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_BYTE_STRING;
                    break;
                }
                case CodingTypes.Int32:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_INT32_STRING;
                    break;
                }
                case CodingTypes.Int64:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_INT64_STRING;
                    break;
                }
                case CodingTypes.UInt32:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_UINT32_STRING;
                    break;
                }
                case CodingTypes.UInt64:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_UINT64_STRING;
                    break;
                }
                case CodingTypes.TTN_UPSTREAM:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_TTN_UPSTREAM;
                    break;
                }
                case CodingTypes.TTN_DOWNSTREAM:
                {
                    sResult = InvisibleRes.ENUM_TTN_CODING_TTN_DOWNSTREAM;
                    break;
                }
                
            }
            
            return sResult;
        }

        /// <summary>
        /// Any text that matches none of the resource strings, including an empty or null cell,
        /// falls back to Boolean.
        /// </summary>
        private CodingTypes GetCodingTypeEnumValue(string sValue)
        {
            CodingTypes eResult = CodingTypes.Boolean;
            
            if (sValue == InvisibleRes.ENUM_TTN_CODING_BOOLEAN_STRING)
            {
                eResult = CodingTypes.Boolean;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_BYTE_STRING)
            {
                eResult = CodingTypes.Byte;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_DOUBLE_STRING)
            {
                eResult = CodingTypes.Double;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_INT32_STRING)
            {
                eResult = CodingTypes.Int32;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_INT64_STRING)
            {
                eResult = CodingTypes.Int64;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_UINT32_STRING)
            {
                eResult = CodingTypes.UInt32;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_UINT64_STRING)
            {
                eResult = CodingTypes.UInt64;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_SINGLE_STRING)
            {
                eResult = CodingTypes.Single;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_STRING)
            {
                eResult = CodingTypes.String;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_TTN_UPSTREAM)
            {
                eResult = CodingTypes.TTN_UPSTREAM;
            }
            else if (sValue == InvisibleRes.ENUM_TTN_CODING_TTN_DOWNSTREAM)
            {
                eResult = CodingTypes.TTN_DOWNSTREAM;
            }
            
            return eResult;
        }

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits a pending cell edit so it is in the node values before the new name is
                // generated.
                treeList1.PostEditor();
                // The generated name is stored in the topic column of the new row (see the value
                // order below). It is built from ApplicationId plus the base name, with
                // _UnallowedNames and the "000" format passed in. A null _Connection throws here
                // and is reported by the outer catch.
                string sName = EditorUtils.GenerateChannelName(treeList1, tcTopic.AbsoluteIndex, "", _Connection.ApplicationId + InvisibleRes.TTN_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                CodingTypes eCodingType = CodingTypes.String;
                // Copies the focused row's coding type so that consecutive new rows share it. With
                // no focused row the NullReferenceException is swallowed and the type stays
                // String.
                try
                {
                    TreeListNode tlnFocused = treeList1.FocusedNode;
                    eCodingType = GetCodingTypeEnumValue(Convert.ToString(tlnFocused.GetValue(tcDataType.AbsoluteIndex)));
                }
                catch
                {
                }
                bool bInUse = false;

                // Values follow the column order Topic, Name, DataType, Factor, Port, InUse, SPID,
                // ID. So the generated name becomes the topic, the name is empty, the factor is 1,
                // the port is -1 (outside the spin editor's 1 to 8 range), and the row gets a
                // default SPID and the next ID. A null parent makes it a root node.
                TreeListNode newNode = treeList1.AppendNode(new object[] { sName, "", GetCodingTypeStringValue(eCodingType), 1, -1, bInUse, default(SharedPropertyID), _NextEntryID }, null);
                _NextEntryID++;
                treeList1.FocusedNode = newNode;
                _Modified = true;

                // Keeps _topics in step so the topic validator treats the generated name as taken.
                if (!_topics.Contains(sName))
                {
                    _topics.Add(sName);
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        // The designer wires the cell editors (data type, factor, port) to this handler: a changed cell
        // marks the list changed, so Cancel asks before the edits are dropped.
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Only the focused node is removed, even though the tree allows multiselect. Its
                // topic is freed, so the validator lets another row reuse it.
                if (treeList1.FocusedNode != null)
                {
                    string sTopicToDelete = Convert.ToString(treeList1.FocusedNode.GetValue(tcTopic.AbsoluteIndex));
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;

                    if (_topics.Contains(sTopicToDelete))
                    {
                        _topics.Remove(sTopicToDelete);
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds one TTNChannel per node in the given collection and adds it keyed by its ID as a
        /// string. Child nodes are not walked; every row is appended as a root. A cast or
        /// conversion error on a row is traced and that row is skipped, so it drops out of
        /// EditValue and the exports.
        /// </summary>
        public void TreeListToTTNChannelList(TreeListNodes nodes, TTNChannelList ssel)
        {
            foreach (TreeListNode tln in nodes)
            {
                TTNChannel tcd = new TTNChannel();
                try
                {
                    // Alle Spalten abfragen
                    string sName = (string)tln.GetValue(tcName.AbsoluteIndex);
                    if (sName != null)
                    {
                        tcd.Name = sName;
                    }
                    // Direct casts: the SPID and ID cells must hold a boxed SharedPropertyID and
                    // int, as new rows and loads put there. Anything else throws
                    // InvalidCastException and skips the row.
                    tcd.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);
                    tcd.ID = (int)tln.GetValue(tlcID.AbsoluteIndex);

                    // Overwrites the name read above; Convert.ToString turns a null cell into "".
                    tcd.Name = Convert.ToString(tln.GetValue(tcName.AbsoluteIndex));
                    tcd.Topic = Convert.ToString(tln.GetValue(tcTopic.AbsoluteIndex));
                    tcd.CodingType = GetCodingTypeEnumValue(Convert.ToString(tln.GetValue(tcDataType.AbsoluteIndex)));
                    tcd.Factor = Convert.ToDouble(tln.GetValue(tcFactor.AbsoluteIndex));
                    // Converting through Int16 means a port outside -32768 to 32767 throws
                    // OverflowException and skips the row.
                    tcd.TtnLoraPort = Convert.ToInt32(Convert.ToInt16(tln.GetValue(tcTtnLoraPort.AbsoluteIndex)));


                    ssel.Add(tcd.ID.ToString(), tcd);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        public void TTNChannelListToTreeList(TTNChannelList ssel, TreeList tl)
        {
            // Clearing drops every existing row, so the callers that load through here replace the
            // grid rather than merge into it.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            ArrayList scList = new ArrayList();
            foreach (string sKey in ssel.Keys)
            {
                TTNChannel tcd = ssel[sKey];
                scList.Add(tcd);
            }
            // Sorts the TTNChannel objects with the comparer from Sydefen.Utils.Sorting, so rows
            // appear in its order rather than in key order.
            IComparer myComparer = new CompareStringsWithDigits();
            scList.Sort(myComparer);
            for (int i = 0; i < scList.Count; i++)
            {
                // Cells are written in column order Topic, Name, DataType, Factor, Port, InUse,
                // SPID, ID, the same order TreeListToTTNChannelList reads back; parent -1 makes
                // each node a root.
                TTNChannel tcd = (TTNChannel)scList[i];
                // _topics is not cleared here, so each load appends its topics to whatever the
                // list already holds.
                _topics.Add(tcd.Topic);
                // Alle Spalten eintragen
                treeList1.AppendNode(new object[] { tcd.Topic, tcd.Name, GetCodingTypeStringValue(tcd.CodingType), tcd.Factor, tcd.TtnLoraPort, tcd.GetInUse(), tcd.SPID, tcd.ID }, -1);
            }

            treeList1.ResumeLayout();
            treeList1.Refresh();
        }



        /// <summary>
        /// The designer gives btnCancel the Cancel result; this handler sets the form's result
        /// itself. If edits were made, CheckYesNo asks: Yes discards them and returns Cancel, and
        /// any other answer returns OK as if Okay had been pressed. Without changes the form simply
        /// cancels.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    System.Windows.Forms.DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }

                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }


        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Decides per cell whether the in-place editor may open, based on the row's coding type.
        /// The port cell opens only for TTN_DOWNSTREAM, and the factor cell is locked for String,
        /// Boolean and TTN_UPSTREAM. Example: an Int32 row can edit its factor but not its port,
        /// while a TTN_DOWNSTREAM row can edit both.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode tln = treeList1.FocusedNode;
            TreeList tl = (TreeList)sender;
            int i = tl.FocusedColumn.AbsoluteIndex;
            CodingTypes eDataType = GetCodingTypeEnumValue(Convert.ToString(tln.GetValue(tcDataType.AbsoluteIndex)));

            if (i == tcTtnLoraPort.AbsoluteIndex && (eDataType != Sydefen.Definitions.TTN.CodingTypes.TTN_DOWNSTREAM))
            {
                e.Cancel = true;
            }
            if (i == tcFactor.AbsoluteIndex)
            {
                switch (eDataType)
                {
                    case CodingTypes.String:
                    {
                        e.Cancel = true;
                        break;
                    }
                    case CodingTypes.Boolean:
                    {
                        e.Cancel = true;
                        break;
                    }
                    case CodingTypes.TTN_UPSTREAM:
                    {
                        e.Cancel = true;
                        break;
                    }
                }
            }
        }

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
        /// Reads a serialized TTNChannelList from an XML file the user picks and replaces the grid
        /// with it.
        /// </summary>
        private void Import()
        {
            System.IO.TextReader tr = null;
            OpenFileDialog ofd = new OpenFileDialog();
            TTNChannelList ssel = new TTNChannelList();

            ofd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            ofd.DefaultExt = "xml";
            if (ofd.ShowDialog() == DialogResult.OK)
            {

                try
                {
                    tr = new System.IO.StreamReader(ofd.FileName);
                    // The serializer is built for the runtime type of the empty list, so the file
                    // must hold that type's XML.
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    ssel = (TTNChannelList)serializer.Deserialize(tr);

                    //Find match between new lists channels and the existing ones,
                    //add Shared properties to existing channels
                    foreach (TTNChannel newChannel in ssel.Values)
                    {
                        // Matches by Name against the channels loaded through EditValue, and the
                        // first match wins. A channel with no match gets a default SPID, so SPIDs
                        // stored in the file are never kept.
                        TTNChannel existingChannel = null;
                        foreach (TTNChannel existingChan in _TTNChannelEntryList.Values)
                        {
                            if (newChannel.Name == existingChan.Name)
                            {
                                existingChannel = existingChan;
                                break;
                            }
                        }
                        if (existingChannel != null)
                        {
                            newChannel.SetSPID(existingChannel.GetSPID());
                        }
                        else
                        {
                            newChannel.SetSPID(default(SharedPropertyID));
                        }
                        // Raises the counter past the largest imported ID. Example: imported IDs 4
                        // and 9 with the counter at 6 leave it at 10.
                        if (newChannel.ID >= _NextEntryID)
                        {
                            _NextEntryID = newChannel.ID + 1;
                        }
                    }

                    TTNChannelListToTreeList(ssel, treeList1);
                }
                catch (Exception ex)
                {
                    // Errors are only traced and are not shown to the user.
                    SimpleTrace.Error("TTN Channel Editor - Error importing channels: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes the grid rows to an XML file as a serialized TTNChannelList, the format Import
        /// reads.
        /// </summary>
        private void Export()
        {
            System.IO.TextWriter tw = null;
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "xml";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                TTNChannelList ssel = new TTNChannelList();
                // Rows that fail conversion in TreeListToTTNChannelList are left out of the file.
                TreeListToTTNChannelList(treeList1.Nodes, ssel);

                try
                {
                    tw = new System.IO.StreamWriter(sfd.FileName);
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    serializer.Serialize(tw, ssel);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("TTN Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    // Closes the writer on both paths; the null check covers a StreamWriter
                    // constructor that threw.
                    tw?.Close();
                }
            }
        }

        private void barButtonItem3_ExportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = "csv";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                List<string> lines = new List<string>();
                TTNChannelList ssel = new TTNChannelList();
                TreeListToTTNChannelList(treeList1.Nodes, ssel);
                // Writes one line per channel with no header, in the order
                // ID;Name;Topic;CodingType;Factor;Port. Example: "12;Pump;pump/level;Int32;0.5;1".
                // CodingType is written as the enum member name, which ImportAndAddCsv parses
                // back.
                foreach (TTNChannel channel in ssel.Values)
                {
                    string csvLine = channel.ID.ToString();
                    csvLine += ";" + channel.Name;
                    csvLine += ";" + channel.Topic.ToString();
                    csvLine += ";" + channel.CodingType.ToString();
                    // Uses the current culture, so with a comma decimal separator 0.5 is written
                    // as "0,5". It still round-trips through double.Parse on the same culture,
                    // because fields are split on ';'.
                    csvLine += ";" + channel.Factor.ToString();
                    csvLine += ";" + channel.TtnLoraPort.ToString();
                    lines.Add(csvLine);
                }

                try
                {
                    System.IO.File.WriteAllLines(saveFileDialog1.FileName, lines);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.Message);
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        private void barButtonItem_ImportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Passes an empty list and keeps the file's IDs, so the grid ends up holding only the
            // file's channels.
            ImportAndAddCsv(new TTNChannelList(), true);
        }
        
        /// <summary>
        /// Parses lines in the ExportCsv layout into newList, then replaces the grid with it. With
        /// keepIds the first field is kept as the ID and the counter is bumped past it. Without
        /// keepIds that field is ignored and channels are numbered from the counter.
        /// </summary>
        private void ImportAndAddCsv(TTNChannelList newList, Boolean keepIds)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            openFileDialog1.DefaultExt = "csv";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // A failure to read the file is swallowed without a message and leaves the grid
                // unchanged.
                try
                {
                    List<string> lines = new List<string>();
                    lines = System.IO.File.ReadAllLines(openFileDialog1.FileName).ToList();

                    foreach (string line in lines)
                    {
                        try
                        {
                            TTNChannel ch = new TTNChannel();
                            string[] parts = line.Split(';');
                            // Lines with fewer than six fields are skipped, and extra fields are
                            // ignored. A field that fails to parse throws, and the inner catch
                            // skips only that line.
                            if (parts.Length >= 6)
                            {
                                if (keepIds)
                                {
                                    ch.ID = int.Parse(parts[0]);
                                    if (ch.ID >= _NextEntryID)
                                    {
                                        _NextEntryID = ch.ID + 1;
                                    }
                                }
                                else { ch.ID = _NextEntryID++; }
                                ch.Name = parts[1];
                                ch.Topic = parts[2];
                                // Enum.Parse accepts the member name that ExportCsv writes, or a
                                // numeric string, and this overload is case-sensitive.
                                ch.CodingType = (CodingTypes)Enum.Parse(typeof(CodingTypes), parts[3]);
                                ch.Factor = (double)double.Parse(parts[4]);
                                ch.TtnLoraPort = (int)int.Parse(parts[5]);
                                newList.AddCandidate(ch);
                            }
                        }
                        catch { }
                    }
                    TTNChannelListToTreeList(newList, treeList1);
                }
                catch { }
            }
        }

        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Rejects an empty topic, and a changed topic that another row already holds. An accepted
        /// change swaps the old topic for the new one in _topics. Example: with topics "a" and "b",
        /// editing "a" to "b" is cancelled, while editing it to "c" leaves {b, c}. Committing
        /// unchanged text skips the checks.
        /// </summary>
        private void repositoryItemTextEditTopic_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Both casts assume string edit values. Any other type throws
                // InvalidCastException, which is traced and leaves the edit accepted.
                string sTopicOld = (string)((TextEdit)sender).OldEditValue;
                string sTopic = (string)((TextEdit)sender).EditValue;
                if (sTopic == "")
                {
                    e.Cancel = true;
                }
                else if (sTopicOld != sTopic)
                {
                    // Check if topic is already assigned
                    if (_topics.Contains(sTopic))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (_topics.Contains(sTopicOld))
                        {
                            _topics.Remove(sTopicOld);
                        }
                        _topics.Add(sTopic);
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created parts such as the bar manager, which are released
            // only on explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TTNChannelsEditorForm));
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3_ExportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcTopic = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditTopic = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcTtnLoraPort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_TtnLoraPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTopic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_TtnLoraPort)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 1";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3_ExportCsv,
            this.barButtonItem_ImportCsv});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 9;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3_ExportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportCsv)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
            // 
            // barButtonItem3_ExportCsv
            // 
            resources.ApplyResources(this.barButtonItem3_ExportCsv, "barButtonItem3_ExportCsv");
            this.barButtonItem3_ExportCsv.Id = 7;
            this.barButtonItem3_ExportCsv.Name = "barButtonItem3_ExportCsv";
            this.barButtonItem3_ExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ExportCsv_ItemClick);
            // 
            // barButtonItem_ImportCsv
            // 
            resources.ApplyResources(this.barButtonItem_ImportCsv, "barButtonItem_ImportCsv");
            this.barButtonItem_ImportCsv.Id = 8;
            this.barButtonItem_ImportCsv.Name = "barButtonItem_ImportCsv";
            this.barButtonItem_ImportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportCsv_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcTopic,
            this.tcName,
            this.tcDataType,
            this.tcFactor,
            this.tcTtnLoraPort,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.OptionsSelection.SelectNodesOnRightClick = true;
            this.treeList1.OptionsSelection.UseIndicatorForSelection = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditTopic,
            this.repositoryItemComboBox_DataType,
            this.repositoryItemSpinEditFactor,
            this.repositoryItemSpinEdit_TtnLoraPort});
            // 
            // tcTopic
            // 
            resources.ApplyResources(this.tcTopic, "tcTopic");
            this.tcTopic.ColumnEdit = this.repositoryItemTextEditTopic;
            this.tcTopic.FieldName = "Topic";
            this.tcTopic.Name = "tcTopic";
            // 
            // repositoryItemTextEditTopic
            // 
            resources.ApplyResources(this.repositoryItemTextEditTopic, "repositoryItemTextEditTopic");
            this.repositoryItemTextEditTopic.Name = "repositoryItemTextEditTopic";
            this.repositoryItemTextEditTopic.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEditTopic_Validating);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.ValidateOnEnterKey = true;
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBox_DataType;
            this.tcDataType.FieldName = "DataType";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_DataType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_DataType, "repositoryItemComboBox_DataType");
            this.repositoryItemComboBox_DataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
            this.repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
            this.repositoryItemComboBox_DataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_DataType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEditFactor;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEditFactor
            // 
            resources.ApplyResources(this.repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
            this.repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons"))))});
            this.repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
            this.repositoryItemSpinEditFactor.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcTtnLoraPort
            // 
            resources.ApplyResources(this.tcTtnLoraPort, "tcTtnLoraPort");
            this.tcTtnLoraPort.ColumnEdit = this.repositoryItemSpinEdit_TtnLoraPort;
            this.tcTtnLoraPort.FieldName = "TTN LORA Port";
            this.tcTtnLoraPort.Name = "tcTtnLoraPort";
            // 
            // repositoryItemSpinEdit_TtnLoraPort
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_TtnLoraPort, "repositoryItemSpinEdit_TtnLoraPort");
            this.repositoryItemSpinEdit_TtnLoraPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_TtnLoraPort.Buttons"))))});
            this.repositoryItemSpinEdit_TtnLoraPort.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_TtnLoraPort.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_TtnLoraPort.Name = "repositoryItemSpinEdit_TtnLoraPort";
            this.repositoryItemSpinEdit_TtnLoraPort.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn2";
            this.tcInUse.Name = "tcInUse";
            // 
            // tcSPID
            // 
            resources.ApplyResources(this.tcSPID, "tcSPID");
            this.tcSPID.FieldName = "SPID";
            this.tcSPID.Name = "tcSPID";
            this.tcSPID.OptionsColumn.AllowMove = false;
            this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcID
            // 
            resources.ApplyResources(this.tlcID, "tlcID");
            this.tlcID.FieldName = "ID";
            this.tlcID.Name = "tlcID";
            this.tlcID.OptionsColumn.AllowMove = false;
            this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TTNChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTopic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_TtnLoraPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
