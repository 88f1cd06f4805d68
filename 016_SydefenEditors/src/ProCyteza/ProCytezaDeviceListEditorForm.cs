/*
 * Edits a ProCyteza device hierarchy as a DevExpress tree of zones, rooms and devices, and
 * converts it to and from a ProCytezaDeviceList. Assigning EditValue clones the incoming entries,
 * derives the next free entry, zone, room and device numbers, and builds the tree through
 * FillList, which places each device under its parent by the ParentId to ID link. Toolbar handlers
 * append nodes with values taken from those counters, and reading EditValue or exporting rebuilds
 * a fresh list from the tree cells. Every node's values are one positional array in column order:
 * name, type text, device id, room id, zone id, parent id, in-use flag, SPID and entry ID. Import
 * replaces the tree from an XML file and reuses SPIDs from the list first assigned through
 * EditValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ProCyteza;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using Sydefen.Resources;
using DevExpress.XtraTreeList;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.ProCyteza
{
    public partial class ProCytezaDeviceListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Copied in and out with EditValue, and passed to EditorUtils.GenerateChannelName when
        /// zones are named or a name cell is validated.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Cloned copy of the list assigned through EditValue; Import matches new devices against
        /// it to carry their SPIDs over.
        /// </summary>
        private ProCytezaDeviceList _ProCytezaChannelEntryList = new ProCytezaDeviceList();
        private List<string> _usedNames = new List<string>();

        /// <summary>
        /// Zone.room.device keys of the devices placed during the current FillList run; a device
        /// whose key is already here is not placed again.
        /// </summary>
        private List<string> FullQualifiedNamesOfAlreadyProcessedDevices = new List<string>();

        /// <summary>
        /// Entry ID to device map for the current fill, used to find and place a device's parent
        /// before the device itself.
        /// </summary>
        private Dictionary<int, ProCytezaDevice> _DevicesIndexKeyed = new Dictionary<int, ProCytezaDevice>();
        /// <summary>
        /// Entry IDs already appended in the current fill, so a parent reached through several
        /// children is appended once.
        /// </summary>
        private List<int> IdsAlreadyAdded = new List<int>();
        private string Server;
        private bool thereWasAtLeastOneDoubledName;

        /// <summary>
        /// Next free values; entry IDs fill the ID column and serve as the ParentId key of child
        /// nodes, the others build default names and ids.
        /// </summary>
        private int _NextEntryID = 0;
        private int _NextDeviceID = 0;
        private int _NextRoomID = 0;
        private int _NextZoneID = 0;
        /// <summary>
        /// Set by deletion and read by the Cancel handler to decide whether to ask before closing.
        /// </summary>
        private bool _Modified = false;

        //Properties
        public ProCytezaDeviceList EditValue
        {
            // Builds a new list from the current tree on every read, so edits made after a read do
            // not show up in the returned object.
            get
            {
                ProCytezaDeviceList ssel = new ProCytezaDeviceList();
                TreeListToProCytezaDeviceList(this.treeList1.Nodes, ssel);

                //Unallowed names, must be added manually
                ssel.UnallowedNames = new StringList();
                if (this._UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(this._UnallowedNames);
                }
                
                return ssel;
            }
            set
            {
                // A null value is ignored and leaves the tree and counters unchanged.
                if (value != null)
                {
                    _ProCytezaChannelEntryList.Clear();
                    foreach (string key in value.Keys)
                    {
                        // Entries are cloned so that editing in the dialog does not change the
                        // caller's list. _ProCytezaChannelEntryList later serves as the reference for
                        // keeping SPIDs on import.
                        _ProCytezaChannelEntryList.Add(key, (ProCytezaDevice)value[key].Clone());
                        // Keys must parse as integers, otherwise Convert.ToInt32 throws; for keys
                        // "3" and "7" the counter ends at 7 and becomes 8 after the loop.
                        int nextentryid = Convert.ToInt32(key);
                        if (nextentryid > _NextEntryID)
                        {
                            _NextEntryID = nextentryid;
                        }
                    }
                    _NextEntryID++;

                    // The counters are only raised, never reset here, so a second assignment
                    // cannot lower them; zones with ZoneId 1 and 4 give a next zone number of 5.
                    foreach (ProCytezaDevice pdev in _ProCytezaChannelEntryList.Values)
                    {
                        if (pdev.DeviceType == ProCytezaDeviceTypes.Zone)
                        {
                            if (pdev.ZoneId > _NextZoneID)
                            {
                                _NextZoneID = pdev.ZoneId;
                            }
                        }
                        else if (pdev.DeviceType == ProCytezaDeviceTypes.Room)
                        {
                            if (pdev.RoomId > _NextRoomID)
                            {
                                _NextRoomID = pdev.RoomId;
                            }
                        }
                        else
                        {
                            if (pdev.DeviceId > _NextDeviceID)
                            {
                                _NextDeviceID = pdev.DeviceId;
                            }
                        }
                    }
                    _NextDeviceID++;
                    _NextRoomID++;
                    _NextZoneID++;

                    // Rebuilds the tree from the cloned copy, not from the caller's list.
                    this.ProCytezaChannelListToTreeList(this._ProCytezaChannelEntryList, this.treeList1);

                    //Unallowed names may already exist as ProCyteza Devices have been added to the editor
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        this._UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        public ProCytezaDeviceListEditorForm()
        {
            try
            {
                // A failure while building the controls is only traced; the lines below still run
                // against whatever was created.
                InitializeComponent();
            }
            catch (System.Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
            }
            // The type editor offers only the five device types, so a device can never be switched
            // to Zone or Room through the cell; treeList1_ShowingEditor also blocks the editor on
            // zone and room rows.
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PROKNX_DEVICETYPE_LIGHT);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PROKNX_DEVICETYPE_SWITCH);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PROKNX_DEVICETYPE_BLIND);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PROKNX_DEVICETYPE_THERMOSTAT);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PROKNX_DEVICETYPE_SCENE);
            this.treeList1.ColumnPanelRowHeight = 20;
        }

        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Commits a pending cell edit first, so the type read from the focused node is the
                // one the user just chose.
                this.treeList1.PostEditor();
                TreeListNode selected = this.treeList1.FocusedNode;
                TreeListNode parent = null;
                int parentId = -1;
                if (selected != null)
                {
                    ProCytezaDeviceTypes selectedtype = GetTypeEnumValue(Convert.ToString(selected.GetValue(this.tcType.AbsoluteIndex)));

                    string deviceName = "";
                    int DeviceID = 0;
                    // With a zone focused a new root zone is added; otherwise a sibling is added
                    // under the focused node's parent.
                    if (selectedtype == ProCytezaDeviceTypes.Zone)
                    {
                        AddNewZoneNode();
                    }
                    else
                    {
                        // A root node has no parent, so AddSubnodeToParent receives null, throws
                        // on reading it, and the catch below ends the click with nothing added.
                        parent = selected.ParentNode;
                        AddSubnodeToParent(parent);
                    }
                }
                else
                {
                    AddNewZoneNode();
                }
            }
            catch (System.Exception)
            {
                return;
            }
        }

        private void barButtonItemAddSubItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.treeList1.PostEditor();
                TreeListNode selected = this.treeList1.FocusedNode;
                if (selected != null)
                {
                    // The focused node becomes the parent; AddSubnodeToParent only acts when it is
                    // a zone or a room.
                    AddSubnodeToParent(selected);
                }
                else
                {
                    //I invite the user to add another zone on the root level.
                    AddNewZoneNode();
                }
            }
            catch (System.Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Adds one child under a zone (a new room) or under a room (a new device of type Switch);
        /// for any other parent nothing is appended.
        /// </summary>
        private void AddSubnodeToParent(TreeListNode parent)
        {
            ProCytezaDevice parentDevice = GetProCytezaDeviceFromTreeListNode(parent);
            if (parentDevice.DeviceType == ProCytezaDeviceTypes.Zone || parentDevice.DeviceType == ProCytezaDeviceTypes.Room)
            {
                int zoneId = parentDevice.ZoneId;
                int roomId = -1;
                int deviceId = -1;
                // The parent's entry ID becomes the child's ParentId, which is the link FillList
                // and AddNodeWithParents follow when the tree is rebuilt.
                int parentID = parentDevice.ID;
                ProCytezaDeviceTypes subnodeType = ProCytezaDeviceTypes.Zone;
                string deviceName = "";

                //There is a zone as parent so the subnode must be either a room or a device
                if (parentDevice.DeviceType == ProCytezaDeviceTypes.Zone)
                {
                    // Post-increment: with _NextRoomID at 3 the room is named with suffix _3 and
                    // the counter moves to 4.
                    int roomID = this._NextRoomID++;
                    deviceName = InvisibleRes.PROKNX_CHANNEL_NAME_BASE_ROOM + "_" + roomID.ToString();
                    subnodeType = ProCytezaDeviceTypes.Room;
                    zoneId = parentDevice.ZoneId;
                    roomId = roomID;
                }
                else if (parentDevice.DeviceType == ProCytezaDeviceTypes.Room)
                {
                    // The device inherits zone id and room id from the room parent, and its own
                    // device id comes from _NextDeviceID.
                    int deviceID = this._NextDeviceID++;
                    subnodeType = ProCytezaDeviceTypes.Switch;

                    deviceName = InvisibleRes.PROKNX_CHANNEL_NAME_BASE_DEVICE + "_" + deviceID.ToString();
                    roomId = parentDevice.RoomId;
                    deviceId = deviceID;
                }

                
                // Only the parent's direct children are compared; while the name is taken there,
                // it is replaced by the room base name with a suffix counting up from 1 until a
                // free one is found.
                List<string> names = GetAllSubnodeNames(parent);
                int idex = 1;
                while (names.Contains(deviceName))
                {
                    deviceName = InvisibleRes.PROKNX_CHANNEL_NAME_BASE_ROOM + "_" + idex.ToString(); ;
                    idex++;
                }

                // Values follow the column order set in InitializeComponent; the new entry ID is
                // the current _NextEntryID and is consumed right after.
                TreeListNode node = this.treeList1.AppendNode(new object[] { deviceName, GetTypeStringValue(subnodeType), deviceId, roomId, zoneId, parentID, false, new SharedPropertyID(), _NextEntryID}, parent);
                _NextEntryID++;
                parent.ImageIndex = 0;
                treeList1.SetFocusedNode(node);
            }
        }

        /// <summary>
        /// Collects the distinct names of the direct children of basenode; a null node gives an
        /// empty list.
        /// </summary>
        private List<string> GetAllSubnodeNames(TreeListNode basenode)
        {
            List<string> res = new List<string>();
            if (basenode != null)
            {
                foreach (TreeListNode node in basenode.Nodes)
                {
                    string name = (string)node.GetValue(this.tcName.AbsoluteIndex);
                    if (!res.Contains(name)) { res.Add(name); }
                }
            }
            return res;
        }


        /// <summary>
        /// Returns the largest room id among direct children, or 0 when there are none or all are
        /// lower; children with -1, 2 and 5 give 5. A cell that does not parse as an integer makes
        /// Int32.Parse throw.
        /// </summary>
        private int GetHighestChildRoomIdFromNode(TreeListNode basenode)
        {
            int res = 0;
            if (basenode != null)
            {
                foreach (TreeListNode node in basenode.Nodes)
                {
                    object o = node.GetValue(this.tcRoomId.AbsoluteIndex);
                    string test = Convert.ToString(o);
                    int idex = Int32.Parse(test);
                    if (idex > res) { res = idex; }
                }
            }
            return res;
        }

        /// <summary>
        /// Same scan as GetHighestChildRoomIdFromNode, over the device id column.
        /// </summary>
        private int GetHighestChildDeviceIdFromNode(TreeListNode basenode)
        {
            int res = 0;
            if (basenode != null)
            {
                foreach (TreeListNode node in basenode.Nodes)
                {
                    object o = node.GetValue(this.tcDeviceId.AbsoluteIndex);
                    string test = Convert.ToString(o);
                    int idex = Int32.Parse(test);
                    if (idex > res) { res = idex; }
                }
            }
            return res;
        }

        private void AddNewZoneNode()
        {
            // Post-increment: the zone takes the current counter value and the counter moves on.
            int zone = this._NextZoneID++;

            string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.PROKNX_CHANNEL_NAME_BASE_ZONE, this._UnallowedNames, "000");
                        
            int roomId = zone;
            bool inUse = false;
            // A zone is a root node (-1 as parent) with device id, room id and parent id all -1;
            // the parent id of -1 is what AddNodeWithParents reads as having no parent.
            TreeListNode node = this.treeList1.AppendNode(new object[] { name, GetTypeStringValue(ProCytezaDeviceTypes.Zone), -1, -1, zone, -1, inUse, new SharedPropertyID(), this._NextEntryID }, -1);
            this._NextEntryID++;
            node.ImageIndex = 0;
            treeList1.SetFocusedNode(node);
        }

        /// <summary>
        /// Returns one more than the highest ZoneId among zone nodes at root level; with no zones
        /// it returns 1.
        /// </summary>
        private int GetNextRootObjectId()
        {
            int res = 0;
            foreach (TreeListNode node in this.treeList1.Nodes)
            {
                ProCytezaDevice dev = GetProCytezaDeviceFromTreeListNode(node);
                if (dev.DeviceType == ProCytezaDeviceTypes.Zone)
                {
                    if (dev.ZoneId > res)
                    {
                        res = dev.ZoneId;
                    }
                }
            }
            return (res + 1);
        }

        

        /// <summary>
        /// Rebuilds a device from one node's cells; Convert.ToInt32 turns an empty numeric cell
        /// into 0, but the SPID and ID cells are cast directly, so an ID cell without an int
        /// throws.
        /// </summary>
        private ProCytezaDevice GetProCytezaDeviceFromTreeListNode(TreeListNode treeListNode)
        {
            ProCytezaDevice res = new ProCytezaDevice();
            string name = (string)treeListNode.GetValue(this.tcName.AbsoluteIndex);
            if (name != null)
            {
                res.Name = name;
            }
            res.DeviceId = Convert.ToInt32(treeListNode.GetValue(this.tcDeviceId.AbsoluteIndex));
            res.RoomId = Convert.ToInt32(treeListNode.GetValue(this.tcRoomId.AbsoluteIndex));
            res.ZoneId = Convert.ToInt32(treeListNode.GetValue(this.tcZoneId.AbsoluteIndex));

            // Type text that matches no resource string maps to Light in GetTypeEnumValue.
            res.DeviceType = GetTypeEnumValue(Convert.ToString(treeListNode.GetValue(this.tcType.AbsoluteIndex)));
            res.ParentId = Convert.ToInt32(treeListNode.GetValue(this.tcParentId.AbsoluteIndex));

            res.SPID = (SharedPropertyID)treeListNode.GetValue(this.tcSPID.AbsoluteIndex);
            res.ID = (int)treeListNode.GetValue(this.tlcID.AbsoluteIndex);

            return res;
        }

        /// <summary>
        /// Depth-first search by the ID column over treeNodes and all their descendants; returns
        /// the first match or null.
        /// </summary>
        private TreeListNode GetCurrentTreelistNodeFromProCytezaDevice(ProCytezaDevice device, ProCytezaDeviceList ssel, TreeListNodes treeNodes)
        {
            TreeListNode res = null;
            foreach (TreeListNode subnode in treeNodes)
            {
                int devid = Convert.ToInt32(subnode.GetValue(this.tlcID.AbsoluteIndex));
                if (device.ID == devid)
                {
                    res = subnode;
                    break;
                }
                else
                {
                    res = GetCurrentTreelistNodeFromProCytezaDevice(device, ssel, subnode.Nodes);
                    if (res != null)
                    {
                        break;
                    }
                }
            }
            return res;
        }

        public void TreeListToProCytezaDeviceList(TreeListNodes nodes, ProCytezaDeviceList ssel)
        {
            AddTreenodeToDeviceList(nodes, ssel);
        }

        /// <summary>
        /// Walks the tree in pre-order and keys each device by its entry ID as text; if a node
        /// fails, the error is traced and that node's subtree is skipped, since recursion happens
        /// inside the try.
        /// </summary>
        private void AddTreenodeToDeviceList(TreeListNodes nodes, ProCytezaDeviceList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                try
                {
                    ProCytezaDevice device = GetProCytezaDeviceFromTreeListNode(node);
                    ssel.Add(device.ID.ToString(), device);
                    AddTreenodeToDeviceList(node.Nodes, ssel);
                }
                catch (System.Exception exp)
                {
                    SimpleTrace.Error(exp.ToString());
                }
            }
        }

        /// <summary>
        /// Clears and refills treeList1 and expands every node; any error during the fill is traced
        /// and leaves the tree as far as it got.
        /// </summary>
        public void ProCytezaChannelListToTreeList(ProCytezaDeviceList ssel, TreeList tl)
        {
            try
            {
                TreeListNode tln = null;
                this.treeList1.ClearNodes();
                if (ssel.Count > 0)
                {
                    FillList(ssel);
                }

                this.treeList1.ExpandAll();
            }
            catch (System.Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
            }
        }

        private void FillList(ProCytezaDeviceList ssel)
        {
            // Resets all per-fill state so a re-import does not see devices from the previous
            // fill.
            this._usedNames.Clear();
            this.thereWasAtLeastOneDoubledName = false;
            this.FullQualifiedNamesOfAlreadyProcessedDevices = new List<string>();
            _DevicesIndexKeyed.Clear();
            IdsAlreadyAdded.Clear();
            foreach (ProCytezaDevice dev in ssel.Values)
            {
                //Creating dictionary with key over ID
                if(_DevicesIndexKeyed.ContainsKey(dev.ID) == false) { _DevicesIndexKeyed.Add(dev.ID, dev); }
            }

            foreach (ProCytezaDevice dev in ssel.Values)
            {
                // Devices are deduplicated by their zone.room.device triple, e.g. a zone with
                // ZoneId 2 gives "2.-1.-1"; a later device with the same triple is not placed.
                string fqnamedeviceindex = dev.ZoneId.ToString() + "." + dev.RoomId.ToString() + "." + dev.DeviceId.ToString();
                if(!this.FullQualifiedNamesOfAlreadyProcessedDevices.Contains(fqnamedeviceindex))
                {
                    this.AddNodeWithParents(dev, ssel);
                }
            }

            if (this.thereWasAtLeastOneDoubledName)
            {
                MsgBoxes.Error("There was at least one double name - this nodes were not imported/added to the list");
            }
        }

        /// <summary>
        /// Places the parent chain first so the parent node exists in the tree before the child is
        /// appended under it.
        /// </summary>
        private void AddNodeWithParents(ProCytezaDevice device, ProCytezaDeviceList ssel)
        {
            if (device.ParentId != -1)
            {    
                // The parent is added only if it is known in this fill and not yet appended;
                // recursion climbs up to the root zone.
                if(!IdsAlreadyAdded.Contains(device.ParentId) && _DevicesIndexKeyed.ContainsKey(device.ParentId) == true)
                {
                    AddNodeWithParents(_DevicesIndexKeyed[device.ParentId], ssel);
                }
            }

            TreeListNode parent = null;
            if (device.ParentId != -1)
            {
                // A ParentId absent from _DevicesIndexKeyed throws here and aborts the remaining
                // fill via the catch in ProCytezaChannelListToTreeList; a parent that is known but
                // not found in the tree gives null, so the device lands at root level.
                parent = GetCurrentTreelistNodeFromProCytezaDevice(_DevicesIndexKeyed[device.ParentId], ssel, this.treeList1.Nodes);
            }

            string fqnamedeviceindex = device.ZoneId.ToString() + "." + device.RoomId.ToString() + "." + device.DeviceId.ToString();
            // Recording the triple here also covers parents added through recursion, so FillList's
            // outer loop skips them afterwards.
            FullQualifiedNamesOfAlreadyProcessedDevices.Add(fqnamedeviceindex);

            this.treeList1.AppendNode(new object[] { device.Name, GetTypeStringValue(device.DeviceType),  device.DeviceId, device.RoomId, device.ZoneId, device.ParentId, device.GetInUse(), device.SPID, device.ID }, parent);
            IdsAlreadyAdded.Add(device.ID);
        }

        /// <summary>
        /// Maps a device type to the resource text shown in the type column; a type with no case
        /// gives an empty string.
        /// </summary>
        private object GetTypeStringValue(ProCytezaDeviceTypes type)
        {
            string sres = string.Empty;
            switch (type)
            {
                case ProCytezaDeviceTypes.Zone:
                    sres = InvisibleRes.ENUM_PROKNX_DEVICETYPE_ZONE;
                    break;
                case ProCytezaDeviceTypes.Room:
                    sres = InvisibleRes.ENUM_PROKNX_DEVICETYPE_ROOM;
                    break;
                case ProCytezaDeviceTypes.Light:
                    sres = InvisibleRes.ENUM_PROKNX_DEVICETYPE_LIGHT;
                    break;
                case ProCytezaDeviceTypes.Switch:
                    sres = InvisibleRes.ENUM_PROKNX_DEVICETYPE_SWITCH;
                    break;
                case ProCytezaDeviceTypes.Blind:
                    sres = InvisibleRes.ENUM_PROKNX_DEVICETYPE_BLIND;
                    break;
                case ProCytezaDeviceTypes.Thermostat:
                    sres = InvisibleRes.ENUM_PROKNX_DEVICETYPE_THERMOSTAT;
                    break;
                case ProCytezaDeviceTypes.Scene:
                    sres = InvisibleRes.ENUM_PROKNX_DEVICETYPE_SCENE;
                    break;
            }
            return sres;
        }

        /// <summary>
        /// Inverse of GetTypeStringValue; empty or unknown text falls back to Light.
        /// </summary>
        private ProCytezaDeviceTypes GetTypeEnumValue(string p)
        {
            ProCytezaDeviceTypes pres = ProCytezaDeviceTypes.Light;
            if (p == InvisibleRes.ENUM_PROKNX_DEVICETYPE_LIGHT)
            {
                pres = ProCytezaDeviceTypes.Light;
            }
            else if (p == InvisibleRes.ENUM_PROKNX_DEVICETYPE_SWITCH)
            {
                pres = ProCytezaDeviceTypes.Switch;
            }
            else if (p == InvisibleRes.ENUM_PROKNX_DEVICETYPE_BLIND)
            {
                pres = ProCytezaDeviceTypes.Blind;
            }
            else if (p == InvisibleRes.ENUM_PROKNX_DEVICETYPE_THERMOSTAT)
            {
                pres = ProCytezaDeviceTypes.Thermostat;
            }
            else if (p == InvisibleRes.ENUM_PROKNX_DEVICETYPE_SCENE)
            {
                pres = ProCytezaDeviceTypes.Scene;
            }
            else if (p == InvisibleRes.ENUM_PROKNX_DEVICETYPE_ZONE)
            {
                pres = ProCytezaDeviceTypes.Zone;
            }
            else if (p == InvisibleRes.ENUM_PROKNX_DEVICETYPE_ROOM)
            {
                pres = ProCytezaDeviceTypes.Room;
            }
            return pres;
        }


        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (this.treeList1.FocusedNode != null)
                {
                    this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
                    // Marks the dialog as changed so Cancel asks before closing.
                    this._Modified = true;
                }
            }
            catch (System.Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        /// <summary>
        /// The designer already gives this button DialogResult.Cancel; this handler overrides it.
        /// With changes pending, answering Yes to DataChanged.CheckYesNo closes with Cancel and any
        /// other answer closes with OK.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._Modified)
                {
                    var res = DataChanged.CheckYesNo(this);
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
            catch (System.Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }

        }

        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Runs on focus loss and, per the designer setting, on Enter; the value returned
                // by EditorUtils.GenerateChannelName replaces what was typed, and e.Cancel is
                // never set, so the cell is always left.
                string currentname = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, currentname, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
            }
            catch (System.Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
            }
        }

        /// <summary>
        /// The help button is hidden in the designer, so this handler is not reached through the
        /// toolbar.
        /// </summary>
        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Import();
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Export();
        }

        /// <summary>
        /// Exports the tree as shown, built by TreeListToProCytezaDeviceList; UnallowedNames is not
        /// filled into the exported list.
        /// </summary>
        private void Export()
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Filter = "XML files |*.xml|All files (*.*)|*.*";

            //default filename extension is .xml
            sd.DefaultExt = "xml";

            if (sd.ShowDialog() == DialogResult.OK)
            {
                ProCytezaDeviceList ssel = new ProCytezaDeviceList();
                TreeListToProCytezaDeviceList(this.treeList1.Nodes, ssel);

                TextWriter writer = null;
                try
                {
                    // The writer is closed in finally even when serialization fails; errors are
                    // shown in a message box and traced.
                    writer = new StreamWriter(sd.FileName);
                    XmlSerializer serializer = new XmlSerializer(ssel.GetType());
                    serializer.Serialize(writer, ssel);
                }
                catch (System.Exception exp)
                {
                    MsgBoxes.Error(exp.ToString());
                    SimpleTrace.Error("ProCyteza Channel Editor: Error exporting channels/events." + exp.ToString());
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
        /// Replaces the tree with the devices from an XML file; the stored list from EditValue is
        /// not replaced, so later imports still take SPIDs from that first list.
        /// </summary>
        private void Import()
        {
            TextReader reader = null;

            OpenFileDialog sd = new OpenFileDialog();
            ProCytezaDeviceList ssel = new ProCytezaDeviceList();
            sd.Filter = "XML files |*.xml|All files (*.*)|*.*";

            //default filename extension is .xml
            sd.DefaultExt = "xml";

            if (sd.ShowDialog() == DialogResult.OK)
            {
                
                try
                {
                    // read it back
                    reader = new StreamReader(sd.FileName);
                    XmlSerializer serializer = new XmlSerializer(ssel.GetType());
                    ssel = (ProCytezaDeviceList)serializer.Deserialize(reader);
                    // Counters restart at 1 and rise above every value found; entry IDs 2 and 5
                    // give a next entry ID of 6, and an empty file leaves all counters at 1.
                    _NextEntryID = 1;
                    _NextDeviceID = 1;
                    _NextRoomID = 1;
                    _NextZoneID = 1;
                    foreach (ProCytezaDevice dev in ssel.Values)
                    {
                        if (dev.ID >= _NextEntryID)
                        {
                            _NextEntryID = dev.ID + 1;
                        }
                        if (dev.DeviceType == ProCytezaDeviceTypes.Zone)
                        {
                            if (dev.ZoneId >= _NextZoneID)
                            {
                                _NextZoneID = dev.ZoneId + 1;
                            }
                        }
                        else if (dev.DeviceType == ProCytezaDeviceTypes.Room)
                        {
                            if (dev.RoomId >= _NextRoomID)
                            {
                                _NextRoomID = dev.RoomId + 1;
                            }
                        }
                        else
                        {
                            if (dev.DeviceId >= _NextDeviceID)
                            {
                                _NextDeviceID = dev.DeviceId + 1;
                            }
                        }
                    }


                    //Retaining SPIDs if it is a reimport
                    foreach (ProCytezaDevice setDevice in ssel.Values)
                    {
                        ProCytezaDevice possibleOldDevice = null;
                        foreach (ProCytezaDevice oldDevice in this._ProCytezaChannelEntryList.Values)
                        {
                            // A device counts as the same as an old one when zone id, room id and
                            // device id all match; the first match wins.
                            if (setDevice.ZoneId == oldDevice.ZoneId && setDevice.RoomId == oldDevice.RoomId && setDevice.DeviceId == oldDevice.DeviceId)
                            {
                                possibleOldDevice = oldDevice;
                                break;
                            }
                        }

                        if (possibleOldDevice != null)
                        {
                            setDevice.SetSPID(possibleOldDevice.GetSPID());
                        }
                        else
                        {
                            // Devices with no counterpart get a new SharedPropertyID.
                            setDevice.SetSPID(new SharedPropertyID());
                        }
                    }
                    // Benutzeroberfläche aufbauen
                    this.ProCytezaChannelListToTreeList(ssel, this.treeList1);
                }
                catch (System.Exception exp)
                {
                    // Import errors are only traced, with no message box, and the tree keeps
                    // whatever state it had reached.
                    SimpleTrace.Error("ProCyteza Channel Editor - Error importing channels: " + exp.Message);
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

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {
        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void repositoryItemComboBoxDataType_Validating(object sender, CancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Zones and rooms keep their type: the editor for the type column is cancelled on their
        /// rows, while their other editable cells stay open.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode selected = this.treeList1.FocusedNode;
            int absolutecolumnIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            ProCytezaDeviceTypes selectedtype = GetTypeEnumValue(Convert.ToString(selected.GetValue(this.tcType.AbsoluteIndex)));
            if (selectedtype == ProCytezaDeviceTypes.Zone || selectedtype == ProCytezaDeviceTypes.Room)
            {
                if (absolutecolumnIndex == tcType.AbsoluteIndex)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
