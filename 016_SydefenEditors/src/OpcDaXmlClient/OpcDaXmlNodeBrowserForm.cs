/*
 * Shows a modal dialog that lets the user browse an OPC DA server's address space through the
 * EasyOPC client and pick one node. The constructor turns the connection settings into a
 * ServerDescriptor, adding network credentials when they are enabled. When the form is shown,
 * InitTreeView fills the whole tree at once: each root branch is expanded by
 * GetAllChildsForNodeRecursive, and the root leaves are added after them. Each TreeNode's Tag
 * holds its DANodeElement. Double-click, Return and the OK click all go through FinishDialog,
 * which copies the chosen element into _SelectedNode and sets DialogResult.
 */
using System;
using System.Security;
using System.Windows.Forms;

using OpcLabs.BaseLib.Navigation;
using OpcLabs.BaseLib.Security;
using OpcLabs.EasyOpc;
using OpcLabs.EasyOpc.DataAccess;
using OpcLabs.EasyOpc.DataAccess.AddressSpace;
using OpcLabs.EasyOpc.DataAccess.Generic;

using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Definitions.OpcDaXmlClient;
using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;

namespace Sydefen.Editors.OpcDaXmlClient
{
    public partial class OpcDaXmlNodeBrowserForm : Form
    {
        /// <summary>
        /// One client instance, created in the constructor, serves every browse call in this form.
        /// </summary>
        private EasyDAClient _EasyDAClient;
        private OpcDaXmlNodeDataTypes DataType;

        private string _EndpointUrlString = "";
        /// <summary>
        /// When true, FinishDialog accepts any selected node without looking at DataType.
        /// </summary>
        private bool _BrowseOnly = true;
        /// <summary>
        /// Set only after the root BrowseBranches call and its loop complete. It keeps InitTreeView
        /// from filling the tree twice and is also its return value.
        /// </summary>
        private bool _NodesLoaded = false;
        /// <summary>
        /// Public result of the dialog. It holds the nodeToPreSelect argument until FinishDialog
        /// replaces it with the element of the selected tree node.
        /// </summary>
        public DANodeElement _SelectedNode = null;
        public OpcDaXmlNodeDataTypes _SelectedNodeDataType = OpcDaXmlNodeDataTypes.OPC_NODE_DATA_TYPE_UNKNOWN;
        public OpcNodeDataDirection _SelectedNodeAccessType = OpcNodeDataDirection.OPC_NODE_DATA_DIRECTION_READ_WRITE;
        private TreeNode _SelectedTreeNode = null;
        private OpcDaXmlServerConnection _Server = null;
        /// <summary>
        /// Built once in the constructor and passed to every Browse call, so all browsing uses the
        /// same location and credentials.
        /// </summary>
        private OpcLabs.EasyOpc.ServerDescriptor _ServerDescriptor;

        public OpcDaXmlNodeBrowserForm(OpcDaXmlServerConnection server, DANodeElement nodeToPreSelect, bool browseOnly)
        {
            InitializeComponent();

            _BrowseOnly = browseOnly;

            _SelectedNode = nodeToPreSelect;
            _Server = server;
            // An empty Domain picks the overload without a domain. A null Domain is not equal to
            // "", so it takes the three-argument overload.
            if (_Server.UseCredentials == true)
            {
                NetworkSecurity credentials;
                if (_Server.Domain != "")
                {
                    credentials = new OpcLabs.BaseLib.Security.NetworkSecurity(_Server.User, _Server.Password, _Server.Domain);
                }
                else
                {
                    credentials = new OpcLabs.BaseLib.Security.NetworkSecurity(_Server.User, _Server.Password);
                }
                _ServerDescriptor = new OpcLabs.EasyOpc.ServerDescriptor(_Server.Location, credentials);
            }
            else
            {
                _ServerDescriptor = new OpcLabs.EasyOpc.ServerDescriptor(_Server.Location);
            }

            label_Endpoint.Text = _Server.Location;

            _EasyDAClient = new EasyDAClient();

            // The handlers are wired after InitializeComponent. The constructor itself makes no
            // browse call; the first one happens in the Shown handler.
            this.Shown += new EventHandler(OPCBrowserForm_Shown);
            this.treeView_Nodes.AfterSelect += new TreeViewEventHandler(treeView_Nodes_AfterSelect);
            this.treeView_Nodes.NodeMouseDoubleClick += treeView_Nodes_NodeMouseDoubleClick;
            this.KeyUp += new KeyEventHandler(OPCBrowserForm_KeyUp);
        }

