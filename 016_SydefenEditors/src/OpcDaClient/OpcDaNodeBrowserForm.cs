/*
 * Shows a modal tree of an OPC DA server's address space and lets the user pick one node. The
 * constructor stores the server and options and wires the events; the tree is filled only when the
 * form is first shown, by InitTreeView browsing the top-level branches and leaves and
 * GetAllChildsForNodeRecursive walking each branch to full depth. Every TreeNode's Tag carries its
 * DANodeElement. Double-click, Return and the OK button all funnel into FinishDialog, which copies
 * the selected node's element into _SelectedNode and ends the dialog with OK when DataType is not
 * Unknown or browse-only mode is on. If the top-level branch browse fails, the form sets Abort and
 * hides itself.
 */
using System;
using OpcLabs.EasyOpc.DataAccess.AddressSpace;
using OpcLabs.EasyOpc.DataAccess;
using OpcLabs.BaseLib.Navigation;
using System.Windows.Forms;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.OpcDaClient;
using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;
using Sydefen.Resources;

namespace Sydefen.Editors.OpcDaClient
{
    public partial class OpcDaNodeBrowserForm : Form
    {
        private string _EndpointUrlString = "";
        /// <summary>
        /// One client instance serves every browse call made while the tree is built.
        /// </summary>
        private EasyDAClient _EasyDAClient;
        //
        private OpcDaNodeDataTypes DataType;
        /// <summary>
        /// Set only after the top-level branch browse succeeds; it keeps InitTreeView from adding a
        /// second root and is also its success result.
        /// </summary>
        private bool _NodesLoaded = false;
        /// <summary>
        /// When true, FinishDialog accepts any selected node without checking DataType.
        /// </summary>
        private bool _BrowseOnly = true;
        //
        public DANodeElement _SelectedNode = null;
        public OpcDaNodeDataTypes _SelectedNodeDataType;
        public OpcNodeDataDirection _SelectedNodeAccessType;
        private TreeNode _SelectedTreeNode = null;
        //
        ServerConnection _Server;
        //
        public OpcDaNodeBrowserForm(ServerConnection server, DANodeElement nodeToPreSelect, bool browseOnly)
        {
            // Must run first, because label_Endpoint and treeView_Nodes are used below.
            InitializeComponent();
            //
            //
            _BrowseOnly = browseOnly;

            // Only FinishDialog assigns _SelectedNode after this, so if the dialog ends any other
            // way the field still holds the pre-selected node.
            _SelectedNode = nodeToPreSelect;
            //
            _Server = server;
            //
            label_Endpoint.Text = _Server.Location + "/" + _Server.ServerClass;
            //
            //
            _EasyDAClient = new EasyDAClient();
            //
            this.Shown += OPCBrowserForm_Shown;
            //
            this.treeView_Nodes.AfterSelect += new TreeViewEventHandler(treeView_Nodes_AfterSelect);
            // A double-click accepts the current selection through FinishDialog, the same as OK.
            this.treeView_Nodes.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeView_Nodes_NodeMouseDoubleClick);
            //
            this.KeyUp += OPCBrowserForm_KeyUp;
        }

