/*
 * Shows the shared properties of chosen components, and the nets linking them, in two DevExpress
 * tree lists, each filled from its own component popup. A popup commit diffs the checked component
 * IDs against the stored list, builds solution, project, page, component and shared property nodes
 * for additions and prunes nodes for removals. Dropping one shared property node onto another
 * raises OnCreateNetDragAndDrop and rebuilds peer child nodes in the trees showing either
 * component. Menu, key and mouse handlers act on the focused node of the active tree and raise
 * events that delete, rename, create or follow nets. InitializeSolution must run before the popups
 * work.
 */
using System.Collections.Generic;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.CommunicationWindow
{
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Sydefen.Definitions;
    using Sydefen.Definitions.IDs;
    using Sydefen.Editor.Definitions.EditorItemProvider;
    using Sydefen.Resources;
    using Sydefen.UI.Resources;
    using Sydefen.Definitions.DragAndDrop;
    using Sydefen.Definitions.Info;
    using System;
    using System.Collections;
    using System.Drawing;
    using DevExpress.XtraBars;
    using Sydefen.Utils;
    using Sydefen.Utils.Sorting;
    using DevExpress.XtraEditors.Controls;
    using Sydefen.Editor.UI.CustomizedDevExpress;

    public partial class CommunicationUserControlV2 : NonTransparentXtraUserControl, ICommunicationView
    {
        /// <summary>
        /// Raised from DoDragAndDropOnTreeList with a NetSPPacket whose Source is the dragged
        /// shared property and whose Destination is the one under the mouse. It is not raised when
        /// both name the same component and shared property.
        /// </summary>
        public event CreateNetDragAndDropDelegate OnCreateNetDragAndDrop;
        /// <summary>
        /// Raised by ForceGettingImageListForTree when a tree has no SelectImageList yet. While it
        /// runs, _tl names the tree being built, so a subscriber that calls SetImageList during the
        /// call gives the images to that tree rather than to tlCommunication.
        /// </summary>
        public event CreateNodeDelegate OnCreateNode;
        /// <summary>
        /// Delete the shared property from the net.
        /// </summary>
        public event DeleteSPFromNetDelegate OnDeleteSPFromNet;
        /// <summary>
        /// Delete the empty nets of the shared properties.
        /// </summary>
        public event DeleteSPFromNetDelegate OnDeleteEmptyNets;
        /// <summary>
        /// Rename the shared property net.
        /// </summary>
        public event RenameNetDelegate OnRenameNetOfSP;
        /// <summary>
        /// Raised by SetNetNameToChannelName for each connected shared property whose network text
        /// differs from the generated channel name. The last argument is passed as true, and the
        /// returned string is not used here.
        /// </summary>
        public event RenameNetDelegate OnRenameNetToChannelName;
        /// <summary>
        /// Raised by CreateEmptyNets once for each shared property that OnGetSharedPropertyInfo
        /// reports with NETID 0, carrying the generated net name.
        /// </summary>
        public event CreateEmptyNetDelegate OnCreateEmptyNet;
        /// <summary>
        /// Raised when a net peer node, tagged DummyConnectedComponentID, is chosen from its
        /// context menu or double clicked. It carries the component ID and shared property ID
        /// stored in that tag.
        /// </summary>
        public event GotoConnectedComponentDelegate OnGotoConnectedComponent;
        /// <summary>
        /// Raised with a component ID after a bulk net operation on the focused node has run, so a
        /// subscriber can refresh that one component.
        /// </summary>
        public event UpdateSingleComponentDelegate OnUpdateSingleComponent;
        /// <summary>
        /// Queried for the current SharedPropertyInfo before deleting, renaming or creating a net.
        /// A missing subscriber or a null result makes those operations skip the shared property.
        /// </summary>
        public event GetSharedPropertyInfoDelegate OnGetSharedPropertyInfo;
        public event RequestSplitChars OnRequestSplitChars;

        /// <summary>
        /// Comparer applied to every pair of non-null node values by
        /// tlCommunication_CompareNodeValues. That handler is hooked to the left tree only, so the
        /// right tree keeps the TreeList's own comparison.
        /// </summary>
        IComparer _SorterCSWD = new CompareStringsWithDigits();

        /// <summary>
        /// Set only for the duration of an OnCreateNode call, so that SetImageList can tell which
        /// tree asked for images. It is null at all other times.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList _tl;

        public CommunicationUserControlV2()
        {
            InitializeComponent();
            // Sorting of the left tree is routed through the custom comparer. The handler is
            // attached after InitializeComponent because the tree must exist first.
            this.tlCommunication.CompareNodeValues += new CompareNodeValuesEventHandler(this.tlCommunication_CompareNodeValues);
        }

        /// <summary>
        /// Compares two node values as strings. When either value is null, e.Result is left as the
        /// TreeList set it. A comparer exception is logged rather than rethrown, so one bad value
        /// does not abort the whole sort.
        /// </summary>
        private void tlCommunication_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            try
            {
                if (e.NodeValue1 != null && e.NodeValue2 != null)
                {
                    e.Result = _SorterCSWD.Compare(e.NodeValue1.ToString(), e.NodeValue2.ToString());
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }
        /// <summary>
        /// Asks the host for an image list the first time a node is added to a tree that has none.
        /// Without a subscriber, or once SelectImageList is set, the call does nothing, so later
        /// node creations cost only the null check.
        /// </summary>
        private void ForceGettingImageListForTree(DevExpress.XtraTreeList.TreeList tl)
        {   //if there is no image list available
            if (this.OnCreateNode != null && tl.SelectImageList == null)
            {
                // _tl is set before the event and cleared after it. A SetImageList call made
                // inside the handler therefore targets tl, and one made at any other time targets
                // the left tree.
                _tl = tl;
                this.OnCreateNode();
                _tl = null;
            }
        }
        /// <summary>
        /// Gives the image collection to the tree currently requesting one through OnCreateNode, or
        /// to tlCommunication when no request is in progress.
        /// </summary>
        public void SetImageList(DevExpress.Utils.ImageCollection il)
        {
            if (_tl != null)
            {
                SetImageList(_tl, il);
                return;
            }
            SetImageList(this.tlCommunication, il);
        }
        private void SetImageList(DevExpress.XtraTreeList.TreeList tl, DevExpress.Utils.ImageCollection il)
        {
            tl.SelectImageList = il;
        }
        /// <summary>
        /// Exposes the control itself to code that holds only the ICommunicationView interface.
        /// </summary>
        public DevExpress.XtraEditors.XtraUserControl UControl
        {
            get
            {
                return (this);
            }
        }
        
        /// <summary>
        /// Empties the left tree and its popup selection. Setting the checked list to null makes
        /// the next QueryPopUp start from an empty list. Dropping the root reference makes the next
        /// insertion append a fresh solution node.
        /// </summary>
        public void ClearLeftSelectionPart()
        {
            tlCommunication.ClearNodes();
            if (_popComponentsLeftControl != null)
            {
                _popComponentsLeftControl.Clear();
            }
            _lstComponentsLeftChecked = null;
            _SolutionNodeRootLeft = null;
        }
        /// <summary>
        /// Same reset as ClearLeftSelectionPart, applied to the right tree, its popup control, its
        /// checked list and its cached root.
        /// </summary>
        public void ClearRightSelectionPart()
        {
            tlCommunicationInfoComponentsRight.ClearNodes();
            if (_popComponentsRightControl != null)
            {
                _popComponentsRightControl.Clear();
            }
            _lstComponentsRightChecked = null;
            _SolutionNodeRootRight = null;
        }

        /// <summary>
        /// Merges one component's communication info into the left tree, creating or updating the
        /// path from the solution down to the shared properties.
        /// </summary>
        public void ShowCommunicationInfo(CommunicationInfo ci)
        {
            ShowCommunicationInfo(tlCommunication, ci, ref _SolutionNodeRootLeft);
        }
        /// <summary>
        /// Same merge as ShowCommunicationInfo, but into the right tree with its own cached root.
        /// </summary>
        public void ShowCommunicationInfoOnSelectedComponents(CommunicationInfo ci)
        {
            ShowCommunicationInfo(tlCommunicationInfoComponentsRight, ci, ref _SolutionNodeRootRight);
        }

        /// <summary>
        /// Merges ci into tl without removing nodes for shared properties that ci no longer lists.
        /// Project, page and component nodes are found by tag through GetOrCreateNode, or appended.
        /// Each shared property node is found among the component node's direct children by SPID;
        /// its first values are then overwritten, or a new node is appended. Connected shared
        /// properties get peer child nodes and unconnected ones lose them. The tree is re-sorted by
        /// column 0 at the end.
        /// </summary>
        private void ShowCommunicationInfo(DevExpress.XtraTreeList.TreeList tl, CommunicationInfo ci, ref DevExpress.XtraTreeList.Nodes.TreeListNode SolutionNodeRoot)
        {
            //the root element will be removed after selecting all items in the popup selection
            if (tl.Nodes.Count == 0)
            {
                // An empty tree means any cached root was removed, for example when
                // DeleteCommunicationInfoNode pruned the last component. The stale reference is
                // dropped before it can be used as a parent.
                SolutionNodeRoot = null;
            }

            if (SolutionNodeRoot == null)
            {
                // The solution node is labelled with ci's solution name only when it is first
                // created; later calls keep the existing label.
                SolutionNodeRoot = tl.AppendNode(new object[] { ci.SolutionName }, 0);
            }

            if (SolutionNodeRoot != null)
            {
                // Project and page IDs are derived from the component ID, so every component of
                // the same page ends up under one shared project node and one shared page node.
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjectNode = GetOrCreateNode(tl, SolutionNodeRoot, ci.ProjectName, ((PPCID)ci.ComponentID).ToProjID(),
                                                                                            EditorItemsProvider.Singleton.GetIconIndex("TypeProject"), 0, false);
                if (tlnProjectNode != null)
                {
                    tlnProjectNode.Expanded = true;
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNode = GetOrCreateNode(tl, tlnProjectNode, ci.PageName, ci.ComponentID.ToPageID(),
                                                                                             EditorItemsProvider.Singleton.GetIconIndex("TypePage"), 0, false);
                    if (tlnPageNode != null)
                    {
                        tlnPageNode.Expanded = true;
                        // On this path the component node is created with makro ID 0 and the makro
                        // flag false, because ci's makro values are not passed. An existing
                        // component node keeps whatever values it already has.
                        DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponentNode = GetOrCreateNode(tl, tlnPageNode, ci.ComponentName, ci.ComponentID,
                                                                                                      EditorItemsProvider.Singleton.GetIconIndex(ci.Type), 0);
                        foreach (SharedPropertyInfo spi in ci.SharedProperties)
                        {
                            tlnComponentNode.Expanded = true;
                            object[] obj = null;

                            // A NETID of 0 is treated as not connected. The third value is empty,
                            // the unconnected icon is chosen and any peer child nodes are removed
                            // below.
                            if (spi.NETID != 0)
                            {
                                obj = new object[] { spi.Name, spi.SPType, CommonDef.GetNetName(spi.NETID) };
                            }
                            else
                            {
                                obj = new object[] { spi.Name, spi.SPType, string.Empty };
                            }
                            DevExpress.XtraTreeList.Nodes.TreeListNode tlnSPNode = null;
                            // Only direct children of the component node are searched, so a shared
                            // property node placed inside a folder by InsertComponentNode is not
                            // matched here.
                            foreach (TreeListNode tn in tlnComponentNode.Nodes)
                            {
                                if (spi.SPID.Equals(tn.Tag))
                                {
                                    tlnSPNode = tn;
                                    break;
                                }
                            }

                            if (tlnSPNode == null)
                            {
                                tlnSPNode = tl.AppendNode(obj, tlnComponentNode);
                            }
                            else
                            {
                                // Only as many columns as obj holds are written. When NETID is 0,
                                // the network column value is cleared.
                                for (int i = 0; i < obj.Length; i++)
                                {
                                    tlnSPNode.SetValue(i, obj[i]);
                                }
                            }

                            tlnSPNode.Tag = spi.SPID;
                            // Both the normal and the selected image use the icon for the
                            // property's behaviour, in its connected or unconnected form, so focus
                            // does not change the icon.
                            tlnSPNode.ImageIndex = EditorItemsProvider.Singleton.GetIconIndex(spi.Behaviour.ToString(), spi.NETID != 0);
                            tlnSPNode.SelectImageIndex = EditorItemsProvider.Singleton.GetIconIndex(spi.Behaviour.ToString(), spi.NETID != 0);
                            if (spi.NETID != 0)
                            {
                                // Adds one child per net peer through GetOrCreateNode, which
                                // reuses a child whose tag equals the new
                                // DummyConnectedComponentID instead of appending another.
                                CreateNetworkSharedPropertyInfo(tl, tlnSPNode, spi);
                            }
                            else
                            {
                                // Clearing the children removes peer nodes left over from an
                                // earlier connection.
                                tlnSPNode.Nodes.Clear();
                            }
                        }
                    }
                    // The re-sort runs once per call, after all shared properties are merged, and
                    // orders siblings at every level by column 0.
                    ForceResortingOfTreeList(tl, 0);
                }
            }
        }

        /// <summary>
        /// Adds one child under tlnParent for each entry in spi.NetSPs. Each child is named by
        /// GetNodeName and tagged with a DummyConnectedComponentID built from the peer's component
        /// ID and spi.SPID. The context menu, double click and IsConnectedToComponent look for
        /// these tags. An empty NetSPs list adds nothing.
        /// </summary>
        private void CreateNetworkSharedPropertyInfo(DevExpress.XtraTreeList.TreeList tl,
                                                     DevExpress.XtraTreeList.Nodes.TreeListNode tlnParent,
                                                     SharedPropertyInfo spi)
        {
            NetworkSharedPropertyInfoList nspil = spi.NetSPs;
            foreach (NetworkSharedPropertyInfo nspi in nspil)
            {
                string name = this.GetNodeName(nspi);

                DevExpress.XtraTreeList.Nodes.TreeListNode tlnSPNode = GetOrCreateNode(tl, tlnParent,
                                                                                       name,
                                                                                       new DummyConnectedComponentID(nspi.ComponentID, spi.SPID),
                                                                                       EditorItemsProvider.Singleton.GetIconIndex("TypeSPNet"));
                tlnSPNode.Expanded = false;
            }
        }

        /// <summary>
        /// Joins project, page, component and shared property names with dots. For example, project
        /// P1, page Main, component Lamp and property Switch give P1.Main.Lamp.Switch.
        /// </summary>
        private string GetNodeName(NetworkSharedPropertyInfo nspi)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(nspi.ProjectName);
            sb.Append(".");
            sb.Append(nspi.PageName);
            sb.Append(".");
            sb.Append(nspi.ComponentName);
            sb.Append(".");
            sb.Append(nspi.SPName);
            return sb.ToString();
        }

        /// <summary>
        /// Re-sorts only the left tree, by its first column.
        /// </summary>
        public void ResortTree()
        {
            this.ResortTree(this.tlCommunication);
        }
        private void ResortTree(DevExpress.XtraTreeList.TreeList tl)
        {
            this.ForceResortingOfTreeList(tl, 0);
        }

        public void ExpandNode(DevExpress.XtraTreeList.Nodes.TreeListNode tln)
        {
            tln.ExpandAll();
        }

        /// <summary>
        /// Expands the left tree's first root node and all nodes below it; an empty tree is left
        /// alone.
        /// </summary>
        public void ExpandRoot()
        {
            if (this.tlCommunication.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode node = this.tlCommunication.Nodes[0];
                node.ExpandAll();
            }
        }

        /// <summary>
        /// Sets column ColumnID to ascending between BeginSort and EndSort, so the tree applies the
        /// order in one pass when EndSort runs. Callers pass 0, the component name column.
        /// </summary>
        private void ForceResortingOfTreeList(DevExpress.XtraTreeList.TreeList tl,
                                              int ColumnID)
        {
            if (tl.Columns[ColumnID] != null)
            {
                tl.BeginSort();
                tl.Columns[ColumnID].SortOrder = System.Windows.Forms.SortOrder.Ascending;
                tl.EndSort();
            }
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode GetSharedPropertyNodeLeftTreelist(SharedPropertyPacketID sppid)
        {
            return GetSharedPropertyNode(this.tlCommunication, sppid);
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode GetSharedPropertyNodeRightTreelist(SharedPropertyPacketID sppid)
        {
            return GetSharedPropertyNode(this.tlCommunicationInfoComponentsRight, sppid);
        }

        /// <summary>
        /// Walks the solution, project, page and component nodes using IDs derived from
        /// sppid.ComponentID. It then searches the component, including its folders, for the shared
        /// property. A missing level, or an empty tree, yields null.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode GetSharedPropertyNode(DevExpress.XtraTreeList.TreeList tl, SharedPropertyPacketID sppid)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode spNode = null;
            if (tl.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode projectNode = GetProjectNode(tl.Nodes[0], sppid.ComponentID.ToProjID());
                if (projectNode != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode pageNode = this.GetPageNode(projectNode, sppid.ComponentID.ToPageID());
                    if (pageNode != null)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode componentNode = this.GetComponentNode(pageNode, sppid.ComponentID);
                        if (componentNode != null)
                        {
                            spNode = this.GetSharedPropertyNode(componentNode, sppid.SPID);
                        }
                    }
                }
            }
            return spNode;
        }

        /// <summary>
        /// Public entry that always works on the left tree; the private overload holds the lookup
        /// rules.
        /// </summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode GetOrCreateNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnParent,
                                                                          string sNodeName, SydefenID eid, int nIndex, uint ComponentMakroId = 0, bool IsMakroComponent = false)
        {
            return GetOrCreateNode(this.tlCommunication, tlnParent, sNodeName, eid, nIndex, ComponentMakroId, IsMakroComponent);
        }
        /// <summary>
        /// Returns the child of tlnParent whose tag equals eid, or appends one. With a null parent
        /// it returns the tree's first root node when there is one, so each tree holds at most one
        /// root through this path. A new node gets the image index for both states and eid as its
        /// tag. The image list is requested before the first node is appended.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode GetOrCreateNode(DevExpress.XtraTreeList.TreeList tl, DevExpress.XtraTreeList.Nodes.TreeListNode tlnParent,
                                                                           string sNodeName, SydefenID eid, int nIndex, uint ComponentMakroId = 0, bool IsMakroComponent = false)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnResult = null;
            //already exists?
            if (tlnParent != null)
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlnParent.Nodes)
                {
                    if (eid.Equals(tln.Tag))
                    {
                        tlnResult = tln;
                        break;
                    }
                }
            }
            else
            {
                // With no parent, the lookup ignores eid and takes the existing root.
                if (tl.Nodes.Count > 0)
                {
                    tlnResult = tl.Nodes[0];
                }
            }

            if (tlnResult == null)
            {
                //if there is no image list available
                ForceGettingImageListForTree(tl);
                //create new node:
                tlnResult = tl.AppendNode(new object[] { sNodeName }, tlnParent);
                tlnResult.ImageIndex = nIndex;
                tlnResult.SelectImageIndex = nIndex;
                tlnResult.Tag = eid;
                //set also the makro ID for component node
                if (eid.GetType().Equals(typeof(PPCID)))
                {
                    // Only tags whose exact type is PPCID and that name a component get the makro
                    // values. They are stored as uint and bool because the drag code unboxes them
                    // with exactly those casts. Project and page nodes leave these columns empty.
                    if (((PPCID)eid).IsComponent())
                    {
                        tlnResult.SetValue(tlcComponentMakroId.AbsoluteIndex, ComponentMakroId);
                        tlnResult.SetValue(tlcIsMakroComponent.AbsoluteIndex, IsMakroComponent);

                    }
                }
            }
            return tlnResult;
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode CreateNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnParentNode, string NodeName, string NodeType, string sAddtionalInfo1, string sAdditionalInfo2,
                                                                     string NetName, SydefenID id, int nIndex, uint ComponentMakroId)
        {
            return InternalCreateNode(tlnParentNode.TreeList, tlnParentNode, NodeName, NodeType, sAddtionalInfo1, sAdditionalInfo2, NetName, id, nIndex, ComponentMakroId);
        }

        /// <summary>
        /// Appends a node without looking for an existing one. The five values fill the first five
        /// columns in their declared order: component, type, group address, group address name and
        /// network. Callers that must not create duplicates check beforehand.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode InternalCreateNode(DevExpress.XtraTreeList.TreeList tl, DevExpress.XtraTreeList.Nodes.TreeListNode tlnParentNode, string NodeName, string NodeType, string sAddtionalInfo1, string sAdditionalInfo2,
                                                                              string NetName, SydefenID id, int nIndex, uint ComponentMakroId)
        {
            object[] objects = new object[] { NodeName, NodeType, sAddtionalInfo1, sAdditionalInfo2, NetName };

            //if there is no image list available
            ForceGettingImageListForTree(tl);
            
            //create new node:
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnResult = tl.AppendNode(objects, tlnParentNode);
            tlnResult.ImageIndex = nIndex;
            tlnResult.SelectImageIndex = nIndex;
            tlnResult.Tag = id;

            return tlnResult;
        }
        

        /// <summary>
        /// Finds a project under the solution node by PPCID equality. Every child of the solution
        /// node is expected to carry a PPCID tag, since the cast throws on any other tag.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode GetProjectNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnSolutionNode, PPCID pid)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnResult = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlnSolutionNode.Nodes)
            {
                if ((PPCID)tln.Tag == pid)
                {
                    tlnResult = tln;
                    break;
                }
            }
            return tlnResult;
        }
        /// <summary>
        /// Finds a page node anywhere under the solution node. The break leaves only the inner
        /// loop, so later projects are still scanned and a later match would replace the result.
        /// </summary>
        private TreeListNode GetPageNodeFromPageId(TreeListNode solutionNode, PPCID pid)
        {
            TreeListNode result = null;
            foreach (TreeListNode tlnProjectNode in solutionNode.Nodes)
            {
                foreach (TreeListNode tlnPageNode in tlnProjectNode.Nodes)
                {
                    if ((PPCID)tlnPageNode.Tag == pid)
                    {
                        result = tlnPageNode;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds a page under one project node by PPCID equality. Children must carry PPCID tags
        /// for the cast to succeed.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode GetPageNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjectNode, PPCID pidPage)
        {

            DevExpress.XtraTreeList.Nodes.TreeListNode tlnResult = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlnProjectNode.Nodes)
            {
                if ((PPCID)tln.Tag == pidPage)
                {
                    tlnResult = tln;
                    break;
                }
            }
            return tlnResult;
        }
        /// <summary>
        /// Finds a component under one page node by PPCID equality, or returns null when none
        /// matches.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode GetComponentNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNode, PPCID cidComponent)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnResult = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlnPageNode.Nodes)
            {
                if ((PPCID)tln.Tag == cidComponent)
                {
                    tlnResult = tln;
                    break;
                }
            }
            return tlnResult;
        }
        /// <summary>
        /// Descends from the first root through project and page to the component node for
        /// ComponentID. It returns null when any level is missing.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode GetComponentNodeFromTreeList(DevExpress.XtraTreeList.TreeList tl, PPCID ComponentID)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnResult = null;
            if (tl.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjectNode = GetProjectNode(tl.Nodes[0], ComponentID.ToProjID());
                if (tlnProjectNode != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNode = GetPageNode(tlnProjectNode, ComponentID.ToPageID());
                    if (tlnPageNode != null)
                    {
                        tlnResult = GetComponentNode(tlnPageNode, ComponentID);
                    }
                }
            }
            return tlnResult;
        }

        /// <summary>
        /// Depth-first search for a shared property below a component node. Folder nodes tagged
        /// DummyID or DummyDynamicFolderID are searched recursively, which covers the dynamic
        /// folder and the folders made from '#' separated names. Any other tag is cast to
        /// SharedPropertyID and compared, and the first match wins.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode GetSharedPropertyNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponentNode, SharedPropertyID SPID)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnResult = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlnComponentNode.Nodes)
            {
                if (tln.Tag is DummyID || tln.Tag is DummyDynamicFolderID)
                {
                    tlnResult = GetSharedPropertyNode(tln, SPID);
                    if (tlnResult != null)
                    {
                        break;
                    }
                }

                else if ((SharedPropertyID)tln.Tag == SPID)
                {
                    tlnResult = tln;
                    break;
                }
            }
            return tlnResult;
        }

        #region not used
        public void ShowCommunicationInfo(List<CommunicationInfo> listci)
        {

        }

        /// <summary>
        /// Removes the component from the left tree only, pruning emptied ancestors.
        /// </summary>
        public void DeleteCommunicationInfoNode(PPCID ComponentID)
        {
            this.DeleteCommunicationInfoNode(this.tlCommunication,
                                             ComponentID);
        }

        /// <summary>
        /// Removes the component and any emptied ancestors from both trees, the left one first.
        /// </summary>
        public void DeleteCommunicationInfoNodeInBothTreelists(PPCID ComponentID)
        {
            this.DeleteCommunicationInfoNode(ComponentID);
            this.DeleteCommunicationInfoNode(this.tlCommunicationInfoComponentsRight,
                                             ComponentID);
        }

        /// <summary>
        /// Removes a component node, then prunes upward: an empty page is removed, then an empty
        /// project, then an empty solution root. For example, deleting the only component of the
        /// only page of the only project empties the tree. The next insertion then detects the
        /// empty tree and drops its cached root reference. If the project or page is not found, the
        /// tree is left unchanged.
        /// </summary>
        private void DeleteCommunicationInfoNode(DevExpress.XtraTreeList.TreeList tl, PPCID ComponentID)
        {
            if (tl.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjectNode = GetProjectNode(tl.Nodes[0], ComponentID.ToProjID());
                if (tlnProjectNode != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNode = GetPageNode(tlnProjectNode, ComponentID.ToPageID());
                    if (tlnPageNode != null)
                    {
                        DeleteComponentNode(tlnPageNode, ComponentID);
                        //Pages without stuff -> remove
                        if (tlnPageNode.Nodes.Count == 0)
                        {
                            tlnProjectNode.Nodes.Remove(tlnPageNode);
                        }
                        //Projects without stuff -> remove
                        if (tlnProjectNode.Nodes.Count == 0)
                        {
                            tl.Nodes[0].Nodes.Remove(tlnProjectNode);
                        }
                        //Solutions without stuff -> remove
                        if (tl.Nodes[0].Nodes.Count == 0)
                        {
                            tl.Nodes.Remove(tl.Nodes[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first child of the page whose PPCID tag equals ComponentID; if none matches,
        /// the page is left unchanged.
        /// </summary>
        private void DeleteComponentNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage, PPCID ComponentID)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponentNode = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlnPage.Nodes)
            {
                if ((PPCID)tln.Tag == ComponentID)
                {
                    tlnComponentNode = tln;
                    break;
                }
            }
            if (tlnComponentNode != null)
            {
                tlnPage.Nodes.Remove(tlnComponentNode);
            }
        }

        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {

        }

        /// <summary>
        /// Suspends redraw and sorting of the left tree; each call must be paired with EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            this.BeginUpdate(this.tlCommunication);
        }

        public void EndUpdate()
        {
            EndUpdate(this.tlCommunication);
        }

        /// <summary>
        /// Locks drawing first, then sorting. EndUpdate releases them in reverse order, so the sort
        /// is applied before the tree is redrawn.
        /// </summary>
        private void BeginUpdate(DevExpress.XtraTreeList.TreeList tl)
        {
            tl.BeginUpdate();
            tl.BeginSort();
        }

        private void EndUpdate(DevExpress.XtraTreeList.TreeList tl)
        {
            tl.EndSort();
            tl.EndUpdate();
        }

        /// <summary>
        /// Disabling the whole control while simulation runs blocks mouse and key input to both
        /// trees, the popups and the menus.
        /// </summary>
        public void ToggleSimulationMode(bool bSimulationActive)
        {
            this.Enabled = !bSimulationActive;
        }
        #endregion

        #region small inline methods
        private Point _LastMousePosition = new Point(0, 0);

        #endregion

        #region communication events
        #region drag/drop
        /// <summary>
        /// Records where the press happened in the left tree. A left press arms a drag that
        /// tlCommunication_MouseMove may start. Any other button builds a context menu for the
        /// focused node: shared property nodes get the delete-from-net item and net peer nodes get
        /// the go-to item.
        /// </summary>
        private void tlCommunication_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                _LastMousePosition = new Point(e.X, e.Y);
                // The next MouseMove consumes this hit info to decide whether the press was on a
                // shared property node.
                _TreeListHitInfo = this.tlCommunication.CalcHitInfo(new Point(e.X, e.Y));
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    _LeftMouseButtonFromCommunicationViewPressed = true;
                }
                else
                {
                    this._LeftMouseButtonFromCommunicationViewPressed = false;
                    if (this.tlCommunication.FocusedNode != null)
                    {
                        // Links from the previous menu are cleared first, so items do not pile up
                        // across clicks.
                        this.popupMenu1.ClearLinks();
                        if (this.tlCommunication.FocusedNode.Tag is SharedPropertyID)
                        {
                            this.popupMenu1.AddItems(SharedPropertyContextMenu);
                        }
                        if (this.tlCommunication.FocusedNode.Tag is DummyConnectedComponentID)
                        {
                            this.popupMenu1.AddItems(GotoConnectedComponentContextMenu);
                        }

                        // Nodes of other kinds add no items, so no menu appears for them.
                        if (this.popupMenu1.ItemLinks.Count > 0)
                        {
                            Point P = new Point(e.X, e.Y);
                            P = this.tlCommunication.PointToScreen(P);
                            this.popupMenu1.ShowPopup(this.barManager1, P);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Returns true only when node is a folder tagged DummyDynamicFolderID whose chain of
        /// folder ancestors reaches a node titled with the dynamic folder title. For a folder Ch1
        /// inside the dynamic folder, the result is true. For the dynamic folder itself, the walk
        /// moves on to the component node, which is not a folder. If the component's name differs
        /// from the title, the result stays false.
        /// </summary>
        private bool HasDynamicFolderParent(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            bool autoSetNetName = false;
            IsDynamicSubfolder(node, ref autoSetNetName);

            return autoSetNetName;
        }

        /// <summary>
        /// Recursion stops at the first node that is not a DummyDynamicFolderID node, at the root,
        /// or at a parent whose component column text matches UIElementTitle.DYNAMIC_SP_FOLDER.
        /// result stays false unless that match is found.
        /// </summary>
        private void IsDynamicSubfolder(DevExpress.XtraTreeList.Nodes.TreeListNode node, ref bool result)
        {
            if(node.Tag is DummyDynamicFolderID)
            {
                if(node.ParentNode == null)
                {
                    result = false;
                    return;
                }

                if((node.ParentNode.GetValue(this.tlcComponent) as string).Equals(UIElementTitle.DYNAMIC_SP_FOLDER))
                {
                    result = true;
                    return;
                }
                else
                {
                    IsDynamicSubfolder(node.ParentNode, ref result);
                }
            }
        }

        /// <summary>
        /// Each read creates a new BarButtonItem registered with barManager1 and wired to
        /// DeleteSPFromNet_ItemClick, so every menu opening adds a fresh item instance.
        /// </summary>
        private BarButtonItem[] SharedPropertyContextMenu
        {
            get
            {
                BarButtonItem[] barToBeUsed = new BarButtonItem[1];

                barToBeUsed[0] = new BarButtonItem(this.barManager1, ContextMenuRes.DELETE_SP_FROM_NET_MENU_ITEM_NAME);

                barToBeUsed[0].ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DeleteSPFromNet_ItemClick);

                return barToBeUsed;
            }
        }

        /// <summary>
        /// Builds the same single delete-from-net item as SharedPropertyContextMenu, again as a new
        /// instance on each read.
        /// </summary>
        private BarButtonItem[] DeleteSpFromNetContextMenu
        {
            get
            {
                BarButtonItem[] barToBeUsed = new BarButtonItem[1];

                barToBeUsed[0] = new BarButtonItem(this.barManager1, ContextMenuRes.DELETE_SP_FROM_NET_MENU_ITEM_NAME);

                barToBeUsed[0].ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DeleteSPFromNet_ItemClick);

                return barToBeUsed;
            }
        }

        /// <summary>
        /// Each read creates a new go-to item wired to GotoConnectedComponentClick.
        /// </summary>
        private BarButtonItem[] GotoConnectedComponentContextMenu
        {
            get
            {
                BarButtonItem[] barToBeUsed = new BarButtonItem[1];

                barToBeUsed[0] = new BarButtonItem(this.barManager1, ContextMenuRes.GOTO_CONNECTED_COMPONENT);

                barToBeUsed[0].ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.GotoConnectedComponentClick);

                return barToBeUsed;
            }
        }

        /// <summary>
        /// Errors here are traced at debug level only, and no message box is shown.
        /// </summary>
        private void GotoConnectedComponentClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                GotoConnectedComponent();
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Deletes the unconnected nets of the focused node's direct shared property children. It
        /// then asks for a refresh of the component found above that node.
        /// </summary>
        private void DeleteEmptyNetsClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                PPCID id = DeleteEmptyNets();
                this.OnUpdateSingleComponent?.Invoke(id);
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        private void DeleteEmptyNetsClickWithSubfolder(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The component and the start of the recursion are both taken from the focused
                // node of the active tree.
                TreeListNode focusedNode = this.GetActiveTreeList().FocusedNode;
                // The component ID is the nearest PPCID tag at or above the focused node, so a
                // folder node resolves to its component.
                PPCID id = this.GetComponentID(focusedNode);
                this.DeleteEmptyNetsRecursive(focusedNode, id);
                // The refresh is requested once, after the whole subtree has been processed.
                this.OnUpdateSingleComponent?.Invoke(id);
            }
            catch(Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        private void SetNetNameToChannelName(object sender, ItemClickEventArgs e)
        {
            try
            {
                SetNetNameToChannelWithSubFolder();
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Starts the channel naming at the focused node, with the component's name as prefix, then
        /// requests one refresh of that component.
        /// </summary>
        private void SetNetNameToChannelWithSubFolder()
        {
            TreeListNode focusedNode = this.GetActiveTreeList().FocusedNode;
            PPCID id = GetComponentID(focusedNode);
            string componentName = this.GetComponentName(focusedNode);
            SetNetNameToChannelNameRecursive(focusedNode, id, componentName);
            this.OnUpdateSingleComponent?.Invoke(id);
        }

        /// <summary>
        /// Walks the folders below node, extending the prefix with each folder's name. For example,
        /// component Lamp with folder Dyn and subfolder Ch1 yields the prefixes Lamp, Lamp.Dyn and
        /// Lamp.Dyn.Ch1. The node itself is processed once for each SharedPropertyID child it has.
        /// </summary>
        private void SetNetNameToChannelNameRecursive(TreeListNode node, PPCID compid, string NetName, bool IsCYTEZA = false)
        {
            if (node.HasChildren)
            {
                foreach (TreeListNode child in node.Nodes)
                {
                    var compName = child.GetValue(this.tlcComponent.AbsoluteIndex);
                    if (child.Tag is DummyDynamicFolderID)
                    {
                        string FolderCompName = string.Format("{0}.{1}", NetName, child.GetValue(this.tlcComponent.AbsoluteIndex));
                        SetNetNameToChannelNameRecursive(child, compid, FolderCompName, false);
                    }
                    else if (child.Tag is SharedPropertyID)
                    {
                        // The parent node is passed, not the child, so each call to
                        // SetNetNameToChannelName handles all of node's shared properties.
                        this.SetNetNameToChannelName(node, compid, NetName);
                    }
                }
            }
        }

        /// <summary>
        /// Generates a channel name for each connected shared property child of the node and raises
        /// OnRenameNetToChannelName when it differs from the network column. With no node given,
        /// the focused node of the active tree is used and its component ID is looked up. Otherwise
        /// ComponentID is used as passed. A node without children is left alone.
        /// </summary>
        private void SetNetNameToChannelName(TreeListNode tlNode = null, PPCID ComponentID = default(PPCID), string NetName = "")
        {
            TreeListNode nNode = null;
            if (tlNode == null)
            {
                nNode = this.GetActiveTreeList().FocusedNode;
            }
            else
            {
                nNode = tlNode;
            }

            if (nNode.HasChildren)
            {
                PPCID id;
                string data = string.Empty;

                if (tlNode == null)
                {
                    id = this.GetComponentID(nNode);
                    data = GetComponentName(nNode);
                }
                else
                {
                    id = ComponentID;
                    data = GetComponentName(nNode);
                }

                foreach (TreeListNode nchild in nNode.Nodes)
                {
                    if (nchild.Tag is SharedPropertyID)
                    {
                        SharedPropertyID spID = (SharedPropertyID)nchild.Tag;
                        if (nchild.HasChildren)
                        {
                            // Only children that have peer nodes below them are treated as
                            // connected. The base name is the group address name when set,
                            // otherwise the node's component column text. It is prefixed with
                            // NetName, or with the component name when NetName is empty, so
                            // property Switch of component Lamp becomes Lamp.Switch.
                            var chName = string.IsNullOrEmpty(nchild.GetValue(this.tlcGAName.AbsoluteIndex) as string) ? nchild.GetValue(this.tlcComponent.AbsoluteIndex) : nchild.GetValue(this.tlcGAName.AbsoluteIndex);
                            if (string.IsNullOrEmpty(NetName))
                            {
                                chName = string.Format("{0}.{1}", data, chName);
                            }
                            else
                            {
                                chName = string.Format("{0}.{1}", NetName, chName);
                            }
                            string value = nchild.GetValue(this.tlcNetwork) as string;
                            // The event is raised only when the network column differs, so already
                            // matching nets are not renamed. The column must hold a string here: a
                            // null value makes Equals throw, and the click handler logs the
                            // exception.
                            if (!value.Equals(chName.ToString()))
                            {
                                string NetName_org = OnRenameNetToChannelName?.Invoke(id, spID, chName.ToString(), true);
                            }
                        }
                    }
                }
            }
        }
        private void CreateEmptyNetWithSubFolderItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.CreateEmptyNetsWithsubFolder();
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Creates empty nets for the focused node's direct shared property children, then requests
        /// a refresh of the returned component.
        /// </summary>
        private void CreateEmptyNetItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                PPCID id = CreateEmptyNets();
                OnUpdateSingleComponent.Invoke(id);
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Rename errors are both traced and shown to the user.
        /// </summary>
        private void RenameNetItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RenameNetOfSP();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                MsgBoxes.Error(Ex.Message);
            }
        }

        private void DeleteSPFromNet_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.DeleteSPFromNet();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                MsgBoxes.Error(Ex.Message);
            }
        }

        /// <summary>
        /// Handler of the toolbar button bbiDeleteSPFromNet; it runs the same deletion as the
        /// context menu item.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DeleteSPFromNet();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                MsgBoxes.Error(Ex.Message);
            }
        }

        /// <summary>
        /// Deletes unconnected nets below tlNode, recursing into folders first. DeleteEmptyNets
        /// runs on tlNode once per child, so a node with three children is processed three times.
        /// An exception is logged and ends the walk at that point.
        /// </summary>
        private void DeleteEmptyNetsRecursive(TreeListNode tlNode, PPCID ComponentID)
        {
            try
            {
                foreach (TreeListNode tln in tlNode.Nodes)
                {
                    if (tln.Tag is DummyDynamicFolderID)
                    {
                        this.DeleteEmptyNetsRecursive(tln, ComponentID);
                    }

                    this.DeleteEmptyNets(tlNode, ComponentID);
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Returns the focused control when its runtime type is exactly TreeList, otherwise null.
        /// Callers read FocusedNode from the result directly, so with no tree focused they throw
        /// and their catch blocks log it.
        /// </summary>
        private TreeList GetActiveTreeList()
        {
            TreeList tl = null;

            try
            {
                if (this.ActiveControl != null && this.ActiveControl.GetType() == typeof(TreeList))
                {
                    var ctr = ActiveControl as TreeList;

                    if (ctr != null)
                    {
                        tl = ctr;
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }

            return tl;
        }

        /// <summary>
        /// Raises OnDeleteEmptyNets for each shared property child of node that has no child nodes,
        /// meaning no peer is shown. With no node given, the focused node of the active tree and
        /// its component are used. Returns the component ID used, or the default PPCID when none
        /// was found above the focused node.
        /// </summary>
        private PPCID DeleteEmptyNets(TreeListNode tlNode = null, PPCID ComponentID = default(PPCID))
        {
            PPCID id = default(PPCID);

            TreeListNode node = null;
            PPCID tempId;
            if (tlNode == null)
            {
                node = this.GetActiveTreeList().FocusedNode;
                tempId = this.GetComponentID(node);
            }
            else
            {
                node = tlNode;
                tempId = ComponentID;
            }

            id = tempId;

            if (node.HasChildren)
            {
                foreach (TreeListNode child in node.Nodes)
                {
                    if (child.Tag is SharedPropertyID)
                    {
                        SharedPropertyID spID = (SharedPropertyID)child.Tag;
                        if (!child.HasChildren)
                        {
                            OnDeleteEmptyNets(tempId, spID);
                        }
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Removes the focused shared property from its net. The event subscriber decides: the
        /// nodes change only when OnDeleteSPFromNet returns true. The focused node then loses its
        /// network text and peer children. Every peer listed in spi.NetSPs is looked up in both
        /// trees and removed or reset by DeleteFromTree.
        /// </summary>
        private void DeleteSPFromNet()
        {
            if (this.ActiveControl != null && this.ActiveControl.GetType() == typeof(DevExpress.XtraTreeList.TreeList))
            {
                DevExpress.XtraTreeList.TreeList ctl = this.ActiveControl as DevExpress.XtraTreeList.TreeList;
                if (ctl != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnSPNode = ctl.FocusedNode;
                    if (tlnSPNode != null && tlnSPNode.ParentNode != null)
                    {
                        // The focused node must sit directly under a component, a DummyID node or
                        // a folder. Peer nodes, whose parent is a shared property node, are
                        // excluded.
                        if (tlnSPNode.ParentNode.Tag is PPCID || tlnSPNode.ParentNode.Tag is DummyID || tlnSPNode.ParentNode.Tag is DummyDynamicFolderID)
                        {
                            if (tlnSPNode.Tag is SharedPropertyID)
                            {
                                SharedPropertyID SPID = (SharedPropertyID)tlnSPNode.Tag;
                                PPCID ComponentID = GetComponentID(tlnSPNode);
                                // spi is read before OnDeleteSPFromNet runs, and its NetSPs list
                                // drives the peer cleanup afterwards.
                                SharedPropertyInfo spi = null;
                                if (this.OnGetSharedPropertyInfo != null)
                                {
                                    spi = this.OnGetSharedPropertyInfo(ComponentID,
                                                                SPID);
                                }
                                if (spi != null &&
                                    this.OnDeleteSPFromNet != null &&
                                    this.OnDeleteSPFromNet(ComponentID, SPID))
                                {
                                    // The focused node is handled first, with its network name
                                    // cleared.
                                    this.DeleteNetwork(ctl, ctl.FocusedNode);
                                    if (spi != null)
                                    {
                                        // Both trees are searched for each peer, since either may
                                        // show it.
                                        foreach (NetworkSharedPropertyInfo nspi in spi.NetSPs)
                                        {
                                        this.DeleteFromTree(this.tlCommunication,
                                                            nspi,
                                                            SPID,
                                                            spi.Behaviour);
                                        this.DeleteFromTree(this.tlCommunicationInfoComponentsRight,
                                                            nspi,
                                                            SPID,
                                                            spi.Behaviour);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the focused node of the active tree is a net peer node; other nodes do
        /// nothing. With no tree focused, the FocusedNode access throws and the caller logs it.
        /// </summary>
        private void GotoConnectedComponent()
        {
            TreeListNode nAltNode = GetActiveTreeList().FocusedNode;
            if (nAltNode.Tag is DummyConnectedComponentID)
            {
                DummyConnectedComponentID NI = nAltNode.Tag as DummyConnectedComponentID;
                SharedPropertyID SpID = NI.SpID;
                PPCID cid = NI.ComponentID;
                this.OnGotoConnectedComponent?.Invoke(cid,
                                              SpID);
            }
        }

        /// <summary>
        /// Creates empty nets for the focused node and its folders, prefixing net names with the
        /// component name, then requests one refresh.
        /// </summary>
        private void CreateEmptyNetsWithsubFolder()
        {
            TreeListNode focusedNode = this.GetActiveTreeList().FocusedNode;
            PPCID id = this.GetComponentID(focusedNode);
            string componentName = this.GetComponentName(focusedNode);
            CreateEmptyNetsRecursive(focusedNode, id, componentName);
            this.OnUpdateSingleComponent?.Invoke(id);
        }

        /// <summary>
        /// Handles folders depth first, extending the prefix with each folder's text, then creates
        /// nets for node's own shared property children. A node without children is skipped
        /// entirely.
        /// </summary>
        private void CreateEmptyNetsRecursive(TreeListNode node, PPCID compid, string NetName, bool IsCYTEZA = false)
        {
            if (node.HasChildren)
            {
                foreach (TreeListNode child in node.Nodes)
                {
                    if (child.Tag is DummyDynamicFolderID)
                    {
                        string FolderCompName = string.Format("{0}.{1}", NetName, child.GetValue(this.tlcComponent.AbsoluteIndex));
                        CreateEmptyNetsRecursive(child, compid, FolderCompName, false);
                    }
                }

                // Runs once per node after all of its folders, so nets for deeper folders are
                // created before the parent's.
                CreateEmptyNets(node, compid, NetName);
            }
        }

        /// <summary>
        /// Creates a net for each shared property child that the backend reports as unconnected
        /// (NETID 0). The base name is the group address name if set, otherwise the node text. It
        /// is prefixed with NetName or, when NetName is empty, with the component name. Returns the
        /// component ID used, or the default PPCID when the node has no children.
        /// </summary>
        private PPCID CreateEmptyNets(TreeListNode tlNode = null, PPCID ComponentID = default(PPCID), string NetName = "")
        {
            PPCID id = default(PPCID);

            TreeListNode node = null;

            if (tlNode == null)
            {
                node = this.GetActiveTreeList().FocusedNode;
            }
            else
            {
                node = tlNode;
            }

            if (node.HasChildren)
            {
                PPCID nid;
                string data = string.Empty;

                if (tlNode == null)
                {
                    nid = this.GetComponentID(node);
                    data = GetComponentName(node);
                }
                else
                {
                    nid = ComponentID;
                    data = GetComponentName(node);
                }

                id = nid;

                // Counts repeats of a group address name within this one node, so that names built
                // with the component prefix get numbered suffixes.
                Dictionary<string, int> duplicateNameCounter = new Dictionary<string, int>();

                foreach (TreeListNode child in node.Nodes)
                {
                    if (child.Tag is SharedPropertyID)
                    {
                        SharedPropertyID spID = (SharedPropertyID)child.Tag;
                        SharedPropertyInfo spi = null;
                        if (this.OnGetSharedPropertyInfo != null)
                        {
                            spi = this.OnGetSharedPropertyInfo(nid,
                                                               spID);
                        }
                        // Properties already on a net, and those the backend does not report, are
                        // skipped.
                        if (spi != null &&
                            spi.NETID == 0)
                        {
                            var chName = string.IsNullOrEmpty(child.GetValue(this.tlcGAName.AbsoluteIndex) as string) ? child.GetValue(this.tlcComponent.AbsoluteIndex) : child.GetValue(this.tlcGAName.AbsoluteIndex);

                            bool dup = false;

                            if (!string.IsNullOrEmpty(child.GetValue(this.tlcGAName.AbsoluteIndex) as string))
                            {
                                dup = true;
                            }

                            if (string.IsNullOrEmpty(NetName))
                            {
                                if (dup)
                                {
                                    string tempString = child.GetValue(this.tlcGAName.AbsoluteIndex) as string;

                                    // Take three children with group address name Light under
                                    // component Lamp, with NetName empty. They get Lamp.Light,
                                    // Lamp.Light-1 and Lamp.Light-2: the first adds the key with
                                    // 0, and each later one increments it before formatting.
                                    if (duplicateNameCounter.ContainsKey(tempString))
                                    {
                                        chName = string.Format("{0}.{1}-{2}", data, chName, ++duplicateNameCounter[tempString]);
                                    }
                                    else
                                    {
                                        chName = string.Format("{0}.{1}", data, chName);
                                    }
                                }
                                else
                                {
                                    chName = string.Format("{0}.{1}", data, chName);
                                }
                            }
                            else
                            {
                                chName = string.Format("{0}.{1}", NetName, chName);
                            }

                            // The counter key is added even when NetName is set, but suffixes are
                            // applied only in the branch without NetName. So with NetName Dyn, two
                            // children with group address name Light both get Dyn.Light.
                            if (dup && !duplicateNameCounter.ContainsKey(child.GetValue(this.tlcGAName.AbsoluteIndex) as string))
                            {
                                duplicateNameCounter.Add(child.GetValue(this.tlcGAName.AbsoluteIndex) as string, 0);
                            }

                            OnCreateEmptyNet?.Invoke(nid, spID, chName as string);
                        }
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Renames the net of the focused shared property. OnRenameNetOfSP receives the current
        /// network text and returns the new name. Null or empty means nothing changes, and the
        /// literal error means the name is taken. On success, the focused node shows the new name
        /// and RenameAllOthers replaces the old name in the active tree.
        /// </summary>
        private void RenameNetOfSP()
        {
            if (this.ActiveControl != null && this.ActiveControl.GetType() == typeof(DevExpress.XtraTreeList.TreeList))
            {
                DevExpress.XtraTreeList.TreeList ctl = this.ActiveControl as DevExpress.XtraTreeList.TreeList;
                if (ctl != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnSPNode = ctl.FocusedNode;
                    if (tlnSPNode != null && tlnSPNode.ParentNode != null)
                    {
                        if (tlnSPNode.ParentNode.Tag is PPCID || tlnSPNode.ParentNode.Tag is DummyID || tlnSPNode.ParentNode.Tag is DummyDynamicFolderID)
                        {
                            if (tlnSPNode.Tag is SharedPropertyID)
                            {
                                SharedPropertyID SPID = (SharedPropertyID)tlnSPNode.Tag;
                                PPCID ComponentID = GetComponentID(tlnSPNode);
                                SharedPropertyInfo spi = null;
                                if (this.OnGetSharedPropertyInfo != null)
                                {
                                    spi = this.OnGetSharedPropertyInfo(ComponentID,
                                                                       SPID);
                                }
                                if (spi != null &&
                                    this.OnRenameNetOfSP != null)
                                {
                                    string nametobecopy = tlnSPNode.GetValue(this.tlcNetwork) as string;
                                    string NewName = this.OnRenameNetOfSP(ComponentID,
                                                                           SPID,
                                                                           nametobecopy,
                                                                           false);
                                    // An empty or null answer is treated as a cancelled rename.
                                    if (String.IsNullOrEmpty(NewName)) return;
                                    if(NewName.Equals("error"))
                                    {
                                        System.Windows.Forms.MessageBox.Show("Name already exists!");
                                        return;
                                    }
                                    // The old name is read again from the focused node after the
                                    // event returns; this is the value RenameAllOthers searches
                                    // for.
                                    string OldName = ctl.FocusedNode.GetValue(this.tlcNetwork) as string;
                                    this.RenameNet(ctl,
                                                   ctl.FocusedNode,
                                                   NewName);
                                    if (spi != null)
                                    {
                                        // The same whole-tree replacement runs once per peer.
                                        // After the first pass, no node holds the old name unless
                                        // old and new are equal. With no peers, nothing else is
                                        // renamed. Only the active tree is walked, starting from
                                        // its first root.
                                        foreach (NetworkSharedPropertyInfo nspi in spi.NetSPs)
                                        {
                                            this.RenameAllOthers(ctl.Nodes.FirstNode,
                                                                 OldName,
                                                                 NewName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the new network text inside BeginUpdate, with EndUpdate in finally so drawing
        /// resumes even when SetValue throws.
        /// </summary>
        private void RenameNet(DevExpress.XtraTreeList.TreeList t1, DevExpress.XtraTreeList.Nodes.TreeListNode tlnSP, string NewName)
        {
            t1.BeginUpdate();
            try
            {
                tlnSP.SetValue(this.tlcNetwork, NewName);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
            finally
            {
                t1.EndUpdate();
            }
        }

        /// <summary>
        /// Replaces OldName with NewName in the network column of each node that SearchIDInNode
        /// finds for nspi and spid below the roots of tl. Every visited network name is written to
        /// the trace, and a null network value is skipped through the empty catch.
        /// </summary>
        private void RenameNetsInTree(DevExpress.XtraTreeList.TreeList tl,
                                      NetworkSharedPropertyInfo nspi,
                                      SharedPropertyID spid,
                                      string OldName,
                                      string NewName)
        {
            if (tl.Nodes.Count > 0)
            {
                foreach (TreeListNode tln in tl.Nodes)
                {
                    List<TreeListNode> listcontainingID = SearchIDInNode(tln,
                                                                         nspi,
                                                                         spid);
                    if (listcontainingID != null)
                    {
                        foreach (TreeListNode spnode in listcontainingID)
                        {
                            string networkname = string.Empty;
                            try
                            {
                                networkname = spnode.GetValue(this.tlcNetwork).ToString();
                                if (networkname.Equals(OldName))
                                {
                                    spnode.SetValue(this.tlcNetwork, NewName);
                                }
                                SimpleTrace.Error(networkname);
                            }
                            catch (NullReferenceException)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first replacement of OldName with NewName in the network column. Each node two or
        /// more levels below the start node is compared exactly once, as a grandchild in the call
        /// for its grandparent. The start node and its direct children are never compared.
        /// </summary>
        private void RenameAllOthers(TreeListNode node,
                                      string OldName,
                                      string NewName)
        {
            if (node.HasChildren)
            {
                foreach (TreeListNode child in node.Nodes)
                {
                    this.RenameAllOthers(child,
                                         OldName,
                                         NewName);

                    foreach (TreeListNode node2 in child.Nodes)
                    {
                        if (node2.GetValue(this.tlcNetwork) != null &&
                            node2.GetValue(this.tlcNetwork).Equals(OldName))
                        {
                            node2.SetValue(this.tlcNetwork, NewName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the network text and removes peer nodes.
        /// </summary>
        private void DeleteNetwork(DevExpress.XtraTreeList.TreeList tl, DevExpress.XtraTreeList.Nodes.TreeListNode tlnSP)
        {
            this.DeleteNetwork(tl, tlnSP, true);
        }
        /// <summary>
        /// When the node's parent is a shared property node, the node itself is a peer child and is
        /// removed; otherwise only its children are cleared. DeleteNetname false keeps the network
        /// text. DeleteFromTree uses that form when the name is already empty or the node sits
        /// directly under a component.
        /// </summary>
        private void DeleteNetwork(DevExpress.XtraTreeList.TreeList tl, DevExpress.XtraTreeList.Nodes.TreeListNode tlnSP, bool DeleteNetname)
        {
            tl.BeginUpdate();
            if (DeleteNetname) tlnSP.SetValue(this.tlcNetwork, string.Empty);
            if (tlnSP.ParentNode.Tag is SharedPropertyID)
            {
                // in case of SP from network node: remove whole node in tree
                tl.Nodes.Remove(tlnSP);
            }
            else
            {
                // in case of SP from list: remove only subnodes in tree
                tlnSP.Nodes.Clear();
            }
            tl.EndUpdate();
        }

        /// <summary>
        /// Handles each node found by SearchIDInNode for nspi and spid. A node with empty network
        /// text, or one directly under a component, loses its peer children through DeleteNetwork.
        /// A node inside a folder that still shows a network name gets that name cleared and its
        /// unconnected icon set through ResetNetwork.
        /// </summary>
        private void DeleteFromTree(DevExpress.XtraTreeList.TreeList tl,
                                    NetworkSharedPropertyInfo nspi,
                                    SharedPropertyID spid,
                                    SharedPropertyBehaviour spBehaviour)
        {
            if (tl.Nodes.Count > 0)
            {
                foreach (TreeListNode tln in tl.Nodes)
                {
                    List<TreeListNode> listcontainingID = SearchIDInNode(tln,
                                                                         nspi,
                                                                         spid);
                    if (listcontainingID != null)
                    {
                        foreach (TreeListNode spnode in listcontainingID)
                        {
                            string networkname = string.Empty;
                            try
                            {
                                // A null network value throws here. A node without a parent is
                                // then skipped; any other node keeps an empty name and is handled
                                // as empty.
                                networkname = spnode.GetValue(this.tlcNetwork).ToString();
                            }
                            catch (NullReferenceException)
                            {
                                if (spnode.ParentNode == null) continue;
                            }
                            if (networkname == string.Empty || spnode.ParentNode.Tag is PPCID)
                            {
                                DeleteNetwork(tl, spnode, false);
                            }
                            else if (networkname != string.Empty)
                            {
                                ResetNetwork(spnode, EditorItemsProvider.Singleton.GetIconIndex(spBehaviour.ToString(), false));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Collects, anywhere below parentNode, datapoint nodes tagged with spid that are connected
        /// to nspi's component, and children tagged with spid under nspi's own datapoint node. It
        /// recurses into every child, so a single node can be added more than once.
        /// </summary>
        private List<TreeListNode> SearchIDInNode(TreeListNode parentNode,
                                         NetworkSharedPropertyInfo nspi,
                                         SharedPropertyID spid)
        {
            List<TreeListNode> retList = new List<TreeListNode>();
            foreach (TreeListNode tln in parentNode.Nodes)
            {
                if (tln.Tag.GetType() == nspi.SPID.GetType() || tln.Tag.GetType() == spid.GetType())
                {
                    if (tln.Tag.Equals(nspi.SPID) || tln.Tag.Equals(spid))
                    {
                        if (tln.Tag.Equals(spid) && this.IsConnectedToComponent(tln, nspi))
                        {
                            retList.Add(tln);
                            // continue also skips the descent into this node's children at the
                            // bottom of the loop, so nothing below a matched connected node is
                            // collected.
                            continue;
                        }
                        foreach (TreeListNode child in tln.Nodes)
                        {
                            if (child.Tag.Equals(spid) && this.GetComponentID(tln).Equals(nspi.ComponentID))
                            {
                                retList.Add(child);
                            }
                        }
                    }
                }
                if (tln.HasChildren)
                {
                    retList.AddRange(SearchIDInNode(tln, nspi, spid));
                }
            }
            return retList;
        }

        /// <summary>
        /// True when any direct child is a peer node whose DummyConnectedComponentID names nspi's
        /// component; deeper nodes are not checked.
        /// </summary>
        private bool IsConnectedToComponent(TreeListNode tlnSP, NetworkSharedPropertyInfo nspi)
        {
            foreach (TreeListNode child in tlnSP.Nodes)
            {
                DummyConnectedComponentID dcc = child.Tag as DummyConnectedComponentID;
                if (dcc != null && dcc.ComponentID.Equals(nspi.ComponentID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the network text and sets both icons to the given unconnected index. The update
        /// lock is taken on tlCommunication whichever tree tlnSP belongs to.
        /// </summary>
        public void ResetNetwork(DevExpress.XtraTreeList.Nodes.TreeListNode tlnSP, int nIconIndexUnconnected)
        {
            this.tlCommunication.BeginUpdate();
            tlnSP.SetValue(this.tlcNetwork, string.Empty);
            tlnSP.ImageIndex = nIconIndexUnconnected;
            tlnSP.SelectImageIndex = nIconIndexUnconnected;
            this.tlCommunication.EndUpdate();
        }

        /// <summary>
        /// Walks up from the node, including the node itself, to the first PPCID tag. Project and
        /// page nodes also carry PPCID tags, so starting at one of them returns that node's own ID.
        /// Reaching the root without one, as from the solution node, returns the default PPCID.
        /// </summary>
        private PPCID GetComponentID(DevExpress.XtraTreeList.Nodes.TreeListNode tlnSPNode)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnIter = tlnSPNode;
            while (!(tlnIter.Tag is PPCID))
            {
                tlnIter = tlnIter.ParentNode;
                if (tlnIter == null) break;
            }
            if (tlnIter != null)
            {
                return (PPCID)tlnIter.Tag;
            }
            return default(PPCID);
        }

        /// <summary>
        /// Same upward walk as GetComponentID, returning the first column text of the node found,
        /// or an empty string when no PPCID tag is above.
        /// </summary>
        private string GetComponentName(DevExpress.XtraTreeList.Nodes.TreeListNode tlnSPNode)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnIter = tlnSPNode;
            while (!(tlnIter.Tag is PPCID))
            {
                tlnIter = tlnIter.ParentNode;
                if (tlnIter == null) break;
            }
            if (tlnIter != null)
            {
                return tlnIter.GetValue(this.tlcComponent.AbsoluteIndex) as string;
            }
            return string.Empty;
        }

        /// <summary>
        /// Starts a drag of a shared property node from the left tree. It needs the left button,
        /// the flag set by a left press, and hit info from MouseDown on a shared property node. The
        /// packet carries the component ID, the shared property ID and the makro values read from
        /// the component node's hidden columns.
        /// </summary>
        private void tlCommunication_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left &&
                    this._LeftMouseButtonFromCommunicationViewPressed &&
                    this._TreeListHitInfo != null &&
                    this._TreeListHitInfo.Node != null &&
                    this._TreeListHitInfo.Node.Tag != null &&
                    this._TreeListHitInfo.Node.Tag is SharedPropertyID)
                {
                    // The flag is cleared before DoDragDrop, so one press starts at most one drag.
                    this._LeftMouseButtonFromCommunicationViewPressed = false;
                    if (this._TreeListHitInfo.Node.ParentNode.Tag is PPCID)
                    {
                        SharedPropertyDragAndDropPacket sppi = new SharedPropertyDragAndDropPacket();
                        // These unboxing casts rely on GetOrCreateNode having stored a uint and a
                        // bool on component nodes. An empty column makes them throw, and the catch
                        // below logs it.
                        uint ComponentMakroId = (uint)this._TreeListHitInfo.Node.ParentNode.GetValue(this.tlcComponentMakroId.AbsoluteIndex);
                        bool IsMakroId = (bool)this._TreeListHitInfo.Node.ParentNode.GetValue(this.tlcIsMakroComponent.AbsoluteIndex);
                        sppi.SPPID.ComponentID = (PPCID)this._TreeListHitInfo.Node.ParentNode.Tag;
                        sppi.SPPID.SPID = (SharedPropertyID)this._TreeListHitInfo.Node.Tag;
                        sppi.SPPID.ComponentMakroID = ComponentMakroId;
                        sppi.SPPID.IsMakroComponent = IsMakroId;
                        this.DoDragDrop(sppi, System.Windows.Forms.DragDropEffects.Move);
                    }
                    else if (this._TreeListHitInfo.Node.ParentNode.Tag is DummyID || this._TreeListHitInfo.Node.ParentNode.Tag is DummyDynamicFolderID)
                    {
                        SharedPropertyDragAndDropPacket sppi = new SharedPropertyDragAndDropPacket();
                        // Inside folders, the component node is the nearest ancestor tagged PPCID,
                        // found by climbing past every folder level.
                        TreeListNode ParentNode = GetParentNode(this._TreeListHitInfo.Node);
                        sppi.SPPID.ComponentID = GetParentComponentID(this._TreeListHitInfo.Node);
                        sppi.SPPID.SPID = (SharedPropertyID)this._TreeListHitInfo.Node.Tag;
                        sppi.SPPID.ComponentMakroID = (uint)ParentNode.GetValue(this.tlcComponentMakroId.AbsoluteIndex);
                        sppi.SPPID.IsMakroComponent = (bool)ParentNode.GetValue(this.tlcIsMakroComponent.AbsoluteIndex);
                        this.DoDragDrop(sppi,
                                        System.Windows.Forms.DragDropEffects.Move);
                    }
                }
                // The hit info is discarded after every move, so a drag can start only on the
                // first move after a press. Later moves fail the null check until the next
                // MouseDown.
                this._TreeListHitInfo = null;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Starts from the parent, unlike GetComponentID, and climbs until a PPCID tag. It stops
        /// and returns the default PPCID at an ancestor with a null tag, such as the solution node.
        /// </summary>
        private PPCID GetParentComponentID(TreeListNode tln)
        {
            PPCID ResultID = default(PPCID);
            if (tln.ParentNode != null && tln.ParentNode.Tag != null)
            {
                if (tln.ParentNode.Tag is PPCID)
                {
                    ResultID = (PPCID)tln.ParentNode.Tag;
                }
                else
                {
                    ResultID = this.GetParentComponentID(tln.ParentNode);
                }
            }
            return ResultID;
        }

        /// <summary>
        /// Same climb as GetParentComponentID, returning the node instead of its ID, or null.
        /// </summary>
        private TreeListNode GetParentNode(TreeListNode tln)
        {
            TreeListNode ResultID = null;
            if (tln.ParentNode != null && tln.ParentNode.Tag != null)
            {
                if (tln.ParentNode.Tag is PPCID)
                {
                    ResultID = tln.ParentNode;
                }
                else
                {
                    ResultID = this.GetParentNode(tln.ParentNode);
                }
            }
            return ResultID;
        }

        /// <summary>
        /// Updates the network text of one shared property, in the left tree only.
        /// </summary>
        public void UpdateNetName(SharedPropertyPacketID sp,
                                  string NetName)
        {
            this.UpdateNetName(this.tlCommunication,
                               sp,
                               NetName);
        }

        /// <summary>
        /// Descends through solution, project, page and component, then into folders, to find the
        /// shared property. A missing level leaves the tree unchanged, and exceptions are traced as
        /// warnings.
        /// </summary>
        private void UpdateNetName(DevExpress.XtraTreeList.TreeList tl,
                                   SharedPropertyPacketID sp,
                                   string NetName)
        {
            try
            {
                if (tl.Nodes.Count > 0)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnSolutionNode = tl.Nodes[0];
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjectNode = this.GetProjectNode(tlnSolutionNode, sp.ComponentID.ToProjID());
                    if (tlnProjectNode != null)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNode = this.GetPageNode(tlnProjectNode, sp.ComponentID.ToPageID());
                        if (tlnPageNode != null)
                        {
                            DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponentNode = this.GetComponentNode(tlnPageNode, sp.ComponentID);
                            if (tlnComponentNode != null)
                            {
                                DevExpress.XtraTreeList.Nodes.TreeListNode spNodeInComponent = this.GetSharedPropertyNode(tlnComponentNode,
                                                                                                                          sp.SPID);
                                if (spNodeInComponent != null)
                                {
                                    spNodeInComponent.SetValue(this.tlcNetwork,
                                                               NetName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Warning(Ex.ToString());
            }
        }

        /// <summary>
        /// Leaving the tree sets the drag flag again, but a drag from the left tree still needs
        /// fresh hit info from MouseDown.
        /// </summary>
        private void tlCommunication_MouseLeave(object sender, EventArgs e)
        {
            this._LeftMouseButtonFromCommunicationViewPressed = true;
        }

        /// <summary>
        /// Only SharedPropertyDragAndDropPacket data is accepted, always as Move. The drop target
        /// is not checked until DragDrop.
        /// </summary>
        private void tlCommunication_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(SharedPropertyDragAndDropPacket)))
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Move;
                }
                else
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Delegates to the shared drop logic, with the left tree as target.
        /// </summary>
        private void tlCommunication_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                DoDragAndDropOnTreeList(this.tlCommunication, e);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Two packets match when the component ID and shared property ID are equal; makro values
        /// are ignored. A match stops a drop onto the dragged property itself from creating a net.
        /// </summary>
        private bool IsSameSharedProperty(SharedPropertyPacketID sp1,
                                          SharedPropertyPacketID sp2)
        {
            bool bRes = false;
            if (sp1.ComponentID == sp2.ComponentID &&
                sp1.SPID == sp2.SPID)
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// Updates the icon, group address, group address name and network text in both trees. Both
        /// calls share one try block, so an exception in the left tree skips the right one.
        /// </summary>
        public void UpdateNode(SharedPropertyPacketID sp, int nIndex, string GA, string GAName, string NetName)
        {
            try
            {
                this.UpdateNodeOnTreeList(this.tlCommunication, sp, nIndex, GA, GAName, NetName);
                this.UpdateNodeOnTreeList(this.tlCommunicationInfoComponentsRight, sp, nIndex, GA, GAName, NetName);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Warning(Ex.ToString());
            }
        }

        /// <summary>
        /// Finds the shared property as UpdateNetName does; if it is absent, nothing changes. Both
        /// image indexes get nIndex, so focus does not change the icon.
        /// </summary>
        private void UpdateNodeOnTreeList(DevExpress.XtraTreeList.TreeList tl,
                                          SharedPropertyPacketID sp,
                                          int nIndex,
                                          string GA,
                                          string GAName,
                                          string NetName)
        {
            if (tl.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnSolutionNode = tl.Nodes[0];
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjectNode = this.GetProjectNode(tlnSolutionNode, sp.ComponentID.ToProjID());
                if (tlnProjectNode != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNode = this.GetPageNode(tlnProjectNode, sp.ComponentID.ToPageID());
                    if (tlnPageNode != null)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponentNode = this.GetComponentNode(tlnPageNode, sp.ComponentID);
                        if (tlnComponentNode != null)
                        {
                            DevExpress.XtraTreeList.Nodes.TreeListNode spNodeInComponent = this.GetSharedPropertyNode(tlnComponentNode,
                                                                                                                      sp.SPID);
                            if (spNodeInComponent != null)
                            {
                                spNodeInComponent.SelectImageIndex = nIndex;
                                spNodeInComponent.ImageIndex = nIndex;
                                spNodeInComponent.SetValue(this.tlcGroupAddress,
                                                           GA);
                                spNodeInComponent.SetValue(this.tlcGAName,
                                                           GAName);
                                spNodeInComponent.SetValue(this.tlcNetwork,
                                                           NetName);
                            }
                        }
                    }
                }
            }

        }
        #endregion
        #endregion

        #region selection of components
        /// <summary>
        /// Creates a popup control for each side and hooks its OK and Cancel to close or cancel the
        /// matching selector. It also hooks the selector's QueryPopUp, QueryResultValue and
        /// QueryDisplayText. Each call makes new popup controls and subscribes the selector events
        /// again.
        /// </summary>
        private void LoadComponentsPopup()
        {
            //link event for left selection
            this._popComponentsLeftControl = new CommunicationPopupContainerControl();
            this._popComponentsLeftControl.OnOK += new NoParamNoReturnDelegate(this.popLeftComponents_OnOK);
            this._popComponentsLeftControl.OnCancel += new NoParamNoReturnDelegate(this.popLeftComponents_OnCancel);
            this.popLeftComponentsSelector.Properties.PopupControl = this._popComponentsLeftControl;
            this.popLeftComponentsSelector.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.tlLeftComponents_QueryPopUp);
            this.popLeftComponentsSelector.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.tlLeftComponents_QueryResultValue);
            this.popLeftComponentsSelector.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.tlLeftComponents_QueryDisplayText);

            // link imagelist for left selection
            
            this._popComponentsLeftControl.SetImageListOfTreelist(EditorItemsProvider.Singleton.Get16PxIconList());
            //link event for right selection
            this._popComponentsRightControl = new CommunicationPopupContainerControl();
            this._popComponentsRightControl.OnOK += new NoParamNoReturnDelegate(this.popRightComponents_OnOK);
            this._popComponentsRightControl.OnCancel += new NoParamNoReturnDelegate(this.popRightComponents_OnCancel);
            this.popRightComponentsSelector.Properties.PopupControl = this._popComponentsRightControl;
            this.popRightComponentsSelector.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.tlRightComponents_QueryPopUp);
            this.popRightComponentsSelector.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.tlRightComponents_QueryResultValue);
            this.popRightComponentsSelector.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.tlRightComponents_QueryDisplayText);

            // link imagelist for right selection
            this._popComponentsRightControl.SetImageListOfTreelist(EditorItemsProvider.Singleton.Get16PxIconList());
        }

        /// <summary>
        /// Loads the solution into the right popup with the currently checked components marked. A
        /// null solution from OnGetSolutionInfo cancels opening the popup.
        /// </summary>
        private void tlRightComponents_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The checked list is made non-null here because QueryResultValue diffs against it
                // after the popup closes.
                if (this._lstComponentsRightChecked == null)
                {
                    this._lstComponentsRightChecked = new PPCIDList();
                }
                if (this._popComponentsRightControl != null)
                {
                    SolutionInfo si = this.OnGetSolutionInfo();
                    if (si != null)
                    {
                        this._popComponentsRightControl.LoadComponents(si,
                                                                  this._lstComponentsRightChecked);
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void tlLeftComponents_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this._lstComponentsLeftChecked == null)
                {
                    this._lstComponentsLeftChecked = new PPCIDList();
                }
                if (this._popComponentsLeftControl != null)
                {
                    SolutionInfo si = this.OnGetSolutionInfo();
                    if (si != null)
                    {
                        this._popComponentsLeftControl.LoadComponents(si,
                                                                  this._lstComponentsLeftChecked);
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Returns the IDs checked now that were not checked before. With before {A, B} and after
        /// {B, C}, the result is {C}.
        /// </summary>
        private PPCIDList ExtractNewCheckedComponents(PPCIDList CheckedComponentsBeforeLoad, PPCIDList CheckedComponentsAfterSelection)
        {
            PPCIDList res = new PPCIDList();
            res.AddRange(CheckedComponentsAfterSelection);
            foreach (PPCID id in CheckedComponentsBeforeLoad)
            {
                res.Remove(id);
            }
            return res;
        }

        /// <summary>
        /// Returns the IDs checked before that are no longer checked. With before {A, B} and after
        /// {B, C}, the result is {A}.
        /// </summary>
        private PPCIDList ExtractDeletedComponents(PPCIDList CheckedComponentsBeforeLoad, PPCIDList CheckedComponentsAfterSelection)
        {
            PPCIDList res = new PPCIDList();
            res.AddRange(CheckedComponentsBeforeLoad);
            foreach (PPCID id in CheckedComponentsAfterSelection)
            {
                res.Remove(id);
            }
            return res;
        }


        /// <summary>
        /// Applies the right popup's selection when it is committed. Newly checked components are
        /// inserted at the top of their page, unchecked ones are pruned, and the current list
        /// becomes the baseline for the next diff. Sorting and drawing are held until finally.
        /// </summary>
        private void tlRightComponents_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            try
            {
                this.BeginUpdate(this.tlCommunicationInfoComponentsRight);
                if (this._popComponentsRightControl != null)
                {
                    PPCIDList lstCompNow = this._popComponentsRightControl.GetCheckedComponents();
                    PPCIDList lstCompNew = this.ExtractNewCheckedComponents(this._lstComponentsRightChecked, lstCompNow);
                    PPCIDList lstCompDel = this.ExtractDeletedComponents(this._lstComponentsRightChecked, lstCompNow);
                    foreach (PPCID id in lstCompNew)
                    {
                        this.InsertComponentNode(this.tlCommunicationInfoComponentsRight,
                                         id,
                                             ref this._SolutionNodeRootRight,
                                             true);
                    }
                    foreach (PPCID id in lstCompDel)
                    {
                        DeleteCommunicationInfoNode(this.tlCommunicationInfoComponentsRight,
                                                    id);
                    }
                    // The new list is stored last, so an exception before this line leaves the old
                    // baseline in place.
                    this._lstComponentsRightChecked = lstCompNow;
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
            finally
            {
                this.EndUpdate(this.tlCommunicationInfoComponentsRight);
            }

        }

        /// <summary>
        /// Builds the full subtree of one component in tl from OnComponentsPopupQueryResult. Shared
        /// property nodes are appended without a lookup, so the caller must pass only components
        /// not yet shown; the popup diff ensures that. Non-static properties go into one dynamic
        /// folder per call, names with '#' are split into nested folders, and each property gets
        /// its peer children.
        /// </summary>
        private void InsertComponentNode(DevExpress.XtraTreeList.TreeList tl, PPCID ComponentID, ref DevExpress.XtraTreeList.Nodes.TreeListNode SolutionNodeRoot, bool InsertOnTopOfPage)
        {
            if (this.OnComponentsPopupQueryResult != null)
            {
                // The makro values from ci are later passed to the component node, so the drag
                // code can read them.
                CommunicationInfo ci = this.OnComponentsPopupQueryResult(ComponentID);
                //the root element will be removed after selecting all items in the popup selection
                if (tl.Nodes.Count == 0)
                {
                    SolutionNodeRoot = null;
                }
                if (SolutionNodeRoot == null)
                {
                    SolutionNodeRoot = tl.AppendNode(new object[] { ci.SolutionName }, 0);
                }

                if (SolutionNodeRoot != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjectNode = GetOrCreateNode(tl, SolutionNodeRoot, ci.ProjectName, ((PPCID)ci.ComponentID).ToProjID(),
                                                                                                EditorItemsProvider.Singleton.GetIconIndex("TypeProject"), 0, false);
                    if (tlnProjectNode != null)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNode = GetOrCreateNode(tl, tlnProjectNode, ci.PageName, ci.ComponentID.ToPageID(),
                                                                                                 EditorItemsProvider.Singleton.GetIconIndex("TypePage"), 0, false);
                        if (tlnPageNode != null)
                        {
                            DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponentNode = GetOrCreateNode(tl, tlnPageNode, ci.ComponentName, ci.ComponentID,
                                                                                                          EditorItemsProvider.Singleton.GetIconIndex(ci.Type), ci.ComponentMakroID, ci.IsMakroComponent);
                            if (tlnComponentNode != null)
                            {
                                // The component is moved to index 0 of its page. When it has
                                // shared properties, the sort run after each one orders the page
                                // by column 0 again.
                                if (InsertOnTopOfPage)
                                {
                                    tl.SetNodeIndex(tlnComponentNode,
                                                    0);
                                }
                                bool isDynamicConfigured = false;
                                TreeListNode innerFolder = null;
                                foreach (SharedPropertyInfo spi in ci.SharedProperties)
                                {
                                    TreeListNode node = null;
                                    TreeListNode createInNode = tlnComponentNode;
                                    // Only the first non-static property creates the dynamic
                                    // folder; later ones reuse innerFolder.
                                    if (!spi.IsStatic)
                                    {
                                        if (!isDynamicConfigured)
                                        {
                                            innerFolder = this.InternalCreateNode(tl, tlnComponentNode, UIElementTitle.DYNAMIC_SP_FOLDER,
                                                                             null, null, null, null, new DummyDynamicFolderID(),
                                                                             EditorItemsProvider.Singleton.GetIconIndex("DYNAMICFOLDERICON"),
                                                                             ci.ComponentMakroID);
                                        }
                                        createInNode = innerFolder;
                                        isDynamicConfigured = true;
                                    }

                                    string nodeName = spi.DisplayName;

                                    // A name such as Input#Ch1#Value places a node named Value
                                    // inside folders Input and Ch1, reusing folders that already
                                    // exist.
                                    if (IsSplittableDisplayName(spi.DisplayName))
                                    {
                                        createInNode = CreateOrPickWrappedParentNode(tl, createInNode, spi.DisplayName, ref nodeName, ci.ComponentMakroID);
                                    }

                                    // A non-zero NETID fills the network column with the net's
                                    // name and uses the connected icon.
                                    if(spi.NETID != 0)
                                    {
                                        node = InternalCreateNode(tl, createInNode, nodeName,
                                                                  spi.SPType, spi.GroupAddress, spi.GroupAddressName, CommonDef.GetNetName(spi.NETID), spi.SPID,
                                                                  EditorItemsProvider.Singleton.GetIconIndex(spi.Behaviour.ToString(), true), ci.ComponentMakroID);
                                    }
                                    else
                                    {
                                        node = InternalCreateNode(tl, createInNode, nodeName,
                                                                  spi.SPType, spi.GroupAddress, spi.GroupAddressName, string.Empty, spi.SPID,
                                                                  EditorItemsProvider.Singleton.GetIconIndex(spi.Behaviour.ToString(), false), ci.ComponentMakroID);
                                    }

                                    this.CreateNetworkSharedPropertyInfo(tl,
                                                                         node,
                                                                         spi);
                                    SolutionNodeRoot.Expanded = true;
                                    tlnProjectNode.Expanded = true;
                                    tlnPageNode.Expanded = true;
                                    tlnComponentNode.Expanded = true;
                                    node.Expanded = false;
                                    // Expansion and sorting run after every shared property. A
                                    // component without shared properties is added with no child
                                    // nodes and is not re-sorted here.
                                    this.ForceResortingOfTreeList(tl, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the name contains '#', since splitting then yields more than one part. For
        /// example, A#B gives two parts, and A# gives A and a trailing empty part; both return
        /// true.
        /// </summary>
        private bool IsSplittableDisplayName(string DisplayName)
        {
            char[] splitter = "#".ToCharArray();

            if (splitter.Length != 0)
            {
                string[] temp = DisplayName.Split(splitter);

                if (temp.Length > 1)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Uses every part of the '#' split name except the last as a folder, starting at
        /// parentNode and creating missing folders, and returns the deepest folder. Empty parts are
        /// dropped, so A##B behaves like A#B. NodeName receives the last part.
        /// </summary>
        private TreeListNode CreateOrPickWrappedParentNode(TreeList tl, TreeListNode parentNode, string Name, ref string NodeName, uint ComponentMakroId)
        {
            char[] splitter = "#".ToCharArray();

            var ws = Name.Split(splitter, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < ws.Length - 1; i++)
            {
                if (!IsNodeAvailable(ws[i], ref parentNode))
                {
                    parentNode = this.CreateWrappedSPNode(tl, parentNode, ws[i], ComponentMakroId);
                }
            }

            // The last part becomes the shared property node's text.
            NodeName = ws[ws.Length - 1];

            return parentNode;
        }

        private TreeListNode CreateWrappedSPNode(TreeList tl, TreeListNode parentNode, string Name, uint ComponentMakroId)
        {
            if (!IsNodeAvailable(Name, ref parentNode))
            {
                return this.InternalCreateNode(tl, parentNode, Name,
                                   null, null, null, string.Empty, new DummyDynamicFolderID(),
                                   EditorItemsProvider.Singleton.GetIconIndex("SPFOLDERICON"),
                                   ComponentMakroId);
            }
            return parentNode;
        }

        /// <summary>
        /// Looks for a child whose first column text equals nodeToBeFound and, when found, moves
        /// parentNode to it. There is no break, so the last matching child wins. Reassigning
        /// parentNode does not change the collection already being enumerated.
        /// </summary>
        private bool IsNodeAvailable(string nodeToBeFound, ref TreeListNode parentNode)
        {
            bool result = false;

            foreach(TreeListNode node in parentNode.Nodes)
            {
                if (node[0].ToString() == nodeToBeFound)
                {
                    parentNode = node;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Reloads each checked right-side component from OnComponentsPopupQueryResult and merges
        /// it into the right tree, updating nodes that already exist.
        /// </summary>
        public void LoadSelectedComponentToRightTreelist()
        {
            if (this._lstComponentsRightChecked != null)
            {
                foreach (PPCID id in this._lstComponentsRightChecked)
                {
                    if (this.OnComponentsPopupQueryResult != null)
                    {
                        CommunicationInfo ci = this.OnComponentsPopupQueryResult(id);
                        this.ShowCommunicationInfoOnSelectedComponents(ci);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the left popup's selection like the right one, with one extra step before the
        /// diff.
        /// </summary>
        private void tlLeftComponents_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            try
            {
                this.BeginUpdate(this.tlCommunication);
                if (this._popComponentsLeftControl != null)
                {
                    // When no components were checked before but the tree has nodes, such as ones
                    // added through ShowCommunicationInfo, the tree is cleared so only popup
                    // selections remain. The cached root then points at a removed node, and
                    // InsertComponentNode drops it on seeing the empty tree. The checked list is
                    // non-null here because QueryPopUp created it.
                    if (this._lstComponentsLeftChecked.Count == 0 && this.tlCommunication.AllNodesCount > 0)
                    {
                        this.tlCommunication.ClearNodes();
                    }
                    PPCIDList lstCompNow = this._popComponentsLeftControl.GetCheckedComponents();
                    PPCIDList lstCompNew = this.ExtractNewCheckedComponents(this._lstComponentsLeftChecked, lstCompNow);
                    PPCIDList lstCompDel = this.ExtractDeletedComponents(this._lstComponentsLeftChecked, lstCompNow);
                    foreach (PPCID id in lstCompNew)
                    {
                        this.InsertComponentNode(this.tlCommunication,
                                         id,
                                         ref this._SolutionNodeRootLeft,
                                         true);
                    }
                    foreach (PPCID id in lstCompDel)
                    {
                        DeleteCommunicationInfoNode(this.tlCommunication,
                                                    id);
                    }
                    this._lstComponentsLeftChecked = lstCompNow;
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
            finally
            {
                this.EndUpdate(this.tlCommunication);
            }

        }

        /// <summary>
        /// Reloads each checked left-side component and merges it into the left tree through
        /// ShowCommunicationInfo.
        /// </summary>
        public void LoadSelectedComponentToLeftTreelist()
        {
            if (this._lstComponentsLeftChecked != null)
            {
                foreach (PPCID id in this._lstComponentsLeftChecked)
                {
                    if (this.OnComponentsPopupQueryResult != null)
                    {
                        CommunicationInfo ci = this.OnComponentsPopupQueryResult(id);
                        this.ShowCommunicationInfo(ci);
                    }
                }
            }
        }

        private void tlRightComponents_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            if (e.EditValue != null)
            {
                if (e.EditValue.ToString() != string.Empty)
                {
                }
            }
        }

        private void tlLeftComponents_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            if (e.EditValue != null)
            {
                if (e.EditValue.ToString() != string.Empty)
                {
                }
            }
        }

        /// <summary>
        /// ClosePopup commits the popup, which raises QueryResultValue and applies the checked
        /// component diff.
        /// </summary>
        private void popLeftComponents_OnOK()
        {
            try
            {
                this.popLeftComponentsSelector.ClosePopup();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// CancelPopup closes without raising QueryResultValue, so the tree and the checked list
        /// stay as they were.
        /// </summary>
        private void popLeftComponents_OnCancel()
        {
            try
            {
                this.popLeftComponentsSelector.CancelPopup();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void popRightComponents_OnOK()
        {
            try
            {
                this.popRightComponentsSelector.ClosePopup();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void popRightComponents_OnCancel()
        {
            try
            {
                this.popRightComponentsSelector.CancelPopup();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Wires the popup selectors, so it must run before either popup is opened.
        /// </summary>
        public void InitializeSolution(SolutionInfo si)
        {
            this.LoadComponentsPopup();
        }

        /// <summary>
        /// Supplies the CommunicationInfo of one component. It is used when inserting components,
        /// reloading selections and rebuilding peer nodes after a drop.
        /// </summary>
        public event GetComponentSharedPropertyInfoDelegate OnComponentsPopupQueryResult;
        /// <summary>
        /// Supplies the solution shown in a component popup when it opens.
        /// </summary>
        public event GetSolutionInfoDelegate OnGetSolutionInfo;

        private void tlCommInfoForSelectedComponents_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                this.DoDragAndDropOnTreeList(this.tlCommunicationInfoComponentsRight, e);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Handles a drop on tl. The target is the node under the current mouse position, which
        /// must be a shared property node with a tagged parent. The destination ID and makro values
        /// come from the nearest component node, directly or through folders. Unless source and
        /// destination are the same property, OnCreateNetDragAndDrop is raised. Peer children of
        /// both properties are then rebuilt in each tree that shows either component.
        /// </summary>
        private void DoDragAndDropOnTreeList(DevExpress.XtraTreeList.TreeList tl, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SharedPropertyDragAndDropPacket)))
            {
                SharedPropertyDragAndDropPacket sppi = (SharedPropertyDragAndDropPacket)e.Data.GetData(typeof(SharedPropertyDragAndDropPacket));
                if (sppi != null)
                {
                    // The screen position of the mouse is converted to tl's client coordinates to
                    // hit test the drop point.
                    System.Drawing.Point p = tl.PointToClient(System.Windows.Forms.Control.MousePosition);
                    TreeListHitInfo hitInfo = tl.CalcHitInfo(p);

                    if (hitInfo != null &&
                        hitInfo.Node != null &&
                        hitInfo.Node.Tag != null &&
                        hitInfo.Node.Tag is SharedPropertyID &&
                        hitInfo.Node.ParentNode != null &&
                        hitInfo.Node.ParentNode.Tag != null)
                    {
                        if (hitInfo.Node.ParentNode.Tag is PPCID)
                        {
                            NetSPPacket pck = new NetSPPacket();
                            SharedPropertyPacketID spid = new SharedPropertyPacketID();
                            spid.ComponentID = (PPCID)hitInfo.Node.ParentNode.Tag;
                            spid.SPID = (SharedPropertyID)hitInfo.Node.Tag;
                            spid.ComponentMakroID = (uint)hitInfo.Node.ParentNode.GetValue(this.tlcComponentMakroId.AbsoluteIndex);
                            spid.IsMakroComponent = (bool)hitInfo.Node.ParentNode.GetValue(this.tlcIsMakroComponent.AbsoluteIndex);
                            pck.Destination = spid;
                            pck.Source = sppi.SPPID;
                            if (!this.IsSameSharedProperty(pck.Source,
                                                           pck.Destination))
                            {
                                if (this.OnCreateNetDragAndDrop != null)
                                {
                                    this.OnCreateNetDragAndDrop(pck);
                                }

                                // The left tree is refreshed only when
                                // ShowComponentsOfPopupSelection is set; the right tree is
                                // refreshed whenever its checked list holds either component.
                                if (this._lstComponentsLeftChecked != null &&
                                    this.ShowComponentsOfPopupSelection)
                                {
                                    if (this._lstComponentsLeftChecked.Contains(pck.Destination.ComponentID) ||
                                        this._lstComponentsLeftChecked.Contains(pck.Source.ComponentID))
                                    {
                                        this.UpdateSharedPropertyChild(this.tlCommunication,
                                                                      spid,
                                                                      sppi.SPPID);
                                    }
                                }
                                if (this._lstComponentsRightChecked != null)
                                {
                                    if (this._lstComponentsRightChecked.Contains(pck.Destination.ComponentID) ||
                                        this._lstComponentsRightChecked.Contains(pck.Source.ComponentID))
                                    {
                                        this.UpdateSharedPropertyChild(this.tlCommunicationInfoComponentsRight,
                                                                      spid,
                                                                      sppi.SPPID);
                                    }
                                }
                            }
                            // Both packets are disposed after use, including when source and
                            // destination match.
                            sppi.Dispose();
                            sppi = null;
                            pck.Dispose();
                            pck = null;
                        }
                        else if (hitInfo.Node.ParentNode.Tag is DummyID || hitInfo.Node.ParentNode.Tag is DummyDynamicFolderID)
                        {
                            NetSPPacket pck = new NetSPPacket();
                            SharedPropertyPacketID spid = new SharedPropertyPacketID();
                            spid.ComponentID = this.GetParentComponentID(hitInfo.Node);
                            spid.SPID = (SharedPropertyID)hitInfo.Node.Tag;
                            // Reads the makro columns by column object rather than by
                            // AbsoluteIndex; both address the same cells.
                            spid.ComponentMakroID = (uint)GetParentNode(hitInfo.Node).GetValue(this.tlcComponentMakroId);
                            spid.IsMakroComponent = (bool)GetParentNode(hitInfo.Node).GetValue(this.tlcIsMakroComponent);
                            pck.Destination = spid;
                            pck.Source = sppi.SPPID;
                            if (!this.IsSameSharedProperty(pck.Source,
                                                           pck.Destination))
                            {
                                if (this.OnCreateNetDragAndDrop != null)
                                {
                                    this.OnCreateNetDragAndDrop(pck);
                                }
                                if (this._lstComponentsLeftChecked != null &&
                                    this.ShowComponentsOfPopupSelection)
                                {
                                    if (this._lstComponentsLeftChecked.Contains(pck.Destination.ComponentID) ||
                                        this._lstComponentsLeftChecked.Contains(pck.Source.ComponentID))
                                    {
                                        this.UpdateSharedPropertyChild(this.tlCommunication,
                                                                        spid,
                                                                        sppi.SPPID);
                                    }
                                }
                                if (this._lstComponentsRightChecked != null)
                                {
                                    if (this._lstComponentsRightChecked.Contains(pck.Destination.ComponentID) ||
                                        this._lstComponentsRightChecked.Contains(pck.Source.ComponentID))
                                    {
                                        this.UpdateSharedPropertyChild(this.tlCommunicationInfoComponentsRight,
                                                                        spid,
                                                                        sppi.SPPID);
                                    }
                                }
                            }
                            sppi.Dispose();
                            sppi = null;
                            pck.Dispose();
                            pck = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds peer children for both shared properties of a new net, in argument order.
        /// </summary>
        private void UpdateSharedPropertyChild(DevExpress.XtraTreeList.TreeList tl,
            SharedPropertyPacketID sppiSource,
            SharedPropertyPacketID sppiDestination)
        {
            this.UpdateSharedPropertyChild(tl,
                                           sppiSource);
            this.UpdateSharedPropertyChild(tl,
                                           sppiDestination);
        }
        /// <summary>
        /// Finds the shared property node in tl and fetches fresh CommunicationInfo for its
        /// component. It clears the node's children and adds peer nodes for the matching shared
        /// property. A missing node or a null info leaves the tree unchanged; the node is left
        /// collapsed.
        /// </summary>
        private void UpdateSharedPropertyChild(DevExpress.XtraTreeList.TreeList tl,
            SharedPropertyPacketID sppi)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnSource = this.GetSharedPropertyNode(tl,
                                                                                              sppi);
            if (tlnSource != null)
            {
                CommunicationInfo ci = null;
                if (this.OnComponentsPopupQueryResult != null)
                {
                    ci = this.OnComponentsPopupQueryResult(sppi.ComponentID);
                }
                if (ci != null)
                {
                    tlnSource.Nodes.Clear();
                    foreach (SharedPropertyInfo spi in ci.SharedProperties)
                    {
                        if (spi.SPID == sppi.SPID)
                        {
                            this.CreateNetworkSharedPropertyInfo(tl,
                                                                 tlnSource,
                                                                 spi);
                        }
                    }
                    tlnSource.Expanded = false;
                }
            }
        }

        /// <summary>
        /// Same acceptance rule as tlCommunication_DragOver, applied to the right tree.
        /// </summary>
        private void tlCommInfoForSelectedComponents_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(SharedPropertyDragAndDropPacket)))
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Move;
                }
                else
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Right tree press: a left press arms a drag, and any other button shows the same context
        /// menu as the left tree for the focused node. No hit info is stored here, since this
        /// tree's MouseMove hit tests on its own.
        /// </summary>
        private void tlCommInfoForSelectedComponents_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    this._LeftMouseButtonFromComponentsViewPressed = true;
                }
                else
                {
                    this._LeftMouseButtonFromComponentsViewPressed = false;
                    if (this.tlCommunicationInfoComponentsRight.FocusedNode != null)
                    {
                        this.popupMenu1.ClearLinks();

                        if (this.tlCommunicationInfoComponentsRight.FocusedNode.Tag is SharedPropertyID)
                        {
                            this.popupMenu1.AddItems(SharedPropertyContextMenu);
                        }

                        if (this.tlCommunicationInfoComponentsRight.FocusedNode.Tag is DummyConnectedComponentID)
                        {
                            this.popupMenu1.AddItems(GotoConnectedComponentContextMenu);
                        }

                        if (this.popupMenu1.ItemLinks.Count > 0)
                        {
                            Point P = new Point(e.X, e.Y);
                            P = this.tlCommunicationInfoComponentsRight.PointToScreen(P);
                            this.popupMenu1.ShowPopup(this.barManager1, P);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void tlCommInfoForSelectedComponents_MouseLeave(object sender, EventArgs e)
        {
            this._LeftMouseButtonFromComponentsViewPressed = true;
        }

        /// <summary>
        /// Unlike the left tree, the hit test uses the current move position. The drag starts from
        /// whichever shared property node the pointer is over while the left button is held and the
        /// flag is set.
        /// </summary>
        private void tlCommInfoForSelectedComponents_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left &&
                    this._LeftMouseButtonFromComponentsViewPressed)
                {
                    DevExpress.XtraTreeList.TreeListHitInfo lhi =
                        this.tlCommunicationInfoComponentsRight.CalcHitInfo(new Point(e.X, e.Y));
                    if (lhi != null &&
                        lhi.Node != null &&
                        lhi.Node.Tag != null &&
                        lhi.Node.Tag is SharedPropertyID)
                    {
                        this._LeftMouseButtonFromComponentsViewPressed = false;
                        if (lhi.Node.ParentNode.Tag is PPCID)
                        {
                            SharedPropertyDragAndDropPacket sppi = new SharedPropertyDragAndDropPacket();
                            sppi.SPPID.ComponentID = (PPCID)lhi.Node.ParentNode.Tag;
                            sppi.SPPID.SPID = (SharedPropertyID)lhi.Node.Tag;
                            sppi.SPPID.ComponentMakroID = (uint)lhi.Node.ParentNode.GetValue(this.tlcComponentMakroId.AbsoluteIndex);
                            sppi.SPPID.IsMakroComponent = (bool)lhi.Node.ParentNode.GetValue(this.tlcIsMakroComponent.AbsoluteIndex);
                            this.DoDragDrop(sppi, System.Windows.Forms.DragDropEffects.Move);
                        }
                        else if (lhi.Node.ParentNode.Tag is DummyID || lhi.Node.ParentNode.Tag is DummyDynamicFolderID)
                        {
                            SharedPropertyDragAndDropPacket sppi = new SharedPropertyDragAndDropPacket();
                            sppi.SPPID.ComponentID = this.GetParentComponentID(lhi.Node);
                            sppi.SPPID.SPID = (SharedPropertyID)lhi.Node.Tag;
                            sppi.SPPID.ComponentMakroID = (uint)GetParentNode(lhi.Node).GetValue(this.tlcComponentMakroId.AbsoluteIndex);
                            sppi.SPPID.IsMakroComponent = (bool)GetParentNode(lhi.Node).GetValue(this.tlcIsMakroComponent.AbsoluteIndex);
                            this.DoDragDrop(sppi,
                                            System.Windows.Forms.DragDropEffects.Move);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }
        #endregion

        #region other
        /// <summary>
        /// Cached solution roots. An empty tree marks them stale, and the next Show or Insert call
        /// replaces them.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode _SolutionNodeRootRight;
        private DevExpress.XtraTreeList.Nodes.TreeListNode _SolutionNodeRootLeft;
        /// <summary>
        /// Set by a left press in the left tree or by leaving it; cleared when a drag starts or a
        /// non-left button is pressed.
        /// </summary>
        private bool _LeftMouseButtonFromCommunicationViewPressed;
        /// <summary>
        /// Hit info from the last left-tree MouseDown, consumed and cleared by the next MouseMove.
        /// </summary>
        private TreeListHitInfo _TreeListHitInfo;
        private CommunicationPopupContainerControl _popComponentsRightControl;
        private CommunicationPopupContainerControl _popComponentsLeftControl;
        /// <summary>
        /// Checked component lists from the last popup commit; null until a popup first opens, and
        /// again after a Clear call.
        /// </summary>
        private PPCIDList _lstComponentsRightChecked = null;
        private PPCIDList _lstComponentsLeftChecked = null;
        private bool _LeftMouseButtonFromComponentsViewPressed = false;
        /// <summary>
        /// Gates the refresh of the left tree after a drop.
        /// </summary>
        private bool _ShowCompOfPopup = false;
        public bool ShowComponentsOfPopupSelection
        {
            get
            {
                return this._ShowCompOfPopup;
            }
            set
            {
                this._ShowCompOfPopup = value;
            }
        }
        #endregion

        #region changes with corresponding facade changes triggered by backend
        /// <summary>
        /// Renames the first node, at any depth below the solution node of the chosen tree, whose
        /// PPCID tag equals ItemID; the first column gets the new name. A missing node is traced as
        /// a warning, and an empty tree does nothing.
        /// </summary>
        public void ChangeItemNodeName(PPCID ItemID, string sNewName, bool bRightView)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode nSolutionNode = (this.tlCommunication.Nodes.Count > 0 ? this.tlCommunication.Nodes[0] : null);

            if (bRightView)
            {
                nSolutionNode = (this.tlCommunicationInfoComponentsRight.Nodes.Count > 0 ? this.tlCommunicationInfoComponentsRight.Nodes[0] : null);
            }

            if (nSolutionNode != null)
            {
                TreeListNode nSearchedNode = GetChildNode(nSolutionNode,
                                                          ItemID);

                if (nSearchedNode != null)
                {
                    nSearchedNode.SetValue(0,
                                           sNewName);
                    
                }
                else
                {
                    SimpleTrace.Warning("Item node doesnt exist: " + ItemID.ToString());
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search: each child is checked before its descendants, and the
        /// first match ends the search.
        /// </summary>
        private TreeListNode GetChildNode(TreeListNode tlnSearchFromNode, PPCID ID)
        {
            TreeListNode tlnResult = null;

            foreach (TreeListNode tln in tlnSearchFromNode.Nodes)
            {
                if (tln.Tag is PPCID && ((PPCID)tln.Tag).Equals(ID))
                {
                    tlnResult = tln;
                    break;
                }
                if (tlnResult == null && tln.HasChildren)
                {
                    tlnResult = GetChildNode(tln, ID);
                    if (tlnResult != null)
                    {
                        break;
                    }
                }
            }

            return tlnResult;
        }

        /// <summary>
        /// Renames the root of the chosen tree under an update lock; an empty tree does nothing.
        /// </summary>
        public void RenameSolutionNode(string newName, bool bRightView)
        {
            DevExpress.XtraTreeList.TreeList tl = this.tlCommunication;
            if (bRightView)
            {
                tl = this.tlCommunicationInfoComponentsRight;
            }
            if (tl.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlSolutionNode = tl.Nodes[0];				
                if (tlSolutionNode != null)
                {
                    tl.BeginUpdate();
                    tlSolutionNode.SetValue(0, newName);
                    tl.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Renames the project node whose PPCID tag equals id, under the chosen tree's root.
        /// </summary>
        public void RenameProjectNode(string newName, PPCID id, bool bRightView)
        {
            DevExpress.XtraTreeList.TreeList tl = this.tlCommunication;
            if (bRightView)
            {
                tl = this.tlCommunicationInfoComponentsRight;
            }
            if (tl.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlSolutionNode = tl.Nodes[0];
                DevExpress.XtraTreeList.Nodes.TreeListNode nSearchedProjectNode = GetProjectNode(tlSolutionNode, id);

                if (nSearchedProjectNode != null)
                {
                    tl.BeginUpdate();
                    nSearchedProjectNode.SetValue(0, newName);
                    tl.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Renames the page with this ID, found under any project of the chosen tree.
        /// </summary>
        public void RenamePageNode(string newName, PPCID Id, bool bRightView)
        {
            DevExpress.XtraTreeList.TreeList tl = this.tlCommunication;
            if (bRightView)
            {
                tl = this.tlCommunicationInfoComponentsRight;
            }
            if (tl.Nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlSolutionNode = tl.Nodes[0];
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNodeFromPageId = GetPageNodeFromPageId(tlSolutionNode, Id);
                if (tlnPageNodeFromPageId != null)
                {
                    tl.BeginUpdate();
                    tlnPageNodeFromPageId.SetValue(0, newName);
                    tl.EndUpdate();
                }
            }
        }
        #endregion
        /// <summary>
        /// Delete on a focused shared property node of the left tree removes it from its net
        /// through DeleteSPFromNet, which reads the active control's focused node.
        /// </summary>
        private void tlCommunication_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Delete)
                {
                    if (this.tlCommunication.FocusedNode != null)
                    {
                        this.popupMenu1.ClearLinks();
                        if (this.tlCommunication.FocusedNode.Tag is SharedPropertyID)
                        {
                            this.DeleteSPFromNet();
                        }
                    }

                    if (this.popupMenu1.ItemLinks.Count > 0)
                    {
                        Point P = new Point(10, 10);
                        P = this.tlCommunication.PointToScreen(P);
                        this.popupMenu1.ShowPopup(this.barManager1, P);
                    }
                }
            }
            catch(Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Double clicking a net peer node goes to the connected component; other nodes do nothing.
        /// </summary>
        private void tlCommunication_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if(this.tlCommunication.FocusedNode != null)
                {
                    this.GotoConnectedComponent();
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Same double click behaviour for the right tree, again acting on the active tree's
        /// focused node.
        /// </summary>
        private void tlCommunicationInfoComponentsRight_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (this.tlCommunicationInfoComponentsRight.FocusedNode != null)
                {
                    this.GotoConnectedComponent();
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }
    }
}