        private void OPCBrowserForm_Shown(object sender, EventArgs e)
        {
            // A false result means the root branch browse threw. The dialog then hides with Abort,
            // so the caller can tell a failed connection apart from OK or Cancel.
            if (!InitTreeView())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                this.Hide();
            }
        }

        /// <summary>
        /// Fills the tree at most once and returns whether the root branch browse succeeded. A
        /// failure in the root leaf browse is reported to the user but does not change the return
        /// value.
        /// </summary>
        private bool InitTreeView()
        {
            if (!_NodesLoaded)
            {
                // Its Tag stays null, so unlike every node below it, this node carries no
                // DANodeElement.
                TreeNode root = new TreeNode("root");
                treeView_Nodes.Nodes.Add(root);

                // browse objects
                try
                {
                    DANodeElementCollection branches = _EasyDAClient.BrowseBranches(_ServerDescriptor);

                    // Each branch has its own try, so one failing subtree is logged and skipped
                    // while the remaining branches still load.
                    foreach (DANodeElement f in branches)
                    {
                        try
                        {
                            BrowsePath path = new BrowsePath();
                            // The path starts from the element's own browse names when the server
                            // supplied a BrowsePath, and otherwise from its Name alone. This path
                            // is what the recursion extends.
                            if (f.BrowsePath != null)
                            {
                                path.AppendRelative(f.BrowsePath.BrowseNames);
                            }
                            else
                            {
                                path.AppendBrowseName(f.Name);
                            }

                            TreeNode f_node = new TreeNode(f.Name);
                            f_node.Tag = f;
                            root.Nodes.Add(f_node);

                            GetAllChildsForNodeRecursive(f_node, path);
                        }
                        catch (System.Exception ex)
                        {
                            SimpleTrace.Error("OPC DA-XML InitTreeView() objects-loop exception: " + ex.Message);
                        }
                    }

                    // Exceptions inside the loop are caught per element, so only a throw from
                    // BrowseBranches itself keeps this flag false.
                    _NodesLoaded = true;
                }
                catch (System.Exception ex)
                {
                    string conError = "BrowseBranches() Exception: " + Environment.NewLine + Environment.NewLine + ex.Message;
                    if (ex.InnerException != null)
                        conError += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                    if (ex.InnerException != null && ex.InnerException.InnerException != null)
                        conError += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;

                    SimpleTrace.Error("OPC DA-XML InitTreeView() Error: " + conError);
                    MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
                }

                // browse data variables
                try
                {
                    // Leaves under the server root are added after the branches, so in the tree
                    // they follow all branch nodes.
                    DANodeElementCollection dataVariables = _EasyDAClient.BrowseLeaves(_ServerDescriptor);

                    foreach (DANodeElement d in dataVariables)
                    {
                        try
                        {
                            BrowsePath path = new BrowsePath();
                            path.AppendBrowseName(d.Name);
                            // Writing the path back onto the element means the DANodeElement later
                            // returned in _SelectedNode carries its browse path.
                            d.BrowsePath = path;

                            TreeNode d_node = new TreeNode(d.Name);
                            d_node.Tag = d;
                            root.Nodes.Add(d_node);
                        }
                        catch (System.Exception ex)
                        {
                            SimpleTrace.Error("OPC DA-XML InitTreeView() dataVariables-loop exception: " + ex.Message);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    string conError = "BrowseLeaves() Exception: " + Environment.NewLine + Environment.NewLine + ex.Message;
                    if (ex.InnerException != null)
                        conError += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                    if (ex.InnerException != null && ex.InnerException.InnerException != null)
                        conError += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;

                    SimpleTrace.Error("OPC DA-XML InitTreeView() Error: " + conError);
                    MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
                }
            }

            return _NodesLoaded;
        }

        /// <summary>
        /// Rebuilds the children of one node. It browses leaves first and branches second, using a
        /// descriptor made from the element's ItemId and NodePath, and descends depth-first into
        /// each branch. The entire subtree is loaded up front. Every failing browse call shows its
        /// own message box, so failures on several nodes produce several boxes.
        /// </summary>
        private void GetAllChildsForNodeRecursive(TreeNode node, BrowsePath browsePath)
        {
            node.Nodes.Clear();

            DANodeElement elem = (DANodeElement)node.Tag;
            DANodeDescriptor descr;
            // A null NodePath is replaced with "", so the descriptor always has a non-null
            // NodePath.
            if (elem.NodePath != null)
            {
                descr = new DANodeDescriptor(elem.ItemId) { NodePath = elem.NodePath };
            }
            else
            {
                descr = new DANodeDescriptor(elem.ItemId) { NodePath = "" };
            }

            // browse data variables for node
            try
            {
                DANodeElementCollection dataVariables = _EasyDAClient.BrowseLeaves(_ServerDescriptor, descr);

                foreach (DANodeElement d in dataVariables)
                {
                    try
                    {
                        // Each child gets a new BrowsePath built from the parent's path and then
                        // extended by the child's name. For example, parent path A and leaf B give
                        // A then B.
                        BrowsePath path = new BrowsePath(browsePath);
                        path.AppendBrowseName(d.Name);
                        d.BrowsePath = path;

                        TreeNode d_node = new TreeNode(d.Name);
                        d_node.Tag = d;
                        node.Nodes.Add(d_node);
                    }
                    catch (System.Exception ex)
                    {
                        SimpleTrace.Error("OPC DA-XML GetAllChildsForNodeRecursive() dataVariables-loop exception: " + ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string conError = "BrowseLeaves() Exception: " + Environment.NewLine + Environment.NewLine + ex.Message;
                if (ex.InnerException != null)
                    conError += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                if (ex.InnerException != null && ex.InnerException.InnerException != null)
                    conError += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;

                SimpleTrace.Error("OPC DA-XML GetAllChildsForNodeRecursive() Error: " + conError);
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }

            // browse objects for node
            try
            {
                // Branches come after leaves, so under each node the leaf children appear first in
                // the tree.
                DANodeElementCollection branches = _EasyDAClient.BrowseBranches(_ServerDescriptor, descr);

                foreach (DANodeElement f in branches)
                {
                    try
                    {
                        BrowsePath path = new BrowsePath(browsePath);
                        path.AppendBrowseName(f.Name);
                        f.BrowsePath = path;

                        TreeNode f_node = new TreeNode(f.Name);
                        f_node.Tag = f;
                        node.Nodes.Add(f_node);

                        // The recursion goes as deep as the server's branch nesting; this code
                        // sets no depth limit.
                        GetAllChildsForNodeRecursive(f_node, path);
                    }
                    catch (System.Exception ex)
                    {
                        SimpleTrace.Error("OPC DA-XML GetAllChildsForNodeRecursive() objects-loop exception: " + ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string conError = "BrowseBranches() Exception: " + Environment.NewLine + Environment.NewLine + ex.Message;
                if (ex.InnerException != null)
                    conError += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                if (ex.InnerException != null && ex.InnerException.InnerException != null)
                    conError += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;

                SimpleTrace.Error("OPC DA-XML GetAllChildsForNodeRecursive() Error: " + conError);
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }
        }

        /// <summary>
        /// OK starts disabled in the designer, and any selection enables it, including the root
        /// node.
        /// </summary>
        private void treeView_Nodes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            button_Ok.Enabled = true;
            try
            {
                // For the root node the Tag is null. Any exception from the cast or from
                // PrintNodeInfos is swallowed by the empty catch.
                DANodeElement node = (DANodeElement)e.Node.Tag;
                PrintNodeInfos(node);
            }
            catch { }
        }

        private void treeView_Nodes_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            FinishDialog();
        }

        private void OPCBrowserForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                FinishDialog();
            }
        }

        private void button_Ok_Click(object sender, EventArgs e)
        {
            FinishDialog();
        }

        /// <summary>
        /// Shared by double-click, Return and the OK click. With no selection it does nothing, and
        /// any exception is swallowed.
        /// </summary>
        private void FinishDialog()
        {
            try
            {
                if (treeView_Nodes.SelectedNode != null)
                {
                    // The check compares DataType against the zero value of OpcDaXmlNodeDataTypes.
                    bool supportedType = DataType != 0;

                    // The selection is accepted when DataType is non-zero or the form is
                    // browse-only. Otherwise an error box appears and the dialog stays open.
                    if (supportedType || _BrowseOnly)
                    {
                        // The Tag is stored as is, so choosing the root node stores null here.
                        _SelectedNode = (DANodeElement)treeView_Nodes.SelectedNode.Tag;
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        this.Hide();
                    }
                    else
                    {
                        MsgBoxes.Error("The data type of the selected value is not supported.");
                    }
                }
            }
            catch { }
        }

        private void PrintNodeInfos(DANodeElement node)
        {
        }
    }
}