        /// <summary>
        /// Browsing runs on Shown rather than in the constructor, so the server is queried only
        /// once the form is on screen.
        /// </summary>
        private void OPCBrowserForm_Shown(object sender, EventArgs e)
        {
            // False means the top-level branch browse threw; a failure that affects only the
            // leaves still counts as loaded.
            if (!InitTreeView())
            {
                // Setting Abort and hiding ends ShowDialog with Abort, so the caller can tell a
                // failed browse from a cancel.
                DialogResult = DialogResult.Abort;
                this.Hide();
            }
        }
        //
        //
        //
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * InitTreeView
        // * 
        // * ************************************************************************************************
        bool InitTreeView()
        {
            // The guard keeps a repeated call from adding another root and querying the server
            // again.
            if (!_NodesLoaded)
            {
                //
                TreeNode rootNode = new TreeNode("root");
                // All top-level branches and leaves hang under this one root node, whose Tag stays
                // null.
                treeView_Nodes.Nodes.Add(rootNode);
                //
                try
                {
                    // With no item id, the server's top level is browsed.
                    DANodeElementCollection branches = _EasyDAClient.BrowseBranches(_Server.Location, _Server.ServerClass);
                    //
                    foreach (DANodeElement element in  branches)
                    {
                        // Each branch has its own try, so a branch that fails is skipped silently
                        // while the others still load.
                        try
                        {
                            // The branch's browse names are copied into a new path that is handed
                            // to the recursion, so descendants get full paths; the branch element
                            // itself keeps its own BrowsePath.
                            BrowsePath branchPath = new BrowsePath();
                            branchPath.AppendRelative(element.BrowsePath.BrowseNames);
                        
                            TreeNode Node = new TreeNode(element.Name);
                            Node.Tag = element;
                            rootNode.Nodes.Add(Node);
                            // The whole subtree under this branch is loaded before the next branch
                            // is taken.
                            GetAllChildsForNodeRecursive(Node, branchPath);
                        }
                        catch { }
                    }
                    //
                    _NodesLoaded = true;
                }
                catch(Exception ex)
                {
                    // The message chains the exception with up to two inner levels; it is traced
                    // in full, while the user only sees a generic hint.
                    string str = "BrowseBranches() Exception: " +  Environment.NewLine + Environment.NewLine + ex.Message;
                    //
                    if (ex.InnerException != null)
                        str += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                    //
                    if (ex.InnerException != null && ex.InnerException.InnerException != null)
                        str += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;
                    //
                    SimpleTrace.Error("OPC DA InitTreeView() Error: " + str);
                    //
                    MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
                }
                //
                try
                {
                    // Top-level leaves are loaded even if the branch browse failed, but
                    // _NodesLoaded then stays false and the form still aborts.
                    DANodeElementCollection leaves = _EasyDAClient.BrowseLeaves(_Server.Location, _Server.ServerClass);
                    //
                    foreach (var element in leaves)
                    {
                        try
                        {
                            BrowsePath branchPath = new BrowsePath();
                            // Each top-level leaf's BrowsePath is replaced with a path holding
                            // only its own name.
                            branchPath.AppendBrowseName(element.Name);
                            element.BrowsePath = branchPath;
                            //
                            TreeNode Node = new TreeNode(element.Name);
                            Node.Tag = element;
                            rootNode.Nodes.Add(Node);
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {
                    string str = "BrowseLeaves() Exception: " +  Environment.NewLine + Environment.NewLine + ex.Message;
                    //
                    if (ex.InnerException != null)
                        str += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                    //
                    if (ex.InnerException != null && ex.InnerException.InnerException != null)
                        str += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;
                    //
                    SimpleTrace.Error("OPC DA InitTreeView() Error: " + str);
                    //
                    MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
                }
            }
            //
            return _NodesLoaded;
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * GetAllChildsForNodeRecursive
        // * 
        // * ************************************************************************************************
        private void GetAllChildsForNodeRecursive(TreeNode node, BrowsePath browsePath)
        {
            // Clearing first makes a repeated call rebuild this subtree instead of adding the
            // children twice.
            node.Nodes.Clear();
            //
            try
            {
                // The browse is keyed by the branch's ItemId; a Tag that is not a DANodeElement
                // throws here and is reported by the catch below.
                DANodeElementCollection children = _EasyDAClient.BrowseLeaves(_Server.Location, _Server.ServerClass, (node.Tag as DANodeElement).ItemId);
                //
                foreach (var child in children)
                {
                    try
                    {
                        // Each child gets its own BrowsePath, built from the parent's path with
                        // the child's name appended.
                        BrowsePath _browsePath = new BrowsePath(browsePath);
                        _browsePath.AppendBrowseName(child.Name);
                        child.BrowsePath = _browsePath;
                        //
                        TreeNode childNode = new TreeNode(child.Name);
                        childNode.Tag = child;
                        node.Nodes.Add(childNode);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Each failing browse call traces the error and shows its own message box, and the
                // caller's loop then carries on with the next branch.
                string str = "BrowseLeaves() Exception: " +  Environment.NewLine + Environment.NewLine + ex.Message;
                //
                if (ex.InnerException != null)
                    str += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                //
                if (ex.InnerException != null && ex.InnerException.InnerException != null)
                    str += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;
                //
                SimpleTrace.Error("OPC DA InitTreeView() Error: " + str);
                //
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }

            // Branches are browsed after leaves, so within each subtree the leaves are listed
            // first.
            try
            {
                DANodeElementCollection branches = _EasyDAClient.BrowseBranches(_Server.Location, _Server.ServerClass, (node.Tag as DANodeElement).ItemId);
                //
                foreach (var branch in branches)
                {
                    try
                    {
                        BrowsePath _browsePath = new BrowsePath(browsePath);
                        _browsePath.AppendBrowseName(branch.Name);
                        branch.BrowsePath = _browsePath;
                        //
                        TreeNode childNode = new TreeNode(branch.Name);
                        childNode.Tag = branch;
                        node.Nodes.Add(childNode);
                        // The recursion depth equals the depth of the hierarchy, and each branch
                        // costs one leaf browse and one branch browse on the server.
                        GetAllChildsForNodeRecursive(childNode, _browsePath);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                string str = "BrowseBranches() Exception: " +  Environment.NewLine + Environment.NewLine + ex.Message;
                //
                if (ex.InnerException != null)
                    str += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
                //
                if (ex.InnerException != null && ex.InnerException.InnerException != null)
                    str += Environment.NewLine + Environment.NewLine + ex.InnerException.InnerException.Message;
                //
                SimpleTrace.Error("OPC DA InitTreeView() Error: " + str);
                //
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }
        }

        void treeView_Nodes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any selection enables OK, the root node included.
            button_Ok.Enabled = true;
            //
            try
            {
                DANodeElement element = (DANodeElement)e.Node.Tag;
                PrintNodeInfos(element);
            }
            catch { }
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * treeView_Nodes_NodeMouseDoubleClick
        // * 
        // * ************************************************************************************************
        void treeView_Nodes_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Uses the node under the current selection, which the click has already set.
            FinishDialog();
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * OPCBrowserForm_KeyUp
        // * 
        // * ************************************************************************************************
        void OPCBrowserForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Return takes the same path as the OK button.
            if (e.KeyCode == Keys.Return)
            {
                FinishDialog();
            }
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * button_Ok_Click
        // * 
        // * ************************************************************************************************
        private void button_Ok_Click(object sender, EventArgs e)
        {
            FinishDialog();
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * FinishDialog
        // * 
        // * ************************************************************************************************
        private void FinishDialog()
        {
            // Any exception here is swallowed and the dialog stays open.
            try
            {
                // With no selection nothing happens and the dialog stays open.
                if (treeView_Nodes.SelectedNode != null)
                {
                    // *****************************
                    // * v3
                    // *****************************
                    bool valid = DataType != OpcDaNodeDataTypes.Unknown;
                    //
                    //
                    if (valid || _BrowseOnly)
                    {
                        // The root node's Tag is null, so accepting the root yields a null
                        // _SelectedNode.
                        _SelectedNode = (DANodeElement)treeView_Nodes.SelectedNode.Tag;
                        //
                        DialogResult = DialogResult.OK;
                        // Setting OK and hiding ends ShowDialog with OK.
                        this.Hide();
                    }
                    else
                        MsgBoxes.Error("The data type of the selected value is not supported.");
                }
            }
            catch
            {
                
            }
        }
        //
        //
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * PrintNodeInfos
        // * 
        // * ************************************************************************************************
        void PrintNodeInfos(DANodeElement node)
        {
        }
    }
}
