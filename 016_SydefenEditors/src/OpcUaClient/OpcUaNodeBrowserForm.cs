/*
 * Browses the address space of an OPC UA server in a DevExpress tree one level at a time, and
 * shows the attributes of the focused node. When the form is shown, a root entry is created and
 * its children are fetched with EasyUAClient.BrowseDataNodes. Object-class children get a blank
 * placeholder child so they can be expanded, and expanding one fetches its own children on demand.
 * Every tree node carries a NodeInfo in its Tag that records whether its children were loaded and
 * caches values read from the server. Focusing a node reads its value and attributes unless the
 * form is browse-only, and _SelectedNodeInfo keeps the last focused or expanded entry for the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Utils;
using OpcLabs.EasyOpc.UA;
using OpcLabs.EasyOpc.UA.AddressSpace;
using OpcLabs.EasyOpc.UA.Navigation;
using OpcLabs.EasyOpc.UA.OperationModel;


namespace Sydefen.Editors.OpcUaClient
{
    public partial class OpcUaNodeBrowserForm : XtraForm
    {
        /// <summary>
        /// Counts the Variable-class children added to the tree so far; it is raised on the UI
        /// thread through IncrementObjectCount and shown in label_NumberOfObjects.
        /// </summary>
        public int ObjectCount = 0;

        /// <summary>
        /// Client and endpoint are supplied by the caller and shared by every browse and read in
        /// this form.
        /// </summary>
        private EasyUAClient _EasyUAClient;
        private UAEndpointDescriptor _epDesc;
        private long NumericIdentifierOfDataType;
        private bool _NodesLoaded = false;

        private TreeList tempTreeView = new TreeList();
        private int _nextId = 1;

        /// <summary>
        /// Public so the caller can read the chosen node after the dialog closes; it is null when a
        /// tree node without a Tag raised the event.
        /// </summary>
        public NodeInfo _SelectedNodeInfo = null;

        /// <summary>
        /// When true, PrintNodeInfos returns at once, so focusing a node only updates the selection
        /// and the detail fields stay empty.
        /// </summary>
        private bool _BrowseOnly;
        
        public OpcUaNodeBrowserForm(Sydefen.Definitions.OpcUaClient.ServerConnection server,UANodeElement nodeToPreSelect, bool browseOnly, EasyUAClient easyUaClient,UAEndpointDescriptor epDescriptor)
        {
            // Loading is deferred to the Shown event, so the first browse runs once the window and
            // its handle exist, which the BeginInvoke in IncrementObjectCount needs.
            InitializeComponent();
            
            this.label_Endpoint.Text = server.EndpointUrl;

            this._EasyUAClient = easyUaClient;
            this._epDesc = epDescriptor;
            this._BrowseOnly = browseOnly;

            Shown += OPCBrowserForm_Shown;
            treeView_Nodes.AfterFocusNode += TreeView_Nodes_AfterFocusNode;
            treeView_Nodes.AfterExpand += TreeView_Nodes_AfterExpand;
            KeyUp += OPCBrowserForm_KeyUp;
        }
        

        /// <summary>
        /// Loads the children of an expanded node the first time it opens, replacing the blank
        /// placeholder child, and makes that node the selected one.
        /// </summary>
        private void TreeView_Nodes_AfterExpand(object sender, NodeEventArgs e)
        {
            _SelectedNodeInfo = null;
            if (e != null && e.Node != null && e.Node.Tag != null)
            {
                _SelectedNodeInfo = (NodeInfo)e.Node.Tag;
            }
            else
            {
                _SelectedNodeInfo = null;
            }
            
            try
            {
                _SelectedNodeInfo = (NodeInfo)e.Node.Tag;
                UANodeElement ne = null;
                if (_SelectedNodeInfo != null)
                {
                    ne = _SelectedNodeInfo.uaElement;
                }

                // A node whose Tag is not a NodeInfo, or that has no uaElement, throws here or on
                // the next line, and the empty catch leaves the tree as it was.
                if (!_SelectedNodeInfo.ContentAlreadyLoaded)
                {
                    // The node's BrowsePath becomes the prefix for its children's paths;
                    // browseSubfolders false loads one level only.
                    GetAllChildsForNodeRecursive(treeView_Nodes, e.Node, _SelectedNodeInfo, ne.BrowsePath, false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Each focus change updates the selection and refreshes the detail fields through
        /// PrintNodeInfos.
        /// </summary>
        private void TreeView_Nodes_AfterFocusNode(object sender, NodeEventArgs e)
        {
            if (e != null && e.Node != null && e.Node.Tag != null)
            {
                _SelectedNodeInfo = (NodeInfo)e.Node.Tag;
            }
            else
            {
                _SelectedNodeInfo = null;
            }

            _SelectedNodeInfo = (NodeInfo)e.Node.Tag;
            PrintNodeInfos(_SelectedNodeInfo, e.Node);
        }

        /// <summary>
        /// Builds the tree from scratch: one root entry with no uaElement, whose first level is
        /// fetched at once.
        /// </summary>
        private void OPCBrowserForm_Shown(object sender, EventArgs e)
        {
            treeView_Nodes.ClearNodes();
            NodeInfo RootNodeInfo = new NodeInfo()
            {
                Name = "root"
            };

            TreeListNode tlNode = treeView_Nodes.AppendNode(new object[] {"root"}, -1);
            tlNode.Tag = RootNodeInfo;

            _SelectedNodeInfo = RootNodeInfo;
            
            if (!RootNodeInfo.ContentAlreadyLoaded)
            {
                // With uaElement null, GetAllChildsForNodeRecursive browses from the server's
                // default starting point instead of a node id.
                GetAllChildsForNodeRecursive(treeView_Nodes, tlNode, RootNodeInfo, null);
            }
            // Marks the root loaded, so expanding it later does not browse again.
            RootNodeInfo.ContentAlreadyLoaded = true;
        }

        /// <summary>
        /// Appends ni under baseNode and then, depth first, each of its SubNodes under the new tree
        /// node, rebuilding a NodeInfo subtree as tree rows.
        /// </summary>
        private void AddNodeToListRecursive(NodeInfo ni,TreeList treeView, TreeListNode baseNode)
        {
            var nextNode = treeView.AppendNode(new object[] { ni.Name }, baseNode);
            nextNode.Tag = ni;

            foreach (var item in ni.SubNodes)
            {
                AddNodeToListRecursive(item, treeView_Nodes, nextNode);
            }
        }
        
        /// <summary>
        /// BeginInvoke queues the increment on the UI thread, so the count and label change in
        /// order even when called during a long browse.
        /// </summary>
        private void IncrementObjectCount()
        {
            this.BeginInvoke(new Action(delegate
            {
                label_NumberOfObjects.Text = (++this.ObjectCount).ToString();
            }));
        }



        /// <summary>
        /// Replaces the children of baseNode with the nodes the server returns for it.
        /// Variable-class nodes become leaves and count towards ObjectCount; Object-class nodes get
        /// either a full recursive load or a blank placeholder child. Other node classes are
        /// dropped. Each browse or append failure is swallowed, so a server that cannot be reached
        /// leaves baseNode with no children but still marked loaded.
        /// </summary>
        private void GetAllChildsForNodeRecursive(TreeList treeView,TreeListNode baseNode,NodeInfo baseNodeInfo,UABrowsePath browsePath = null,bool browseSubfolders = false)
        {
            // Removes the placeholder child added below, so the real children do not sit next to
            // an empty row.
            baseNode.Nodes.Clear();
            

            UANodeElementCollection foldersToAnalyze = new UANodeElementCollection();
            UANodeElementCollection variablesToAnalyze = new UANodeElementCollection();


            UANodeElementCollection nodes = new UANodeElementCollection();
            try
            {
                // Only the root NodeInfo has no uaElement, so it takes the first branch; every
                // other node is browsed by its own NodeId.
                if (baseNode == null || baseNodeInfo.uaElement == null)
                {
                    nodes = _EasyUAClient.BrowseDataNodes(_epDesc);
                }
                else
                {
                    nodes = _EasyUAClient.BrowseDataNodes(_epDesc, ((NodeInfo)baseNode.Tag).uaElement.NodeId);
                }


                foreach (UANodeElement ne in nodes)
                {
                    // The Variable list is drawn first, so leaf variables appear above expandable
                    // objects under the same parent.
                    if (ne.NodeClass == UANodeClass.Variable)
                    {
                        foldersToAnalyze.Add(ne);
                    }
                    else if (ne.NodeClass == UANodeClass.Object)
                    {
                        variablesToAnalyze.Add(ne);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Set before the children are added, so a failure in the loops below does not cause
            // the node to be browsed again on its next expand.
            baseNodeInfo.ContentAlreadyLoaded = true;
            //Variables
            try
            {
                foreach (var ne in foldersToAnalyze)
                {
                    try
                    {
                        UABrowsePath path;
                        // The child's path is a copy of the parent's path followed by the relative
                        // elements the browse returned for the child; a parent path A/B and a
                        // child element C give A/B/C, stored back on the element.
                        if (browsePath != null)
                        {
                            path = new UABrowsePath(browsePath);
                        }
                        else
                        {
                            path = new UABrowsePath();
                        }
                        path.AppendRelative(ne.BrowsePath.Elements);
                        ne.BrowsePath = path;

                        NodeInfo nextInfo = new NodeInfo()
                        {
                            Name = ne.DisplayName,
                            uaElement = ne
                        };
                        TreeListNode tlNode = treeView.AppendNode(new object[] { ne.DisplayName }, baseNode);

                        tlNode.Tag = nextInfo;

                        baseNodeInfo.SubNodes.Add(nextInfo);


                        // Only Variable-class nodes raise the count; Object-class nodes added
                        // below do not.
                        IncrementObjectCount();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                string strMsg = "BrowseDataVariables() Exception: " 
                    + System.Environment.NewLine + System.Environment.NewLine + ExceptionHelper.GetaAllMessages(ex);
                Definitions.SimpleTrace.Error("OPC UA Node Browser GetAllChildsForNodeRecursive() Error: " + strMsg);
                MsgBoxes.Error("OPC Error: " + Resources.UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
                
            }


            //Folders
            try
            {
                foreach (var ne in variablesToAnalyze)
                {
                    try
                    {
                        UABrowsePath path;
                        if(browsePath != null)
                        {
                            path = new UABrowsePath(browsePath);
                        }
                        else
                        {
                            path = new UABrowsePath();
                        }
                        path.AppendRelative(ne.BrowsePath.Elements);
                        ne.BrowsePath = path;

                        TreeListNode nextNode = treeView.AppendNode(new object[] { ne.DisplayName }, baseNode);
                        NodeInfo nextInfo = new NodeInfo()
                        {
                            Name = ne.DisplayName,
                            uaElement = ne
                        };
                        nextNode.Tag = nextInfo;
                        // With browseSubfolders true the whole subtree below this object is loaded
                        // now, each level passing its extended path down; otherwise one empty row
                        // gives the node an expand button and loading waits for AfterExpand.
                        if(browseSubfolders)
                        {
                            GetAllChildsForNodeRecursive(treeView, nextNode, nextInfo, path);
                        }
                        else
                        {
                            treeView.AppendNode(new object[] { "" }, nextNode);
                        }
                        
                        baseNodeInfo.SubNodes.Add(nextInfo);
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                string strMsg = "BrowseObjects() Exception: " 
                    + System.Environment.NewLine + System.Environment.NewLine + ExceptionHelper.GetaAllMessages(ex);
                Definitions.SimpleTrace.Error("OPC UA Node Browser GetAllChildsForNodeRecursive() Error: " + strMsg);
                MsgBoxes.Error("OPC Error: " + Resources.UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }

            // Lets pending window messages run, including the queued label updates from
            // IncrementObjectCount, before control returns to the handler that started the browse.
            System.Windows.Forms.Application.DoEvents();
        }

     


        private void OPCBrowserForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                FinishDialog();
            }
        }


        /// <summary>
        /// The button's DialogResult of OK closes the modal dialog after this handler, leaving
        /// _SelectedNodeInfo for the caller.
        /// </summary>
        private void button_Ok_Click(object sender, EventArgs e)
        {
            FinishDialog();
        }


        private void FinishDialog()
        {

        }


        /// <summary>
        /// Fills the detail panel for one node. The browse path, names and node id come from the
        /// element already held; the current value is read from the server on every call, while
        /// description, access direction and data type are read once and cached on the NodeInfo.
        /// Each section has its own try, so one failed read leaves only its own field unchanged.
        /// </summary>
        void PrintNodeInfos(NodeInfo nodeInfo, TreeListNode tlNode)
        {
            if (_BrowseOnly || nodeInfo == null || nodeInfo.uaElement == null)
            {
                return;
            }

            try
            {
                UANodeElement ne = nodeInfo.uaElement;


                string bp = "";
                // Elements are joined with no separator between them.
                for (int i = 0; i < ne.BrowsePath.Elements.Count; i++)
                {
                    bp += ne.BrowsePath.Elements[i]?.ToString();
                }
                textEdit_NodeName.Text = ne.DisplayName;
                textEdit_BrowseName.Text = ne.BrowseName;
                label_BrowsePath.Text = bp;
                textEdit_NodeIdExpanded.Text = ne.NodeId.ExpandedText;
                label_NodeIdType.Text = ne.NodeId.NodeIdType.ToString();
                label_NodeID.Text = ne.NodeId.Identifier.ToString();
                label_NodeClass.Text = ne.NodeClass.ToString();
                label_NodeTypeId.Text = ne.TypeDefinition;

                UANodeArguments nodeArgs = null;
                UAAttributeData uaAttData = null;


                //************************ Current Value
                try
                {
                    // nodeArgs built here is reused by the description, access level and data type
                    // reads that follow.
                    nodeArgs = new UANodeArguments(_epDesc, ne.NodeId);
                    uaAttData = _EasyUAClient.Read(nodeArgs);
                    if (uaAttData.HasValue && uaAttData.Value != null)
                    {
                        textEdit_CurrentValue.Text = uaAttData.DisplayValue();
                    }
                    else
                    {
                        textEdit_CurrentValue.Text = "n.a.";
                    }
                }
                catch
                {
                }


                //************************* Node Description
                try
                {
                    // A null Description means it was never read, or the server returned no value;
                    // in that second case it is read again on the next focus.
                    if (nodeInfo.Description == null)
                    {
                        uaAttData = _EasyUAClient.Read(nodeArgs, UAAttributeId.Description);
                        if (uaAttData.HasValue && uaAttData.Value != null)
                        {
                            nodeInfo.Description = uaAttData.DisplayValue();                        
                        }
                    }
                
                    if (nodeInfo.Description != null)
                    {
                        textEdit_Description.Text = nodeInfo.Description;
                    }
                    else
                    {
                        textEdit_Description.Text = "n.a.";
                    }
                }
                catch
                {
                }


                //************************** Node Access Level
                try
                {
                    // The OPC UA AccessLevel attribute holds CurrentRead in bit 0 and CurrentWrite
                    // in bit 1. A value of 3 sets both and gives ReadWrite ("R/W"); 1 gives Read;
                    // 2 gives Write.
                    if (nodeInfo.Direction == null)
                    {
                        //READ NODE ACCESSLEVEL
                        uaAttData = _EasyUAClient.Read(nodeArgs, UAAttributeId.AccessLevel);
                        if (uaAttData.HasValue && uaAttData.Value != null)
                        {
                            try
                            {
                                // When neither bit is set, direction keeps the enum's zero value,
                                // which is still cached and then mapped by the switch below like
                                // any other value.
                                Definitions.OpcUaClient.OpcNodeDataDirection direction = 0;
                                // Convert.ToUInt16 throws for a value outside 0 to 65535, and the
                                // inner catch then leaves Direction null.
                                UInt16 accessLevel = Convert.ToUInt16(uaAttData.Value);

                                bool bit0 = CheckBitSet(accessLevel, 0);
                                bool bit1 = CheckBitSet(accessLevel, 1);
                                if (bit0 && !bit1)
                                {
                                    direction = Definitions.OpcUaClient.OpcNodeDataDirection.Read;
                                }
                                else if (!bit0 && bit1)
                                {
                                    direction = Definitions.OpcUaClient.OpcNodeDataDirection.Write;
                                }
                                else if (bit0 && bit1)
                                {
                                    direction = Definitions.OpcUaClient.OpcNodeDataDirection.ReadWrite;
                                }

                                nodeInfo.Direction = direction;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    if (nodeInfo.Direction != null)
                    {
                        switch (nodeInfo.Direction)
                        {
                            case Definitions.OpcUaClient.OpcNodeDataDirection.Read:
                                label_AccessLevel.Text = "R";
                                break;
                            case Definitions.OpcUaClient.OpcNodeDataDirection.Write:
                                label_AccessLevel.Text = "W";
                                break;
                            case Definitions.OpcUaClient.OpcNodeDataDirection.ReadWrite:
                                label_AccessLevel.Text = "R/W";
                                break;
                            default:
                                label_AccessLevel.Text = "n.a.";
                                break;
                        }
                    }
                    else
                    {
                        label_AccessLevel.Text = "n.a.";
                    }
                }
                catch
                {
                }

                

                //************************** Node Data Type
                try
                {
                    // Only the numeric part of the DataType node id is cached; a value that is not
                    // a UANodeId makes the cast throw, caught below, and leaves DataType null.
                    if (nodeInfo.DataType == null)
                    {
                        uaAttData = _EasyUAClient.Read(nodeArgs, UAAttributeId.DataType);
                        if (uaAttData.HasValue && uaAttData.Value != null)
                        {
                            nodeInfo.DataType = ((UANodeId)uaAttData.Value).NumericIdentifier;

                            Definitions.OpcUaClient.OpcUaNodeDataTypes odt = OpcUaClientChannelListEditorForm.GetDataType(
                                nodeInfo.DataType.Value,
                                (long)((UANodeId)uaAttData.Value).NamespaceIndex
                            );

                            // A node whose data type maps to String and whose selected entry is
                            // not yet loaded has its children browsed as well, the same way
                            // AfterExpand does.
                            if (odt == Definitions.OpcUaClient.OpcUaNodeDataTypes.String && !_SelectedNodeInfo.ContentAlreadyLoaded)
                            {
                                GetAllChildsForNodeRecursive(treeView_Nodes, tlNode, _SelectedNodeInfo, ne.BrowsePath, false);
                            }
                        }
                    }

                    if (nodeInfo.DataType != null)
                    {
                        // The numeric identifier is shown in brackets, so an identifier of 11
                        // appears as "(11)".
                        label_DataType.Text = "(" + nodeInfo.DataType + ")";
                    }
                    else
                    {
                        label_DataType.Text = "n.a.";
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Tests one bit of the value: for 5 (binary 101), bit 0 gives 5 &amp; 1 = 1, true, and bit
        /// 1 gives 5 &amp; 2 = 0, false.
        /// </summary>
        bool CheckBitSet(UInt16 ui16, byte bitPosition)
        {
            return (ui16 & (1 << bitPosition)) != 0;
        }


        /// <summary>
        /// Reads the current value of the selected node again on demand; unlike PrintNodeInfos
        /// there is no surrounding try, so a failed read raises its exception from this handler.
        /// </summary>
        private void simpleButton_ReadValue_Click(object sender, EventArgs e)
        {
            if (_SelectedNodeInfo == null || _SelectedNodeInfo.uaElement == null)
            {
                return;
            }

            UANodeArguments n = new UANodeArguments(_epDesc, _SelectedNodeInfo.uaElement);
            UAAttributeData uaattr = _EasyUAClient.Read(n);
            if (uaattr.HasValue && uaattr.Value != null)
            {
                textEdit_CurrentValue.Text = uaattr.DisplayValue();
            }
            else
            {
                textEdit_CurrentValue.Text = "n.a.";
            }
        }

        /// <summary>
        /// Reads the description of the selected node again, ignoring the cache; when the server
        /// returns no value it stores "n.a.", so later calls to PrintNodeInfos show that text
        /// without reading again.
        /// </summary>
        private void simpleButton_ReadDescription_Click(object sender, EventArgs e)
        {
            if (_SelectedNodeInfo == null || _SelectedNodeInfo.uaElement == null)
            {
                return;
            }

            UANodeArguments n = new UANodeArguments(_epDesc, _SelectedNodeInfo.uaElement);
            UAAttributeData uaattr = _EasyUAClient.Read(n, UAAttributeId.Description);
            if (uaattr.HasValue && uaattr.Value != null)
            {
                _SelectedNodeInfo.Description = uaattr.DisplayValue();
            }
            else
            {
                _SelectedNodeInfo.Description = "n.a.";
            }

            textEdit_Description.Text = _SelectedNodeInfo.Description;
        }
        
        

        /// <summary>
        /// Per-node state kept in each tree node's Tag. The null-valued fields mean "not read yet",
        /// and SubNodes lists the children added under this node by GetAllChildsForNodeRecursive.
        /// </summary>
        public class NodeInfo
        {
            /// <summary>
            /// Null only for the root entry created when the form is shown.
            /// </summary>
            public UANodeElement uaElement = null;
            public string Name;
            /// <summary>
            /// Guards against browsing the same node twice; set by GetAllChildsForNodeRecursive
            /// before its children are added.
            /// </summary>
            public bool ContentAlreadyLoaded = false;
            public long? DataType = null;
            public Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection? Direction = null;
            public string Description = null;

            public List<NodeInfo> SubNodes = new List<NodeInfo>();

            public NodeInfo()
            {
            }
        }
    }
}
