/*
 * Builds, fills, switches and tears down the WPF controls that show a page's component view
 * models, for both client page views and editor page views. Page view models are looked up by ID
 * through ComponentModelFacade. Loading first creates any missing controls, then adds the page's
 * top-level components, those whose Parent is the page ID, and walks each container's child IDs
 * recursively through the page's ViewModels table. An editor page with a master page also receives
 * the master page's components, marked as master-page parts, and takes the master's size and
 * optionally its background. Unloading and disposing follow the same parent-child structure and
 * remove children before their containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Sydefen.Client.Controls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MediaManager;
using Sydefen.DataPackets;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.Client.UI.Pages
{
    public partial class PageViewCreator
    {
        /// <summary>
        /// Only unloads when the view is non-null, has a non-empty page ID and a view model for
        /// that ID still exists; otherwise nothing happens.
        /// </summary>
        public static void UnloadPageView(IEditorPageView epv)
        {
            if (epv != null)
            {
                if (!epv.PageID.IsEmpty())
                {
                    SydefenPageViewModel sydefenPageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(epv.PageID);
                    if (sydefenPageViewModel != null)
                    {
                        UnloadAllMasterPageControls(epv);
                    }
                }
            }
        }
        /// <summary>
        /// Copies the master-page and cache flags onto the client view, then creates and attaches
        /// controls. If the page model is missing, the view is left untouched. Any exception is
        /// logged and swallowed, so the view may be left partly filled.
        /// </summary>
        public static void LoadClientPageView(PPCID PageID, IClientPageView ep)
        {
            try
            {
                SydefenPageViewModel pagevm = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);
                if (pagevm != null)
                {
                    ep.IsMasterPage = pagevm.IsMasterPage;
                    ep.HoldInCache = pagevm.HoldInCache;
                    if (pagevm.ViewModels.Values.Count > 0)
                    {

                        // Controls are created for every view model, nested ones included, before
                        // any is added, so the recursive add pass never reaches a view model whose
                        // control has not been created yet.
                        CreateViewModelControls(pagevm.ViewModels.Values);
                        AddComponentViewModelsToPageView(pagevm.ViewModels.Values, ep, pagevm);
                    }
                }
            }
            catch(Exception ex) 
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Editor variant with no exception handling, so failures reach the caller. Controls are
        /// only created and added when bNewlyCreated is true; with false only IsMasterPage is
        /// copied.
        /// </summary>
        public static void LoadPageView(PPCID PageID, IEditorPageView ep, bool bNewlyCreated, bool bLoadUserPartOnly = true)
        {
            SydefenPageViewModel pagevm = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);
            if (pagevm != null)
            {
                ep.IsMasterPage = pagevm.IsMasterPage;
                if (pagevm.ViewModels.Values.Count > 0)
                {
                    if (bNewlyCreated)
                    {
                        CreateViewModelControls(pagevm.ViewModels.Values);
                        AddComponentViewModelsToPageView(pagevm.ViewModels.Values, ep, pagevm, false);
                    }
                }

                // A master page is merged only when MasterPageID resolves to a nonzero page ID and
                // the view is newly created; a master ID whose page part is 0 means the page has
                // no master.
                if (pagevm.MasterPageID.GetPageID().PageID != 0 & bNewlyCreated)
                {
                    SydefenPageViewModel masterPageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(pagevm.MasterPageID.GetPageID());
                    if (pagevm.TakeBackgroundFromMasterPage)
                    {
                        // If we want to stay platform independed we should not use any colors
                        // In WPF the background brush can be any brush.
                        pagevm.BackgroundBrush = masterPageViewModel.BackgroundBrush;
                    }
                    // override user pages settings for page size
                    pagevm.Width = masterPageViewModel.Width;
                    pagevm.Height = masterPageViewModel.Height;
                    if (masterPageViewModel.ViewModels.Values.Count > 0)
                    {
                        // Master components are added after the page's own, with MasterPagePart
                        // true. The master model is passed so that only components whose Parent is
                        // the master's ID start the walk.
                        CreateViewModelControls(masterPageViewModel.ViewModels.Values);
                        AddComponentViewModelsToPageView(masterPageViewModel.ViewModels.Values, ep, masterPageViewModel, true);
                    }
                }
            }
        }

        /// <summary>
        /// For each view model without a control, looks up its component type info by the view
        /// model's runtime type name and has ComponentViewModelControlCreator build a client
        /// control. View models that already have a control are skipped, so repeated loads reuse
        /// them. Every element must be a SydefenComponentViewModel or the foreach cast throws.
        /// </summary>
        private static void CreateViewModelControls(ICollection colViewModels)
        {
            foreach (SydefenComponentViewModel epvm in colViewModels)
            {
                if (epvm.Ctrl == null)
                {
                    IComponentTypeInfo properties = EditorItemsProvider.Singleton.GetComponentInfoByModelViewType(epvm.GetType().ToString());
                    ComponentViewModelControlCreator.CreateControlForClient(properties, epvm);
                }
            }
        }
        /// <summary>
        /// Wraps the existing page view model in a ClientPageControl using the caller's name,
        /// master flag and master ID, stamped with the current time. Unlike the one-argument
        /// overload, it registers no page resource dictionary.
        /// </summary>
        public static IClientPageView CreateClientPageView(PPCID PageID, string PageName, bool IsMasterPage, PPCID? MasterPageID)
        {
            SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);

            IClientPageView ep = new Client.Controls.WPF.ClientPageControl(epvm);
            ep.IsMasterPage = IsMasterPage;
            ep.Initialize(PageID, PageName, DateTime.Now, MasterPageID);
            return ep;
        }

        /// <summary>
        /// Takes name and master ID from the view model itself. It registers the page's graphic
        /// resource dictionary, built with the media manager of the project found through
        /// PageID.ToProjID, before the control is created.
        /// </summary>
        public static IClientPageView CreateClientPageView(PPCID PageID)
        {
            SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);
            IProjectMediaManager pmm = ComponentModelFacade.Singleton.GetActiveProjectObject(PageID.ToProjID()).ProjectMediaManager;
            // The dictionary is keyed by the view model's ID string, not by its Name.
            CreatePageViewGrapicResourceDict(epvm.ID.ToString(), epvm, pmm);
            var ep = new Sydefen.Client.Controls.WPF.ClientPageControl(epvm);
            ep.Initialize(PageID, epvm.Name, DateTime.Now, epvm.MasterPageID.GetPageID()); ;
            return ep;
        }
        /// <summary>
        /// Gathers graphic resources from the page's property bag and then from each component's
        /// bag into one shared dictionary, registered under PageName. An exception is logged; if it
        /// happens before AddPageDict, no dictionary is registered for the page.
        /// </summary>
        private static void CreatePageViewGrapicResourceDict(string PageName, SydefenPageViewModel epvm, IProjectMediaManager pmm)
        {
            try
            {
                ResourceDictionary pageResDict = new ResourceDictionary();
                var pb = epvm.GetPropertyBag();
                CreatePageGraphicResourceDict(pmm, pb, pageResDict);
                foreach (SydefenComponentViewModel comp in epvm.ViewModels.Values)
                {
                    pb = comp.GetPropertyBag();
                    CreatePageGraphicResourceDict(pmm, pb, pageResDict);
                }
                // Each page has its own graphic resource dictionary containing all page specific
                // graphics and images.
                PageResourceDictionary.AddPageDict(PageName, pageResDict);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Notifies only the page's own components, not the master page's, and logs failures at
        /// debug level.
        /// </summary>
        public static void PrepareCtrlPageSwitch(PPCID PageID)
        {
            try
            {
                SydefenPageViewModel pageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);
                // The loop variable is typed SydefenVisibleComponentViewModel, so any non-visible
                // view model makes the cast throw; the catch then stops the loop, and the
                // remaining controls are not prepared.
                foreach(SydefenVisibleComponentViewModel ecvm in pageViewModel.ViewModels.Values)
                {
                    // The is check also rejects null, so only view models with an
                    // EditorWrapperControl are notified; others are skipped silently.
                    if(ecvm.Ctrl != null && ecvm.Ctrl is EditorWrapperControl)
                        ((EditorWrapperControl)ecvm.Ctrl).PrepareSwitchPage(PageID);
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Notifies master-page controls first, then the page's own, each with the page being
        /// switched to. There is no exception handling here, so failures reach the caller.
        /// </summary>
        public static void AfterPageSwitchCtrl(PPCID PageID)
        {
            SydefenPageViewModel pageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);
            if (!pageViewModel.MasterPageID.IsEmpty())
            {
                SydefenPageViewModel masterPageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(pageViewModel.MasterPageID.GetPageID());
                foreach (SydefenVisibleComponentViewModel ecvm in masterPageViewModel.ViewModels.Values)
                {
                    if(ecvm.Ctrl != null && ecvm.Ctrl is EditorWrapperControl)
                        ((EditorWrapperControl)ecvm.Ctrl).AfterSwitchPageCrtl(PageID);
                }
            }
            foreach (SydefenVisibleComponentViewModel ecvm in pageViewModel.ViewModels.Values)
            {
                if(ecvm.Ctrl != null && ecvm.Ctrl is EditorWrapperControl)
                    ((EditorWrapperControl)ecvm.Ctrl).AfterSwitchPageCrtl(PageID);
            }
        }

        /// <summary>
        /// Client add pass: only components whose Parent is the page ID are handled here. A
        /// container is added and triggered before its subtree is walked. An exception is logged
        /// and stops the remaining top-level components.
        /// </summary>
        public static void AddComponentViewModelsToPageView(ICollection colViewModels, IClientPageView ep, SydefenPageViewModel pvm)
        {
            try
            {
                foreach (SydefenComponentViewModel ecvm in colViewModels)
                {
                    if (ecvm.Parent == pvm.ID)
                    {
                        if (ecvm is IViewModelContainer)
                        {
                            ComponentViewModelControlCreator.AddComponentViewModelToView(ep, ecvm);
                            ecvm.TriggerVisiblePropertyValues();
                            IViewModelContainer vmc = (IViewModelContainer)ecvm;
                            RecursiveAddChildControls(ep, vmc.Container, pvm.ViewModels, pvm);
                        }
                        else
                        {
                            // A MediaViewerViewModel, matched by full type name, forces
                            // HoldInCache on. The flag is only ever raised here, never cleared, so
                            // a value of true loaded from the page model stays true.
                            if (!ep.HoldInCache && ecvm.GetType().FullName.Equals("Sydefen.ComponentProvider.ViewModelVisible.MediaViewer.MediaViewerViewModel"))
                                ep.HoldInCache = true;
                            ComponentViewModelControlCreator.AddComponentViewModelToView(ep, ecvm);
                            ecvm.TriggerVisiblePropertyValues();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Editor add pass without exception handling. MasterPagePart is passed to every add,
        /// nested ones included, so the view can tell master-page controls apart. Unlike the client
        /// pass, it never touches HoldInCache.
        /// </summary>
        public static void AddComponentViewModelsToPageView(ICollection colViewModels, IEditorPageView ep, SydefenPageViewModel pag, bool MasterPagePart)
        {
            foreach (SydefenComponentViewModel ecvm in colViewModels)
            {
                if (ecvm.Parent == pag.ID)
                {
                    if (ecvm is IViewModelContainer)
                    {
                        ComponentViewModelControlCreator.AddComponentViewModelToView(ep, ecvm, MasterPagePart);
                        ecvm.TriggerVisiblePropertyValues();
                        IViewModelContainer vmc = (IViewModelContainer)ecvm;
                        RecursiveAddChildControls(ep, vmc.Container, pag.ViewModels, MasterPagePart);
                    }
                    else
                    {
                        ComponentViewModelControlCreator.AddComponentViewModelToView(ep, ecvm, MasterPagePart);
                        ecvm.TriggerVisiblePropertyValues();
                    }
                }
            }
        }
        
        /// <summary>
        /// Walks a container's child IDs by index and looks each one up in the page's ViewModels
        /// table; IDs with no entry are skipped silently. Nested containers recurse depth first, so
        /// a container holding A (which holds C) and B adds A, C, B. One try surrounds the loop, so
        /// an exception drops the remaining siblings at this level, but the caller still continues.
        /// </summary>
        private static void RecursiveAddChildControls(IClientPageView ep, ViewModelContainer vmc, Hashtable vmht, SydefenPageViewModel pvm)
        {
            try
            {
                // Since we only need three containertypes (Tiled,Horizontal,Vertical)
                // we can add the childcontrols in the same way
                for (int i = 0; i < vmc.Count(); i++)
                {
                    PPCID vmID = vmc.GetID(i);
                    SydefenComponentViewModel viewModel = (SydefenComponentViewModel)vmht[vmID];
                    if (viewModel != null)
                    {
                        if (!ep.HoldInCache && viewModel.GetType().FullName.Equals("Sydefen.ComponentProvider.ViewModelVisible.MediaViewer.MediaViewerViewModel"))
                            ep.HoldInCache = true;
                        ComponentViewModelControlCreator.AddComponentViewModelToView(ep, viewModel);
                        viewModel.TriggerVisiblePropertyValues();
                        if (viewModel is IViewModelContainer)
                        {
                            RecursiveAddChildControls(ep, (viewModel as IViewModelContainer).Container, vmht, pvm);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// The try sits inside the loop, so a failing child is logged and its siblings are still
        /// added. Missing IDs are logged as warnings instead of being skipped silently.
        /// </summary>
        private static void RecursiveAddChildControls(IEditorPageView ep, ViewModelContainer vmc, Hashtable vmht, bool MasterPagePart)
        {
            // Since we only need three containertypes (Tiled,Horizontal,Vertical)
            // we can add the childcontrols in the same way
            for (int i = 0; i < vmc.Count(); i++)
            {
                try
                {
                    PPCID vmID = vmc.GetID(i);
                    SydefenComponentViewModel viewModel = (SydefenComponentViewModel)vmht[vmID];

                    if (viewModel != null)
                    {
                        ComponentViewModelControlCreator.AddComponentViewModelToView(ep, viewModel, MasterPagePart);
                        viewModel.TriggerVisiblePropertyValues();
                        if (viewModel is IViewModelContainer)
                        {
                            RecursiveAddChildControls(ep, (viewModel as IViewModelContainer).Container, vmht, MasterPagePart);
                        }
                    }
                    else
                    {
                        SimpleTrace.Warning("Component with ID doesnt exist: " + vmID.ToString());
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Lists components from the page root downward, then disposes them in reverse. Example:
        /// page P holds container X (holding Y) and Z; the sorted list is X, Z, Y, so disposal runs
        /// Y, Z, X, and each child goes before its parent.
        /// </summary>
        private static void DisposeAllUserPageControls(IEditorPageView ep)
        {
            PPCIDList SortedCompList = new PPCIDList();
            SydefenPageViewModel pageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(ep.PageID);
            SortComponentsFromRootToTop(pageViewModel.ViewModels.Values, SortedCompList, ep.PageID);
            for (int j = SortedCompList.Count - 1; j >= 0; j--)
            {
                // The lookup may return null; DisposeComponentView logs that case instead of
                // throwing.
                SydefenComponentViewModel pvvModel = (SydefenComponentViewModel)pageViewModel.ViewModels[SortedCompList[j]];
                DisposeComponentView(ep, SortedCompList[j], pvvModel);
            }
        }
        /// <summary>
        /// Appends all direct children of iD, found by their Parent field, then recurses into each
        /// one. Every child therefore lands after its parent in the list. Each level rescans the
        /// whole collection.
        /// </summary>
        private static void SortComponentsFromRootToTop(ICollection UnsortedCompList, PPCIDList SortedCompList, PPCID iD)
        {
            PPCIDList SubItems = GetSpecificComponentsFromCurrentSelection(UnsortedCompList, delegate (SydefenComponentViewModel id) { return id.Parent == iD; });

            SortedCompList.AddRange(SubItems);

            foreach (PPCID UnSortedID in SubItems)
            {
                SortComponentsFromRootToTop(UnsortedCompList, SortedCompList, UnSortedID);
            }
        }
        /// <summary>
        /// Returns the IDs in the collection's enumeration order; for a Hashtable's values this
        /// order is not defined, so sibling order is arbitrary.
        /// </summary>
        private static PPCIDList GetSpecificComponentsFromCurrentSelection(ICollection list, Predicate<SydefenComponentViewModel> pred)
        {
            PPCIDList SpecificPPCIDs = new PPCIDList();

            foreach (SydefenComponentViewModel SydefenComponentViewModel in list)
            {
                if (pred(SydefenComponentViewModel))
                {
                    SpecificPPCIDs.Add(SydefenComponentViewModel.ID);
                }
            }

            return SpecificPPCIDs;
        }

        /// <summary>
        /// A null view model is checked first and only logged, even when the page view is also
        /// null. A null page view with an existing model throws SydefenEditorException naming the
        /// page derived from the component ID.
        /// </summary>
        public static void DisposeComponentView(IEditorPageView cpf, PPCID CompID, SydefenComponentViewModel ecvm)
        {
            if (ecvm != null)
            {
                if (cpf != null)
                {
                    ComponentViewModelControlCreator.DisposeComponentView(cpf, ecvm);
                }
                else
                {
                    throw new SydefenEditorException(String.Format("Page not found {0}", CompID.ToPageID()));
                }
            }
            else
            {
                SimpleTrace.Error(String.Format("The component view model doesnt exist: {0}", CompID));
            }
        }
        /// <summary>
        /// Visits every view model that has a control, top-level or nested, and treats that control
        /// as an EditorWrapperControl.
        /// </summary>
        private static void DisposeAllControlsOnPage(IEditorPageView ep)
        {
            SydefenPageViewModel pageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(ep.PageID);
            if (pageViewModel != null && pageViewModel.ViewModels != null)
            {
                foreach (SydefenComponentViewModel sydefenComponentViewModel in pageViewModel.ViewModels.Values)
                {
                    if (sydefenComponentViewModel.Ctrl != null)
                    {
                        DisposeControlsRecursive(ep, sydefenComponentViewModel.Ctrl as EditorWrapperControl);
                    }
                }
            }
        }
        /// <summary>
        /// For container content, keeps disposing the first child until GetChilds reports none,
        /// then removes the container itself. The loop only ends if each recursive removal takes
        /// the child out of the same collection instance. Every control's Tag must hold its
        /// component PPCID.
        /// </summary>
        private static void DisposeControlsRecursive(IEditorPageView ep, EditorWrapperControl control)
        {
            if (control.Content is SydefenContainerControl containerControl)
            {
                var collcontrols = containerControl.GetChilds();
                while (collcontrols.Count > 0)
                {
                    DisposeControlsRecursive(ep, (EditorWrapperControl)collcontrols[0]);
                }
                RemoveAndDisposeComponentControlFromPageView(ep, (PPCID)control.Tag);
            }
            else
            {
                RemoveAndDisposeComponentControlFromPageView(ep, (PPCID)control.Tag);
            }
        }

        /// <summary>
        /// Resolves the view model by component ID through the facade and then destroys its
        /// control. It follows the same null rules as DisposeComponentView.
        /// </summary>
        public static void RemoveAndDisposeComponentControlFromPageView(IEditorPageView cpf, PPCID CompID)
        {
            SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(CompID);
            if (ecvm != null)
            {
                if (cpf != null)
                {
                    ComponentViewModelControlCreator.DestroyControl(cpf, ecvm);
                }
                else
                {
                    throw new SydefenEditorException(String.Format("Page not found {0}", CompID.ToPageID()));
                }
            }
            else
            {
                SimpleTrace.Error(String.Format("The component view model doesnt exist: {0}", CompID));
            }
        }

        /// <summary>
        /// Unloads master-page components first, when the master ID's page part is above 0, then
        /// the page's own. Only components flagged IsMasterPageComponent are unloaded; a null view
        /// does nothing.
        /// </summary>
        public static void UnloadAllMasterPageControls(IEditorPageView ep)
        {
            if (ep != null)
            {
                SydefenPageViewModel pageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(ep.PageID);
                if (pageViewModel.MasterPageID.GetPageID().PageID > 0)
                {
                    SydefenPageViewModel masterPageViewModel = ComponentModelFacade.Singleton.GetExistingPageViewModel(pageViewModel.MasterPageID.GetPageID());
                    UnloadMasterPageControls(masterPageViewModel.ViewModels.Values, ep, masterPageViewModel, true);
                }

                UnloadMasterPageControls(pageViewModel.ViewModels.Values, ep, pageViewModel, false);

            }
        }
        /// <summary>
        /// Handles only top-level components of pag. A container not flagged IsMasterPageComponent
        /// is skipped together with its whole subtree, even if children inside it are flagged.
        /// Flagged containers unload their children before themselves.
        /// </summary>
        private static void UnloadMasterPageControls(ICollection colViewModels, IEditorPageView ep, SydefenPageViewModel pag, bool FromMasterPagePart)
        {
            foreach (SydefenComponentViewModel ecvm in colViewModels)
            {
                if (ecvm.Parent == pag.ID)
                {
                    if (ecvm is IViewModelContainer)
                    {
                        if (ecvm.IsMasterPageComponent)
                        {
                            IViewModelContainer vmc = (IViewModelContainer)ecvm;
                            RecursiveUnloadMasterPageControls(ep, vmc.Container, pag.ViewModels, FromMasterPagePart);
                            ep.UnloadControl(ecvm.Parent, ecvm.Ctrl, FromMasterPagePart);
                        }
                    }
                    else
                    {
                        if (ecvm.IsMasterPageComponent)
                        {
                            ep.UnloadControl(ecvm.Parent, ecvm.Ctrl, FromMasterPagePart);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same rule for nested levels: an unflagged child container's subtree is never visited.
        /// Missing IDs are logged as warnings.
        /// </summary>
        private static void RecursiveUnloadMasterPageControls(IEditorPageView ep, ViewModelContainer vmc, Hashtable vmht, bool FromMasterPagePart)
        {
            // Since we only need three containertypes (Tiled,Horizontal,Vertical)
            // we can add the childcontrols in the same way
            for (int i = 0; i < vmc.Count(); i++)
            {
                PPCID vmID = vmc.GetID(i);
                SydefenComponentViewModel viewModel = (SydefenComponentViewModel)vmht[vmID];

                if (viewModel != null)
                {
                    if (viewModel.IsMasterPageComponent)
                    {
                        if (viewModel is IViewModelContainer)
                        {
                            RecursiveUnloadMasterPageControls(ep, (viewModel as IViewModelContainer).Container, vmht, FromMasterPagePart);
                        }
                        ep.UnloadControl(viewModel.Parent, viewModel.Ctrl, FromMasterPagePart);
                    }
                }
                else
                {
                    SimpleTrace.Warning("Component with ID doesnt exist: " + vmID.ToString());
                }
            }
        }
        /// <summary>
        /// Starts GetLatestValues for the page on a thread-pool task with arguments 0 and false.
        /// The task is not kept, so this returns at once and the caller neither waits for nor sees
        /// its result.
        /// </summary>
        public static void GetLatestValue(PPCID PageID)
        {
            Task.Run(() =>
            {
                return LayerCommunicationFacade.Singleton.GetLatestValues(PageID, 0, false);
            });
        }
    }
}
