/*
 * Edits a tree of typed channels in a dialog, where top-level nodes are devices and Device or
 * Object nodes can hold child channels. Setting EditValue copies the incoming list, raises the ID
 * counter past its keys and rebuilds the tree, adding each parent before its children. The toolbar
 * adds devices, siblings or sub-channels, deletes the focused node, and imports or exports the
 * list as XML. Reading EditValue walks the tree back into a new list keyed by channel ID. Every
 * add path shares _NextEntryID and _UnallowedNames, and each node holds its channel's values in
 * seven columns in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.Definitions.AzureIotHubService;
using DevExpress.XtraEditors;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editors.AzureIotHubService
{
	/// <summary>
	/// Summary description for DeviceStructureChannelsEditorForm.
	/// </summary>
	public class DeviceStructureChannelsEditorForm : DevExpress.XtraEditors.XtraForm
	{                
        /// <summary>
        /// ID given to the next new channel. The EditValue setter and Import raise it past every ID
        /// they see, and each add increments it.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Names already in use. Each added name is recorded here and passed to the name generator,
        /// and the EditValue getter hands out a copy.
        /// </summary>
        Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
        /// <summary>
        /// Topic strings accepted so far by the topic validator, used to reject a topic that is
        /// already taken.
        /// </summary>
        private List<string> _topics = new List<string>();

        /// <summary>
        /// Set only when a node is deleted. The cancel handler reads it to decide whether to ask
        /// before closing.
        /// </summary>
        private bool _Modified;


        /// <summary>
        /// Copy of the list last passed to the EditValue setter. Import matches imported channel
        /// names against this copy, not against the current tree.
        /// </summary>
        private Sydefen.Definitions.AzureIotHubService.DeviceStructureChannelList _DeviceStructureChannelEntryList = new Sydefen.Definitions.AzureIotHubService.DeviceStructureChannelList();
        /// <summary>
        /// saves all TreeListNodes (Channels) index keyed - index is node.ID
        /// </summary>
        private Dictionary<int, DeviceStructureChannel> _NodesIndexKeyed = new Dictionary<int, DeviceStructureChannel>();

        /// <summary>
        /// IDs already appended to the tree during FillList, so a channel added early as someone's
        /// parent is not added a second time.
        /// </summary>
        private List<int> IdsAlreadyAdded = new List<int>();

        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        /// <summary>
        /// Clicking runs btnAddItem_ItemClick, which adds a device or a sibling of the focused
        /// channel.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem btnAddSite;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        /// <summary>
        /// Clicking runs btnAddSubItem_ItemClick, which adds a child of the focused channel.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem btnAddDevice;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRootId;

		public DeviceStructureChannelsEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//			
			InitializeComponent();

            // The combo lists the type strings in this order, and these are the same strings
            // GetChannelTypeEnum maps back to enum values.
            this.repositoryItemComboBoxDataType.Items.Add(GetChannelTypeString(DeviceStructureChannelType.Device));
            this.repositoryItemComboBoxDataType.Items.Add(GetChannelTypeString(DeviceStructureChannelType.Object));
            this.repositoryItemComboBoxDataType.Items.Add(GetChannelTypeString(DeviceStructureChannelType.Bool));
            this.repositoryItemComboBoxDataType.Items.Add(GetChannelTypeString(DeviceStructureChannelType.Integer));
            this.repositoryItemComboBoxDataType.Items.Add(GetChannelTypeString(DeviceStructureChannelType.UInt));
            this.repositoryItemComboBoxDataType.Items.Add(GetChannelTypeString(DeviceStructureChannelType.Float));
            this.repositoryItemComboBoxDataType.Items.Add(GetChannelTypeString(DeviceStructureChannelType.String));

            // Hooked up here so that the data type rules in treeList1_ShowingEditor run before any
            // cell editor opens.
            this.treeList1.ShowingEditor += new CancelEventHandler(this.treeList1_ShowingEditor);
		}

        public DeviceStructureChannelList EditValue
		{
            get
            {
                // Builds a fresh list from the tree on every read, so edits made in the grid show
                // up. Keys are the channel IDs as strings.
                DeviceStructureChannelList sel = new DeviceStructureChannelList();
				TreeListToDeviceStructureChannelList(treeList1.Nodes, sel);

				// unallowed names
				sel.UnallowedNames = new Sydefen.Definitions.Common.StringList();
				if (_UnallowedNames != null)
				{
					sel.UnallowedNames.AddRange(_UnallowedNames);
				}
				return sel;
			}
			set
			{
				if (value != null)
				{
                    
                    // Each key must parse as an integer. The largest key becomes the base for new
                    // IDs: for keys "1", "4" and "2" with the counter at 0, it ends at 4, then 5
                    // after the increment. A null value leaves the form unchanged.
                    _DeviceStructureChannelEntryList.Clear();
					foreach (string key in value.Keys)
					{
						_DeviceStructureChannelEntryList.Add(key, value[key]);
						int id = Convert.ToInt32(key);
						if (id > _NextEntryID)
						{
							_NextEntryID = id;
						}
					}
					// Runs even for an empty list, so with the counter at 0 the first new ID is 1.
					_NextEntryID++;

					DeviceStructureChannelListToTreeList(_DeviceStructureChannelEntryList, treeList1);

					// unallowed names
					_UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}


		private void btnAddItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treeList1.PostEditor();

			TreeListNode focusedNode = treeList1.FocusedNode;

			int focusedId = -1;

            // a device is a 'first level channel'
			// there may not be more than one of its kind
			if (focusedNode == null || ((int)focusedNode.GetValue(tcParentId.AbsoluteIndex)) == -1)
			{
				AddNewDevice();
			}
			else
			{
				AddNewSubItem(focusedNode.ParentNode);
			}
		}

		private void btnAddSubItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treeList1.PostEditor();

			TreeListNode focusedNode = treeList1.FocusedNode;

			int focusedId = -1;
			// With nothing focused there is no parent to add to, so a device is created instead.
			if (focusedNode == null)
			{
				AddNewDevice();
			}
			else
			{
				AddNewSubItem(focusedNode);
			}
		}

		/// <summary>
        /// Add a new device
        /// </summary>
		private void AddNewDevice()
		{
            // Row values follow the column order: name, type string, parent ID, root ID, in-use
            // flag, SPID, ID. A device gets parent -1 and uses its own ID as root ID.
            string newName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, string.Empty, InvisibleRes.AZURE_IOTHUB_NAME_BASE_DEVICE, _UnallowedNames, "000");
			DeviceStructureChannelType newType = DeviceStructureChannelType.Device;
            
            bool inUseChannel = false;
            SharedPropertyID spid = new SharedPropertyID();

            int newParentID = -1;
            
            TreeListNode bNode = treeList1.AppendNode(new object[] { newName, GetChannelTypeString(newType), newParentID, _NextEntryID, inUseChannel, spid, _NextEntryID }, -1);

			// Recording the name here lets later generated names and the EditValue getter see it.
			_UnallowedNames.Add(newName);
			_NextEntryID++;

			// The image index is the numeric value of the Device enum member.
			bNode.ImageIndex = (int)(newType);
			treeList1.SetFocusedNode(bNode);
        }
        /// <summary>
        /// Add a new subitem/subchannel to one of the devices
        /// </summary>
        /// <param name="parentNode"></param>
		private void AddNewSubItem(TreeListNode parentNode)
		{
			if (parentNode == null)
			{
				return;
			}

            // New sub-channels default to Float. The generated name is built before the parent
            // check, but nothing is stored if that check returns early.
            string newName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, InvisibleRes.AZURE_IOTHUB_NAME_BASE_OBJECT + _NextEntryID, InvisibleRes.AZURE_IOTHUB_NAME_BASE_OBJECT, _UnallowedNames, "000");
            DeviceStructureChannelType newType = DeviceStructureChannelType.Float;

            // Only Device and Object channels accept children. Adding under any other type returns
            // with no change.
            DeviceStructureChannel parentChannel = GetChannelFromTreeListNode(parentNode);
            // don't want a subcannel of a string! "string.sub string" is complety wrong
            if (parentChannel.ChannelType != DeviceStructureChannelType.Device && parentChannel.ChannelType != DeviceStructureChannelType.Object)
            {
                return;
            }

            bool inUseChannel = false;
            // The child takes the parent's ID as ParentId and inherits its RootId. For example,
            // under device 5 (root 5), a new channel with ID 6 gets parent 5 and root 5.
            TreeListNode bNode = treeList1.AppendNode(new object[] { newName, GetChannelTypeString(newType), parentChannel.ID, parentChannel.RootId, inUseChannel, new SharedPropertyID(), _NextEntryID }, parentNode);

            _UnallowedNames.Add(newName);
            _NextEntryID++;

            bNode.ImageIndex = 0;
            treeList1.SetFocusedNode(bNode);
		}


        /// <summary>
        /// Maps a channel type to its display string. Any value not listed gives an empty string.
        /// </summary>
        private string GetChannelTypeString(DeviceStructureChannelType type)
        {
            string returnValue = string.Empty;
            switch (type)
            {
                case DeviceStructureChannelType.Bool:
                    returnValue = InvisibleRes.ENUM_AZUREIOTHUB_TYPE_BOOL;
                    break;
                case DeviceStructureChannelType.Device:
                    returnValue = InvisibleRes.ENUM_AZUREIOTHUB_TYPE_DEVICE;
                    break;
                case DeviceStructureChannelType.Float:
                    returnValue = InvisibleRes.ENUM_AZUREIOTHUB_TYPE_FLOAT;
                    break;
                case DeviceStructureChannelType.Integer:
                    returnValue = InvisibleRes.ENUM_AZUREIOTHUB_TYPE_INTEGER;
                    break;
                case DeviceStructureChannelType.Object:
                    returnValue = InvisibleRes.ENUM_AZUREIOTHUB_TYPE_OBJECT;
                    break;
                case DeviceStructureChannelType.String:
                    returnValue = InvisibleRes.ENUM_AZUREIOTHUB_TYPE_STRING;
                    break;
                case DeviceStructureChannelType.UInt:
                    returnValue = InvisibleRes.ENUM_AZUREIOTHUB_TYPE_UINT;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Inverse of GetChannelTypeString. A string that matches none of the known display
        /// strings, including null, comes back as Bool.
        /// </summary>
        private DeviceStructureChannelType GetChannelTypeEnum(string sValue)
        {
            DeviceStructureChannelType returnValue = DeviceStructureChannelType.Bool;

            if (sValue == InvisibleRes.ENUM_AZUREIOTHUB_TYPE_BOOL)
            {
                returnValue = DeviceStructureChannelType.Bool;
            }
            else if (sValue == InvisibleRes.ENUM_AZUREIOTHUB_TYPE_DEVICE)
            {
                returnValue = DeviceStructureChannelType.Device;
            }
            else if (sValue == InvisibleRes.ENUM_AZUREIOTHUB_TYPE_FLOAT)
            {
                returnValue = DeviceStructureChannelType.Float;
            }
            else if (sValue == InvisibleRes.ENUM_AZUREIOTHUB_TYPE_INTEGER)
            {
                returnValue = DeviceStructureChannelType.Integer;
            }
            else if (sValue == InvisibleRes.ENUM_AZUREIOTHUB_TYPE_OBJECT)
            {
                returnValue = DeviceStructureChannelType.Object;
            }
            else if (sValue == InvisibleRes.ENUM_AZUREIOTHUB_TYPE_STRING)
            {
                returnValue = DeviceStructureChannelType.String;
            }
            else if (sValue == InvisibleRes.ENUM_AZUREIOTHUB_TYPE_UINT)
            {
                returnValue = DeviceStructureChannelType.UInt;
            }
            
            return returnValue;
        }


		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            {
                try
                {
                    // Removes the focused node. Any failure is shown in a message box and traced.
                    if (treeList1.FocusedNode != null)
                    {
                        // remove channel in list
                        treeList1.Nodes.Remove(treeList1.FocusedNode);

                        _Modified = true;
                    }
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.Message);
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

		/// <summary>
		/// Fills ssel with every channel in the given node collection, parents before children,
		/// with depth-first ordering.
		/// </summary>
		public void TreeListToDeviceStructureChannelList(TreeListNodes nodes, DeviceStructureChannelList ssel)
		{
			// add all treenodes recursively
			AddTreenodeToNodeList(nodes, ssel);
		}


		private void AddTreenodeToNodeList(TreeListNodes nodes, DeviceStructureChannelList ssel)
		{
			foreach (TreeListNode node in nodes)
			{
				try
				{
					// get channel from node
                    DeviceStructureChannel channel = GetChannelFromTreeListNode(node);

                    // The key is the channel ID as a string, the same form the EditValue setter
                    // parses back with Convert.ToInt32.
                    ssel.Add(channel.ID.ToString(), channel);

					// add all child nodes
					AddTreenodeToNodeList(node.Nodes, ssel);
				}
				catch (Exception ex)
				{
					// Anything thrown for a node, such as a bad cast or a failed Add, skips that
					// node and its whole subtree, and the error is only traced.
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

        /// <summary>
        /// Rebuilds a channel from one node's column values. The in-use column is not read, and the
        /// SPID and ID cells must hold a SharedPropertyID and a boxed int, or the casts throw.
        /// </summary>
        private DeviceStructureChannel GetChannelFromTreeListNode(TreeListNode treeListNode)
        {
            DeviceStructureChannel channel = new DeviceStructureChannel();
			
			string tmpName = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
			if (tmpName != null)
			{
				channel.Name = tmpName;
			}

            channel.ChannelType = GetChannelTypeEnum((string)treeListNode.GetValue(tcDataType.AbsoluteIndex));
            channel.ParentId = Convert.ToInt32(treeListNode.GetValue(tcParentId.AbsoluteIndex));
            channel.RootId = Convert.ToInt32(treeListNode.GetValue(tcRootId.AbsoluteIndex));
			channel.SPID = (SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
            channel.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
	        
            return channel;
        }


        /// <summary>
        /// Replaces everything in treeList1 with the channels in ssel. treeList1 is the tree that
        /// gets filled.
        /// </summary>
        public void DeviceStructureChannelListToTreeList(DeviceStructureChannelList ssel, TreeList tl)
		{
			// clear treelist
			treeList1.Nodes.Clear();

			this.treeList1.SuspendLayout();
			try
			{
				TreeListNode iNode = null;

				// An empty list leaves the tree empty. Errors while filling are traced, and
				// whatever nodes were added before the error stay.
				if (ssel.Count > 0)
				{
					FillList(ssel);
				}

				treeList1.ExpandAll();
				
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			this.treeList1.ResumeLayout();

			this.treeList1.Refresh();
		}


        /// <summary>
        /// Works in two passes. The first indexes every channel by ID so a parent can be found
        /// before it has a node. The second adds each channel that is not yet in the tree.
        /// </summary>
        private void FillList(DeviceStructureChannelList ssel)
		{
			_NodesIndexKeyed.Clear();
			IdsAlreadyAdded.Clear();

			// index keyed list
            foreach (DeviceStructureChannel channel in ssel.Values)
			{
				// When IDs repeat, only the first channel with that ID is indexed.
				if (!_NodesIndexKeyed.ContainsKey(channel.ID))
				{
					_NodesIndexKeyed.Add(channel.ID, channel);
				}
			}

			// fill
            foreach (DeviceStructureChannel channel in ssel.Values)
			{
				// For example, with the list order child 7 (parent 3) then device 3, processing 7
				// adds 3 first and then 7 under it. Device 3 is then skipped because it is already
				// recorded.
				if (!IdsAlreadyAdded.Contains(channel.ID))
				{
					AddNodeWithParents(channel, ssel);
				}
			}

		}

		private void AddNodeWithParents(DeviceStructureChannel node, DeviceStructureChannelList ssel)
		{
			// Recurses up the parent chain so the parent's TreeListNode exists before this node is
			// appended under it.
			if (node.ParentId != -1 && !IdsAlreadyAdded.Contains(node.ParentId) && _NodesIndexKeyed.ContainsKey(node.ParentId))
			{
				// add parent first
				AddNodeWithParents(_NodesIndexKeyed[node.ParentId], ssel);
			}

			TreeListNode parentNode = null;
			// get parent node
			// the channel may be any channel (not only a device)
			if (node.ParentId != -1)
			{
				// A channel whose parent ID is not in the list is not added at all, and is not
				// recorded in IdsAlreadyAdded.
				if (!_NodesIndexKeyed.ContainsKey(node.ParentId))
				{
                    // search for parent node - is if the channel is one of the channels which shoud be imported this is a technical error
					// it is okay otherwise since we may import channles for an existing device
					return;
				}
				parentNode = GetTreelistNodeFromSnmpNode(_NodesIndexKeyed[node.ParentId], ssel,treeList1.Nodes);
			}
			// Same column order as the add methods. Here ParentId, RootId, in-use and SPID come
			// from the stored channel instead of defaults.
			treeList1.AppendNode(new object[] { node.Name, GetChannelTypeString(node.ChannelType), node.ParentId, node.RootId, node.GetInUse(), node.SPID, node.ID }, parentNode);
            
            // Marks the ID as added so FillList and later parent recursion skip it.
            IdsAlreadyAdded.Add(node.ID);
        }


        /// <summary>
        /// get corresponding channel[TreeListNode] for a given channel[SnmpTreeNode] - but only from a given branch
        /// </summary>
        private TreeListNode GetTreelistNodeFromSnmpNode(DeviceStructureChannel snmpNode, DeviceStructureChannelList ssel, TreeListNodes treeNodes)
		{
			// Searches depth-first through treeNodes and their descendants for the node whose ID
			// column equals the channel's ID. It returns null if none matches. Each call rebuilds
			// a channel for every node it visits.
			TreeListNode result = null;

			int id = snmpNode.ID;
            foreach (TreeListNode treeNode in treeNodes)
            {
				DeviceStructureChannel treecchannel = GetChannelFromTreeListNode(treeNode);
				if (treecchannel.ID.Equals(id))
				{
					result = treeNode;
					break;
				}
				else
				{
					// search in childnodes
					result = GetTreelistNodeFromSnmpNode(snmpNode, ssel, treeNode.Nodes);
					if (result != null)
					{
						break;
					}
				}
			}

			return result;
		}


		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// Without a deletion the dialog just cancels. After a deletion, a Yes from
				// DataChanged.CheckYesNo cancels, and any other answer closes with OK.
				if (_Modified)
				{
					DialogResult ret = DataChanged.CheckYesNo(this);

					if (ret == DialogResult.Yes)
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
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}


		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            int index = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            DeviceStructureChannel channel = GetChannelFromTreeListNode(node);
            // Only the data type column is restricted, and every other column opens its editor
            // normally.
            if (index == this.tcDataType.AbsoluteIndex)
            {
                // A top-level node's type is fixed.
                if (node.ParentNode == null)
                {
                    // a device's ChannelType may not be chaged
                    e.Cancel = true;
                }

                // an object may only have objects or other channell types (or no child at all)
                if (channel.ChannelType == DeviceStructureChannelType.Object && node.HasChildren)
                {
                    e.Cancel = true;
                    // first remove the children or change the value from 'object' and then to something else
                    // it's not worth the effort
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


        private void Import()
        {
            System.IO.TextReader textReader = null;

            OpenFileDialog dlg = new OpenFileDialog();
            DeviceStructureChannelList dsChannels = new DeviceStructureChannelList();
            // The same filter and extension are used by Export, so exported files show up here by
            // default.
            dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlg.DefaultExt = "xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    textReader = new StreamReader(dlg.FileName);

                    System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(dsChannels.GetType());
                    // The file must deserialize as a DeviceStructureChannelList, or the error is
                    // only traced and the tree is left unchanged.
                    dsChannels = (DeviceStructureChannelList)deserializer.Deserialize(textReader);

                    foreach (DeviceStructureChannel importDsChannel in dsChannels.Values)
                    {
                        // Keeps new IDs above the imported ones. For example, with the counter at
                        // 5 and imported IDs 3 and 9, it becomes 10.
                        if (importDsChannel.ID >= _NextEntryID)
                        {
                            _NextEntryID = importDsChannel.ID + 1;
                        }
                        DeviceStructureChannel existingChannel = null;

                        // An imported channel whose name matches a channel from the last EditValue
                        // setter reuses that channel's SPID. Otherwise it gets a new one.
                        foreach (DeviceStructureChannel currentChannel in _DeviceStructureChannelEntryList.Values)
                        {
                            if (importDsChannel.Name == currentChannel.Name)
                            {
                                existingChannel = currentChannel;
                                break;
                            }
                        }
                        if (existingChannel != null)
                        {
                            importDsChannel.SetSPID(existingChannel.GetSPID());
                        }
                        else
                        {
                            importDsChannel.SetSPID(new SharedPropertyID());
                        }
                    }
                    // The imported list replaces the tree's contents instead of being merged into
                    // it. _DeviceStructureChannelEntryList itself is not changed.
                    DeviceStructureChannelListToTreeList(dsChannels, treeList1);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DeviceStructure Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    // Closes the reader on success and on failure.
                    if (textReader != null)
                    {
                        textReader.Close();
                    }
                }
            }
        }

		
		private void Export()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dlg.DefaultExt = "xml";
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
                // Exports the tree as it currently is, built the same way as the EditValue getter
                // but without the unallowed names.
                DeviceStructureChannelList ssel = new DeviceStructureChannelList();
				TreeListToDeviceStructureChannelList(treeList1.Nodes, ssel);
					
				System.IO.TextWriter textWriter = null;

				try
				{
					textWriter = new StreamWriter(dlg.FileName);
						
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
					serializer.Serialize(textWriter, ssel);
				}
				catch (Exception ex)
				{
					// Failures are both shown and traced. The writer is closed in finally, as in
					// Import.
					MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("DeviceStructure Channel Editor: Error exporting channels/events." + ex.ToString());
				}
				finally
				{
					if (textWriter != null)
					{
						textWriter.Close();
					}
				}

			}
		}

		private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
		{

		}


		
		/// <summary>
		/// repositoryItemTextEditTopic
		/// Validate topic
		/// </summary>
		private void repositoryItemTextEditTopic_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				TextEdit textEdit = (TextEdit)sender;
				string oldStringValue = (string)textEdit.OldEditValue;
				string stringValue = (string)textEdit.EditValue;

				// topic was changed?
				if (oldStringValue != stringValue)
				{
					// check double topic
					if (_topics.Contains(stringValue))
					{
						// don't allow double topic entry
						e.Cancel = true;
					}
					else
					{
						if (_topics.Contains(oldStringValue))
						{
							_topics.Remove(oldStringValue);
						}

						_topics.Add(stringValue);
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
        }
        #region Form Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{

			// Only managed components are released, and only on an explicit dispose.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceStructureChannelsEditorForm));
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.btnAddSite = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddDevice = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcRootId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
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
            this.btnAddSite,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.btnAddDevice});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 8;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddSite),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddDevice),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // btnAddSite
            // 
            resources.ApplyResources(this.btnAddSite, "btnAddSite");
            this.btnAddSite.Id = 0;
            this.btnAddSite.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAdd_Glyph;
            this.btnAddSite.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnAddSite.ImageOptions.ImageIndex")));
            this.btnAddSite.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnAddSite.ImageOptions.LargeImageIndex")));
            this.btnAddSite.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAddSite.ImageOptions.SvgImage")));
            this.btnAddSite.Name = "btnAddSite";
            this.btnAddSite.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddItem_ItemClick);
            // 
            // btnAddDevice
            // 
            resources.ApplyResources(this.btnAddDevice, "btnAddDevice");
            this.btnAddDevice.Id = 7;
            this.btnAddDevice.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAddSubItem_Glyph;
            this.btnAddDevice.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnAddDevice.ImageOptions.ImageIndex")));
            this.btnAddDevice.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnAddDevice.ImageOptions.LargeImageIndex")));
            this.btnAddDevice.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAddDevice.ImageOptions.SvgImage")));
            this.btnAddDevice.Name = "btnAddDevice";
            this.btnAddDevice.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddSubItem_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcDataType,
            this.tcParentId,
            this.tcRootId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemComboBoxDataType});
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
            this.tcDataType.ColumnEdit = this.repositoryItemComboBoxDataType;
            this.tcDataType.FieldName = "Data type";
            this.tcDataType.Name = "tcDataType";
            // 
            // repositoryItemComboBoxDataType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxDataType, "repositoryItemComboBoxDataType");
            this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
            this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
            this.repositoryItemComboBoxDataType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxDataType_Validating);
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.FieldName = "ParentId";
            this.tcParentId.Name = "tcParentId";
            // 
            // tcRootId
            // 
            resources.ApplyResources(this.tcRootId, "tcRootId");
            this.tcRootId.FieldName = "Root Id";
            this.tcRootId.Name = "tcRootId";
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
            // DeviceStructureChannelsEditorForm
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
            this.Name = "DeviceStructureChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
        /// <summary>
        /// Empty, so data type edits always pass validation. The allowed cases are enforced
        /// earlier, when the editor is about to open.
        /// </summary>
        private void repositoryItemComboBoxDataType_Validating(object sender, CancelEventArgs e)
        {
        }
        #endregion
    }
}
