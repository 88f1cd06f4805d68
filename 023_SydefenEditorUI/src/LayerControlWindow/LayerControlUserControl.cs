/*
 * Shows one page's layers as top-level tree nodes with their components nested below, in name,
 * visible and locked columns plus a hidden layer-ID column. Toolbar clicks, checkbox toggles,
 * renames and focus changes on layers are turned into events for a listener, and the public
 * methods update the tree when told of changes. A node counts as a layer when its Tag equals
 * _ActivePageID, which CreateLayerNode sets, so layer nodes should be built through it. Adding a
 * layer and moving focus both read the layer ID of _ActiveLayerNode, which SelectActiveLayer and
 * AddComponentToLayer assign. While _Initializing is set, focus changes are not reported.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using r = Sydefen.Editor.UI.Properties.Resources;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Editor.UI.CustomizedDevExpress;

namespace Sydefen.Editor.UI.LayerControlWindow
{
    public partial class LayerControlUserControl : NonTransparentXtraUserControl, ILayerControlView
    {
        /// <summary>
        /// Bold font one point larger than the tree's row font, built in the constructor and given
        /// to layer nodes in tlLayersTreeList_NodeCellStyle.
        /// </summary>
        Font _ActualNodeFontBold;
        /// <summary>
        /// Image index for layer node icons; it stays 0 until InitializeImageLists sets it, so call
        /// that before creating layer nodes.
        /// </summary>
        int _LayerImageIndex = 0;

        /// <summary>
        /// Page ID that IsLayerNode compares node Tags against. Only CreateLayerNode updates it, so
        /// the nodes of any other page are treated as component nodes.
        /// </summary>
        PPCID _ActivePageID = new PPCID();
        /// <summary>
        /// Layer node that is currently selected. bbiAdd_ItemClick and
        /// tlLayersTreeList_FocusedNodeChanged read its layer ID.
        /// </summary>
        TreeListNode _ActiveLayerNode = null;

        /// <summary>
        /// Set while code changes the tree itself. Only tlLayersTreeList_FocusedNodeChanged checks
        /// it, so focus moves caused by these changes are not reported as the user picking a layer.
        /// </summary>
        bool _Initializing = false;

        /// <summary>
        /// Turns on multi-select, hooks the search filter and the custom sort, and sorts the first
        /// column (Name) in ascending order through TlLayersTreeList_CustomColumnSort.
        /// </summary>
        public LayerControlUserControl()
        {
            InitializeComponent();
            tlLayersTreeList.OptionsSelection.MultiSelect = true;

            tlLayersTreeList.FilterNode += tlLayersTreeList_FilterNode;
            tlLayersTreeList.CustomColumnSort += TlLayersTreeList_CustomColumnSort;
            tlLayersTreeList.Columns.First().SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            tlLayersTreeList.Columns.First().SortOrder = System.Windows.Forms.SortOrder.Ascending;
            _ActualNodeFontBold = new Font(tlLayersTreeList.Appearance.Row.GetFont().FontFamily, tlLayersTreeList.Appearance.Row.GetFont().Size + 1, FontStyle.Bold);
        }


        /// <summary>
        /// Only Node1's level is tested first. If it is a top-level node, the result is 0, so
        /// layers keep the order in which they were appended. Two child nodes on the same level are
        /// ordered by their name text with the default string comparer, which puts null before any
        /// text. Nodes on different levels keep whatever result the tree supplied.
        /// </summary>
        private void TlLayersTreeList_CustomColumnSort(object sender, DevExpress.XtraTreeList.CustomColumnSortEventArgs e)
        {
            if (e.Node1.Level == 0)
            {
                // always show top nodes unsortded
                e.Result = 0;
            }
            else if (e.Node1.Level == e.Node2.Level && e.Node1.Level > 0)
            {
                                
                e.Result = Comparer<String>.Default.Compare(e.NodeValue1?.ToString(), e.NodeValue2?.ToString());
            }
        }

        /// <summary>
        /// Disables the whole control, including the toolbar and search box, while a simulation is
        /// running.
        /// </summary>
        public void ToggleSimulationMode(bool bSimulationActive)
        {
            this.Enabled = !bSimulationActive;
        }

        public DevExpress.XtraEditors.XtraUserControl UControl
        {
            get { return this; }
        }
        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
        }
        /// <summary>
        /// The flag stops focus changes raised while nodes are removed from being reported as layer
        /// selections. The finally block clears the flag even if the removal throws.
        /// </summary>
        public void Clear()
        {
            try
            {
                _Initializing = true;
                tlLayersTreeList.Nodes.Clear();
            }
            finally
            {
                _Initializing = false;
            }
        }
        /// <summary>
        /// Replaces the checkbox images set in the designer with images from the given collection.
        /// The grayed (indeterminate) state reuses the checked image, so an undecided lock looks
        /// locked and an undecided visibility looks visible.
        /// </summary>
        public void InitializeImageLists(DevExpress.Utils.ImageCollection il, int indexLayerIconLocked, int indexLayerIconUnlocked, int indexLayerIconVisible, int indexLayerIconInvisible,int LayerImageIndex)
        {
            tlLayersTreeList.SelectImageList = il;
            ceLock.Images = il;
            ceLock.ImageIndexChecked = indexLayerIconLocked;
            ceLock.ImageIndexUnchecked = indexLayerIconUnlocked;
            ceLock.ImageIndexGrayed = indexLayerIconLocked;

            ceVisible.Images = il;
            ceVisible.ImageIndexChecked = indexLayerIconVisible;
            ceVisible.ImageIndexUnchecked = indexLayerIconInvisible;
            ceVisible.ImageIndexGrayed = indexLayerIconVisible;

            _LayerImageIndex = LayerImageIndex;
        }
        /// <summary>
        /// Values are given in column order: Name, Visible, Locked, LayerID. A Tag of PageID marks
        /// the node as a layer. Setting _ActivePageID here makes every node whose Tag is this
        /// PageID count as a layer from now on, which also changes what IsLayerNode says about
        /// nodes of other pages.
        /// </summary>
        public TreeListNode CreateLayerNode(PPCID PageID, Sydefen.Definitions.Info.LayerInfo li)
        {
            TreeListNode tlnNode = this.tlLayersTreeList.AppendNode(new object[] { li.Name, GetVisibleStateFromByte(li.LayerState), GetLockedStateFromByte(li.LayerState), li.LayerID }, null);
            tlnNode.ImageIndex = _LayerImageIndex;
            tlnNode.SelectImageIndex = _LayerImageIndex;
            tlnNode.Tag = PageID;
            tlnNode.ExpandAll();
            _ActivePageID = PageID;
            return tlnNode;
        }
        /// <summary>
        /// The new child copies its parent's visible and locked values and has no layer ID. Its Tag
        /// is the component ID, which tells it apart from layer nodes.
        /// </summary>
        public TreeListNode CreateComponentNode(Sydefen.Definitions.Info.ComponentInfo compInfo,int ImageIndex, TreeListNode tlnParent)
        {
            TreeListNode tlnNode = this.tlLayersTreeList.AppendNode(new object[] { compInfo.Name, tlnParent.GetValue(colVisible), tlnParent.GetValue(colLocked), null }, tlnParent);
            tlnNode.ImageIndex = ImageIndex;
            tlnNode.SelectImageIndex = ImageIndex;
            tlnNode.Tag = compInfo.ID;
            return tlnNode;
        }
        /// <summary>
        /// The layer with this PageID and LayerID must already be a top-level node, because its
        /// visible and locked values are read to seed the new component node.
        /// </summary>
        public void CreateComponentNode(PPCID PageID,Sydefen.Definitions.Info.ComponentInfo compInfo, int ImageIndex, byte LayerID)
        {
            TreeListNode nodeLayer = GetNodeFromPPCIDAndLayerID(PageID, LayerID);

            TreeListNode tlnNode = this.tlLayersTreeList.AppendNode(new object[] { compInfo.Name, nodeLayer.GetValue(colVisible), nodeLayer.GetValue(colLocked), null }, nodeLayer);
            tlnNode.ImageIndex = ImageIndex;
            tlnNode.SelectImageIndex = ImageIndex;
            tlnNode.Tag = compInfo.ID;
        }
        /// <summary>
        /// Looks only at top-level nodes that are layers of the active page, and returns null when
        /// none matches.
        /// </summary>
        TreeListNode GetNodeFromPPCIDAndLayerID(PPCID PageID, byte LayerID)
        {
            foreach (TreeListNode tln in tlLayersTreeList.Nodes)
            {
                if (IsLayerNode(tln) && GetPPCIDFromNode(tln) == PageID && GetLayerIDFromNode(tln) == LayerID)
                    return tln;

            }
            return null;
        }

        /// <summary>
        /// Depth-first search that tests each child before going into its subtree. The starting
        /// node itself is never compared.
        /// </summary>
        TreeListNode FindPPCIDInAllSubnodes(TreeListNode tlnNode,PPCID ComponentID)
        {
            foreach (TreeListNode tlnSubNode in tlnNode.Nodes)
            {
                if (GetPPCIDFromNode(tlnSubNode) == ComponentID)
                    return tlnSubNode;
                TreeListNode tlnFound = FindPPCIDInAllSubnodes(tlnSubNode, ComponentID);
                if (tlnFound != null)
                    return tlnFound;
            }
            return null;
        }

        /// <summary>
        /// Searches below each top-level node but never tests the top-level nodes themselves, so it
        /// can only return component nodes.
        /// </summary>
        TreeListNode GetNodeFromPPCID(PPCID ComponentID)
        {
            foreach (TreeListNode tln in tlLayersTreeList.Nodes)
            {
                TreeListNode tlnFound = FindPPCIDInAllSubnodes(tln, ComponentID);
                if (tlnFound != null)
                    return tlnFound;
            }
            return null;
        }
        /// <summary>
        /// Tests only the locked bit of the state byte and ignores any other bits.
        /// </summary>
        bool GetLockedStateFromByte(byte LayerState)
        {
            return (LayerState & LayerInfo.STATE_LOCKED) == LayerInfo.STATE_LOCKED;
        }
        bool GetVisibleStateFromByte(byte LayerState)
        {
            return ((LayerState & LayerInfo.STATE_VISIBLE)) == LayerInfo.STATE_VISIBLE;
        }
        /// <summary>
        /// Acts only when exactly one layer node is selected, and layer 0 is never deleted. The
        /// listener gets the layer's name and a state byte rebuilt from its checkboxes. The handler
        /// does not remove the node itself; DeleteLayer does that. The event is raised before the
        /// renumbering, so the listener still sees the original IDs. Example: deleting layer 2 out
        /// of 0 to 3 turns layer 3 into layer 2.
        /// </summary>
        private void bbiDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (tlLayersTreeList.Selection.Count == 1 && IsLayerNode(tlLayersTreeList.Selection[0]))
                    {
                    byte LayerID = GetLayerIDFromNode(tlLayersTreeList.Selection[0]);
                    if (LayerID != 0)
                    {
                        // MasterLayer cannot be deleted
                        string name = (string)tlLayersTreeList.Selection[0].GetValue(colName);
                        byte tlnState = GetLayerState(tlLayersTreeList.Selection[0]);
                        if (OnDeleteLayerNode != null)
                        {
                            OnDeleteLayerNode(LayerID, name, tlnState);
                        }
                        RearrangeLayerIDs(LayerID);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds the state byte from the Locked and Visible cells. The casts need both cells to
        /// hold booleans, which layer nodes always get when they are created.
        /// </summary>
        byte GetLayerState(TreeListNode tln)
        {
            byte state = 0;
            if ((Boolean)tln.GetValue(colLocked) == true)
            {
                state = Convert.ToByte(state | LayerInfo.STATE_LOCKED);
            }
            if ((Boolean)tln.GetValue(colVisible) == true)
            {
                state = Convert.ToByte(state | LayerInfo.STATE_VISIBLE);
            }
            return state;
        }
        /// <summary>
        /// Compares only top-level nodes and does not check the page, returning the first node
        /// whose layer ID matches.
        /// </summary>
        public TreeListNode GetLayerNodeByLayerID(byte LayerID)
        {
            foreach (TreeListNode tln in tlLayersTreeList.Nodes)
            {
                if (GetLayerIDFromNode(tln) == LayerID)
                    return tln;
            }
            return null;
        }
        /// <summary>
        /// Always takes the first child, because MoveNode takes it out of the source, and stops
        /// when the source has no children left. Each moved node's layer-ID cell is set to the
        /// target's ID. Nothing happens when the target is null.
        /// </summary>
        void MoveNodesFromLayerToAnotherLayer(TreeListNode sourceLayerNode, TreeListNode destLayerNode, bool modifyScource)
        {
            if (destLayerNode != null)
            {
                while (sourceLayerNode.Nodes.Count > 0)
                {
                    TreeListNode item = sourceLayerNode.Nodes[0];
                    item.SetValue(colLayerID, GetLayerIDFromNode(destLayerNode));
                    this.tlLayersTreeList.MoveNode(item, destLayerNode, modifyScource);
                }
            }
        }
        /// <summary>
        /// Moves every layer above the deleted one down by one so the IDs stay without gaps. The
        /// new value is stored as an int, and readers convert it back with Convert.ToByte.
        /// </summary>
        void RearrangeLayerIDs(byte DeletedLayerID)
        {
            foreach (TreeListNode node in tlLayersTreeList.Nodes)
            {
                if (IsLayerNode(node))
                {
                    byte LayerID = Convert.ToByte(node.GetValue(colLayerID));
                    if (LayerID > DeletedLayerID)
                    {
                        node.SetValue(colLayerID, LayerID - 1);
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing on an empty tree. The new ID is the number of layer nodes; for example,
        /// layers 0, 1 and 2 give 3. The page ID comes from the first top-level node. The layer
        /// starts visible and unlocked. This handler only raises OnCreateLayerNode and does not add
        /// a node itself.
        /// </summary>
        private void bbiAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {

                if (tlLayersTreeList.Nodes.Count > 0)
                {
                    byte parentLayerID = GetLayerIDFromNode(_ActiveLayerNode);

                    byte NewLayerID = GetNextLayerID();
                    PPCID PageID = (PPCID)tlLayersTreeList.Nodes[0].Tag;
                    string sName = CommonRes.DEFAULT_LAYER_NAME;
                    sName = GetUniqueLayerName(sName);
                    byte LockVisibleState = LayerInfo.STATE_VISIBLE;
                    if(OnCreateLayerNode != null)
                        OnCreateLayerNode(PageID, sName, NewLayerID, LockVisibleState,parentLayerID);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// With exactly one layer selected, the listener is told first, then the layer and all its
        /// descendants get the new lock value inside Begin/EndUpdate so the tree redraws once.
        /// Without a subscriber the node is left as it is. Any other selection, including several
        /// nodes, goes to the component branch, which uses only Selection[0]; an empty selection
        /// throws, and the catch reports it.
        /// </summary>
        private void ceLock_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (tlLayersTreeList.Selection.Count == 1 && IsLayerNode(tlLayersTreeList.Selection[0]))
                {
                    if (OnLayerStateChange != null)
                    {
                        OnLayerStateChange(GetPPCIDFromNode(tlLayersTreeList.Selection[0]), GetLayerIDFromNode(tlLayersTreeList.Selection[0]), LayerInfo.STATE_LOCKED, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        try
                        {
                            tlLayersTreeList.BeginUpdate();
                            tlLayersTreeList.Selection[0].SetValue(colLocked, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                            AssignStateToSubnodes(tlLayersTreeList.Selection[0], colLocked, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        }
                        finally
                        {
                            tlLayersTreeList.EndUpdate();
                        }
                    }
                }
                else
                {
                    //component
                    if (OnComponentStateChange != null)
                    {
                        OnComponentStateChange(GetPPCIDFromNode(tlLayersTreeList.Selection[0]), LayerInfo.STATE_LOCKED, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        tlLayersTreeList.Selection[0].SetValue(colLocked, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        AssignStateToSubnodes(tlLayersTreeList.Selection[0], colLocked, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// Same flow as ceLock_CheckedChanged, but for the visible bit and the Visible column.
        /// </summary>
        private void ceVisible_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (tlLayersTreeList.Selection.Count == 1 && IsLayerNode(tlLayersTreeList.Selection[0]))
                {
                    if (OnLayerStateChange != null)
                    {
                        OnLayerStateChange(GetPPCIDFromNode(tlLayersTreeList.Selection[0]), GetLayerIDFromNode(tlLayersTreeList.Selection[0]), LayerInfo.STATE_VISIBLE, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        try
                        {
                            tlLayersTreeList.BeginUpdate();
                            tlLayersTreeList.Selection[0].SetValue(colVisible, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                            AssignStateToSubnodes(tlLayersTreeList.Selection[0], colVisible, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        }
                        finally
                        {
                            tlLayersTreeList.EndUpdate();
                        }
                    }
                }
                else
                {
                    //component
                    if (OnComponentStateChange != null)
                    {
                        OnComponentStateChange(GetPPCIDFromNode(tlLayersTreeList.Selection[0]), LayerInfo.STATE_VISIBLE, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        tlLayersTreeList.Selection[0].SetValue(colVisible, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                        AssignStateToSubnodes(tlLayersTreeList.Selection[0], colVisible, (sender as DevExpress.XtraEditors.CheckEdit).Checked);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        #region NODE-HANDLING
        /// <summary>
        /// BeginUpdate and EndUpdate are passed through so callers can group many node changes into
        /// one redraw. The calls must come in pairs.
        /// </summary>
        public void BeginUpdate()
        {
            tlLayersTreeList.BeginUpdate();
        }
        public void EndUpdate()
        {
            tlLayersTreeList.EndUpdate();
        }
        /// <summary>
        /// Convert.ToByte accepts the int written by RearrangeLayerIDs. A component node's empty
        /// layer-ID cell turns into 0.
        /// </summary>
        byte GetLayerIDFromNode(TreeListNode node)
        {
            byte LayerID = Convert.ToByte(node.GetValue(colLayerID));
            return LayerID;
        }
        PPCID GetPPCIDFromNode(TreeListNode node)
        {
            PPCID ID = (PPCID)node.Tag;
            return ID;
        }
        /// <summary>
        /// Rename is reported only when the editor loses focus with a single layer node selected.
        /// The text in the editor is sent as the new name. RenameLayer updates the cell when the
        /// listener calls it.
        /// </summary>
        private void ceTextEdit_Leave(object sender, EventArgs e)
        {
            try
            {
                if (tlLayersTreeList.Selection.Count == 1)
                {
                    if (IsLayerNode(tlLayersTreeList.Selection[0]))
                    {
                        if (OnLayerRename != null)
                        {
                            OnLayerRename(GetPPCIDFromNode(tlLayersTreeList.Selection[0]), ((sender as DevExpress.XtraEditors.TextEdit).EditValue).ToString(), GetLayerIDFromNode(tlLayersTreeList.Selection[0]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// Draws layer nodes in the bold font. Component nodes keep the default row font.
        /// </summary>
        private void tlLayersTreeList_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                if (e.Node.Tag != null && e.Node.Tag is PPCID)
                {
                    if (IsLayerNode(e.Node))
                    {
                        e.Appearance.Font = _ActualNodeFontBold;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// True only for a node whose Tag equals the active page ID. Null nodes and nodes with no
        /// Tag give false.
        /// </summary>
        private bool IsLayerNode(TreeListNode tln)
        {
            bool isLayer = false;
            if (tln != null && tln.Tag != null && (PPCID)tln.Tag == _ActivePageID)
            {
                isLayer = true;
            }
            return isLayer;
        }
        /// <summary>
        /// Adds a three-digit counter that starts at 000. For example, if N000 and N001 already
        /// exist, the result is N002. Counters above 999 get more digits.
        /// </summary>
        private string GetUniqueLayerName(string name)
        {
            string uniqueName = null;
            int iCounter = 0;
            do
            {
                uniqueName = name + iCounter.ToString("000");
                if (LayerNameExists(uniqueName) == false)
                    break;
                else
                    iCounter++;
            } while (true);
            return uniqueName;
        }
        /// <summary>
        /// Compares only the names of top-level nodes, exactly and with case counted.
        /// </summary>
        private bool LayerNameExists(string name)
        {
            bool bExists = false;
            foreach (TreeListNode tln in tlLayersTreeList.Nodes)
            {
                if (tln.GetValue(colName).ToString() == name)
                {
                    bExists = true;
                    break;
                }
            }
            return bExists;
        }
        /// <summary>
        /// Writes the value to every descendant, at all depths, but not to the starting node.
        /// </summary>
        void AssignStateToSubnodes(TreeListNode tlnNode, TreeListColumn columnID, bool checkState)
        {
            foreach (TreeListNode tln in tlnNode.Nodes)
            {
                tln.SetValue(columnID, checkState);
                AssignStateToSubnodes(tln, columnID, checkState);
            }
        }
        /// <summary>
        /// Counts the layer nodes of the active page. With IDs 0 to n-1 without gaps, which
        /// RearrangeLayerIDs keeps after a delete, the count is the next free ID.
        /// </summary>
        private byte GetNextLayerID()
        {
            byte NewID = 0;
            foreach (TreeListNode tln in tlLayersTreeList.Nodes)
            {
                if (IsLayerNode(tln))
                {
                    NewID = (byte)(NewID + 1);
                }
            }
            return NewID;
        }
        /// <summary>
        /// Ignored while _Initializing is set, and focusing a component node is never reported.
        /// When the focus moves to a layer, the previous layer node is deselected, the new one is
        /// remembered, and the listener gets both the new ID and the old one.
        /// </summary>
        private void tlLayersTreeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            try
            {
                if (_Initializing == false)
                {
                    if (IsLayerNode(e.Node))
                    {
                        byte oldSelectedLayerID = GetLayerIDFromNode(_ActiveLayerNode);


                        _ActiveLayerNode.Selected = false;
                        _ActiveLayerNode = e.Node;
                        if (OnSelectedLayerChanged != null)
                            OnSelectedLayerChanged(GetPPCIDFromNode(e.Node), GetLayerIDFromNode(e.Node), oldSelectedLayerID);

                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Looks up the layer by page and ID, moves the selection from the previous active layer to
        /// it, and does nothing if the layer is not found.
        /// </summary>
        public void SelectActiveLayer(PPCID PageID, byte LayerID)
        {
            try
            {
                _Initializing = true;
                TreeListNode tln = GetNodeFromPPCIDAndLayerID(PageID, LayerID);
                if (tln != null)
                {
                    if (_ActiveLayerNode != null)
                        _ActiveLayerNode.Selected = false;

                    _ActiveLayerNode = tln;
                    _ActiveLayerNode.Selected = true;
                }
            }
            finally
            {
                _Initializing = false;
            }
        }
        /// <summary>
        /// Changes only the layer node's own cell. Unlike the checkbox handlers, it does not pass
        /// the value down to the components below.
        /// </summary>
        public void ChangeLayerState(PPCID PageID, byte LayerID, byte Flag, bool SetFlag)
        {
            try
            {
                _Initializing = true;
                TreeListNode tln = GetNodeFromPPCIDAndLayerID(PageID, LayerID);
                if (tln != null)
                {
                    SetLayerState(tln, Flag, SetFlag);
                }
            }
            finally
            {
                _Initializing = false;
            }
        }
        /// <summary>
        /// Finds the component anywhere below the top level and sets its visible or locked cell
        /// with SetLayerState.
        /// </summary>
        public void ChangeComponentState(PPCID ComponentID, byte Flag, bool SetFlag)
        {
            try
            {
                _Initializing = true;
                TreeListNode tln = GetNodeFromPPCID(ComponentID);
                if (tln != null)
                {
                    SetLayerState(tln, Flag, SetFlag);
                }
            }
            finally
            {
                _Initializing = false;
            }
        }
        /// <summary>
        /// Flag must equal exactly one of the two state constants. A combined mask such as visible
        /// plus locked throws ArgumentException.
        /// </summary>
        void SetLayerState(TreeListNode tln, byte Flag, bool SetFlag)
        {
            if (Flag == LayerInfo.STATE_VISIBLE)
            {
                tln.SetValue(colVisible, SetFlag);
            }
            else if (Flag == LayerInfo.STATE_LOCKED)
            {
                tln.SetValue(colLocked, SetFlag);
            }
            else
                throw new ArgumentException("Unknown Flag type: " + Flag.ToString());

        }

        /// <summary>
        /// Sets the name cell from outside, for example after OnLayerRename. Layers that cannot be
        /// found are ignored.
        /// </summary>
        public void RenameLayer(PPCID PageID, byte LayerID, string LayerName)
        {
            try
            {
                _Initializing = true;
                TreeListNode tln = GetNodeFromPPCIDAndLayerID(PageID, LayerID);
                if (tln != null)
                {
                    tln.SetValue(colName, LayerName);
                }
            }
            finally
            {
                _Initializing = false;
            }
        }

        /// <summary>
        /// Removes the layer node together with all its components. Remaining layer IDs are not
        /// renumbered here; bbiDelete_ItemClick does that.
        /// </summary>
        public void DeleteLayer(PPCID PageID, byte LayerID)
        {
            try
            {
                _Initializing = true;
                TreeListNode tln = GetNodeFromPPCIDAndLayerID(PageID, LayerID);
                if (tln != null)
                {
                    tlLayersTreeList.Nodes.Remove(tln);
                }
            }
            finally
            {
                _Initializing = false;
            }
        }

        /// <summary>
        /// Removes the layer's direct children and so their whole subtrees. The nodes are collected
        /// first, because removing them inside the foreach would change the collection being looped
        /// over.
        /// </summary>
        public void DeleteSubNotesOfLayer(PPCID PageID, byte LayerID)
        {
            try
            {
                _Initializing = true;
                List<TreeListNode> nodesToDelete = new List<TreeListNode>();
                TreeListNode tln = GetNodeFromPPCIDAndLayerID(PageID, LayerID);
                if (tln != null)
                {
                    foreach(TreeListNode subNodeToCheckIfCompOfLayer in tln.Nodes)
                    {
                        if(subNodeToCheckIfCompOfLayer.ParentNode == tln)
                        {
                            nodesToDelete.Add(subNodeToCheckIfCompOfLayer);
                        }
                    }

                    if(nodesToDelete.Count > 0)
                    {
                        foreach(TreeListNode toDelete in nodesToDelete)
                        {
                            tln.Nodes.Remove(toDelete);
                        }
                    }
                }
            }
            finally
            {
                _Initializing = false;
            }
        }

        /// <summary>
        /// Works like CreateLayerNode, but it neither sets _ActivePageID nor expands the node. A
        /// layer whose PageID differs from the active page is therefore not treated as a layer.
        /// </summary>
        public TreeListNode CreateLayer(PPCID PageID, byte LayerID, string LayerName, byte LayerState)
        {
            this.tlLayersTreeList.BeginUpdate();
            TreeListNode tlnNode = this.tlLayersTreeList.AppendNode(new object[] { LayerName, GetVisibleStateFromByte(LayerState), GetLockedStateFromByte(LayerState), LayerID }, null);
            tlnNode.ImageIndex = _LayerImageIndex;
            tlnNode.SelectImageIndex = _LayerImageIndex;
            tlnNode.Tag = PageID;
            this.tlLayersTreeList.EndUpdate();
            return tlnNode;
        }
        #endregion

        /// <summary>
        /// Cancels any name edit unless the selected node is a layer, so component names cannot be
        /// changed in this tree.
        /// </summary>
        private void ceTextEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            try
            {
                if (!IsLayerNode(tlLayersTreeList.Selection[0]))
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// On the name column a click does not open the editor at once, so renaming needs a
        /// deliberate edit. The checkbox columns open their editor at once, so one click toggles
        /// them.
        /// </summary>
        private void tlLayersTreeList_FocusedColumnChanged(object sender, DevExpress.XtraTreeList.FocusedColumnChangedEventArgs e)
        {
            try
            {
                if (e.Column == colName)
                    tlLayersTreeList.OptionsBehavior.ImmediateEditor = false;
                else
                    tlLayersTreeList.OptionsBehavior.ImmediateEditor = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Sets _ActiveLayerNode to the component's layer as a side effect, which later adds and
        /// focus changes read. A sub-component goes under its parent component when that node
        /// exists. Otherwise the component goes under the layer.
        /// </summary>
        public void AddComponentToLayer(Sydefen.Definitions.Info.ComponentInfo compInfo, int ImageIndex)
        {
            _ActiveLayerNode = GetLayerNodeByLayerID(compInfo.LayerID);
            if (_ActiveLayerNode == null)
            {
                //new layers created but not saved yet, cannot find layer by id, take first
                _ActiveLayerNode = tlLayersTreeList.Nodes[0];
            }

            TreeListNode parentNode = null;
            parentNode = GetComponentNodeFromComponentID(tlLayersTreeList.Nodes, compInfo.ParentID);

            if(compInfo.ParentID.IsComponent() && parentNode != null)
            {
                //component is a subcomp
                    CreateComponentNode(compInfo, ImageIndex, parentNode);

            }
            else
            {
                //component on main page or in another layer
                    CreateComponentNode(compInfo, ImageIndex, _ActiveLayerNode);
            }
        }

        /// <summary>
        /// A missing node only logs a warning, because a child can already be gone together with
        /// its deleted parent.
        /// </summary>
        public void DeleteComponentFromLayer(PPCID ComponentID)
        {
            // Iterate over all nodes recursively until find the correct node, and delete it
            TreeListNode n = GetNodeByID(tlLayersTreeList.Nodes, ComponentID);
            if( n != null)
            {
                tlLayersTreeList.DeleteNode(n);
            }
            else
            {
                SimpleTrace.Warning("LayerControlUserControl: Component node doesnt exist, it could be a child of an already deleted parent: " + ComponentID.ToString());
            }
        }


        /// <summary>
        /// Depth-first search of the whole tree. Asking for the active page ID returns nothing, so
        /// layer nodes are never returned.
        /// </summary>
        TreeListNode GetComponentNodeFromComponentID(TreeListNodes nodes, PPCID compID)
        {
            TreeListNode result = null;
            foreach (TreeListNode child in nodes)
            {
                if(GetPPCIDFromNode(child) == compID && compID != _ActivePageID)
                {
                    return child;
                }
                result = GetComponentNodeFromComponentID(child.Nodes, compID);
                if (result != null)
                {
                    return result;
                }
            }
            return result;
        }


        /// <summary>
        /// Top-level nodes are tested too, so a layer node can match. The search goes only into
        /// nodes whose Tag is a PPCID.
        /// </summary>
        TreeListNode GetNodeByID(TreeListNodes nodes, PPCID id)
        {
            TreeListNode result = null;
            foreach (TreeListNode child in nodes)
            {
                if( child.Tag != null)
                {
                    if(child.Tag is PPCID)
                    {
                        if ((PPCID)child.Tag == id)
                        {
                            return child;
                        }
                        result = GetNodeByID(child.Nodes, id);
                        if (result != null)
                        {
                            return result;
                        }

                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Searches only below the first top-level node and writes into column 0, the Name column.
        /// A node that is not found is logged as a warning.
        /// </summary>
        public void ChangeItemNodeName(PPCID ItemID, string sNewName)
        {
            TreeListNode tlnRoot = tlLayersTreeList.Nodes[0];
            if (tlnRoot != null)
            {
                TreeListNode tlnNode = GetChildNode(tlnRoot, ItemID);
                if (tlnNode != null)
                {
                    tlnNode.SetValue(0, sNewName);
                }
                else
                {
                    SimpleTrace.Warning("Item node doesnt exist: " + ItemID.ToString());
                }
            }
        }


        /// <summary>
        /// Depth-first search that casts the Tag of every node it visits to PPCID and stops at the
        /// first match.
        /// </summary>
        TreeListNode GetChildNode(TreeListNode tlnSearchFromNode, PPCID ID)
        {
            TreeListNode tln = null;
            foreach (TreeListNode item in tlnSearchFromNode.Nodes)
            {
                if (((PPCID)item.Tag).Equals(ID))
                {
                    tln = item;
                    break;
                }
                else if (tln == null && item.HasChildren == true)
                {
                    tln = GetChildNode(item, ID);
                    if (tln != null)
                        break;
                }
            }
            return tln;
        }



        #region SEARCH FUNCTIONALITY
        /// <summary>
        /// Expands all nodes first so matches inside collapsed branches can be seen, then runs
        /// tlLayersTreeList_FilterNode again for every node.
        /// </summary>
        private void textEdit1_EditValueChanged(object sender, EventArgs e)
        {
            tlLayersTreeList.ExpandAll();
            tlLayersTreeList.FilterNodes();
        }

        /// <summary>
        /// Each node is made visible again first, so an earlier filter does not linger. Empty
        /// search text shows everything, and top-level layers always stay. Other nodes stay only if
        /// their name contains the text, ignoring case; for example, "btn" keeps "OkBtn".
        /// </summary>
        private void tlLayersTreeList_FilterNode(object sender, DevExpress.XtraTreeList.FilterNodeEventArgs e)
        {
            e.Node.Visible = true;
            e.Handled = true;

            if (string.IsNullOrEmpty(textEdit1.Text))
            {
                return;
            }
            if(e.Node.Level == 0)
            {
                //keep root node
                return;
            }
            if (e.Node[0].ToString().ToLower().Contains(textEdit1.EditValue.ToString().ToLower()) == false)
            {
                e.Node.Visible = false;
                return;
            }
        }

        /// <summary>
        /// Looks below each top-level node and adds the match to the selection, which is
        /// multi-select, without clearing earlier selections. It also expands that top-level node,
        /// but not its children.
        /// </summary>
        public void SelectComponent(PPCID CompID)
        {
                foreach (TreeListNode item in tlLayersTreeList.Nodes)
                {          
                    var tln = GetChildNode(item, CompID);
                    if (tln != null)
                    {
                        tlLayersTreeList.SelectNode(tln);
                        item.Expand(false);
                    }
                }
        }

        /// <summary>
        /// Always deselects index 0, because each deselection shrinks Selection.
        /// </summary>
        public void DeselectAll()
        {
            while (tlLayersTreeList.Selection.Count > 0)
                tlLayersTreeList.Selection[0].Selected = false;
        }

        /// <summary>
        /// Works on a copy of the selection, because deselecting changes Selection. Nodes without a
        /// Tag are skipped. The loop stops at the first selected node whose ID is a page, so later
        /// nodes are not checked. Errors for a single node are only logged at debug level.
        /// </summary>
        public void DeselectComponent(PPCID compID)
        {

            foreach (TreeListNode node in this.tlLayersTreeList.Selection.Cast<TreeListNode>().ToList())
                try
                {
                    if (node.Tag == null)
                        continue;
                    if (((PPCID)node.Tag).IsPage())
                        break;
                    if (((PPCID)node.Tag) == compID)
                        node.Selected = false;
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
        }
        #endregion

        #region COMPONENT-LAYER HANDLING
        /// <summary>
        /// These events are raised by the toolbar, checkbox, editor and focus handlers above, each
        /// of which checks for subscribers first. Apart from the lock and visibility checkboxes,
        /// the handlers leave the tree as it is and wait for the listener to call back.
        /// </summary>
        public event CreateLayerDelegate OnCreateLayerNode;
        public event DeleteLayerDelegate OnDeleteLayerNode;
        public event LayerStateChangeDelegate OnLayerStateChange;
        public event LayerRenameDelegate OnLayerRename;
        public event ComponentStateChangeDelegate OnComponentStateChange;

        /// <summary>
        /// Raised with the page ID, the newly focused layer ID and the previously active layer ID.
        /// </summary>
        public event SelectedLayerChanged OnSelectedLayerChanged;
        #endregion
    }
}
