using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Sydefen.Utils.MVP;
using Sydefen.Definitions;
using Sydefen.Definitions.DragAndDrop;
using Sydefen.UI;
using Sydefen.UI.Tools;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Resources;
using Sydefen.Editor.Tools;
using Sydefen.Utils;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Sorting;
using Sydefen.Editor.UI.CustomizedDevExpress;
using Sydefen.Editor.UI.Properties;

namespace Sydefen.Editor.UI.ProjectWindow
{
#if REPEATED_DEFINITIONS // the delegate of ISolutionView.cs, which is built
    public delegate void NodeNameChanged(string sNewName, object oTag);
#endif

    public partial class SolutionViewUserControl : NonTransparentXtraUserControl, ISolutionView
    {
        Font _ActualNodeFont = null;
        Font _ActualNodeFontBold = null;

        IComparer _SorterCSWD = new CompareStringsWithDigits();
        MouseSingleClickRecognizer _MouseClickRecognizer = new MouseSingleClickRecognizer();
        DevExpress.XtraTreeList.Nodes.TreeListNode _SolutionNodeRoot = null;
        DevExpress.XtraTreeList.TreeListHitInfo _TreeListHitInfo = null;
        PPCID _ActiveProjectID;
        PPCID _StartPageID;
        System.Drawing.Point _LastMousePositionForRightMouseButton = new System.Drawing.Point(0, 0);

        public SolutionViewUserControl()
        {
            InitializeComponent();
            treeList1.CompareNodeValues += new DevExpress.XtraTreeList.CompareNodeValuesEventHandler(treeList1_CompareNodeValues);

            // Both fonts derive from the row appearance at construction time. NodeCellStyle
            // switches between these two cached instances instead of creating fonts during paint.
            _ActualNodeFont = treeList1.Appearance.Row.GetFont();
            _ActualNodeFontBold = new Font(treeList1.Appearance.Row.GetFont(), System.Drawing.FontStyle.Bold);
        }

        public event GetImageListDelegate OnGetImageList;
        public event MovePageDelegate OnMovePageFromView;
        public event MoveComponentsDelegate OnMoveComponentFromView;

        /// <summary>
        /// Node texts are compared with CompareStringsWithDigits, not plain ordinal order. When
        /// either value is null, the default result is kept.
        /// </summary>
        void treeList1_CompareNodeValues(object sender, DevExpress.XtraTreeList.CompareNodeValuesEventArgs e)
        {
            try
            {
                if ((e.NodeValue1 != null) && (e.NodeValue2 != null))
                {
                    e.Result = _SorterCSWD.Compare(e.NodeValue1.ToString(), e.NodeValue2.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void GetImageList()
        {
            // Both image lists come from the same handler. They are filled together only when one
            // of them is missing, and not at all while no subscriber exists.
            if ((treeList1.SelectImageList == null) || (barManager1.Images == null))
            {
                if (OnGetImageList != null)
                {
                    treeList1.SelectImageList = OnGetImageList();
                    barManager1.Images = OnGetImageList();
                }
            }
        }

        /// <summary>
        /// Forces the TreeList to resort. If tree list component is unbound and the data of one row change,
        /// then the resorting with any other editor events (like user sort or column size change) doesn't work.
        /// </summary>
        public void ForceResortingOfTreeList(int ColumnID)
        {
            if (treeList1.Columns[ColumnID] != null)
            {
                treeList1.BeginSort();
                treeList1.Columns[ColumnID].SortOrder = SortOrder.Ascending;
                treeList1.EndSort();
            }
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            // While the simulation runs, the whole panel is disabled, so no tree edits happen.
            this.Enabled = !bSimulationActive;
        }

        public void CollapseAllNodes()
        {
            treeList1.CollapseAll();
        }

        #region ISolutionView Members
        public event PPCIDDelegateNoReturn OnSelectPage;
        public event PPCIDBoolDelegateNoReturn OnSelectComponent;
        public event PPCIDListDelegateNoReturn OnSelectComponents;
        public event PPCIDDelegateNoReturn OnDeselectComponent;
        public event PPCIDDelegateNoReturn OnSelectProject;
        public event SolutionIDDelegateNoReturn OnSelectSolution;
        public event ShowPropertiesDelegate OnShowProperties;
        public event PPCIDDelegateNoReturn OnDeleteItem;
        public event PPCIDDelegateNoReturn OnAddNewPage;
        public event CopyPageDelegate OnCopyPage;
        public event PPCIDDelegateNoReturn OnDeletePage;
        public event PPCIDDelegateNoReturn OnAddNewMasterPage;
        public event AddPasswordProtection OnAddPasswordProtection;
        public event RemovePasswordProtection OnRemovePasswordProtection;

        public DevExpress.XtraEditors.XtraUserControl UControl
        {
            get { return this; }
        }

        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
        }

        /// <summary>
        /// The tags are released first, while the node references still exist. Then the active
        /// project and start page IDs are reset to empty PPCIDs, which NodeCellStyle treats as
        /// "nothing highlighted". Clearing _SolutionNodeRoot allows AddSolutionNode to be called
        /// again.
        /// </summary>
        public void Clear()
        {
            this.DisposeTags(_SolutionNodeRoot);
            treeList1.ClearNodes();
            _ActiveProjectID = new PPCID();
            _StartPageID = new PPCID();
            _SolutionNodeRoot = null;
        }

        void DisposeTags(DevExpress.XtraTreeList.Nodes.TreeListNode tln)
        {
           // This walks the subtree and clears every tag, so the ID objects are released before
           // the nodes are cleared.
           if (tln != null)
           {
               if (tln.Tag != null)
               {
                   tln.Tag = null;
               }

               foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnChild in tln.Nodes)
               {
                    DisposeTags(tlnChild);
               }
           }
        }

        public void BeginUpdate()
        {
            treeList1.BeginUnboundLoad();
        }

        public void EndUpdate()
        {
            treeList1.EndUnboundLoad();
        }

        /// <summary>
        /// Exactly one solution node may exist. Calling this a second time without Clear throws, so
        /// the solution node stays at index 0, where ChangeItemNodeName, DeleteComponentNode and
        /// InvalidateNodes look for it.
        /// </summary>
        public void AddSolutionNode(SolutionID sid, string sSolutionName, int nIndex)
        {
            if (_SolutionNodeRoot == null)
            {
                // The image list is fetched lazily before the first node is added, so image
                // indices resolve against it. Every Add method repeats this call, and it only
                // queries the handler while either list is still unset.
                GetImageList();
                // The parent argument 0 for AppendNode is intended to place the solution node at
                // the top level.
                _SolutionNodeRoot = treeList1.AppendNode(new object[] { sSolutionName }, 0);
                _SolutionNodeRoot.Tag = sid;
                _SolutionNodeRoot.Selected = false;
                _SolutionNodeRoot.SelectImageIndex = nIndex;
                _SolutionNodeRoot.ImageIndex = nIndex;
            }
            else
            {
                throw new System.Exception("Please call clear before you add a solution node.");
            }
        }

        /// <summary>
        /// Project nodes always hang directly under the solution node. Adding one before
        /// AddSolutionNode throws.
        /// </summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode AddProjectNode(PPCID ProjID, string sProjName, int nIndex)
        {
            if (_SolutionNodeRoot != null)
            {
                GetImageList();
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = treeList1.AppendNode(new object[] { sProjName }, _SolutionNodeRoot.Id);
                tlnProject.Tag = ProjID;
                tlnProject.SelectImageIndex = nIndex;
                tlnProject.ImageIndex = nIndex;
                return tlnProject;
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode AddPageNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnProj, PPCID PageID, string sPageName, int nIndex)
        {
            if (_SolutionNodeRoot != null)
            {
                GetImageList();
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = treeList1.AppendNode(new object[] { sPageName }, tlnProj);
                tlnPage.Tag = PageID;
                tlnPage.ImageIndex = nIndex;
                tlnPage.SelectImageIndex = nIndex;
                return tlnPage;
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        /// <summary>
        /// This places a page directly under the solution node instead of under a project.
        /// </summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode AddNewPageNode(PPCID PageID, string sPageName, int nIndex)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = null;
                GetImageList();
                tlnPage = treeList1.AppendNode(new object[] { sPageName }, _SolutionNodeRoot);
                tlnPage.Tag = PageID;
                tlnPage.ImageIndex = nIndex;
                tlnPage.SelectImageIndex = nIndex;
                return tlnPage;
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        /// <summary>
        /// Only the direct children of the solution node are searched, because projects sit at
        /// level 1. This returns null when there are no projects or no tag matches.
        /// </summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode GetProjectNodeByID(PPCID ProjID)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnFoundProject = null;

            if (_SolutionNodeRoot.HasChildren)
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjNode in _SolutionNodeRoot.Nodes)
                {
                    if (tlnProjNode.Tag.Equals(ProjID))
                    {
                        tlnFoundProject = tlnProjNode;
                        break;
                    }
                }
            }
            return tlnFoundProject;
        }

        /// <summary>
        /// The search covers the whole tree under the solution node but skips the solution node
        /// itself. Like GetProjectNodeByID, it needs _SolutionNodeRoot to be set.
        /// </summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode GetNodeByID(PPCID id)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tln = null;
            if (_SolutionNodeRoot.HasChildren)
            {
                tln = GetNodeById(_SolutionNodeRoot.Nodes, id);
            }
            return tln;
        }

        /// <summary>
        /// This is a depth-first search that looks at a node's children before the node itself. The
        /// first match in tree order wins, so duplicate tags resolve to the deepest or earliest
        /// one. Every node visited must carry a non-null tag, because Equals is called on it.
        /// </summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode GetNodeById(DevExpress.XtraTreeList.Nodes.TreeListNodes Nodes, PPCID id)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tln = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnProjNode in Nodes)
            {
                if (tlnProjNode.Nodes.Count > 0)
                {
                    tln = GetNodeById(tlnProjNode.Nodes, id);
                }
                if (tln != null)
                    break;

                if (tlnProjNode.Tag.Equals(id))
                {
                    tln = tlnProjNode;
                    break;
                }
            }
            return tln;
        }

