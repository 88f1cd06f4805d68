/*
 * Presents the project window's tree of solution, projects, pages and components, sitting between
 * an ISolutionView and the rest of the editor. User actions in the view arrive as view events,
 * which the presenter either relays outward through its own events or turns into editor commands.
 * Calls from the editor (load, add, delete, select, move, rename) are applied back to the view
 * inside BeginUpdate/EndUpdate pairs. A dictionary keyed by makro container id records which makro
 * panels are open for editing, and the tree-building code hides components inside a closed
 * container. The last loaded SolutionInfo is kept so that a change of edit mode can rebuild the
 * whole tree and restore the start page and selection. Initialize must run before any other call,
 * and Uninitialize must run before Dispose, because Dispose releases the view.
 */
using DevExpress.Drawing;
using DevExpress.Utils;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.DragAndDrop;
using Sydefen.Definitions.Enums;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Actions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Editor.UI.Commands;
using Sydefen.Resources.SydefenResourceProvider;
using Sydefen.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.Editor.UI.ProjectWindow
{
    public class SolutionViewPresenter : ISolutionViewPresenter
    {
        private ISolutionView _View;
        private Guid _WindowID;
        private String _WindowTitle;
        /// <summary>
        /// Solution passed to the most recent LoadSolution; AddPage and ComponentEditModeChanged
        /// read it, so both require a prior load.
        /// </summary>
        SolutionInfo si;
        PPCID StartPageID = new PPCID(0, 0, 0);
        /// <summary>
        /// Component that ComponentEditModeChanged last reported; a refreshing LoadSolution
        /// reselects it unless it is still empty, as it is at construction.
        /// </summary>
        PPCID SelectedID = new PPCID(0, 0, 0);

        /// <summary>
        /// Edit-mode flag per makro container auto id, where true means the container is open and
        /// its inner components are shown in the tree. Id 0 means no container. A missing id counts
        /// as closed in IsMakroPanelOpen(uint) and CreateComponentSubnodes2, but AddComponent lets
        /// components of an unrecorded container through.
        /// </summary>
        Dictionary<uint, bool> MakrosEditModeDict = new Dictionary<uint, bool>();

        /// <summary>
        /// Factory that builds a presenter around a new SolutionViewUserControl, so the view's
        /// events are wired before the window id and title are assigned.
        /// </summary>
        public static ISolutionViewPresenter Create()
        {
            SolutionViewPresenter prs = new SolutionViewPresenter();
            prs.Initialize(new SolutionViewUserControl());
            prs.WindowID = UIDefinitions.PROJECT_WINDOW_GUID;
            prs.WindowTitle = UIElementTitle.PROJECT_WINDOW_TITLE;
            return prs;
        }

        /// <summary>
        /// Stores the view and subscribes one handler to each view event. Every subscription here
        /// has a matching removal in Uninitialize, so a handler added here must also be removed
        /// there, or the view keeps a reference to the presenter.
        /// </summary>
        public void Initialize(ISolutionView view)
        {
            _View = view;

            _View.OnSelectComponent += _View_OnSelectComponent;
            _View.OnSelectComponents += _View_OnSelectComponents;
            _View.OnDeselectComponent += _View_OnDeselectComponent;
            _View.OnSelectPage += _View_OnSelectPage;
            _View.OnSelectProject += _View_OnSelectProject;
            _View.OnSelectSolution += _View_OnSelectSolution;
            _View.OnShowProperties += _View_OnShowProperties;

            _View.OnDeleteItem += _View_OnDeleteItem;
            _View.OnGetImageList += _View_OnGetImageList;
            _View.OnSetActiveProjectFromView += SetActiveProjectFromView;
            _View.OnSetStartPageFromView += _View_OnSetStartPageFromView;
            _View.OnMovePageFromView += _View_OnMovePageFromView;
            _View.OnMoveComponentFromView += _View_OnMoveComponentFromView;

            _View.OnAddNewPage += _View_OnAddNewPage;
            _View.OnCopyPage += _View_OnCopyPage;
            _View.OnAddNewMasterPage += _View_OnAddNewMasterPage;
            _View.OnNodeNameChanged += _View_OnNodeNameChanged;

            _View.OnDeletePage += _View_OnDeletePage;
            _View.OnAddPasswordProtection += _View_OnAddPasswordProtection;
            _View.OnRemovePasswordProtection += _View_OnRemovePasswordProtection;
        }

        /// <summary>
        /// Password protection requests carry no arguments and are passed straight on; nothing
        /// happens when no listener is attached.
        /// </summary>
        private void _View_OnRemovePasswordProtection()
        {
            OnRemovePasswordProtection?.Invoke();
        }

        private void _View_OnAddPasswordProtection()
        {
            OnAddPasswordProtection?.Invoke();
        }

        /// <summary>
        /// Renames are forwarded with the id typed as object, as the view supplies it; an
        /// unconnected event only logs a warning.
        /// </summary>
        private void _View_OnNodeNameChanged(string newName, object Id)
        {
            if (OnNodeNameChanged != null)
            {
                OnNodeNameChanged(newName, Id);
            }
            else
            {
                SimpleTrace.Warning("Event OnNodeNameChanged not connected");
            }
        }

        /// <summary>
        /// Requires _View to be non-null, so it must be called before Dispose, which sets _View to
        /// null.
        /// </summary>
        public void Uninitialize()
        {
            _View.OnSelectComponent -= _View_OnSelectComponent;
            _View.OnSelectComponents -= _View_OnSelectComponents;
            _View.OnDeselectComponent -= _View_OnDeselectComponent;
            _View.OnSelectPage -= _View_OnSelectPage;
            _View.OnSelectProject -= _View_OnSelectProject;
            _View.OnSelectSolution -= _View_OnSelectSolution;
            _View.OnShowProperties -= _View_OnShowProperties;

            _View.OnDeleteItem -= _View_OnDeleteItem;
            _View.OnGetImageList -= _View_OnGetImageList;
            _View.OnSetActiveProjectFromView -= SetActiveProjectFromView;
            _View.OnSetStartPageFromView -= _View_OnSetStartPageFromView;
            _View.OnMovePageFromView -= _View_OnMovePageFromView;
            _View.OnMoveComponentFromView -= _View_OnMoveComponentFromView;

            _View.OnAddNewPage -= _View_OnAddNewPage;
            _View.OnCopyPage -= _View_OnCopyPage;
            _View.OnAddNewMasterPage -= _View_OnAddNewMasterPage;
            _View.OnNodeNameChanged -= _View_OnNodeNameChanged;

            _View.OnDeletePage -= _View_OnDeletePage;
            _View.OnAddPasswordProtection -= _View_OnAddPasswordProtection;
            _View.OnRemovePasswordProtection -= _View_OnRemovePasswordProtection;
        }

        // Design event
        public event TriggerActionDelegate OnSelectPage;
        /// <summary>
        /// Selection events raised toward the editor. Page and component selections are packed into
        /// a TriggerSelectPageOrComponentParameter and sent with an action name, while the others
        /// carry the ids directly.
        /// </summary>
        public event TriggerActionDelegate OnSelectComponent;
        public event PPCIDListDelegateNoReturn OnSelectComponents;
        public event PPCIDDelegateNoReturn OnDeselectComponent;
        public event PPCIDDelegateNoReturn OnSelectProject;
        public event SolutionIDDelegateNoReturn OnSelectSolution;
        public event ShowPropertiesDelegate OnShowProperties;

        /// <summary>
        /// Page structure requests from the view; the relaying handlers below discard the boolean
        /// results these delegates return.
        /// </summary>
        public event PPCIDDelegateBoolReturn OnAddNewPage;
        public event PPCIDCopyPageBoolReturn OnCopyPage;
        public event PPCIDDelegateBoolReturn OnAddNewMasterPage;
        public event PPCIDDelegateNoReturn OnDeletePage;
        public event NodeNameChanged OnNodeNameChanged;
        public event AddPasswordProtection OnAddPasswordProtection;
        public event RemovePasswordProtection OnRemovePasswordProtection;

        /// <summary>
        /// Supplies the view with the provider's 16-pixel icon collection; the icon indexes used
        /// when nodes are added below are looked up from the same provider.
        /// </summary>
        private DevExpress.Utils.ImageCollection _View_OnGetImageList()
        {
            return EditorItemsProvider.Singleton.Get16PxIconList();
        }




        /// <summary>
        /// Passes the simulation flag straight to the view; the presenter keeps no state for it.
        /// </summary>
        public void ToggleSimulationMode(bool bSimulationActive)
        {
            _View.ToggleSimulationMode(bSimulationActive);
        }

        #region View events

        /// <summary>
        /// Wraps the page id in a parameter with SelectSingleComponent false and raises
        /// OnSelectPage under the action name TriggerSelectPageOrComponent. The component path
        /// below uses the same action name and differs only in the flag it passes on.
        /// </summary>
        private void _View_OnSelectPage(PPCID PageID)
        {
            if (OnSelectPage != null)
            {
                TriggerSelectPageOrComponentParameter p = new TriggerSelectPageOrComponentParameter();
                p.PageOrComponentID = PageID;
                p.SelectSingleComponent = false;
                this.OnSelectPage("TriggerSelectPageOrComponent", p);
            }
            else
            {
                SimpleTrace.Warning("Event OnSelectPage is not connected");
            }
        }

        private void _View_OnSelectProject(PPCID ProjID)
        {
            if (OnSelectProject != null)
            {
                this.OnSelectProject(ProjID);
            }
            else
            {
                SimpleTrace.Warning("Event OnSelectProject is not connected");
            }
        }

        /// <summary>
        /// Selection of the whole solution was triggered
        /// </summary>
        /// <param name="solID"></param>
        private void _View_OnSelectSolution(SolutionID solID)
        {
            if (OnSelectSolution != null)
            {
                this.OnSelectSolution(solID);
            }
            else
            {
                SimpleTrace.Warning("Event OnSelectSolution is not connected");
            }
        }

        /// <summary>
        /// Passes the view's single-selection flag through unchanged, so the listener receives
        /// whether the view asked for a single-component selection.
        /// </summary>
        private void _View_OnSelectComponent(PPCID ComponentID, bool bSelectSingleComponent)
        {
            if (OnSelectComponent != null)
            {
                TriggerSelectPageOrComponentParameter p = new TriggerSelectPageOrComponentParameter();
                p.PageOrComponentID = ComponentID;
                p.SelectSingleComponent = bSelectSingleComponent;
                this.OnSelectComponent("TriggerSelectPageOrComponent", p);
            }
            else
            {
                SimpleTrace.Warning("Event OnSelectComponent is not connected");
            }
        }

        /// <summary>
        /// Multi-selection bypasses the parameter object and hands the PPCIDList over as it is.
        /// </summary>
        private void _View_OnSelectComponents(PPCIDList ComponentIDs)
        {
            if (OnSelectComponents != null)
            {
                this.OnSelectComponents(ComponentIDs);
            }
            else
            {
                SimpleTrace.Warning("Event OnSelectComponent is not connected");
            }
        }

        /// <summary>
        /// Unlike the selection relays above, a missing listener for deselection, page deletion or
        /// page creation is ignored without a warning.
        /// </summary>
        private void _View_OnDeselectComponent(PPCID ComponentID)
        {
            if (OnDeselectComponent != null)
            {
                this.OnDeselectComponent(ComponentID);
            }
        }

        private void _View_OnShowProperties()
        {
            if (OnShowProperties != null)
            {
                this.OnShowProperties();
            }
            else
            {
                SimpleTrace.Warning("Event OnShowProperties is not connected");
            }
        }

        private void _View_OnDeletePage(PPCID PageID)
        {
            if (OnDeletePage != null)
            {
                this.OnDeletePage(PageID);
            }
        }
        #endregion

        private void _View_OnAddNewPage(PPCID ParentID)
        {
            if (OnAddNewPage != null)
            {
                this.OnAddNewPage(ParentID);
            }
        }

        private void _View_OnCopyPage(PPCID ParentID, PPCID PageID)
        {
            if (OnCopyPage != null)
            {
                this.OnCopyPage(ParentID, PageID);
            }
        }

        private void _View_OnAddNewMasterPage(PPCID ParentID)
        {
            if (OnAddNewMasterPage != null)
            {
                this.OnAddNewMasterPage(ParentID);
            }
        }

        private void _View_OnDeleteItem(PPCID ComponentID)
        {
        }

        public Guid WindowID
        {
            set { _WindowID = value; }
            get { return _WindowID; }
        }

        public String WindowTitle
        {
            set { _WindowTitle = value; }
            get { return _WindowTitle; }
        }

        /// <summary>
        /// Exposes the view as the generic user-control view; it is null after Dispose.
        /// </summary>
        public Sydefen.Editor.Definitions.IUserControlView UserControlView
        {
            get { return _View; }
        }

        /// <summary>
        /// Rebuilds the tree from scratch. It clears the view, adds the solution node, then adds a
        /// node per project with its pages filled in recursively. All of this happens within one
        /// BeginUpdate/EndUpdate pair, which the finally block closes even if building throws.
        /// </summary>
        public void LoadSolution(SolutionInfo fi, bool refresh = false)
        {
            this.si = fi;
            try
            {
                _View.BeginUpdate();
                _View.Clear();

                _View.AddSolutionNode(fi.ID, fi.Name, EditorItemsProvider.Singleton.GetIconIndex("TypeSolution"));

                foreach (ProjectInfo p in fi.Projects)
                {
                    var projnode = _View.AddProjectNode(p.ID, p.Name, EditorItemsProvider.Singleton.GetIconIndex("TypeProject"));
                    AddSubnodes(projnode, p.Pages);
                }
                _View.ForceResortingOfTreeList(0);
            }
            finally
            {
                _View.EndUpdate();
            }

            // A refresh, as issued by ComponentEditModeChanged, marks the first project's main
            // page as the start page and restores the remembered selection. It then returns early,
            // so the expansion reset below applies only to a normal load.
            if (refresh)
            {
                // Assumes the solution has at least one project; an empty Projects list throws
                // here, outside the update block.
                _View.SetStartPage(si.Projects[0].MainPage);
                if (!SelectedID.IsEmpty())
                {
                    SelectSingleComponent(SelectedID);
                }
                return;
            }

            // A fresh load leaves only the solution level expanded.
            _View.CollapseAllNodes();
            _View.ExpandSolutionNode();
        }

        /// <summary>
        /// Walks pages depth first. Each page node is added and its subpages go beneath it before
        /// its components. Only components whose parent is a page start a component subtree,
        /// because deeper components are reached through CreateComponentSubnodes2.
        /// </summary>
        private void AddSubnodes(DevExpress.XtraTreeList.Nodes.TreeListNode parent, List<PageInfo> listpag)
        {
            foreach (PageInfo pag in listpag)
            {
                int imageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePage");
                // Master pages get their own icon; other pages use the plain page icon.
                if (pag.IsMasterPage)
                {
                    imageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePageMaster");
                }
                var pagenode= _View.AddPageNode(parent, pag.ID, pag.Name, imageIndex);
                AddSubnodes(pagenode, pag.SubPages);

                foreach (ComponentInfo co in (pag.Components))
                {
                    if (co.ParentID.IsPage())
                    {
                        CreateComponentSubnodes2(pagenode, co, pag.Components);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a node for ci unconditionally, then scans the full list for components whose parent
        /// is ci and recurses into them. The tree depth therefore follows the parent chain, and
        /// each level costs a pass over the whole list. A child is taken only when it is outside
        /// any makro container (id 0), is itself a MakroPanelComponent, or its container is marked
        /// open. Example: a panel whose children carry container id 7 shows them only while the
        /// dictionary holds 7 as true; with 7 as false or absent, the panel node appears without
        /// them.
        /// </summary>
        private void CreateComponentSubnodes2(DevExpress.XtraTreeList.Nodes.TreeListNode tlnParent, ComponentInfo ci, ComponentInfoList lst)
        {
            var subnode = _View.AddComponentNode(tlnParent, ci.ID, ci.Name, ci.Type, EditorItemsProvider.Singleton.GetIconIndex(ci.Type),ci.MakroContainerAutoID);

            foreach (ComponentInfo s in lst)
            {
                if (s.MakroContainerAutoID == 0 
                    || s.Type.Equals("MakroPanelComponent") 
                    || (MakrosEditModeDict.ContainsKey(s.MakroContainerAutoID) && MakrosEditModeDict[s.MakroContainerAutoID]))
                {
                    if (s.ParentID == ci.ID)
                    {
                        CreateComponentSubnodes2(subnode, s, lst);
                    }
                }
            }
        }

        /// <summary>
        /// Adds only the project node; no page or component nodes are created here.
        /// </summary>
        public void AddNewProject(PPCID ProjID, string sProjectName)
        {
            try
            {
                _View.BeginUpdate();
                _View.AddProjectNode(ProjID, sProjectName, EditorItemsProvider.Singleton.GetIconIndex("TypeProject"));
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void SetActiveProject(PPCID ProjID)
        {
            try
            {
                _View.BeginUpdate();
                _View.SetActiveProjectNode(ProjID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void SetStartPage(PPCID id)
        {
            try
            {
                _View.BeginUpdate();
                _View.SetStartPage(id);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Inserts one page node under the parent node looked up by id, choosing the master-page
        /// icon for master pages.
        /// </summary>
        public void AddPage(PPCID ParentID, PageInfo pag)
        {
            try
            {
                _View.BeginUpdate();

                var pnode = _View.GetNodeByID(ParentID);

                int imageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePage");
                if (pag.IsMasterPage)
                {
                    imageIndex = EditorItemsProvider.Singleton.GetIconIndex("TypePageMaster");
                }

                _View.AddPageNode(pnode, pag.ID, pag.Name, imageIndex);

                // When the first project's page list in the stored SolutionInfo holds exactly one
                // page, that page becomes the start page. A SetStartPageCommand goes out through
                // the same handler the view uses, and the view marks the page directly. The count
                // comes from si, not from the node just added, and the first project is checked
                // whatever ParentID was passed.
                if (si.Projects[0].Pages.Count() == 1)
                {
                    _View_OnSetStartPageFromView(si.Projects[0].Pages[0].ID);
                    _View.SetStartPage(si.Projects[0].Pages[0].ID);
                }
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void DeletePage(PPCID PageID)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeletePageNode(PageID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Empties the tree and forgets every makro container's edit mode, so no container keeps an
        /// open state after a clear.
        /// </summary>
        public void Clear()
        {
            _View.Clear();
            MakrosEditModeDict?.Clear();
        }

        /// <summary>
        /// Empty ids are ignored; otherwise the current selection is replaced by this page.
        /// </summary>
        public void SelectPage(PPCID cpid)
        {
            if (!cpid.IsEmpty())
            {
                try
                {
                    _View.BeginUpdate();
                    _View.DeselectAll();
                    _View.SelectPage(cpid);
                }
                finally
                {
                    _View.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Removes only this page from the selection and ignores empty ids.
        /// </summary>
        public void DeselectPage(PPCID cpid)
        {
            if (!cpid.IsEmpty())
            {
                try
                {
                    _View.BeginUpdate();
                    _View.DeselectPage(cpid);
                }
                finally
                {
                    _View.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Routes by id kind: page ids go through SelectPage and its empty-id check, and everything
        /// else goes through SelectSingleComponent, which has no such check.
        /// </summary>
        public void SelectPageOrComponent(PPCID PageOrComponentID)
        {
            if (PageOrComponentID.IsPage())
            {
                SelectPage(PageOrComponentID);
            }
            else
            {
                SelectSingleComponent(PageOrComponentID);
            }
        }

        /// <summary>
        /// Same pattern as SelectPage, applied to a project node.
        /// </summary>
        public void SelectProject(PPCID cpid)
        {
            if (!cpid.IsEmpty())
            {
                try
                {
                    _View.BeginUpdate();
                    _View.DeselectAll();
                    _View.SelectProject(cpid);
                }
                finally
                {
                    _View.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Looks up the component in the model and adds its node under its parent id, after
        /// applying the makro container rules.
        /// </summary>
        public void AddComponent(PPCID ComponentID, bool FromCreate = false)
        {
            ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(ComponentID);


            try
            {
                // Components with container id 0 skip all makro handling and are always added.
                if (ci.MakroContainerAutoID != 0)
                {
                    if (ci.Type.Equals("MakroPanelComponent"))
                    {
                        // A makro panel added with FromCreate set is marked open, so components
                        // added into it afterwards are shown. Without FromCreate, the panel's
                        // recorded state is left unchanged.
                        if (FromCreate)
                        {
                            if (!MakrosEditModeDict.ContainsKey(ci.MakroContainerAutoID))
                            {
                                MakrosEditModeDict.Add(ci.MakroContainerAutoID, true);
                            }
                            else
                            {
                                MakrosEditModeDict[ci.MakroContainerAutoID] = true;
                            }
                        }
                    }
                    else
                    {
                        // An inner component is left out only when its container is recorded and
                        // closed. A container missing from the dictionary lets it through, unlike
                        // AddComponents.
                        if (MakrosEditModeDict.ContainsKey(ci.MakroContainerAutoID) && !MakrosEditModeDict[ci.MakroContainerAutoID])
                        {
                            return;
                        }

                        // Stamps the container id into the component's id before the node is
                        // created.
                        ci.ID.MakroPanelID = ci.MakroContainerAutoID;
                    }
                }

                _View.BeginUpdate();
                _View.AddComponentNode(ci.ParentID, ci.ID, ci.Name, ci.Type, EditorItemsProvider.Singleton.GetIconIndex(ci.Type), 0);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Adds nodes for a batch of ids in one update block. Every makro panel in the batch is
        /// recorded as closed, and each other component is skipped unless its container is open,
        /// where id 0 counts as open and an unrecorded id as closed. Example: a panel with
        /// MakroContainerAutoID 4, followed in the list by two components that also carry 4, yields
        /// only the panel node, because 4 has just been set to false.
        /// </summary>
        public void AddComponents(PPCIDList list, bool FromPaste = false)
        {
            try
            {
                _View.BeginUpdate();

                foreach (PPCID id in list)
                {
                    ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(id);

                    if (ci.Type.Equals("MakroPanelComponent"))
                    {
                        if (!MakrosEditModeDict.ContainsKey(ci.MakroContainerAutoID))
                        {
                            MakrosEditModeDict.Add(ci.MakroContainerAutoID, false);
                        }
                        else
                        {
                            MakrosEditModeDict[ci.MakroContainerAutoID] = false;
                        }
                    }

                    else
                    {
                        if (!IsMakroPanelOpen(ci.MakroContainerAutoID))
                        {
                            continue;
                        }
                    }
                    _View.AddComponentNode(ci.ParentID, ci.ID, ci.Name, ci.Type, EditorItemsProvider.Singleton.GetIconIndex(ci.Type), ci.MakroContainerAutoID);
                }
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void DeleteComponent(PPCID ComponentID)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeleteComponentNode(ComponentID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Disposes the view and drops the reference, so a second call does nothing; event
        /// subscriptions are not removed here.
        /// </summary>
        public void Dispose()
        {
            if (_View != null)
            {
                _View.Dispose();
                _View = null;
            }
        }

        /// <summary>
        /// Will deselect all and then select the given ones
        /// </summary>
        /// <param name="cpid">component to select</param>
        public void SelectSingleComponent(PPCID cpid)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeselectAll();
                _View.SelectComponent(cpid);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Will deselect all and then select the given ones
        /// </summary>
        /// <param name="lstSelectedComponentIDs">list of components to select</param>
        public void SelectComponents(PPCIDList lstSelectedComponentIDs)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeselectAll();
                _View.SelectComponents(lstSelectedComponentIDs);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Adds to the current selection without clearing it first.
        /// </summary>
        public void SelectAdditionalComponent(PPCID ppcid)
        {
            try
            {
                _View.BeginUpdate();
                _View.SelectComponent(ppcid);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Selects each id in turn inside a single update block, keeping the existing selection.
        /// </summary>
        public void SelectAdditionalComponents(PPCIDList list)
        {
            try
            {
                _View.BeginUpdate();
                foreach (PPCID id in list)
                {
                    _View.SelectComponent(id);
                }
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void DeselectAdditionalComponent(PPCID ppcid)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeselectComponent(ppcid);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void OnDeselectAll()
        {
            try
            {
                _View.BeginUpdate();
                _View.DeselectAll();
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public event SetActiveProjectDelegate OnSetActiveProject;

        /// <summary>
        /// Relays the view's choice of active project; nothing happens if no listener is connected.
        /// </summary>
        private void SetActiveProjectFromView(PPCID ProjID)
        {
            if (OnSetActiveProject != null)
            {
                this.OnSetActiveProject(ProjID);
            }
        }

        public event PPCIDDelegateNoReturn OnSetStartPageFromView;

        /// <summary>
        /// Setting the start page from the view becomes a SetStartPageCommand sent through
        /// OnTriggerNonUndoableCommand with a default sender. With no listener, the request is
        /// dropped without a warning. AddPage also calls this handler.
        /// </summary>
        private void _View_OnSetStartPageFromView(PPCID id)
        {
            if (OnTriggerNonUndoableCommand != null)
            {
                SetStartPageCommand cmd = new SetStartPageCommand(id);
                OnTriggerNonUndoableCommand(default(EditorCommandSender), cmd);
            }
        }

        /// <summary>
        /// Bundles one MovePageCommand per dragged page, each moving from its own old parent to
        /// ParentID, into a single MacroCommand, so the whole drop goes out as one command.
        /// </summary>
        private bool _View_OnMovePageFromView(PPCID ParentID, ItemDragPacketList Items)
        {
            bool bResult = false;
            try
            {
                if (OnTriggerCommand != null)
                {
                    MacroCommand cmd = new MacroCommand("Move pages to new parent");

                    foreach (ItemDragPacket item in Items)
                    {
                        MovePageCommand c = new MovePageCommand(item.ID, item.ParentID, ParentID);
                        cmd.Add(c);
                    }
                    OnTriggerCommand(EditorCommandSender.UIView, cmd);
                }
                else
                {
                    SimpleTrace.Warning("Event OnTriggerCommand is not connected");
                }
                // The result is true whether or not a listener received the command; only an
                // exception leaves it false.
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// Edit commands go out through OnTriggerCommand; in this class OnTriggerNonUndoableCommand
        /// is used only for setting the start page.
        /// </summary>
        public event TriggerCommandDelegate OnTriggerCommand;
        public event TriggerCommandDelegate OnTriggerNonUndoableCommand;

        /// <summary>
        /// Accepts a drop only onto a component container, and refuses it when the target is a
        /// component rather than a page and that component's makro container is closed. One dragged
        /// item becomes a MoveComponentInsideSolutionCommand flagged as single. Any other count,
        /// including zero, becomes one MoveComponentsInsideSolutionCommand holding the old id, old
        /// parent and new parent of each item. Example: dragging three components onto panel P
        /// gives a list of three entries, each with NewParentID P.
        /// </summary>
        private bool _View_OnMoveComponentFromView(PPCID NewParentID, ItemDragPacketList Items)
        {
            bool bResult = false;
            try
            {
                if (ComponentModelFacade.Singleton.IsComponentContainer(NewParentID))
                {
                    if (!NewParentID.IsPage())
                    {
                        if (!IsMakroPanelOpen(NewParentID))
                        {
                            return bResult;
                        }
                    }
                    IEditorCommand cmd = null;
                    bool SingleCommand = Items.Count == 1;

                    if (SingleCommand)
                    {
                        ItemDragPacket item = Items[0];
                        cmd = new MoveComponentInsideSolutionCommand(item.ID, item.ParentID, NewParentID);
                        (cmd as MoveComponentInsideSolutionCommand).SingleCommand = true;
                    }
                    else
                    {
                        ComponentMoveInfoList list = new ComponentMoveInfoList();

                        foreach (ItemDragPacket item in Items)
                        {
                            ComponentMoveInfo info = new ComponentMoveInfo();
                            info.OldID = item.ID;
                            info.OldParentID = item.ParentID;
                            info.NewParentID = NewParentID;

                            list.Add(info);
                        }
                        cmd = new MoveComponentsInsideSolutionCommand(list, NewParentID);
                    }


                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.UIView, cmd);
                    }
                    else
                    {
                        SimpleTrace.Warning("Event OnTriggerCommand is not connected");
                    }
                }
                else
                {
                    SimpleTrace.Warning("The parent is not a component or a container so we cant move the selected components.");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// Unlike MoveComponentTo, the page node is relocated by the view's MoveNodeTo rather than
        /// deleted and rebuilt here.
        /// </summary>
        public void MovePageTo(PPCID PageID, PPCID PageNewID, PPCID NewParentID)
        {
            try
            {
                _View.BeginUpdate();
                _View.MoveNodeTo(PageID, PageNewID, NewParentID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the moved component's subtree. The old node is deleted, the component list is
        /// fetched under the new id, and the first entry of that list is used as the root passed to
        /// CreateComponentSubnodes2, so the list must not be empty.
        /// </summary>
        public void MoveComponentTo(PPCID OldComponentID, PPCID NewComponentID, PPCID NewParentID)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeleteComponentNode(OldComponentID);
                var lstComponents = ComponentModelFacade.Singleton.GetComponentInfoChildList(NewComponentID);
                // Moving into a component copies that parent's container id onto every fetched
                // entry, so the moved items adopt the new parent's makro container (0 if it has
                // none) and are filtered by it while the subtree is rebuilt. Moving onto a page
                // leaves the ids unchanged.
                if (!NewParentID.IsPage())
                {
                    ComponentInfo parent = ComponentModelFacade.Singleton.GetComponentInfo(NewParentID);
                    if (parent != null)
                    {
                        foreach (ComponentInfo child in lstComponents)
                        {
                            child.ID.MakroPanelID = parent.MakroContainerAutoID;
                            child.MakroContainerAutoID = parent.MakroContainerAutoID;
                        }
                    }
                }
                var tlnpar = _View.GetNodeByID(NewParentID);
                CreateComponentSubnodes2(tlnpar, lstComponents[0], lstComponents);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Resolves the container of the given component: 0 means open, and otherwise the
        /// container's recorded edit mode decides. A lookup failure is logged and counts as open,
        /// because result starts true.
        /// </summary>
        private bool IsMakroPanelOpen(PPCID ParentID)
        {
            bool result = true;
            try
            {
                ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(ParentID);
                if (ci.MakroContainerAutoID == 0)
                {
                    result = true;
                }
                else
                {
                    result = IsMakroPanelOpen(ci.MakroContainerAutoID);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Container id 0 is always open, a recorded id returns its flag, and an unrecorded id
        /// counts as closed.
        /// </summary>
        private bool IsMakroPanelOpen(uint MakroID)
        {
            bool result = false;
            if (MakroID == 0)
            {
                result = true;
            }
            else if (MakrosEditModeDict.ContainsKey(MakroID))
            {

                result = MakrosEditModeDict[MakroID];
            }
            return result;
        }

        /// <summary>
        /// Only a Name change touches the tree; other properties still open and close an update
        /// block but change nothing. A non-string Value reaches the view as null.
        /// </summary>
        public void UpdateViewAfterPropertyChange(PPCID ItemID, string sPropertyName, object Value)
        {
            try
            {
                _View.BeginUpdate();
                if (sPropertyName == "Name")
                {
                    _View.ChangeItemNodeName(ItemID, Value as string);
                }
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Takes the general SydefenID type, so any node the view can find by such an id can be
        /// renamed, not only PPCID items.
        /// </summary>
        public void ChangeName(SydefenID ItemID, string sSolutionName)
        {
            try
            {
                _View.BeginUpdate();
                _View.ChangeItemNodeName(ItemID, sSolutionName);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Records the edit mode under the component's MakroContainerAutoID and remembers the
        /// component for reselection. It then rebuilds the whole tree with refresh set, since
        /// opening or closing a container changes which inner nodes CreateComponentSubnodes2
        /// includes. Requires that LoadSolution has already stored si.
        /// </summary>
        public void ComponentEditModeChanged(bool EditMode, PPCID ID)
        {
            ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(ID);
            if (!MakrosEditModeDict.ContainsKey(ci.MakroContainerAutoID))
            {
                MakrosEditModeDict.Add(ci.MakroContainerAutoID, EditMode);
            }
            else
            {
                MakrosEditModeDict[ci.MakroContainerAutoID] = EditMode;
            }

            SelectedID = ID;

            LoadSolution(si, true);
        }
    }
}
