/*
 * Edits a list of DALI channels in a tree grid, one row per channel, and hands the result back
 * through EditValue. The setter copies the incoming list, derives the next internal entry id,
 * counts the addresses each gateway uses in _DaliAddresses and fills the grid. The getter builds a
 * fresh list from the grid rows. Adding and deleting rows, and the validators of the gateway and
 * address cells, keep those per-gateway counts in step with the rows; OK recounts them from the
 * grid and closes only when no gateway uses an address twice. Rows can also be exported to
 * tab-separated text and imported from it, and an import replaces every row shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Sydefen.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Resources;
using Sydefen.Utils.Sorting;
//using Sydefen.Editors.Channel; // holds nothing; a namespace of that name would hide the Channel types of the other editors
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Dali;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.Dali
{
    public partial class DaliChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {

        /// <summary>
        /// Counts rows per gateway name and DALI address: the outer key is the gateway name, the
        /// inner dictionary maps an address to how many rows use it. A count above 1 is what
        /// CollisionCheck reports. CleanDaliAddressMap drops entries whose count has fallen to 0 or
        /// below, and drops gateways left with no entries.
        /// </summary>
        private Dictionary<String, Dictionary<int, int>> _DaliAddresses = new Dictionary<string, Dictionary<int, int>>();

        /// <summary>
        /// Designer set-up runs first because it creates the combo box repository items that are
        /// refilled below.
        /// </summary>
        public DaliChannelListEditorForm()
        {
            // Der folgende Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            // The display strings added to these two combo lists are the same resource strings the
            // Get...EnumValue methods compare against and the Get...StringValue methods return, so
            // a value picked in a cell converts back to an enum value.
            repItemCmbEditLuminare.Items.Clear();
            repItemCmbEditLuminare.Items.Add(InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLUMINAIRE);
            repItemCmbEditLuminare.Items.Add(InvisibleRes.ENUM_DALI_DEVICE_TYPE_EXITSIGN);
            repItemCmbEditLuminare.Items.Add(InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLIGHTCONVERTER);
            repItemCmbEditLuminare.Items.Add(InvisibleRes.ENUM_DALI_DEVICE_TYPE_DALILIGHT);

            repItemCmbEditDaliGateway.Items.Clear();
            repItemCmbEditDaliGateway.Items.Add(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_ABBDGNS1161);
            repItemCmbEditDaliGateway.Items.Add(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_WAGO);
            repItemCmbEditDaliGateway.Items.Add(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_DPT_CTR_C);
            repItemCmbEditDaliGateway.Items.Add(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_INSTA);
            repItemCmbEditDaliGateway.Items.Add(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_SINGLE_ABB_DGSX6411_STATUS);
            repItemCmbEditDaliGateway.Items.Add(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_SINGLE_DPT_237600_DALI_DIAG);
            repItemCmbEditDaliGateway.Items.Add(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_DIGINET_RAPIX);

            // Sets the height of the column header panel in pixels.
            treeList1.ColumnPanelRowHeight = 20;
        }

        /// <summary>
        /// Snapshot of the grid in and out of the form: each get builds a new list, and each set
        /// replaces all rows.
        /// </summary>
        public DaliChannelList EditValue
        {
            get
            {
                // Rows that fail to convert in TreeListToDaliChannelList are logged and left out
                // of the returned list.
                DaliChannelList ssel = new DaliChannelList();
                TreeListToDaliChannelList(treeList1.Nodes, ssel);
                ssel.MaxDeviceId = MaxDeviceId;

                // A new StringList is handed out, so the caller's list and _UnallowedNames are not
                // the same object.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return ssel;
            }
            set
            {
                // A null value leaves the form unchanged.
                if(value != null)
                {
                    MaxDeviceId = value.MaxDeviceId;
                    // The copy in _DaliChannelEntryList is later used by GetInternalId to match
                    // imported rows against the loaded channels.
                    _DaliChannelEntryList.Clear();
                    _DaliAddresses.Clear();

                    foreach (string key in value.Keys)
                    {
                        _DaliChannelEntryList.Add(key, value[key]);
                        // Keys are expected to be numeric strings; a non-numeric key throws here
                        // and stops the setter part-way. Example: keys "3" and "7" with
                        // _NextEntryID at 0 leave it at 7, and the increment below makes 8 the id
                        // of the next new row.
                        int k = System.Convert.ToInt32(key);
                        if (k > _NextEntryID)
                        {
                            _NextEntryID = k;
                        }
                    }

                    // Counting runs on the copied list before the grid is filled, so the address
                    // counts already match the rows that appear.
                    FillDaliAddressMap(_DaliChannelEntryList);
                    _NextEntryID++;
                    DaliChannelListToTreeList(_DaliChannelEntryList, treeList1);

                    // These names are passed to EditorUtils.GenerateChannelName whenever a row is
                    // added, and the getter returns them again.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the address counts from scratch from the given list. Example: two channels on
        /// gateway "A" at address 5 and one on "B" at address 5 give A → {5: 2} and B → {5: 1},
        /// which CollisionCheck then reports as a collision on A/5.
        /// </summary>
        private void FillDaliAddressMap(DaliChannelList _DaliChannelEntryList)
        {
            _DaliAddresses.Clear();
            foreach (DaliChannel channel in _DaliChannelEntryList.Values)
            {
                if (_DaliAddresses.ContainsKey(channel.GatewayName))
                {
                    if (!_DaliAddresses[channel.GatewayName].ContainsKey(channel.Address))
                    {
                        _DaliAddresses[channel.GatewayName].Add(channel.Address, 1);
                    }
                    else
                    {
                        _DaliAddresses[channel.GatewayName][channel.Address] += 1;
                    }
                }
                else
                {
                    Dictionary<int, int> d = new Dictionary<int, int>();
                    d.Add(channel.Address, 1);
                    _DaliAddresses.Add(channel.GatewayName, d);
                }
            }
        }

        /// <summary>
        /// Appends a new row at the end of the grid and focuses it.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Commits any pending cell edit first, so the name generator and the focused
                // node's values see what the user typed.
                treeList1.PostEditor();
                string devName = EditorUtils.GenerateChannelName(treeList1, tcDescription.AbsoluteIndex, "", InvisibleRes.DALI_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                // Flag attributes
                bool modified = false;

                SharedPropertyID spid = new SharedPropertyID();

                // These defaults apply when no node has focus; otherwise the new row copies the
                // gateway name, gateway type and device type of the focused row.
                DaliDeviceType deviceType = DaliDeviceType.EmergencyLightConverter;
                DaliGatewayType gatewayType = DaliGatewayType.ABB_DGNS1161;
                string gateway = "gateway";

                // Errors while reading the focused node are swallowed; values already read are
                // kept and the rest keep their defaults.
                try
                {
                    TreeListNode f = treeList1.FocusedNode;
                    if (f != null)
                    {
                        gateway = Convert.ToString(f.GetValue(tcPhysicalDevice.AbsoluteIndex));
                        gatewayType = GetDaliGatewayTypeEnumValue(Convert.ToString(f.GetValue(tcDeviceType.AbsoluteIndex)));
                        deviceType = GetDaliDeviceTypeEnumValue(Convert.ToString(f.GetValue(tcLuminaire.AbsoluteIndex)));
                    }
                }
                catch { }

                string gatewayTypeString = GetDaliGatewayTypeStringValue(gatewayType);
                // Reserves the address in _DaliAddresses at once, so pressing New twice on the
                // same gateway gives two different addresses.
                int address = GenerateNextAddress(gateway);
                string lampType = GetDaliDeviceTypeStringValue(deviceType);
                // The object array passed to AppendNode must list its values in the designer's
                // column order: device ID, description, gateway, gateway type, address, luminaire,
                // floor, position, test time, minimum percentage, test group, in-use flag, SPID,
                // internal ID.
                string floor = "";
                string position = "";
                byte testgroup = (byte)(1);
                byte partDuratTest = 30;
                byte partialDischargeMin = 5;

                // Erstellen der neuen daten Datensatze
                TreeListNode newRow = treeList1.AppendNode(
                    new object[]
                    {
                        MaxDeviceId,
                        devName,
                        gateway,
                        gatewayTypeString,
                        address,
                        lampType,
                        floor,
                        position,
                        partDuratTest,
                        partialDischargeMin,
                        testgroup,
                        modified,
                        spid,
                        _NextEntryID
                    }, null);

                // The new row took the current MaxDeviceId as its device ID and _NextEntryID as
                // its internal ID, so both counters move past the values just used.
                MaxDeviceId++;
                _NextEntryID++;

                treeList1.FocusedNode = newRow;

                // Marks unsaved changes, so Cancel asks before discarding them.
                _Modified = true;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Returns the lowest address from 1 to 64 that has no counted row on the gateway, and
        /// records it with a count of 1. Example: a gateway "G1" holding 1, 2 and 4 yields 3. An
        /// unknown gateway gets address 1 and a new inner dictionary. A gateway with all 64
        /// addresses counted yields -1 and records nothing.
        /// </summary>
        private int GenerateNextAddress(string gateway)
        {
            int address = -1;

            if (_DaliAddresses.ContainsKey(gateway))
            {
                for (int i = 1; i <= 64; i++)
                {
                    // The count test only matters for entries that CleanDaliAddressMap has not yet
                    // removed.
                    if (!(_DaliAddresses[gateway].ContainsKey(i)) || _DaliAddresses[gateway][i] < 1)
                    {
                        address = i;
                        _DaliAddresses[gateway].Add(address, 1);
                        break;
                    }
                }
            }
            else
            {
                address = 1;
                Dictionary<int, int> d = new Dictionary<int, int>();
                d.Add(1, 1);

                _DaliAddresses.Add(gateway, d);
            }

            return address;
        }

        /// <summary>
        /// Deletes all selected rows and releases their addresses in _DaliAddresses.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    treeList1.SuspendLayout();
                    treeList1.BeginUnboundLoad();

                    // copies
                    List<TreeListNode> selected = new List<TreeListNode>();
                    // The selection is copied into a list first because deleting nodes changes
                    // Selection while the loop runs.
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        selected.Add(treeList1.Selection[i]);
                    }

                    foreach (TreeListNode n in selected)
                    {
                        // modify count of this address on the tab per gateway
                        string gateway = Convert.ToString(n.GetValue(tcPhysicalDevice.AbsoluteIndex));
                        int address = Convert.ToInt16(n.GetValue(tcDaliAddress.AbsoluteIndex));

                        // Counts only go down to 0; an address or gateway missing from the map is
                        // skipped.
                        if(_DaliAddresses.ContainsKey(gateway))
                        {
                            if (_DaliAddresses[gateway].ContainsKey(address))
                            {
                                if (_DaliAddresses[gateway][address] > 0)
                                {
                                    _DaliAddresses[gateway][address] -= 1;
                                }
                            }

                        }
                        // Removes entries whose count reached 0, so GenerateNextAddress can hand
                        // out that address again.
                        CleanDaliAddressMap();

                        treeList1.DeleteNode(n);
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

        /// <summary>
        /// Converts each grid row into a DaliChannel and adds it to ssel, keyed by its internal Id
        /// as a string. Cell values are read by column AbsoluteIndex, so the designer's column
        /// order and the object arrays in btnNew and DaliChannelListToTreeList must stay in step.
        /// </summary>
        public void TreeListToDaliChannelList(TreeListNodes nodes, DaliChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                DaliChannel entry = new DaliChannel();

                try
                {
                    // A null description keeps whatever default the new DaliChannel carries.
                    string desc = (string)node.GetValue(tcDescription.AbsoluteIndex);
                    if (desc != null)
                    {
                        entry.Description = desc;
                    }
                    entry.GatewayName = (string)(Convert.ToString(node.GetValue(tcPhysicalDevice.AbsoluteIndex)));
                    entry.GatewayType = GetDaliGatewayTypeEnumValue(Convert.ToString(node.GetValue(tcDeviceType.AbsoluteIndex)));
                    // Convert.ToByte throws for values outside 0 to 255; the catch below then
                    // skips the row.
                    entry.Address = Convert.ToByte(node.GetValue(tcDaliAddress.AbsoluteIndex));
                    entry.DeviceType = GetDaliDeviceTypeEnumValue(Convert.ToString(node.GetValue(tcLuminaire.AbsoluteIndex)));
                    entry.Floor = Convert.ToString(node.GetValue(tcFloor.AbsoluteIndex));
                    entry.Position = Convert.ToString(node.GetValue(tcPosition.AbsoluteIndex));
                    entry.TestGroup = Convert.ToByte(node.GetValue(tcTestGroup.AbsoluteIndex));
                    entry.PartialDurationTestTime = Convert.ToByte(node.GetValue(tcPartDuratTestTime.AbsoluteIndex));
                    entry.PartialDurationMinBatValue = Convert.ToByte(node.GetValue(tcPartialDischargeMin.AbsoluteIndex));
                    // These two are direct casts, so the SPID cell must hold a SharedPropertyID
                    // and the ID cell a boxed int, which is how btnNew and
                    // DaliChannelListToTreeList store them.
                    entry.Spid = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    entry.Id = (int)node.GetValue(tcID.AbsoluteIndex);
                    entry.DeviceId = Convert.ToUInt32(node.GetValue(tcDeviceID.AbsoluteIndex));

                    ssel.Add(entry.Id.ToString(), entry);
                }
                catch (Exception ex)
                {
                    // A failing row is logged and left out, and the remaining rows are still
                    // converted.
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces all grid rows with the channels of ssel, in the order that
        /// CompareStringsWithDigits gives.
        /// </summary>
        public void DaliChannelListToTreeList(DaliChannelList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();

            // Layout and unbound loading are suspended while rows are appended in bulk and resumed
            // after.
            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();

            {
                // The channels are gathered in an ArrayList so the comparer can sort them before
                // they are appended.
                var list = new System.Collections.ArrayList();

                foreach (string key in ssel.Keys)
                {
                    DaliChannel sno = ssel[key];
                    list.Add(sno);
                }

                // sort by name
                var comparer = new CompareStringsWithDigits();
                list.Sort(comparer);

                for (int i = 0; i < list.Count; i++)
                {
                    var entry = (DaliChannel)list[i];

                    string gateway = entry.GatewayName;
                    string gatewayType = GetDaliGatewayTypeStringValue(entry.GatewayType);
                    int address = entry.Address;
                    string lampType = GetDaliDeviceTypeStringValue(entry.DeviceType);
                    string floor = entry.Floor;
                    string position = entry.Position;
                    byte testgroup = entry.TestGroup;
                    byte partialTest = entry.PartialDurationTestTime;
                    byte partialBatMin = entry.PartialDurationMinBatValue;

                    TreeListNode node = treeList1.AppendNode(
                        new object[]
                        {
                            entry.DeviceId,
                            entry.Description,
                            gateway,
                            gatewayType,
                            address,
                            lampType,
                            floor,
                            position,
                            partialTest,
                            partialBatMin,
                            testgroup,
                            entry.GetInUse(),
                            entry.Spid,
                            entry.Id
                        }, -1);

                }

            }

            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        // The designer wires the cell editors to this handler; the edited values are taken from
        // the tree when the form closes.
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Without unsaved changes the form closes with Cancel at once.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    // Yes discards the changes and closes with Cancel. No runs the same check as
                    // OK and closes with OK when it passes, so the caller keeps the edited list;
                    // otherwise the dialog stays open.
                    DialogResult res = DataChanged.CheckYesNo(this);
                    if (res == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = DialogResult.None;
                        btnOkay_Click(sender, e);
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

        /// <summary>
        /// Cancels in-place editing whenever the focused column is the device ID column, so device
        /// IDs come from new rows and loaded data rather than from typing.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int fieldColumnNumber = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
            if (fieldColumnNumber == tcDeviceID.AbsoluteIndex)
            {
                e.Cancel = true;
            }
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Maps a luminaire display string back to the enum; a string that matches none of the four
        /// resource strings gives EmergencyLuminaire.
        /// </summary>
        private DaliDeviceType GetDaliDeviceTypeEnumValue(string sDeviceType)
        {
            DaliDeviceType deviceTypeVal = DaliDeviceType.EmergencyLuminaire;

            if (sDeviceType == InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLUMINAIRE)
            {
                deviceTypeVal = DaliDeviceType.EmergencyLuminaire;
            }
            else if (sDeviceType == InvisibleRes.ENUM_DALI_DEVICE_TYPE_EXITSIGN)
            {
                deviceTypeVal = DaliDeviceType.ExitSign;
            }
            else if (sDeviceType == InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLIGHTCONVERTER)
            {
                deviceTypeVal = DaliDeviceType.EmergencyLightConverter;
            }
            else if (sDeviceType == InvisibleRes.ENUM_DALI_DEVICE_TYPE_DALILIGHT)
            {
                deviceTypeVal = DaliDeviceType.DaliLight;
            }

            return deviceTypeVal;
        }

        /// <summary>
        /// Reverses GetDaliDeviceTypeEnumValue; a value outside the four cases gives an empty
        /// string, which then shows as a blank cell.
        /// </summary>
        private string GetDaliDeviceTypeStringValue(DaliDeviceType deviceType)
        {
            string ret = string.Empty;

            switch (deviceType)
            {
                case DaliDeviceType.EmergencyLuminaire:
                    ret = InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLUMINAIRE;
                    break;
                case DaliDeviceType.ExitSign:
                    ret = InvisibleRes.ENUM_DALI_DEVICE_TYPE_EXITSIGN;
                    break;
                case DaliDeviceType.EmergencyLightConverter:
                    ret = InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLIGHTCONVERTER;
                    break;
                case DaliDeviceType.DaliLight:
                    ret = InvisibleRes.ENUM_DALI_DEVICE_TYPE_DALILIGHT;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Maps a gateway type display string to the enum; a string that matches no branch gives
        /// ABB_DGNS1161.
        /// </summary>
        private DaliGatewayType GetDaliGatewayTypeEnumValue(string sGatewayType)
        {
            DaliGatewayType deviceTypeVal = DaliGatewayType.ABB_DGNS1161;

            if (sGatewayType == InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLUMINAIRE)
            {
                deviceTypeVal = DaliGatewayType.ABB_DGNS1161;
            }
            else if (sGatewayType.Equals(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_WAGO))
            {
                deviceTypeVal = DaliGatewayType.WAGO;
            }
            else if (sGatewayType.Equals(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_DPT_CTR_C))
            {
                deviceTypeVal = DaliGatewayType.DPT_CTR_C;
            }
            else if (sGatewayType.Equals(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_INSTA))
            {
                deviceTypeVal = DaliGatewayType.INSTA;
            }
            else if (sGatewayType.Equals(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_SINGLE_ABB_DGSX6411_STATUS))
            {
                deviceTypeVal = DaliGatewayType.Single_ABB_DGSX6411_Status;
            }
            else if (sGatewayType.Equals(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_SINGLE_DPT_237600_DALI_DIAG))
            {
                deviceTypeVal = DaliGatewayType.Single_DPT_237600_DALI_DIAG;
            }
            else if (sGatewayType.Equals(InvisibleRes.ENUM_DALI_GATEWAY_TYPE_DIGINET_RAPIX))
            {
                deviceTypeVal = DaliGatewayType.DigiNET;
            }

            return deviceTypeVal;
        }

        /// <summary>
        /// Gives the combo display string for a gateway type; a value outside the seven cases gives
        /// an empty string.
        /// </summary>
        private string GetDaliGatewayTypeStringValue(DaliGatewayType gatewayType)
        {
            string ret = string.Empty;
            switch (gatewayType)
            {
                case DaliGatewayType.ABB_DGNS1161:
                    ret = InvisibleRes.ENUM_DALI_GATEWAY_TYPE_ABBDGNS1161;
                    break;
                case DaliGatewayType.WAGO:
                    ret = InvisibleRes.ENUM_DALI_GATEWAY_TYPE_WAGO;
                    break;
                case DaliGatewayType.DPT_CTR_C:
                    ret = InvisibleRes.ENUM_DALI_GATEWAY_TYPE_DPT_CTR_C;
                    break;
                case DaliGatewayType.INSTA:
                    ret = InvisibleRes.ENUM_DALI_GATEWAY_TYPE_INSTA;
                    break;
                case DaliGatewayType.Single_ABB_DGSX6411_Status:
                    ret = InvisibleRes.ENUM_DALI_GATEWAY_TYPE_SINGLE_ABB_DGSX6411_STATUS;
                    break;
                case DaliGatewayType.Single_DPT_237600_DALI_DIAG:
                    ret = InvisibleRes.ENUM_DALI_GATEWAY_TYPE_SINGLE_DPT_237600_DALI_DIAG;
                    break;
                case DaliGatewayType.DigiNET:
                    ret = InvisibleRes.ENUM_DALI_GATEWAY_TYPE_DIGINET_RAPIX;
                    break;

            }

            return ret;
        }

        private void barBtnExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        private void btnBarImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Writes all rows as tab-separated text in UTF-16 (Encoding.Unicode): a header line, then
        /// one line per channel. Enum fields are written by name, which is the form Import reads
        /// back with Enum.Parse.
        /// </summary>
        private void Export()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            saveFileDialog.DefaultExt = "csv";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string seperator = "\t";

                DaliChannelList channels = new DaliChannelList();
                TreeListToDaliChannelList(treeList1.Nodes, channels);

                // The header is written with semicolons and then turned into tabs, giving the same
                // 11 fields in the same order that Import expects.
                string csvContent = "DeviceId;GatewayName;GatewayType;Address;DeviceType;Name;Floor;Position;PartialDurationTestTime;PartialDurationMinBatValue;TestGroup".Replace(";", seperator);
                foreach (DaliChannel channel in channels.Values)
                {
                    // Each row starts with a line break, so the text ends without one.
                    string row = System.Environment.NewLine +
                            channel.DeviceId.ToString() + seperator +
                            channel.GatewayName + seperator +
                            channel.GatewayType.ToString() + seperator +
                            channel.Address.ToString() + seperator +
                            channel.DeviceType.ToString() + seperator +
                            channel.Description + seperator +
                            channel.Floor + seperator +
                            channel.Position + seperator +
                            channel.PartialDurationTestTime.ToString() + seperator +
                            channel.PartialDurationMinBatValue.ToString() + seperator +
                            channel.TestGroup.ToString();

                    csvContent += row;
                }
                try
                {
                    // Write errors are shown and logged, and the grid is left unchanged.
                    System.IO.File.WriteAllText(saveFileDialog.FileName, csvContent, System.Text.Encoding.Unicode);

                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("Dali Channel Editor: Error exporting channels." + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Assigns channel.Id for an imported row by matching gateway name and address against the
        /// list last loaded through EditValue. A match whose Id is not yet used in this import
        /// keeps that Id; otherwise a fresh Id comes from _NextEntryID. Example: a known channel
        /// with Id 4 sits at "A"/5. The first imported "A"/5 row gets 4, and a second one gets the
        /// next counter value and makes the method return false.
        /// </summary>
        private bool GetInternalId(DaliChannel channel, List<int> alreadyUsedIds)
        {
            int id = -1;
            bool adressedChanged = false;

            foreach (DaliChannel knownChannel in _DaliChannelEntryList.Values)
            {
                if (knownChannel.GatewayName == channel.GatewayName && knownChannel.Address == channel.Address)
                {
                    if (!alreadyUsedIds.Contains(knownChannel.Id))
                    {
                        id = knownChannel.Id;
                        break;
                    }
                    else
                    {
                        id = _NextEntryID++;
                        adressedChanged = true;
                        break;
                    }
                }
            }
            // -1 here means no known channel had this gateway and address.
            if (id == -1)
            {
                channel.Id = _NextEntryID++;
            }
            else
            {
                channel.Id = id;
            }

            // Every Id handed out is recorded, so later rows in the same import get a fresh one
            // instead of repeating it.
            alreadyUsedIds.Add(channel.Id);
            return !adressedChanged;
        }

        /// <summary>
        /// Reads text in the Export format and builds a new channel list from it. Unless the user
        /// cancels, that list then replaces all grid rows.
        /// </summary>
        private void Import()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            DaliChannelList newChannels = new DaliChannelList();

            openFileDialog.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            openFileDialog.DefaultExt = "csv";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    char seperator = '\t';
                    // ReadAllText detects the UTF-16 byte order mark that Export writes.
                    var csvContent = System.IO.File.ReadAllText(openFileDialog.FileName);

                    // The text is split on '\n' and each line has '\r' stripped, so both
                    // line-break styles are read the same way.
                    var lines = csvContent.Split('\n');
                    uint maxId = 0;
                    List<string> errorLines = new List<string>();
                    List<string> collissionLines = new List<string>();
                    List<int> alreadyUsedIds = new List<int>();
                    List<string> blockedAdresses = new List<string>();
                    // Starts at 1 to skip the header line. An empty trailing line splits into a
                    // single field and is counted as an error line.
                    for (int lineNr = 1; lineNr < lines.Length; lineNr++)
                    {
                        DaliChannel channel = new DaliChannel();
                        string l = lines[lineNr].Replace("\r", "");
                        try
                        {
                            var entries = l.Split(seperator);
                            // Lines without exactly 11 fields are collected and not parsed; parse
                            // errors inside the block reach the same list through the catch.
                            if (entries.Length == 11)
                            {
                                int currentEntry = 0;
                                channel.DeviceId = Convert.ToUInt32(entries[currentEntry++]);
                                channel.GatewayName = entries[currentEntry++];
                                channel.GatewayType = (DaliGatewayType)Enum.Parse(typeof(DaliGatewayType), entries[currentEntry++]);
                                channel.Address = Convert.ToByte(entries[currentEntry++]);
                                channel.DeviceType = (DaliDeviceType)Enum.Parse(typeof(DaliDeviceType), entries[currentEntry++]);
                                channel.Description = entries[currentEntry++];
                                channel.Floor = entries[currentEntry++];
                                channel.Position = entries[currentEntry++];
                                channel.PartialDurationTestTime = Convert.ToByte(entries[currentEntry++]);
                                channel.PartialDurationMinBatValue = Convert.ToByte(entries[currentEntry++]);
                                channel.TestGroup = Convert.ToByte(entries[currentEntry]);
                                channel.Spid = new SharedPropertyID();
                                if (!GetInternalId(channel, alreadyUsedIds))
                                {
                                    SimpleTrace.Error("Dali Editor Import - gateway/adress collision -> use new internal id.");
                                }

                                // Key for finding two rows with the same gateway and address in
                                // the imported text; the second and later ones are listed as
                                // collisions but are still added.
                                string dualAddress = channel.GatewayName + " - " + channel.Address.ToString();
                                if (blockedAdresses.Contains(dualAddress))
                                {
                                    collissionLines.Add(l);
                                }
                                else
                                {
                                    blockedAdresses.Add(dualAddress);
                                }
                                if (channel.DeviceId > maxId)
                                {
                                    maxId = channel.DeviceId;
                                }
                                newChannels.Add(channel.Id.ToString(), channel);
                            }
                            else
                            {
                                errorLines.Add(l);
                            }
                        }
                        catch (Exception ex)
                        {
                            errorLines.Add(l);
                            SimpleTrace.Error(ex.ToString());
                        }
                    }
                    // MaxDeviceId only grows, so it stays above every imported device ID. Example:
                    // a highest imported ID of 12 with MaxDeviceId at 5 gives 13.
                    if (MaxDeviceId < maxId + 1)
                    {
                        MaxDeviceId = maxId + 1;
                    }
                    if (errorLines.Count > 0 || collissionLines.Count > 0)
                    {
                        // Yes offers to save the bad and colliding lines and then continues, No
                        // continues, and Cancel stops before the grid changes. MaxDeviceId and
                        // _NextEntryID keep their new values in every case.
                        DialogResult res = MsgBoxes.YesNoCancelQuestion("At least one line could not be processed (or leading to a collision). Would you like to export the erroneous lines or cancel the import?");
                        if (res == DialogResult.Cancel)
                        {
                            return;
                        }
                        else if (res == DialogResult.Yes)
                        {
                            SaveFileDialog saveFileDialog = new SaveFileDialog();
                            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                System.Collections.Generic.List<string> file = new System.Collections.Generic.List<string>();
                                file.Add("not processed lines");
                                file.AddRange(errorLines);
                                file.Add(System.Environment.NewLine + "collission lines");
                                file.AddRange(collissionLines);
                                System.IO.File.WriteAllLines(saveFileDialog.FileName, file);
                            }
                        }
                    }
                    // The address counts are rebuilt from the imported list. CollisionCheck then
                    // shows a message for the first duplicate it finds, and the grid is loaded
                    // either way.
                    FillDaliAddressMap(newChannels);
                    CollisionCheck(newChannels);
                    DaliChannelListToTreeList(newChannels, treeList1);
                }
                catch (Exception ex)
                {
                    // Any other failure is only logged; no message is shown.
                    SimpleTrace.Error("Dali Channel Editor - Error importing channels: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs when the gateway name cell is left and moves the row's address count from the old
        /// gateway name to the new one. Example: a row at address 3 renamed from "A" to "B" lowers
        /// A's count for 3 and raises B's; if B already had 3, its count becomes 2 and OK reports
        /// the collision. When the name is unchanged, the decrement and increment cancel out.
        /// </summary>
        private void repItemTextEditGatewayName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;

            // The cell still holds the old name at this point; the typed text is read from the
            // editor below.
            string gateway = Convert.ToString(node.GetValue(tcPhysicalDevice.AbsoluteIndex));
            int address = Convert.ToInt16(node.GetValue(tcDaliAddress.AbsoluteIndex));

            DevExpress.XtraEditors.TextEdit ted = (DevExpress.XtraEditors.TextEdit)sender;
            string newGateway = ted.Text;
            if (_DaliAddresses.ContainsKey(gateway))
            {
                if (_DaliAddresses[gateway].ContainsKey(address))
                {
                    if (_DaliAddresses[gateway][address] > 0)
                    {
                        _DaliAddresses[gateway][address] -= 1;
                    }
                }
            }
            if (!_DaliAddresses.ContainsKey(newGateway))
            {
                _DaliAddresses.Add(newGateway, new Dictionary<int, int>());
            }
            if (!_DaliAddresses[newGateway].ContainsKey(address))
            {
                _DaliAddresses[newGateway].Add(address, 1);
            }
            else
            {
                _DaliAddresses[newGateway][address] += 1;
            }
            CleanDaliAddressMap();
        }

        private void repItemTextEditGatewayName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {

        }

        private void repItemTextEditGatewayName_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Recounts the addresses from the current rows rather than relying on the running counts.
        /// DialogResult is set to OK only when no gateway/address pair is used twice; otherwise the
        /// form stays open.
        /// </summary>
        private void btnOkay_Click(object sender, EventArgs e)
        {
            DaliChannelList newChannels = new DaliChannelList();
            TreeListToDaliChannelList(treeList1.Nodes, newChannels);
            FillDaliAddressMap(newChannels);
            if (CollisionCheck(newChannels))
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Works on the counts in _DaliAddresses, so callers run FillDaliAddressMap on the same
        /// list first. It reports only the first pair used by more than one row and returns false,
        /// or returns true when there is none.
        /// </summary>
        private bool CollisionCheck(DaliChannelList chl)
        {
            foreach (string gatewayName in _DaliAddresses.Keys)
            {
                foreach (int address in _DaliAddresses[gatewayName].Keys)
                {
                    if (_DaliAddresses[gatewayName][address] > 1)
                    {
                        MsgBoxes.Error("At least one double gateway/dali address combination. (" + gatewayName + "/" + address + ")");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Refuses an address change when another row on the same gateway already holds the new
        /// address, which keeps the editor open; otherwise it moves the count to the new address.
        /// Example: gateway "A" uses 1 and 2. Changing a row from 1 to 2 is cancelled, while
        /// changing it from 1 to 3 lowers 1 and records 3.
        /// </summary>
        private void repItemSpinEditDaliAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                TreeListNode node = treeList1.FocusedNode;

                string gateway = Convert.ToString(node.GetValue(tcPhysicalDevice.AbsoluteIndex));
                int oldAddress = Convert.ToInt16(node.GetValue(tcDaliAddress.AbsoluteIndex));
                int newAddress = Convert.ToInt32(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);

                if (newAddress != oldAddress)
                {
                    // When the gateway has no entry in the map, the change is accepted without
                    // being counted.
                    if (_DaliAddresses.ContainsKey(gateway))
                    {
                        if (_DaliAddresses[gateway].ContainsKey(newAddress))
                        {
                            if (_DaliAddresses[gateway][newAddress] > 0)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                        if (_DaliAddresses[gateway].ContainsKey(oldAddress))
                        {
                            if (_DaliAddresses[gateway][oldAddress] > 0)
                            {
                                _DaliAddresses[gateway][oldAddress] -= 1;
                            }
                        }
                        if (!_DaliAddresses[gateway].ContainsKey(newAddress))
                        {
                            _DaliAddresses[gateway].Add(newAddress, 1);
                        }
                        else
                        {
                            _DaliAddresses[gateway][newAddress] += 1;
                        }
                    }
                    CleanDaliAddressMap();
                }
            }
            catch (Exception)
            {
                // Conversion errors, such as an empty or non-numeric value, keep the editor open.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Removes addresses with a count of 0 or less, then gateways left with no addresses. Keys
        /// are gathered in lists first because removing from a Dictionary while enumerating it
        /// throws InvalidOperationException.
        /// </summary>
        private void CleanDaliAddressMap()
        {
            List<string> removeKey = new List<string>();
            foreach (string gateway in _DaliAddresses.Keys)
            {
                List<int> removeAddress = new List<int>();
                foreach (int address in _DaliAddresses[gateway].Keys)
                {
                    if (_DaliAddresses[gateway][address] <= 0)
                    {
                        removeAddress.Add(address);
                    }
                }
                foreach (int address in removeAddress)
                {
                    _DaliAddresses[gateway].Remove(address);
                }
                if (_DaliAddresses[gateway].Count == 0)
                {
                    removeKey.Add(gateway);
                }
            }
            foreach (string gateway in removeKey)
            {
                _DaliAddresses.Remove(gateway);
            }
        }
    }
}