        /// <summary>
        /// A SolutionID renames the root node. Any other ID is cast to PPCID and searched below the
        /// root.
        /// </summary>
        public void ChangeItemNodeName(SydefenID ItemID, string sNewName)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnRoot = treeList1.Nodes[0];
            if (tlnRoot != null)
            {
                if (ItemID is SolutionID)
                {
                    tlnRoot.SetValue(0, sNewName);
                }
                else
                {
                    PPCID id = (PPCID)ItemID;
                    DevExpress.XtraTreeList.Nodes.TreeListNode NodeToChange = GetChildNode(tlnRoot, id);
                    if (NodeToChange != null)
                    {
                        NodeToChange.SetValue(0, sNewName);
                    }
                    else
                        SimpleTrace.Warning("Item node doesnt exist: " + ItemID.ToString());
                }
            }
        }

        #region Pages
        /// <summary>
        /// After the node is removed, the presenter is told about whatever node is now focused.
        /// Deleting the focused page moves focus, so the view stays in step with the new focus.
        /// </summary>
        public void DeletePageNode(PPCID PageID)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnPageNodeToDelete = GetNodeByID(PageID);
                if (tlnPageNodeToDelete != null)
                {
                    // The removal goes through the tree list, wherever the page node sits.
                    treeList1.DeleteNode(tlnPageNodeToDelete);

                    if (treeList1.FocusedNode.Tag is PPCID)
                    {
                        PPCID SelectedID = (PPCID)treeList1.FocusedNode.Tag;
                        if (SelectedID.IsPage())
                        {
                            if (OnSelectPage != null)
                                OnSelectPage(SelectedID);
                        }
                        else if (SelectedID.IsComponent())
                        {
                            if (OnSelectComponent != null)
                                OnSelectComponent(SelectedID, true);
                        }
                        else if (SelectedID.IsProject())
                        {
                            if (OnSelectProject != null)
                                OnSelectProject(SelectedID);
                        }
                    }
                    else if (treeList1.FocusedNode.Tag is SolutionID)
                    {
                        if (OnSelectSolution != null)
                            OnSelectSolution((SolutionID)treeList1.FocusedNode.Tag);
                    }
                }
                else
                {
                    throw new System.MemberAccessException("Node not found. ID: " + PageID.ToString());
                }
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }
        #endregion

        #region Components
        /// <summary>
        /// The node-based overload writes MakroID into ComponentID.MakroPanelID before storing it
        /// as the tag. The other overloads pass their MakroID on when they call it.
        /// </summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode AddComponentNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage, PPCID
            ComponentID, string sComponentName, string sComponentType, int nIndex, uint MakroID = 0)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode NewNode = null;

            if (tlnPage != null)
            {
                GetImageList();
                NewNode = treeList1.AppendNode(new object[] { sComponentName }, tlnPage);
                ComponentID.MakroPanelID = MakroID;
                NewNode.Tag = ComponentID;
                NewNode.ImageIndex = nIndex;
                NewNode.SelectImageIndex = nIndex;
            }
            else
            {
                throw new System.MemberAccessException("Page is null");
            }
            return NewNode;
        }

        /// <summary>
        /// ParentID may be a page or a container component. The project is looked up first, then
        /// the page inside it, then the container below that page. A missing project or page
        /// throws. A missing container adds nothing, and no message is logged.
        /// </summary>
        public void AddComponentNode(PPCID ParentID, PPCID ComponentID, string sComponentName, string sComponentType, int nIndex, uint MakroID = 0)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = GetProjectNodeByID(ParentID.ToProjID());
            
            if (tlnProject != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = GetChildNode(tlnProject, ParentID.ToPageID());
                
                if (tlnPage != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode newComponent = null;
                    // A page parent gets the component directly. Any other parent is searched
                    // below the page, and the new node is appended to that container.
                    if (ParentID.IsPage())
                        newComponent = AddComponentNode(tlnPage, ComponentID, sComponentName, sComponentType, nIndex, MakroID);
                    else
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode tlnContainerNode = GetChildNode(tlnPage, ParentID);
                        if( tlnContainerNode != null )
                        {
                            GetImageList();
                            DevExpress.XtraTreeList.Nodes.TreeListNode newCompNode = treeList1.AppendNode(new object[] { sComponentName }, tlnContainerNode);
                            newCompNode.ImageIndex = nIndex;
                            newCompNode.SelectImageIndex = nIndex;
                            newCompNode.Tag = ComponentID;
                        }
                    }
                }
                else
                {
                    throw new System.MemberAccessException("Page node doesnt exist: " + ParentID.ToPageID().ToString());
                }
            }
            else
            {
                throw new System.MemberAccessException("Project node doesnt exist: " + ParentID.ToProjID().ToString());
            }
        }

        /// <summary>
        /// This is a depth-first search below tlnSearchFromNode, and the start node itself is not
        /// checked. Every child tag is cast to PPCID, so the search only works below the solution
        /// node, where all tags are PPCIDs.
        /// </summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode GetChildNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnSearchFromNode, PPCID ID)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode Found = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnChild in tlnSearchFromNode.Nodes)
            {
                if ( ((PPCID)tlnChild.Tag).Equals(ID) )
                {
                    Found = tlnChild;
                    break;
                }
                else
                {
                    if (Found == null && tlnChild.HasChildren)
                    {
                        Found = GetChildNode(tlnChild, ID);
                        if (Found != null)
                            break;
                    }
                }
            }
            return Found;
        }

        /// <summary>
        /// The page is derived from the component's own ID through ToPageID. Unlike the ParentID
        /// overload, a missing page is only logged, while a missing project still throws.
        /// </summary>
        public void AddComponentNode(PPCID ComponentID, string sComponentName, string sComponentType, int nIndex, uint MakroID = 0)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = GetProjectNodeByID(ComponentID.ToProjID());
                if (tlnProject != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = this.GetChildNode(tlnProject, ComponentID.ToPageID());
                    if (tlnPage != null)
                    {
                        AddComponentNode(tlnPage, ComponentID, sComponentName, sComponentType, nIndex, MakroID);
                    }
                    else
                    {
                        SimpleTrace.Warning("Page node doesnt exist: " + ComponentID.ToPageID().ToString());
                    }
                }
                else
                {
                    throw new System.MemberAccessException("Project node doesnt exist: " + ComponentID.ToProjID().ToString());
                }
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        public void ChangeComponentNameType(PPCID ComponentID, string sNewName, string sNewType)
        {
        }

        /// <summary>
        /// The search starts at root index 0. A component whose ancestor was already deleted is no
        /// longer in the tree, so that case only logs a warning.
        /// </summary>
        public void DeleteComponentNode(PPCID ComponentID)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnRoot = treeList1.Nodes[0];
            if (tlnRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode NodeToDelete = GetChildNode(tlnRoot, ComponentID);
                if (NodeToDelete != null)
                {
                    treeList1.DeleteNode(NodeToDelete);
                }
                else
                    SimpleTrace.Warning("SolutionViewUserControl: Component node doesnt exist, it could be a child of an already deleted node: " + ComponentID.ToString());
            }
        }
        #endregion

        #region Set and unset starting page or node
        /// <summary>
        /// Only the ID is stored. The repaint through InvalidateNodes makes NodeCellStyle apply the
        /// bold font to the new project and the regular font to the old one.
        /// </summary>
        public void SetActiveProjectNode(PPCID ProjID)
        {
            _ActiveProjectID = ProjID;
            InvalidateNodes();
        }

        /// <summary>
        /// First the previous start page gets its plain page icon back, then the new page gets the
        /// start icon. Master pages are left alone in both steps. _StartPageID is updated last,
        /// because the first lookup needs the old value. On the first call, _StartPageID is an
        /// empty PPCID and the restore step is expected to find no node.
        /// </summary>
        public void SetStartPage(PPCID PageID)
        {
            treeList1.BeginUpdate();
            // BeginUpdate and EndUpdate bracket both icon changes, so the tree repaints once.
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = GetNodeByID(_StartPageID);
            if (tlnPage != null && 
                tlnPage.SelectImageIndex != EditorItemsProvider.Singleton.GetIconIndex("TypePageMaster") &&
                tlnPage.ImageIndex != EditorItemsProvider.Singleton.GetIconIndex("TypePageMaster"))
            {
                tlnPage.SelectImageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePage");
                tlnPage.ImageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePage");
            }

            tlnPage = GetNodeByID(PageID);
            if (tlnPage != null &&
                tlnPage.SelectImageIndex != EditorItemsProvider.Singleton.GetIconIndex("TypePageMaster") &&
                tlnPage.ImageIndex != EditorItemsProvider.Singleton.GetIconIndex("TypePageMaster"))
            {
                tlnPage.SelectImageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePageStart");
                tlnPage.ImageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePageStart");
            }

            _StartPageID = PageID;

            treeList1.EndUpdate();
        }
        #endregion

        /// <summary>
        /// Selecting a node expands all of its ancestors, so the selection is visible even in a
        /// collapsed tree.
        /// </summary>
        public void SelectPage(DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage)
        {
            if (tlnPage != null)
            {
                InternalSelectNode(tlnPage);
            }
            else
                SimpleTrace.Warning("Page node is null.");
        }

        void InternalSelectNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnNode)
        {
            tlnNode.Selected = true;
            ExpandParentNode(tlnNode);
        }

        void InternalDeselectNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnNode)
        {
            tlnNode.Selected = false;
        }

        void ExpandParentNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnNode)
        {
            if (tlnNode.ParentNode != null)
            {
                tlnNode.ParentNode.Expanded = true;
                ExpandParentNode(tlnNode.ParentNode);
            }
        }

        /// <summary>
        /// The loop always deselects the first entry, because each deselection removes that entry
        /// from the collection.
        /// </summary>
        public void DeselectAll()
        {
            while(treeList1.Selection.Count > 0)
                   treeList1.Selection[0].Selected = false;
        }

        /// <summary>
        /// The project is resolved first and the page is searched only inside it. A missing project
        /// or page is logged, not thrown. A missing solution node throws.
        /// </summary>
        public void SelectPage(PPCID PageID)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = GetProjectNodeByID(PageID.ToProjID());
                if (tlnProject != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = GetChildNode(tlnProject, PageID);
                    if (tlnPage != null)
                    {
                        SelectPage(tlnPage);
                    }
                    else
                    {
                        SimpleTrace.Warning("Page with ID not found: " + PageID.ToString());
                    }
                }
                else
                {
                    SimpleTrace.Warning("Project with ID not found: " + PageID.ToProjID().ToString());
                }
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        public void DeselectPage(PPCID PageID)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = GetProjectNodeByID(PageID.ToProjID());
                if (tlnProject != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = GetChildNode(tlnProject, PageID);
                    if (tlnPage != null)
                    {
                        InternalDeselectNode(tlnPage);
                    }
                    else
                    {
                        SimpleTrace.Warning("Page with ID not found: " + PageID.ToString());
                    }
                }
                else
                {
                    SimpleTrace.Warning("Project with ID not found: " + PageID.ToProjID().ToString());
                }
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        /// <summary>
        /// Unlike SelectPage, this does not expand ancestors, since projects sit directly under the
        /// solution node. An unknown project is ignored without a log entry.
        /// </summary>
        public void SelectProject(PPCID ProjID)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = GetProjectNodeByID(ProjID);
                if (tlnProject != null)
                    tlnProject.Selected = true;
                }
        }

        void SelectComponent(DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponent)
        {
            if (tlnComponent != null)
            {
                InternalSelectNode(tlnComponent);
            }
            else
                SimpleTrace.Warning("Component node is null.");
        }

        /// <summary>
        /// The lookup goes from the project to the page named in the ID to the component anywhere
        /// below that page, so nested container components are found.
        /// </summary>
        public void SelectComponent(PPCID CompPageID)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = GetProjectNodeByID(CompPageID.ToProjID());
                if (tlnProject != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = GetChildNode(tlnProject, CompPageID.ToPageID());
                    if (tlnPage != null)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponent = GetChildNode(tlnPage, CompPageID);
                        if (tlnComponent != null)
                        {
                            InternalSelectNode(tlnComponent);
                        }
                        else
                        {
                            SimpleTrace.Warning("SVUC Component with ID not found: " + CompPageID.ToString());
                        }
                    }
                    else
                    {
                        SimpleTrace.Warning("SVUC Page with ID not found: " + CompPageID.ToPageID().ToString());
                    }
                }
                else
                {
                    SimpleTrace.Warning("SVUC Project with ID not found: " + CompPageID.ToProjID().ToString());
                }
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        public void DeselectComponent(PPCID CompPageID)
        {
            if (_SolutionNodeRoot != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnProject = GetProjectNodeByID(CompPageID.ToProjID());
                if (tlnProject != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = GetChildNode(tlnProject, CompPageID.ToPageID());
                    if (tlnPage != null)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode tlnComponent = GetChildNode(tlnPage, CompPageID);
                        if (tlnComponent != null)
                        {
                            InternalDeselectNode(tlnComponent);
                        }
                        else
                        {
                            SimpleTrace.Warning("SVUC Component with ID not found: " + CompPageID.ToString());
                        }
                    }
                    else
                    {
                        SimpleTrace.Warning("SVUC Page with ID not found: " + CompPageID.ToPageID().ToString());
                    }
                }
                else
                {
                    SimpleTrace.Warning("SVUC Project with ID not found: " + CompPageID.ToProjID().ToString());
                }
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        /// <summary>
        /// The hit test is redone at the mouse-up position, and the presenter event matching the
        /// node's ID kind is raised. Exceptions are logged and shown to the user.
        /// </summary>
        void NodeSelected(int MouseX, int MouseY, bool bSelectSingleComponent)
        {
            try
            {
                DevExpress.XtraTreeList.TreeListHitInfo tlhi = treeList1.CalcHitInfo(new System.Drawing.Point(MouseX, MouseY));
                if (tlhi.Node != null)
                {
                    if (tlhi.Node.Tag is PPCID)
                    {
                        PPCID SelectedID = (PPCID)tlhi.Node.Tag;
                        if (SelectedID.IsPage())
                        {
                            if (OnSelectPage != null)
                                OnSelectPage(SelectedID);
                        }
                        else if (SelectedID.IsComponent())
                        {
                            if (OnSelectComponent != null)
                                OnSelectComponent(SelectedID, bSelectSingleComponent);
                        }
                        else if (SelectedID.IsProject())
                        {
                            if (OnSelectProject != null)
                                OnSelectProject(SelectedID);
                        }
                    }
                    else if (tlhi.Node.Tag is SolutionID)
                    {
                        if (OnSelectSolution != null)
                            OnSelectSolution((SolutionID)tlhi.Node.Tag);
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
        /// This is true when tlnChild lies below any other selected node. A node is never counted
        /// as its own child.
        /// </summary>
        bool IsChildOfActualSelection(DevExpress.XtraTreeList.TreeListMultiSelection tlms, DevExpress.XtraTreeList.Nodes.TreeListNode tlnChild)
        {
            bool bIsChild = false;
            if (tlms.Count > 0)
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnSelected in tlms)
                {
                    if( tlnSelected != tlnChild && IsChildOfNode(tlnSelected, tlnChild))
                    {
                        bIsChild = true;
                        break;
                    }
                }
            }

            return bIsChild;
        }

        /// <summary>
        /// This walks the whole subtree of tlnParent, comparing node references, not tags.
        /// </summary>
        bool IsChildOfNode(DevExpress.XtraTreeList.Nodes.TreeListNode tlnParent, DevExpress.XtraTreeList.Nodes.TreeListNode tlnPossibleChild)
        {
            bool bIsChild = false;

            if (tlnParent.Nodes.Count > 0)
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnChild in tlnParent.Nodes)
                {
                    if (tlnChild == tlnPossibleChild)
                    {
                        bIsChild = true;
                        break;
                    }

                    if (tlnChild.Nodes.Count > 0)
                    {
                        bIsChild = IsChildOfNode(tlnChild, tlnPossibleChild);
                        if (bIsChild)
                            break;
                    }
                }
            }

            return bIsChild;
        }

        /// <summary>
        /// Only component IDs are collected. Pages and projects in a mixed selection are dropped,
        /// and an empty list is still passed on.
        /// </summary>
        void NodesSelected(DevExpress.XtraTreeList.TreeListMultiSelection tlms)
        {
            try
            {
                PPCIDList lstSelectedComponentID = new PPCIDList();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlms)
                {
                    if (tln.Tag is PPCID)
                    {
                        PPCID SelectedID = (PPCID)tln.Tag;
                        if (SelectedID.IsComponent())
                        {
                            lstSelectedComponentID.Add(SelectedID);
                        }
                    }
                }

                if (OnSelectComponents != null)
                    OnSelectComponents(lstSelectedComponentID);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void NodesDeselected(DevExpress.XtraTreeList.TreeListMultiSelection tlms)
        {
            try
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tlms)
                {
                    if (tln.Tag is PPCID)
                    {
                        PPCID SelectedID = (PPCID)tln.Tag;
                        if (SelectedID.IsComponent())
                        {
                            if (OnDeselectComponent != null)
                                OnDeselectComponent(SelectedID);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Deselecting a page raises nothing. Deselecting a project or the solution re-raises its
        /// select event, so the presenter keeps a current item.
        /// </summary>
        void NodeDeselected(int MouseX, int MouseY)
        {
            try
            {
                DevExpress.XtraTreeList.TreeListHitInfo tlhi = treeList1.CalcHitInfo(new System.Drawing.Point(MouseX, MouseY));
                
                if (tlhi.Node != null)
                {
                    if (tlhi.Node.Tag is PPCID)
                    {
                        PPCID SelectedID = (PPCID)tlhi.Node.Tag;
                        if (SelectedID.IsPage())
                        {
                        }
                        else if (SelectedID.IsComponent())
                        {
                            if (OnDeselectComponent != null)
                                OnDeselectComponent(SelectedID);
                        }
                        else if (SelectedID.IsProject())
                        {
                            if (OnSelectProject != null)
                                OnSelectProject(SelectedID);
                        }
                    }
                    else if (tlhi.Node.Tag is SolutionID)
                    {
                        if (OnSelectSolution != null)
                            OnSelectSolution((SolutionID)tlhi.Node.Tag);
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
        /// The search walks up from the parent, skipping non-project tags, until it reaches a node
        /// tagged as a project. The node itself is never checked.
        /// </summary>
        PPCID GetProjectID(DevExpress.XtraTreeList.Nodes.TreeListNode tln)
        {
            PPCID ppcidProjectID = new PPCID();

            DevExpress.XtraTreeList.Nodes.TreeListNode HillDown = tln.ParentNode;
            while (ppcidProjectID.IsEmpty())
            {
                if (HillDown.Tag is PPCID)
                {
                    if (((PPCID)HillDown.Tag).IsProject())
                    {
                        ppcidProjectID = (PPCID)HillDown.Tag;
                        break;
                    }
                    else
                        HillDown = HillDown.ParentNode;
                }
                else
                    HillDown = HillDown.ParentNode;
            }

            return ppcidProjectID;
        }

        /// <summary>
        /// The hit info and the recognizer state are reset on every press. The mouse-up and drag
        /// handlers read the recognizer flags set here, so this must run before them.
        /// </summary>
        private void treeList1_MouseDown(object sender, MouseEventArgs e)
        {
            _TreeListHitInfo = treeList1.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
            _MouseClickRecognizer.Reset();
            // The position is cleared first, so a press without a popup leaves (0,0). The menu
            // handlers that hit-test this point then find whatever lies at the top-left of the
            // list.
            _LastMousePositionForRightMouseButton = new Point(0, 0);

            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    _MouseClickRecognizer.LeftMouseButtonPressed = true;
                    _MouseClickRecognizer.SelectSingleComponent = _MouseClickRecognizer.NoShiftControlPressed(ModifierKeys);
                }
                else if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    _MouseClickRecognizer.RightMouseButtonPressed = true;
                    // The popup is built only when a focused node with a tag exists. A right-click
                    // before anything has been focused therefore shows no menu.
                    if (treeList1.FocusedNode != null && treeList1.FocusedNode.Tag != null)
                    {
                        popupMenu1.ClearLinks();

                        // Right-clicking a cell replaces the selection with that single node and
                        // focuses it. The menu handlers read Selection[0] or FocusedNode, and they
                        // must see the node under the cursor.
                        if (_TreeListHitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
                        {
                            treeList1.Selection.Clear();
                            _TreeListHitInfo.Node.Selected = true;

                            treeList1.SetFocusedNode(_TreeListHitInfo.Node);
                        }

                        if (treeList1.FocusedNode.Tag is SolutionID)
                        {
                            popupMenu1.AddItems(this.SolutionContextMenu);
                        }
                        else if (treeList1.FocusedNode.Tag is PPCID)
                        {
                            if ( ((PPCID)treeList1.FocusedNode.Tag).IsProject())
                            {
                                popupMenu1.AddItems(this.ProjectContextMenu);
                            }
                            else if (((PPCID)treeList1.FocusedNode.Tag).IsPage())
                            {
                                // The page menu is chosen from the focused node's image index
                                // alone. A page node's icon assignment therefore decides whether
                                // the master-page menu or the normal page menu appears.
                                SimpleTrace.DebugError(treeList1.FocusedNode.ImageIndex.ToString());
                                if (treeList1.FocusedNode.ImageIndex == 4)
                                {
                                    popupMenu1.AddItems(this.MasterPageContextMenu);
                                }
                                else
                                {
                                    popupMenu1.AddItems(this.PageContextMenu);
                                }
                            }
                        }

                        // The click point is kept in client coordinates.
                        // SetActiveProject_ItemClick and SetAsStartPage_ItemClick hit-test it
                        // again after the menu closes, instead of trusting the focus.
                        _LastMousePositionForRightMouseButton = new Point(e.X, e.Y);
                        System.Drawing.Point PopUpLocation = new Point(e.X, e.Y);
                        // ShowPopup takes screen coordinates, while the mouse event gives client
                        // coordinates.
                        PopUpLocation = treeList1.PointToScreen(PopUpLocation);
                        popupMenu1.ShowPopup(this.barManager1, PopUpLocation);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #region Solution Context Menu
        DevExpress.XtraBars.BarButtonItem[] SolutionContextMenu
        {
            get 
            {
                // Handlers are attached by array position, so changing the order of the items
                // means changing the index assignments below.
                DevExpress.XtraBars.BarButtonItem[] bbiItems = new BarButtonItem[] {
                    new BarButtonItem(barManager1, ContextMenuRes.ADD_NEW_PROJECT_MENU_ITEM_NAME),
                    new BarButtonItem(barManager1, ContextMenuRes.ADD_EXISTING_PROJECT_MENU_ITEM_NAME),
                    new BarButtonItem(barManager1, ContextMenuRes.EXPAND_TREE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("MASTERPAGEADD")),
                    new BarButtonItem(barManager1, ContextMenuRes.COLLAPSE_TREE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("MASTERPAGEADD")),
                    new BarButtonItem(barManager1, ContextMenuRes.RENAME),
                    new BarButtonItem(barManager1, ContextMenuRes.CHANGE_SOLUTION_PWD),
                    new BarButtonItem(barManager1, ContextMenuRes.REMOVE_SOLUTION_PWD),
                };
                //
                // AddNewProject
                //
                bbiItems[0].Enabled = false;
                bbiItems[0].ItemClick += new ItemClickEventHandler(AddNewProject_ItemClick);
                //
                // AddExistingProject
                //
                bbiItems[1].Enabled = false;
                bbiItems[1].ItemClick += new ItemClickEventHandler(AddExistingProject_ItemClick);
                //
                // ExpandTree
                //
                bbiItems[2].ItemClick += ExpandTree_ItemClick;
                //
                // CollapseTree
                //
                bbiItems[3].ItemClick += CollapseTree_ItemClick;

                // Rename only switches the list to editable and opens the in-place editor.
                // Committing the edit reaches the presenter through CellValueChanged.
                bbiItems[4].ItemClick += new ItemClickEventHandler(StartEditorForFocussedNode);

                bbiItems[5].ItemClick += AddPassword_ItemClick;

                bbiItems[6].ItemClick += RemovePassword_ItemClick;

                return bbiItems;
            }
        }

        /// <summary>
        /// The event is called without a null check. With no subscriber, the resulting exception is
        /// caught and only written to the debug trace.
        /// </summary>
        private void AddPassword_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                OnAddPasswordProtection();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void RemovePassword_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                OnRemovePasswordProtection();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        void AddNewProject_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        void AddExistingProject_ItemClick(object sender, ItemClickEventArgs e)
        {
        }
        #endregion

        #region Project Context Menu
        DevExpress.XtraBars.BarButtonItem[] ProjectContextMenu
        {
            get
            {
                DevExpress.XtraBars.BarButtonItem[] bbiItems = new DevExpress.XtraBars.BarButtonItem[] {
                    new BarButtonItem(barManager1, ContextMenuRes.SET_PROJECT_ACTIVE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("TypeProject")),
                    new BarButtonItem(barManager1, ContextMenuRes.ADD_NEW_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("PAGEADD")),
                    new BarButtonItem(barManager1, ContextMenuRes.ADD_NEW_MASTER_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("MASTERPAGEADD")),
                    new BarButtonItem(barManager1, ContextMenuRes.RENAME)};
                //
                // SetActiveProject
                //
                bbiItems[0].ItemClick += new ItemClickEventHandler(SetActiveProject_ItemClick);
                //
                // AddNewPage
                //
                bbiItems[1].ItemClick += new ItemClickEventHandler(AddNewPage_ItemClick);
                //
                // AddNewMasterPage
                //
                bbiItems[2].ItemClick += new ItemClickEventHandler(AddNewMasterPage_ItemClick);

                bbiItems[3].ItemClick += new ItemClickEventHandler(StartEditorForFocussedNode);
                
                return bbiItems;
            }
        }

        DevExpress.XtraBars.BarButtonItem[] PageContextMenu
        {
            get
            {
                DevExpress.XtraBars.BarButtonItem[] bbiItems = new DevExpress.XtraBars.BarButtonItem[] {
                new BarButtonItem(barManager1, ContextMenuRes.ADD_NEW_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("PAGEADD")),
                new BarButtonItem(barManager1, ContextMenuRes.COPY_PAGE_MENU_ITEM_NAME),
                new BarButtonItem(barManager1, ContextMenuRes.ADD_NEW_MASTER_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("MASTERPAGEADD")),
                new BarButtonItem(barManager1, ContextMenuRes.SET_START_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("TypePageStart")),
                new BarButtonItem(barManager1, ContextMenuRes.RENAME),
                new BarButtonItem(barManager1, ContextMenuRes.DELETE_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("PageDelete")),
            };
                //
                // AddNewPage
                //
                bbiItems[0].ItemClick += new ItemClickEventHandler(AddNewPage_ItemClick);
                //
                // CopyPage
                //
                bbiItems[1].ItemClick += new ItemClickEventHandler(CopyPage_ItemClick);
                //
                // AddNewMasterPage
                //
                bbiItems[2].ItemClick += new ItemClickEventHandler(AddNewMasterPage_ItemClick);
                //
                // SetAsStartPage
                //
                bbiItems[3].ItemClick += new ItemClickEventHandler(SetAsStartPage_ItemClick);
                bbiItems[3].Enabled = true;
                // rename
                bbiItems[4].ItemClick += new ItemClickEventHandler(StartEditorForFocussedNode);
                //
                // DeletePage
                //
                bbiItems[5].ItemClick += new ItemClickEventHandler(DeleteFocusedNodePage);
                
                return bbiItems;
            }
        }

        DevExpress.XtraBars.BarButtonItem[] MasterPageContextMenu
        {
            get
            {
                DevExpress.XtraBars.BarButtonItem[] bbiItems = new DevExpress.XtraBars.BarButtonItem[] {
                new BarButtonItem(barManager1, ContextMenuRes.ADD_NEW_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("PAGEADD")),
                new BarButtonItem(barManager1, ContextMenuRes.ADD_NEW_MASTER_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("MASTERPAGEADD")),
                new BarButtonItem(barManager1, ContextMenuRes.SET_START_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("TypePageStart")),
                new BarButtonItem(barManager1, ContextMenuRes.RENAME),
                new BarButtonItem(barManager1, ContextMenuRes.DELETE_PAGE_MENU_ITEM_NAME, EditorItemsProvider.Singleton.GetIconIndex("PageDelete")),
            };
                //
                // AddNewPage
                //
                bbiItems[0].ItemClick += new ItemClickEventHandler(AddNewPage_ItemClick);
                //
                // AddNewMasterPage
                //
                bbiItems[1].ItemClick += new ItemClickEventHandler(AddNewMasterPage_ItemClick);
                //
                // SetAsStartPage
                //
                bbiItems[2].ItemClick += new ItemClickEventHandler(SetAsStartPage_ItemClick);
                bbiItems[2].Enabled = true;
                // On master pages the "set start page" entry stays in the array, so the index
                // layout matches PageContextMenu, but it is never shown.
                bbiItems[2].Visibility = BarItemVisibility.Never;
                // rename
                bbiItems[3].ItemClick += new ItemClickEventHandler(StartEditorForFocussedNode);
                //
                // DeletePage
                //
                bbiItems[4].ItemClick += new ItemClickEventHandler(DeleteFocusedNodePage);

                return bbiItems;
            }
        }

        public event SetActiveProjectDelegate OnSetActiveProjectFromView;
        /// <summary>
        /// The node is taken from the right-click position, not from the selection. The view marks
        /// the project active only after the handler exists and has been called.
        /// </summary>
        void SetActiveProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraTreeList.TreeListHitInfo tlhi = treeList1.CalcHitInfo(_LastMousePositionForRightMouseButton);
                
                if (tlhi != null && tlhi.Node != null && tlhi.Node.Tag != null && tlhi.Node.Tag is PPCID)
                {
                    PPCID SelectedID = (PPCID)tlhi.Node.Tag;
                    if (SelectedID.IsProject())
                    {
                        if (OnSetActiveProjectFromView != null)
                        {
                            OnSetActiveProjectFromView(SelectedID);
                            SetActiveProjectNode(SelectedID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The page handlers act only when exactly one node is selected. The right-click path
        /// ensures that, because it clears the selection first. Selection[0].Tag is cast to PPCID
        /// directly.
        /// </summary>
        void DeleteFocusedNodePage(object sender, ItemClickEventArgs e)
        {
            if (treeList1.Selection != null && treeList1.Selection.Count == 1)
            {
                if (OnDeletePage != null)
                {
                    PPCID pageID = (PPCID)treeList1.Selection[0].Tag;
                    OnDeletePage(pageID);
                }
            }
        }

        void AddNewPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (treeList1.Selection != null && treeList1.Selection.Count == 1)
            {
                if (OnAddNewPage != null)
                {
                    PPCID pageID = (PPCID)treeList1.Selection[0].Tag;
                    OnAddNewPage(pageID);
                }
            }
        }

        void CopyPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection != null && treeList1.Selection.Count == 1)
                {
                    if (OnCopyPage != null)
                    {
                        PPCID pageID = (PPCID)treeList1.Selection[0].Tag;
                        // The project is taken as the page's parent node. GetParentNode returns
                        // null for a level-0 node.
                        PPCID projID = (PPCID)GetParentNode(treeList1.Selection[0]).Tag;
                        OnCopyPage(projID, pageID);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        void AddNewMasterPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (treeList1.Selection != null && treeList1.Selection.Count == 1)
            {
                if (OnAddNewMasterPage != null)
                {
                    PPCID pageID = (PPCID)treeList1.Selection[0].Tag;
                    OnAddNewMasterPage(pageID);
                }
            }
        }

        void ExpandTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            treeList1.ExpandAll();
        }

        void CollapseTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            treeList1.CollapseAll();
        }

        public event PPCIDDelegateNoReturn OnSetStartPageFromView;
        /// <summary>
        /// This hit-tests the saved right-click point like SetActiveProject_ItemClick. It updates
        /// the icons only for pages, and only after OnSetStartPageFromView has run.
        /// </summary>
        void SetAsStartPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraTreeList.TreeListHitInfo tlhi = treeList1.CalcHitInfo(_LastMousePositionForRightMouseButton);

                if (tlhi != null && tlhi.Node != null && tlhi.Node.Tag != null && tlhi.Node.Tag is PPCID)
                {
                    PPCID SelectedID = (PPCID)tlhi.Node.Tag;
                    if (SelectedID.IsPage())
                    {
                        if (OnSetStartPageFromView != null)
                        {
                            OnSetStartPageFromView(SelectedID);
                            SetStartPage(SelectedID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        public void RefreshNodes(DevExpress.XtraTreeList.Nodes.TreeListNode root)
        {
            if (root != null)
            {
                treeList1.RefreshNode(root);
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnChild in root.Nodes)
                {
                    RefreshNodes(tlnChild);
                }
            }
        }

        /// <summary>
        /// Only the solution's direct children, which are the projects, are repainted. Deeper nodes
        /// keep their cached style until they repaint for another reason.
        /// </summary>
        public void InvalidateNodes()
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnRoot = treeList1.Nodes[0];
            if (tlnRoot != null)
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tlnChild in tlnRoot.Nodes)
                {
                    treeList1.InvalidateNode(tlnChild);
                }
            }
        }

        #region Item Context Menu
        private void bbiDeleteItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null && treeList1.FocusedNode.Tag is PPCID)
                {
                    if (OnDeleteItem != null)
                        OnDeleteItem((PPCID)treeList1.FocusedNode.Tag);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbiAddExistingItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode focusedNode = treeList1.FocusedNode;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbiProperties_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (OnShowProperties != null)
                {
                    OnShowProperties();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
        #endregion

        private void treeList1_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// The effect is reset to None before the try block, so an exception leaves the drop
        /// refused. Only an in-process TreeListNode payload is accepted as a move.
        /// </summary>
        private void treeList1_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            try
            {
                // This flag blocks the selection logic in MouseUp until the next MouseDown resets
                // it.
                _MouseClickRecognizer.DragAndDropOperation = true;
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnSelected = e.Data.GetData(typeof(DevExpress.XtraTreeList.Nodes.TreeListNode)) as DevExpress.XtraTreeList.Nodes.TreeListNode;
                if (tlnSelected != null)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The drop point arrives in screen coordinates and must be converted before the hit test.
        /// Every path that does not hand off to a move handler sets the effect to None.
        /// </summary>
        private void treeList1_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                TreeList tl = sender as TreeList;

                Point pt = tl.PointToClient(new Point(e.X, e.Y));

                DevExpress.XtraTreeList.TreeListHitInfo tlhi = tl.CalcHitInfo(pt);
                
                if (tlhi.Node != null)
                {
                    if (tlhi.Node.Tag != null)
                    {
                        if (tlhi.Node.Tag is PPCID )
                        {
                            ItemDragPacketList DragList = new ItemDragPacketList();

                            // CheckItemsToDrag fills DragList from the current selection. Because
                            // SelectionChanged keeps siblings together, all packets share one
                            // parent. Only the first packet's type is then checked to decide
                            // between a page move and a component move.
                            if (DragAndDropUtils.CheckItemsToDrag((DevExpress.XtraTreeList.TreeListMultiSelection)treeList1.Selection, DragList))
                            {
                                if (DragList.Count > 0)
                                {
                                    PPCID NewParentID = (PPCID)tlhi.Node.Tag;
                                    // A page may be dropped on anything but a component, which
                                    // means the solution, a project or another page. A component
                                    // may be dropped on anything but a project, which means a page
                                    // or a container component.
                                    if (DragList[0].ID.IsPage())
                                    {
                                        if (!((PPCID)NewParentID).IsComponent())
                                        {
                                            HandlePageCreateDragAndDrop(NewParentID, e, DragList);
                                            // The return skips the final None assignment. Any
                                            // refusal inside the handler sets the effect itself.
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (!((PPCID)NewParentID).IsProject())
                                        {
                                            HandleComponentCreateDragAndDrop(NewParentID, e, DragList);
                                            return;
                                        }
                                    }
                                }

                                e.Effect = DragDropEffects.None;
                            }
                            else
                            {
                                e.Effect = DragDropEffects.None;
                            }
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                e.Effect = DragDropEffects.None;
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The tree is not changed here. The presenter's OnMovePageFromView decides the move, and
        /// it is expected to call MoveNodeTo back. A missing handler counts as a refused move.
        /// </summary>
        void HandlePageCreateDragAndDrop( PPCID NewParentID, DragEventArgs e, ItemDragPacketList Items)
        {
            if (CheckDragAndDropParentIntegrity(treeList1, NewParentID, Items))
            {
                bool bMoveOK = false;
                if (this.OnMovePageFromView != null)
                {
                    bMoveOK = OnMovePageFromView(NewParentID, Items);
                }

                if (!bMoveOK)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
                return;
            }
        }

        /// <summary>
        /// Each packet node is moved under the node tagged NewParentID, inside one
        /// BeginUpdate/EndUpdate pair so the tree repaints once. Packets whose node is not found
        /// are skipped.
        /// </summary>
        public void MoveNodeTo(PPCID NewParentID, ItemDragPacketList Items)
        {
            treeList1.BeginUpdate();

            foreach (ItemDragPacket idp in Items)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode Node = GetNodeByID(idp.ID);
                if (Node != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode Node2 = GetNodeByID( NewParentID );
                    treeList1.MoveNode(Node, Node2);
                    Node2.Expanded = true;
                }
            }

            treeList1.EndUpdate();
        }

        /// <summary>
        /// The node is re-tagged before it is moved. A component's ID can change when it moves to
        /// another parent, and later lookups by the new ID must find this node.
        /// </summary>
        public void MoveNodeTo(PPCID OldComponentID, PPCID NewComponentID, PPCID NewParentID)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode Node = GetNodeByID(OldComponentID);
            if (Node != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode Node2 = GetNodeByID( NewParentID );
                Node.Tag = NewComponentID;
                treeList1.MoveNode(Node, Node2);
                Node2.Expanded = true;
            }
        }

        /// <summary>
        /// This works like HandlePageCreateDragAndDrop, but for components through
        /// OnMoveComponentFromView. With no subscriber, bMoveOK stays false and the drop is
        /// refused.
        /// </summary>
        void HandleComponentCreateDragAndDrop(PPCID NewParentID, DragEventArgs e, ItemDragPacketList Items)
        {
            if (CheckDragAndDropParentIntegrity(treeList1, NewParentID, Items))
            {
                bool bMoveOK = false;
                if (this.OnMoveComponentFromView != null)
                {
                    bMoveOK = OnMoveComponentFromView(NewParentID, Items);
                }

                if (!bMoveOK)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
                return;
            }
        }

        /// <summary>
        /// Browse all ItemDragPackets and check the element, is a child of the node (page) under mouse pointer.
        /// </summary>
        bool CheckDragAndDropParentIntegrity(TreeList tl, PPCID NewParentID, ItemDragPacketList Items)
        {
            bool allOk = true;
            foreach (ItemDragPacket idp in Items)
            {
                if (idp.ParentID == NewParentID)
                {
                    allOk = false;
                    break;
                }
                else
                {
                    if (idp.ID == NewParentID)
                    {
                        allOk = false;
                        break;
                    }
                    else
                    {
                        if (allOk)
                        {
                            allOk = !IsParentMovedToChild(tl, idp.ID, NewParentID);
                            if (!allOk)
                                break;
                        }
                    }
                }
            }
            return allOk;
        }

        /// <summary>
        /// The search returns true when ChildID is found anywhere in the subtree of the node tagged
        /// ParentID. It returns false when ParentID is not in the tree at all.
        /// </summary>
        bool IsParentMovedToChild(TreeList tl, PPCID ParentID, PPCID ChildID)
        {
            bool bFound = false;
            DevExpress.XtraTreeList.Nodes.TreeListNode tlnPage = GetNodeById(tl.Nodes, ParentID);
            if (tlnPage != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode tlnParentCompNode = GetNodeById(tlnPage.Nodes, ChildID);
                bFound = (tlnParentCompNode != null);
            }
            return bFound;
        }

        public void SelectComponents(PPCIDList lstSelectedComponentIDs)
        {
            foreach(PPCID ppcid in lstSelectedComponentIDs)
            {
                SelectComponent(ppcid);
            }
        }

        /// <summary>
        /// The solution node is set in bold only as part of these rules. The active project and the
        /// start page are drawn bold, and their siblings use the regular row font. Nothing is
        /// styled until an active project is set, so the start page is not bold either until then.
        /// </summary>
        private void treeList1_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                if (_ActiveProjectID.IsEmpty())
                    return;

                if (e.Node.Tag == null)
                    return;

                if (e.Node.Tag is PPCID)
                {
                    PPCID SelectedID = (PPCID)e.Node.Tag;
                    if (SelectedID.IsProject())
                    {
                        // PPCID is compared with ==, as in the drag checks, so a node matches only
                        // when its tag compares equal to the stored ID.
                        if (SelectedID == _ActiveProjectID)
                            e.Appearance.Font = _ActualNodeFontBold;
                        else
                            e.Appearance.Font = _ActualNodeFont;
                    }
                    else if (SelectedID.IsPage())
                    {
                        if (SelectedID == _StartPageID)
                            e.Appearance.Font = _ActualNodeFontBold;
                        else
                            e.Appearance.Font = _ActualNodeFont;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void popupMenu1_CloseUp(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Everything is collapsed first, so only the projects are visible under the expanded
        /// solution node.
        /// </summary>
        public void ExpandSolutionNode()
        {
            CollapseAllNodes();
            if (_SolutionNodeRoot != null)
            {
                _SolutionNodeRoot.Expanded = true;
            }
        }

        private void treeList1_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }

        /// <summary>
        /// Projects can never be dragged. The solution node and untagged nodes cannot be dragged
        /// either, because CanDrag starts false and only a non-project PPCID sets it true.
        /// </summary>
        private void treeList1_BeforeDragNode(object sender, DevExpress.XtraTreeList.BeforeDragNodeEventArgs e)
        {
            try
            {
                e.CanDrag = false;
                if (e.Node != null && e.Node.Tag != null && e.Node.Tag is PPCID)
                {
                    if (!((PPCID)e.Node.Tag).IsProject())
                    {
                        e.CanDrag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Selection events for the presenter are raised here on mouse-up, not on mouse-down. By
        /// mouse-up the TreeList has already applied its own selection change, so
        /// Selection.Contains shows whether the click added or removed the node.
        /// </summary>
        private void treeList1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // A drag sets DragAndDropOperation in DragOver, and the next MouseDown clears it
                // through Reset. The mouse-up that ends a drag therefore raises no selection or
                // deselection.
                if (!_MouseClickRecognizer.DragAndDropOperation)
                {
                    if (_MouseClickRecognizer.LeftMouseButtonPressed)
                    {
                        DevExpress.XtraTreeList.TreeListHitInfo tlhi = treeList1.CalcHitInfo(e.Location);
                        // A click on empty space below the last row has no node, so nothing is
                        // reported.
                        if (tlhi.HitInfoType != DevExpress.XtraTreeList.HitInfoType.Empty)
                        {
                            if (treeList1.Selection != null)
                            {
                                // With Shift held, a node that ended up inside the selection
                                // reports the whole selection as a component list. A node outside
                                // it is reported as a single selection.
                                if (_MouseClickRecognizer.ShiftPressed(ModifierKeys))
                                {
                                    if (treeList1.Selection.Contains(tlhi.Node))
                                    {
                                        NodesSelected(treeList1.Selection);
                                    }
                                    else
                                    {
                                        NodeSelected(e.X, e.Y, true);
                                    }
                                }
                                else
                                {
                                    // Without Shift, a click that leaves the node selected counts
                                    // as a selection. SelectSingleComponent was captured on
                                    // mouse-down and is true only when neither Shift nor Control
                                    // was held. A click that left the node unselected, such as a
                                    // Control-click toggle, counts as a deselection.
                                    if (treeList1.Selection.Contains(tlhi.Node))
                                    {
                                        NodeSelected(e.X, e.Y, _MouseClickRecognizer.SelectSingleComponent);
                                    }
                                    else
                                    {
                                        NodeDeselected(e.X, e.Y);
                                    }
                                }
                            }
                            else
                            {
                                SimpleTrace.Warning("The treeList1.Selection is null.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The loop runs from the end, because deselecting shrinks the Selection collection.
        /// Indices below the current one stay valid.
        /// </summary>
        void DeselectAllButSelectedNode(DevExpress.XtraTreeList.Nodes.TreeListNode tln)
        {
            if( treeList1.Selection.Count > 0)
            {
                for (int index = (treeList1.Selection.Count - 1); index > -1; index--)
                {
                    if (treeList1.Selection[index] != tln)
                    {
                        treeList1.Selection[index].Selected = false;
                    }
                }
            }
        }

        void StartEditorForFocussedNode(object sender, ItemClickEventArgs e)
        {
            if (treeList1.FocusedNode != null)
            {
                this.StartTextEditorForRenaming();
            }
        }

        /// <summary>
        /// Editing is off by default in the designer. It is turned on only for this one edit and
        /// turned off again in HiddenEditor. A click can therefore never start an edit.
        /// </summary>
        void StartTextEditorForRenaming()
        {
            treeList1.OptionsBehavior.Editable = true;
            treeList1.ShowEditor();
        }

        /// <summary>
        /// F2 starts renaming the focused node.
        /// </summary>
        private void treeList1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                if (treeList1.FocusedNode != null)
                {
                    this.StartTextEditorForRenaming();
                }
                e.Handled = true;
            }
        }

        private void treeList1_HiddenEditor(object sender, EventArgs e)
        {
            treeList1.OptionsBehavior.Editable = false;
        }

        public event NodeNameChanged OnNodeNameChanged;

        /// <summary>
        /// The new text is passed to the presenter together with the node's tag, so it can identify
        /// the item. Untagged nodes are ignored.
        /// </summary>
        private void treeList1_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            if (OnNodeNameChanged != null)
            {
                if (e.Node.Tag != null)
                {
                    OnNodeNameChanged(e.Value.ToString(), e.Node.Tag);
                }
            }
            else
            {
                SimpleTrace.Warning("Event OnNodeNameChanged not connected");
            }
        }

        private void treeList1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // An empty name is rejected, and the editor stays open until a non-empty value is
            // entered.
            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                e.Valid = false;
            }
        }

        private void treeList1_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Multi-selection is kept within one parent. Every selected node whose parent differs from
        /// the first selected node's parent is deselected. So a shift-click across two pages keeps
        /// only the siblings of the first node. The drag handlers and NodesSelected rely on this,
        /// because they treat the selection as one group.
        /// </summary>
        private void treeList1_SelectionChanged(object sender, EventArgs e)
        {
            DevExpress.XtraTreeList.TreeList tl = (DevExpress.XtraTreeList.TreeList)sender;
           
            // The loop starts at 1 because entry 0 is the reference node. The count is re-read on
            // every pass because deselecting a node shrinks the collection while the loop runs.
            for (int index = 1; index < tl.Selection.Count; index++)
            {
                if (tl.Selection[0].ParentNode != tl.Selection[index].ParentNode)
                {
                    tl.Selection[index].Selected = false;
                }
            }
        }


        /// <summary>
        /// The tree is expanded before filtering, so matches inside collapsed branches get rows
        /// that can be shown.
        /// </summary>
        private void textEdit1_EditValueChanged(object sender, EventArgs e)
        {
            treeList1.ExpandAll();
            treeList1.FilterNodes();
        }

        /// <summary>
        /// Each node starts visible and Handled stops the built-in filter. An empty search text, or
        /// the solution node at level 0, always stays visible. Otherwise the node is hidden unless
        /// its text contains the search text, compared case-insensitively through ToLower. A match
        /// also forces its direct parent visible. For example, "Lobby" matches a search for "lob".
        /// </summary>
        private void treeList1_FilterNode(object sender, DevExpress.XtraTreeList.FilterNodeEventArgs e)
        {
            // show/initialize node...
            e.Node.Visible = true;
            e.Handled = true;
            
            if (string.IsNullOrEmpty(textEdit1.Text) || e.Node.Level == 0)
                return;

            string sString = e.Node[tlcSolution].ToString();
            if (!sString.ToLower().Contains(textEdit1.EditValue.ToString().ToLower()))
            {
                e.Node.Visible = false;
                return;
            }

            DevExpress.XtraTreeList.Nodes.TreeListNode parent = GetParentNode(e.Node);
            if (parent != null)
                parent.Visible = true;
        }

        /// <summary>
        /// Level-0 nodes return null instead of a parent.
        /// </summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode GetParentNode(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node.Level == 0)
                return null;
            else
                return node.ParentNode;
        }

        bool bToggleButtonState = false;
        /// <summary>
        /// The first click expands everything and shows the undo arrow. The next click collapses
        /// the tree back to only the solution node and restores the redo arrow from the designer.
        /// </summary>
        private void btnToggleState_Click(object sender, EventArgs e)
        {
            bToggleButtonState = !bToggleButtonState;
            if (bToggleButtonState)
            {
                btnToggleState.Image = Properties.Resources.Arrow_Undo_16;
                this.treeList1.ExpandAll();
            }
            else
            {
                btnToggleState.Image = Properties.Resources.Arrow_Redo_16;

                this.CollapseAllNodes();
                this.ExpandSolutionNode();
            }
        }

    }
}
