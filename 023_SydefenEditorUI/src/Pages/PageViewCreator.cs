/*
 * Builds, wires, unloads and tears down a page view in the editor for a PageDesigner, using the
 * page and component view models held by ComponentModelFacade.Singleton. CreatePageView makes the
 * view and subscribes the designer's handlers to its events. LoadPageView then either creates and
 * adds component controls or only reconnects existing ones, and afterwards adds the components of
 * the page's master page. Components are walked as a tree: each top-level view model whose Parent
 * is the page ID comes first, then its container's child IDs are resolved depth first through the
 * page's view-model hashtable. Teardown runs the other way, disposing or unloading children before
 * their parents.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Windows.Controls;
using System.Windows;

using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;

using Sydefen.ComponentProvider.ControlsBase.WPF;
using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;
using Sydefen.ComponentProvider.TypeInfo;


namespace Sydefen.Editor.UI.Pages
{
    /// <summary>
    /// Stateless helper: every member is static, and all state lives in the view models, the page
    /// view and the designer passed in.
    /// </summary>
    public class PageViewCreator
    {
        /// <summary>
        /// Detaches a page view from the designer without disposing it. Controls flagged as master
        /// page components are unloaded first, then each top-level component and its subtree is
        /// disconnected. A null view, an empty page ID or a page without a view model is ignored.
        /// </summary>
        public static void UnloadPageView(PageDesigner pagdes, IEditorPageView epv)
        {
            if (epv != null)
            {
                if (!epv.PageID.IsEmpty())
                {
                    SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(epv.PageID);
                    if (epvm != null)
                    {
                        // Unloading runs before disconnecting, so master page controls are out of
                        // the view before the remaining components are detached.
                        UnloadAllMasterPageControls(epv);

                        // false marks these as the page's own components, not master page parts.
                        DisconnectComponentViewsFromView(pagdes, epvm.ViewModels.Values, epv, epvm, false);
                    }
                }
            }
        }

        /// <summary>
        /// Removes from a user page view only the controls that the given master page contributed.
        /// </summary>
        public static void UnloadMasterPageControlsOnPageView(PageDesigner pagdes, IEditorPageView epv, PPCID MasterPageID)
        {
            if (epv != null)
            {
                if (!epv.PageID.IsEmpty() && !MasterPageID.IsEmpty())
                {
                    // The view model looked up is the master page's, not the page's own, and its
                    // components are unloaded with FromMasterPagePart true.
                    SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(MasterPageID);
                    if (epvm != null)
                    {
                        UnloadMasterPageControls(epvm.ViewModels.Values, epv, epvm, true);
                    }
                }
            }
        }
        /// <summary>
        /// Fills a page view with controls. bNewlyCreated decides whether controls must be built
        /// and added, or whether controls that already exist are only reconnected to the designer.
        /// </summary>
        public static void LoadPageView(PageDesigner pagdes, IEditorPageView ep, bool bNewlyCreated)
        {
            SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(ep.PageID);
            if (epvm != null)
            {
                // IsMasterPage is copied from the view model before the branch below reads it.
                ep.IsMasterPage = epvm.IsMasterPage;

                if (epvm.ViewModels.Values.Count > 0)
                {
                    if (bNewlyCreated || ep.IsMasterPage) // MasterPages immer neu erstellen
                    {
                        // CreateComponentViews skips view models that already own a Ctrl, so only
                        // missing controls are built before the add pass.
                        CreateComponentViews(pagdes, epvm.ViewModels.Values);
                        AddComponentViewsToPageView(pagdes, epvm.ViewModels.Values, ep, epvm, false);
                    }
                    else
                    {
                        // The controls are expected to exist already; only their connection to the
                        // designer is restored, and nothing is created or re-added.
                        ConnectComponentViewsToPageDesigner(pagdes, epvm.ViewModels.Values, ep, epvm, false);
                    }
                }

                // A master page ID whose page part is 0 or less means there is no master page. For
                // example, PageID 0 skips this whole block.
                if (epvm.MasterPageID.GetPageID().PageID > 0)
                {
                    // mpopvm is used without a null check, so the master page's view model must be
                    // available before this runs.
                    SydefenPageViewModel mpopvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(epvm.MasterPageID.GetPageID());
                    if (epvm.TakeBackgroundFromMasterPage)
                    {
                        epvm.BackgroundBrush = mpopvm.BackgroundBrush;
                    }
                    // The page always takes the master page's width and height, while the
                    // background is copied only when TakeBackgroundFromMasterPage is set.
                    epvm.Width = mpopvm.Width;
                    epvm.Height = mpopvm.Height;

                    if (mpopvm.ViewModels.Values.Count > 0)
                    {
                        // Master components are added after the page's own components, with
                        // MasterPagePart true, and that same flag is later passed to UnloadControl
                        // when they are removed.
                        CreateComponentViews(pagdes, mpopvm.ViewModels.Values);
                        AddComponentViewsToPageView(pagdes, mpopvm.ViewModels.Values, ep, mpopvm, true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a control for each view model that lacks one. The component type is found by the
        /// view model's runtime type name, the namespace-qualified class name that
        /// GetType().ToString() returns.
        /// </summary>
        private static void CreateComponentViews(PageDesigner pagdes, ICollection colViewModels)
        {
            foreach (SydefenComponentViewModel ecvm in colViewModels)
            {
                if (ecvm.Ctrl == null)
                {
                    IComponentTypeInfo comptyp = ((IItemsProvider)Sydefen.Editor.Definitions.EditorItemProvider.EditorItemsProvider.Singleton).GetComponentInfoByModelViewType((ecvm).GetType().ToString());
                    ComponentViewCreator.CreateComponentView(comptyp, ecvm);
                }
            }
        }

        /// <summary>
        /// Creates the wrapper control for a page at the size ViewSize, flags it as a master page
        /// or not, initializes it with its ID and name, and wires the designer to it.
        /// </summary>
        public static IEditorPageView CreatePageView(PageDesigner pagdes, PPCID PageID, string PageName, bool IsMasterPage, Size ViewSize)
        {
            SydefenPageViewModel pageVM = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);

            IEditorPageView cpf = new SydefenEditorPageWrapperControl(pageVM, ViewSize);
            cpf.IsMasterPage = IsMasterPage;
            cpf.Initialize(PageID, PageName);

            // After Connect, the designer receives the view's drag-and-drop, click, mouse, key,
            // selection and paste events. Connect requires the view to be a
            // SydefenWrapperBaseClass.
            Connect(pagdes, cpf);

            return cpf;
        }

        // nur beim Löschen einer Page nutzen
        public static void DestroyPageView(PageDesigner pagdes, ref IEditorPageView ep)
        {
            // Children go before parents. The page's own components are disposed from the top of
            // the tree down to the roots, then the master page controls, and only after that are
            // the handlers removed and the control hidden and disposed.
            DisposeAllUserPageControls(pagdes, ep);
            DisposeAllMasterPageControls(pagdes, ep);

            Disconnect(pagdes, ep);
            ep.PageControl.Visibility = Visibility.Hidden;
            ((IDisposable)ep).Dispose();
            // Clears the caller's variable through ref, so the caller no longer holds the disposed
            // view.
            ep = null;
        }

        /// <summary>
        /// Adds the top-level components of pag to the page view and walks down into containers.
        /// Each top-level component has its own try block: a failure anywhere in its subtree is
        /// logged with the component's name, and the loop goes on with the next component.
        /// </summary>
        public static void AddComponentViewsToPageView(PageDesigner pagdes, ICollection colViewModels, IEditorPageView ep, SydefenPageViewModel pag, bool MasterPagePart)
        {
            foreach (SydefenComponentViewModel ecvm in colViewModels)
            {
                try
                {
                    // Only components directly under the page start a walk. Nested ones are
                    // reached through their container's child IDs, so each is visited once per
                    // call.
                    if (ecvm.Parent == pag.ID)
                    {
                        if (ecvm is IViewModelContainer)
                        {
                            ComponentViewCreator.AddComponentViewToPageView(pagdes, ep, ecvm, MasterPagePart);
                            // Visibility property values are triggered after the control has been
                            // added and before its children are added.
                            ecvm.TriggerVisiblePropertyValues();

                            IViewModelContainer vmc = (IViewModelContainer)ecvm;
                            RecursiveAddChildControls(pagdes, ep, vmc.Container, pag.ViewModels, MasterPagePart);
                        }
                        else
                        {
                            ComponentViewCreator.AddComponentViewToPageView(pagdes, ep, ecvm, MasterPagePart);
                            ecvm.TriggerVisiblePropertyValues();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logging instead of rethrowing lets the rest of the page load even when one
                    // component fails.
                    SimpleTrace.Error(ex.ToString() + " " + ecvm.Name);
                }
            }
        }

        /// <summary>
        /// Reconnecting counterpart of AddComponentViewsToPageView for controls that already exist.
        /// Unlike the add pass it has no try block, so one failing component stops the loop and the
        /// exception reaches the caller.
        /// </summary>
        public static void ConnectComponentViewsToPageDesigner(PageDesigner pagdes, ICollection colViewModels, IEditorPageView ep, SydefenPageViewModel pag, bool MasterPagePart)
        {
            foreach (SydefenComponentViewModel ecvm in colViewModels)
            {
                Debug.Assert(ecvm != null);

                if (ecvm.Parent == pag.ID)
                {
                    ComponentViewCreator.ConnectComponentViewToPageDesigner(pagdes, ecvm);
                    ecvm.TriggerVisiblePropertyValues();
                    if (ecvm is IViewModelContainer)
                    {
                        IViewModelContainer vmc = ecvm as IViewModelContainer;
                        if (vmc != null)
                        {
                            RecursiveConnectChildControls(pagdes, ep, vmc.Container, pag.ViewModels, MasterPagePart);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Top-level components go through DisconnectComponentViewModelFromView, which also
        /// receives the view ep. Nested ones go through DisconnectComponentViewFromPageDesigner,
        /// which takes only the designer. Each parent is handled before its children.
        /// </summary>
        public static void DisconnectComponentViewsFromView(PageDesigner pagdes, ICollection colViewModels, IEditorPageView ep, SydefenPageViewModel pag, bool MasterPagePart)
        {
            foreach (SydefenComponentViewModel ecvm in colViewModels)
            {
                if (ecvm.Parent == pag.ID)
                {
                    ComponentViewCreator.DisconnectComponentViewModelFromView(pagdes, ep, ecvm, MasterPagePart);
                    if (ecvm is IViewModelContainer)
                    {
                        IViewModelContainer vmc = (IViewModelContainer)ecvm;
                        RecursiveDisconnectChildControls(pagdes, ep, vmc.Container, pag.ViewModels, MasterPagePart);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order walk over a container's child IDs: each child is added and its
        /// visibility triggered, then its own children follow. For example, container A holding B
        /// and C, where B holds D, adds B, D, C.
        /// </summary>
        private static void RecursiveAddChildControls(PageDesigner pagdes, IEditorPageView ep, ViewModelContainer vmc, Hashtable vmht, bool MasterPagePart)
        {
            for (int i = 0; i < vmc.Count(); i++)
            {
                PPCID vmid = vmc.GetID(i);

                // A Hashtable indexer yields null for an unknown key, so a child ID missing from
                // vmht leads to the warning below rather than an exception.
                SydefenComponentViewModel compvm = (SydefenComponentViewModel)vmht[vmid];
                if (compvm != null)
                {
                    ComponentViewCreator.AddComponentViewToPageView(pagdes, ep, compvm, MasterPagePart);
                    compvm.TriggerVisiblePropertyValues();
                    if (compvm is IViewModelContainer)
                    {
                        RecursiveAddChildControls(pagdes, ep, ((IViewModelContainer)compvm).Container, vmht, MasterPagePart);
                    }
                }
                else
                {
                    SimpleTrace.Warning("Component with ID doesnt exist: " + vmid.ToString());
                }
            }
        }

        /// <summary>
        /// Same pre-order walk as RecursiveAddChildControls, but each child is only reconnected to
        /// the designer and its visibility triggered.
        /// </summary>
        private static void RecursiveConnectChildControls(PageDesigner pagdes, IEditorPageView ep, ViewModelContainer vmc, Hashtable vmht, bool MasterPagePart)
        {
            for (int i = 0; i < vmc.Count(); i++)
            {
                PPCID vmid = vmc.GetID(i);

                SydefenComponentViewModel ecvm = (SydefenComponentViewModel)vmht[vmid];
                if (ecvm != null)
                {
                    ComponentViewCreator.ConnectComponentViewToPageDesigner(pagdes, ecvm);
                    ecvm.TriggerVisiblePropertyValues();

                    if (ecvm is IViewModelContainer)
                    {
                        RecursiveConnectChildControls(pagdes, ep, ((IViewModelContainer)ecvm).Container, vmht, MasterPagePart);
                    }
                }
                else
                {
                    SimpleTrace.Warning("Component with ID doesnt exist: " + vmid.ToString());
                }
            }
        }

        /// <summary>
        /// Same pre-order walk for disconnecting, so a container is disconnected before the
        /// components inside it. IDs missing from vmht are logged and skipped.
        /// </summary>
        private static void RecursiveDisconnectChildControls(PageDesigner pagdes, IEditorPageView ep, ViewModelContainer vmc, Hashtable vmht, bool MasterPagePart)
        {
            for (int i = 0; i < vmc.Count(); i++)
            {
                PPCID vmid = vmc.GetID(i);

                SydefenComponentViewModel compvm = (SydefenComponentViewModel)vmht[vmid];
                if (compvm != null)
                {
                    ComponentViewCreator.DisconnectComponentViewFromPageDesigner(pagdes, compvm);
                    if (compvm is IViewModelContainer)
                    {
                        RecursiveDisconnectChildControls(pagdes, ep, ((IViewModelContainer)compvm).Container, vmht, MasterPagePart);
                    }
                }
                else
                {
                    SimpleTrace.Warning("Component with ID doesnt exist: " + vmid.ToString());
                }
            }
        }

        /// <summary>
        /// Subscribes the designer's handlers to the page view's events. The last five events live
        /// on SydefenWrapperBaseClass, so the cast throws InvalidCastException for any other
        /// IEditorPageView implementation.
        /// </summary>
        private static void Connect(PageDesigner pagdes, IEditorPageView ep)
        {
            ep.OnCreateComponentDragAndDrop += new CreateComponentDragAndDropDelegate(pagdes.ep_ComponentCreateDragAndDrop);
            ep.OnCreateMakroDragAndDrop += new CreateMakroDragAndDropDelegate(pagdes.ep_MakroCreateDragAndDrop);
            ep.OnCreateScadaCompDragAndDrop += new CreateScadaCompDragAndDropDelegate(pagdes.ep_CreateScadaCompDragAndDrop);
            ep.OnGetSharedPropertyInfo += new GetComponentSharedPropertyInfoDelegate(pagdes.ep_OnGetSharedPropertyInfo);
            ep.OnCreateNetDragAndDrop += new CreateNetDragAndDropDelegate(pagdes.ep_OnCreateNetDragAndDrop);
            ep.OnFileDragAndDrop += new FileDragAndDropDelegate(pagdes.ep_OnFileDragAndDrop);

            ep.OnNotifyPageClicked += new NotifyPageClickedDelegate(pagdes.ep_OnNotifyPageClicked);
            ep.OnPageMouseMove += new System.Windows.Input.MouseEventHandler(pagdes.ep_OnPageMouseMove);
            ep.OnPageKeyDown += new System.Windows.Input.KeyEventHandler(pagdes.ep_OnPage_KeyDown);

            ((SydefenWrapperBaseClass)ep).OnClearPageSelection += new ClearPageSelectionDelegate(pagdes.Ctrl_OnClearPageSelection);
            ((SydefenWrapperBaseClass)ep).OnSelectAdditionalComponent += new ComponentSelectionDelegate(pagdes.Ctrl_OnSelectAdditionalComponent);
            ((SydefenWrapperBaseClass)ep).OnRubberbandSelectionFinished += new NotifyRubberbandSelectionFinishedDelegateT(pagdes.ep_OnRubberbandSelectionFinished);
            ((SydefenWrapperBaseClass)ep).OnPasteComponent += new ContextMenuPasteActionDelegate(pagdes.Ctrl_OnPasteComponentFromDesigner);
            ((SydefenWrapperBaseClass)ep).OnPasteExternalComponent += new ContextMenuActionDelegate(pagdes.Ctrl_OnPasteExternalComponentFromDesigner);
        }

        /// <summary>
        /// Removes handlers added by Connect. Removing with a new delegate instance works because
        /// delegates compare equal when target and method match, so pagdes must be the same
        /// designer instance that was connected.
        /// </summary>
        private static void Disconnect(PageDesigner pagdes, IEditorPageView ep)
        {
            ep.OnCreateComponentDragAndDrop -= new CreateComponentDragAndDropDelegate(pagdes.ep_ComponentCreateDragAndDrop);
            ep.OnCreateMakroDragAndDrop -= new CreateMakroDragAndDropDelegate(pagdes.ep_MakroCreateDragAndDrop);
            ep.OnGetSharedPropertyInfo -= new GetComponentSharedPropertyInfoDelegate(pagdes.ep_OnGetSharedPropertyInfo);
            ep.OnCreateNetDragAndDrop -= new CreateNetDragAndDropDelegate(pagdes.ep_OnCreateNetDragAndDrop);

            ep.OnNotifyPageClicked -= new NotifyPageClickedDelegate(pagdes.ep_OnNotifyPageClicked);
            ep.OnPageMouseMove -= new System.Windows.Input.MouseEventHandler(pagdes.ep_OnPageMouseMove);
            ep.OnPageKeyDown -= new System.Windows.Input.KeyEventHandler(pagdes.ep_OnPage_KeyDown);

            ((SydefenWrapperBaseClass)ep).OnClearPageSelection -= new ClearPageSelectionDelegate(pagdes.Ctrl_OnClearPageSelection);
            ((SydefenWrapperBaseClass)ep).OnSelectAdditionalComponent -= new ComponentSelectionDelegate(pagdes.Ctrl_OnSelectAdditionalComponent);
            ((SydefenWrapperBaseClass)ep).OnRubberbandSelectionFinished -= new NotifyRubberbandSelectionFinishedDelegateT(pagdes.ep_OnRubberbandSelectionFinished);
            ((SydefenWrapperBaseClass)ep).OnPasteComponent -= new ContextMenuPasteActionDelegate(pagdes.Ctrl_OnPasteComponentFromDesigner);
            ((SydefenWrapperBaseClass)ep).OnPasteExternalComponent -= new ContextMenuActionDelegate(pagdes.Ctrl_OnPasteExternalComponentFromDesigner);
        }

        #region Component löschen, komplette Page löschen, neue Seite laden etc.

        /// <summary>
        /// Gets the page's component IDs ordered from root to top, then disposes them starting from
        /// the end of that list, so nested components go before their containers. For example, the
        /// list [A, B], where B is a child of A, disposes B and then A.
        /// </summary>
        private static void DisposeAllUserPageControls(PageDesigner pagdes, IEditorPageView ep)
        {
            PPCIDList pplIDList = new PPCIDList();
            SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(ep.PageID);
            PageDesignerServiceFunctions.SortComponentsFromRootToTop(epvm.ViewModels.Values, pplIDList, ep.PageID);

            // in umgekehrter Reihenfolge löschen
            for (int i = pplIDList.Count - 1; i >= 0; i--)
            {
                // ecvm is null when the ID is not in the page's hashtable, and
                // DisposeComponentView then does nothing.
                SydefenComponentViewModel ecvm = (SydefenComponentViewModel)epvm.ViewModels[pplIDList[i]];
                DisposeComponentView(pagdes, ep, (PPCID)pplIDList[i], ecvm);
            }
        }

        /// <summary>
        /// Disposes each control in the view's parent-child ordered collection, walking it
        /// backwards so that children go before parents. Each control carries its component ID in
        /// Tag, which must be a PPCID or the cast throws.
        /// </summary>
        private static void DisposeAllMasterPageControls(PageDesigner pagdes, IEditorPageView ep)
        {
            EditorWrapperControlList ewcl = ep.GetCompleteControlCollectionParentChildOrdered(true);

            if (ewcl.Count > 0)
            {
                for (int i = ewcl.Count - 1; i > -1; i--)
                {
                    // in umgekehrter Reihenfolge löschen
                    EditorWrapperControl ewc = ewcl[i];
                    if (ewc != null)
                    {
                        // This overload looks the view model up in the facade, so a control whose
                        // view model is no longer there is skipped.
                        DisposeComponentView(pagdes, ep, (PPCID)ewc.Tag);
                    }
                }
            }
        }

        /// <summary>
        /// Same backward dispose as DisposeAllMasterPageControls, limited to the collection the
        /// view returns for idComponent and bIsMasterPagePart.
        /// </summary>
        public static void DisposeAllComponentViewsAndHisChildren(PageDesigner pagdes, IEditorPageView ep, PPCID idComponent, bool bIsMasterPagePart)
        {
            EditorWrapperControlList ewcl = ep.GetControlCollectionFromComponent(idComponent, bIsMasterPagePart);

            if (ewcl.Count > 0)
            {
                for (int i = ewcl.Count - 1; i > -1; i--)
                {
                    // in umgekehrter Reihenfolge löschen
                    EditorWrapperControl ewc = ewcl[i];
                    if (ewc != null)
                    {
                        DisposeComponentView(pagdes, ep, (PPCID)ewc.Tag);
                    }
                }
            }
        }

        /// <summary>
        /// Builds ewcl in parent-before-child order: each wrapper whose ParentID is a page is
        /// added, followed at once by its descendants. Each recursion level scans the whole
        /// collection again, so the work grows with the square of the number of controls.
        /// </summary>
        private static void AddControlsInParentChildOrder(UIElementCollection col, EditorWrapperControlList ewcl)
        {
            foreach (UIElement c in col)
            {
                EditorWrapperControl ewc = c as EditorWrapperControl;
                if (ewc != null)
                {
                    if (ewc.ParentID.IsPage())
                    {
                        ewcl.Add(ewc);
                        AddControlsInParentChildOrder2(ewc, col, ewcl);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each wrapper in col whose ParentID equals ewcParent's ComponentID, each directly
        /// followed by its own subtree. For example, page roots P1 and P2, with P1 holding C1, give
        /// P1, C1, P2.
        /// </summary>
        private static void AddControlsInParentChildOrder2(EditorWrapperControl ewcParent, UIElementCollection col, EditorWrapperControlList ewcl)
        {
            foreach (UIElement c in col)
            {
                EditorWrapperControl ewc = c as EditorWrapperControl;
                if (ewc != null && (ewc.ParentID == ewcParent.ComponentID))
                {
                    ewcl.Add(ewc);
                    AddControlsInParentChildOrder2(ewc, col, ewcl);
                }
            }
        }

        /// <summary>
        /// Disposes one component's view. A null view model does nothing. A null page view combined
        /// with a non-null view model throws SydefenEditorException naming the page part of CompID.
        /// </summary>
        public static void DisposeComponentView(PageDesigner pagdes, IEditorPageView cpf, PPCID CompID, SydefenComponentViewModel ecvm)
        {
            if (ecvm != null)
            {
                if (cpf != null)
                {
                    ComponentViewCreator.DisposeComponentView(pagdes, cpf, ecvm);
                }
                else
                {
                    throw new SydefenEditorException(string.Format("Page not found {0}", CompID.ToPageID()));
                }
            }
        }

        /// <summary>
        /// Same as the overload above, except that the view model is fetched from the facade by
        /// CompID.
        /// </summary>
        public static void DisposeComponentView(PageDesigner pagdes, IEditorPageView cpf, PPCID CompID)
        {
            SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(CompID);

            if (ecvm != null)
            {
                if (cpf != null)
                {
                    ComponentViewCreator.DisposeComponentView(pagdes, cpf, ecvm);
                }
                else
                {
                    throw new SydefenEditorException(string.Format("Page not found {0}", CompID.ToPageID()));
                }
            }
        }

        #endregion

        /// <summary>
        /// Unloads only components flagged IsMasterPageComponent: first those of the page's master
        /// page with the flag true, then any on the page itself with the flag false. All other
        /// controls stay in the view.
        /// </summary>
        public static void UnloadAllMasterPageControls(IEditorPageView ep)
        {
            if (ep != null)
            {
                SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(ep.PageID);

                // The same PageID > 0 test as in LoadPageView decides whether a master page
                // exists.
                if (epvm.MasterPageID.GetPageID().PageID > 0)
                {
                    SydefenPageViewModel mpopvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(epvm.MasterPageID.GetPageID());
                    UnloadMasterPageControls(mpopvm.ViewModels.Values, ep, mpopvm, true);
                }

                UnloadMasterPageControls(epvm.ViewModels.Values, ep, epvm, false);
            }
        }

        /// <summary>
        /// Walks the top-level components of pag. Each flagged container is unloaded children
        /// first, then the container itself. An unflagged component stays in place, and so does
        /// everything under it, because the recursion starts only from flagged containers.
        /// </summary>
        private static void UnloadMasterPageControls(ICollection colViewModels, IEditorPageView ep, SydefenPageViewModel pag, bool FromMasterPagePart)
        {
            foreach (SydefenComponentViewModel ecvm in colViewModels)
            {
                if (ecvm.Parent == pag.ID)
                {
                    if (ecvm is IViewModelContainer)
                    {
                        if (ecvm.IsMasterPageComponent) // vorerst kommen keine UserPage Elemente bei MasterPages vor. (Parent in UserPage,PPCID und MasterPageComponent true würden damit ignoriert)
                        {
                            // zuerst untergeordnete
                            IViewModelContainer vmc = (IViewModelContainer)ecvm;
                            RecursiveUnloadMasterPageControls(ep, vmc.Container, pag.ViewModels, FromMasterPagePart);
                            // erst hier den parent
                            ep.UnloadControl(ecvm.Parent, ecvm.Ctrl, FromMasterPagePart);
                        }
                    }
                    else
                    {
                        if (ecvm.IsMasterPageComponent) // vorerst kommen keine UserPage Elemente bei MasterPages vor. (Parent in UserPage, PPCID und MasterPageComponent true würden damit ignoriert)
                        {
                            ep.UnloadControl(ecvm.Parent, ecvm.Ctrl, FromMasterPagePart);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Post-order walk: a flagged child container's subtree is unloaded before the child
        /// itself. Unflagged children and their subtrees are skipped, and missing IDs are logged.
        /// </summary>
        private static void RecursiveUnloadMasterPageControls(IEditorPageView ep, ViewModelContainer vmc, Hashtable vmht, bool FromMasterPagePart)
        {
            for (int i = 0; i < vmc.Count(); i++)
            {
                PPCID vmid = vmc.GetID(i);

                //vmht ist eine komplette Component ViewModel Liste der FAF ist nach init2 erzeugt worden
                SydefenComponentViewModel compvm = (SydefenComponentViewModel)vmht[vmid];
                if (compvm != null)
                {
                    if (compvm.IsMasterPageComponent) // vorerst nur MasterPage Elemente
                    {
                        if (compvm is IViewModelContainer)
                        {
                            RecursiveUnloadMasterPageControls(ep, ((IViewModelContainer)compvm).Container, vmht, FromMasterPagePart);
                        }
                        ep.UnloadControl(compvm.Parent, compvm.Ctrl, FromMasterPagePart);
                    }
                }
                else
                {
                    SimpleTrace.Warning("Component with ID doesnt exist: " + vmid.ToString());
                }
            }
        }


        /// <summary>
        /// Tells the wrapper control of each of the page's own components that the page is about to
        /// switch; master page controls are not visited. The try block spans the whole loop, so the
        /// first exception is logged and the remaining controls are not notified.
        /// </summary>
        public static void PrepareCtrlPageSwitch(PPCID PageID)
        {
            try
            {
                SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);

                foreach (object ecvm in epvm.ViewModels.Values)
                {
                    // View models that are not visible components, have no control, or whose
                    // control is not an EditorWrapperControl are passed over.
                    if (ecvm is SydefenVisibleComponentViewModel && (((SydefenVisibleComponentViewModel)ecvm).Ctrl != null))
                    {
                        if (((SydefenVisibleComponentViewModel)ecvm).Ctrl is EditorWrapperControl)
                            ((EditorWrapperControl)((SydefenVisibleComponentViewModel)ecvm).Ctrl).PrepareSwitchPage(PageID);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Notifies wrapper controls after the switch, master page components first and then the
        /// page's own. There is no try block here, so an exception stops the notification and
        /// reaches the caller.
        /// </summary>
        public static void AfterPageSwitchCtrl(PPCID PageID)
        {
            SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(PageID);

            // Here a master page is detected by a non-empty MasterPageID, not by the PageID > 0
            // test used in LoadPageView.
            if (!epvm.MasterPageID.IsEmpty())
            {
                SydefenPageViewModel mastepvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(epvm.MasterPageID.GetPageID());
                foreach (object ecvm in mastepvm.ViewModels.Values)
                {
                    if (ecvm is SydefenVisibleComponentViewModel && (((SydefenVisibleComponentViewModel)ecvm).Ctrl != null))
                    {
                        if (((SydefenVisibleComponentViewModel)ecvm).Ctrl is EditorWrapperControl)
                            ((EditorWrapperControl)((SydefenVisibleComponentViewModel)ecvm).Ctrl).AfterSwitchPageCrtl(PageID);
                    }
                }
            }

            // The page's own components follow the master components, with the same visibility and
            // control type checks.
            foreach (object ecvm in epvm.ViewModels.Values)
            {
                if (ecvm is SydefenVisibleComponentViewModel && (((SydefenVisibleComponentViewModel)ecvm).Ctrl != null))
                {
                    if (((SydefenVisibleComponentViewModel)ecvm).Ctrl is EditorWrapperControl)
                        ((EditorWrapperControl)((SydefenVisibleComponentViewModel)ecvm).Ctrl).AfterSwitchPageCrtl(PageID);
                }
            }
        }
    }
}
