/*
 * Hosts cached client page views and lets the user zoom, pan and scroll them inside a WPF content
 * control. Initialize wires up the application and pages controllers and the communication events,
 * and it must run before Load. Load then shows a master page or a user page from two child grids
 * of Content. It reuses a cached view when one exists, hides every other view and evicts the least
 * recently accessed user page once the cache is full. Zoom and pan state lives in the ContentScale
 * and ContentOffsetX/Y dependency properties. Their coerce and changed callbacks clamp the values
 * and drive a translate-then-scale render transform on the PART_Content element. Mouse handlers,
 * the IScrollInfo members and the zoom methods all act only by setting those properties.
 */
using Sydefen.Client.Controls.WPF;
using Sydefen.Client.UI.ApplicationController;
using Sydefen.Client.UI.Pages;
using Sydefen.Client.UI.ProgramSettings;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using DevExpress.Xpf.Core;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Timers;
using System.Threading.Tasks;
using Sydefen.ComponentModel;
using System.Linq;
using Sydefen.UI;

namespace Sydefen.Client.UI.ZoomControl
{
    /// <summary>
    /// Internal positions are kept in content units, meaning unscaled page coordinates. The
    /// IScrollInfo members report them to a ScrollViewer in pixels by multiplying by ContentScale.
    /// For example, an offset of 200 at scale 1.5 reads as 300. Dispose clears both page caches and
    /// detaches the theme and mouse handlers.
    /// </summary>
    public class ZoomAndPanControl : ContentControl, IScrollInfo, IDisposable
    {
        /// <summary>
        /// The same facade instance is handed to the PagesController and the application controller
        /// in Initialize, so both share it.
        /// </summary>
        private IUIFacade _UIFacade = new UIFacadeImpl();

        //DevExpress Theme-Implementierung
        public static readonly DependencyProperty CurrentThemeProperty = DependencyProperty.Register("CurrentTheme", typeof(Theme), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(XpfThemeManager.DefaultTheme));
        /// <summary>
        /// Starts at XpfThemeManager.DefaultTheme and is overwritten by
        /// XpfThemeManager_OnThemeChanged, which Start subscribes.
        /// </summary>
        public Theme CurrentTheme { get { return (Theme)GetValue(CurrentThemeProperty); } set { SetValue(CurrentThemeProperty, value); } }

        /// <summary>
        /// Raised only through UpdateUIFromThread, which runs on this control's dispatcher thread.
        /// </summary>
        public event UICommandDelegate UpdateUI;
        /// <summary>
        /// Raised by SetCachingSettings with the PageCachingParams option key and the new
        /// parameters.
        /// </summary>
        public event UpdateClientOptionSettings OnClientOptionChanged;


        /// <summary>
        /// Owns solution loading, page switching and auto-logoff. It is configured in Initialize,
        /// and the Open, Autostart and Close methods delegate to it.
        /// </summary>
        IClientApplicationController _AppController = new ClientApplicationController();

        private bool PageCacheOn = false;
        private int PageCacheSize = 15;

        #region Private Data
        private bool bInitialized = false;
        /// <summary>
        /// Cast to IClientMainWindow in ClearCache to show and hide the loading adorner while
        /// disposing. A window that does not implement it makes that cast yield null.
        /// </summary>
        private Window MainWindowHwd = null;

        /// <summary>
        /// Size of the last user page that was created or shown from the cache. ScaleToFit and
        /// AnimatedZoomTo(Rect) with an empty rectangle zoom to these values.
        /// </summary>
        private double PageWidth = 0;
        private double PageHeight = 0;
        int i = 0;

        /// <summary>
        /// The first child grid of Content holds master page views, and the second holds user page
        /// views. InitContentCache fills both fields.
        /// </summary>
        private Grid msPageContainer = null;
        private Grid userPageContainer = null;
        /// <summary>
        /// Background brush of the master page most recently loaded with bShow set. Later user page
        /// loads pass it to CheckBackground.
        /// </summary>
        private Brush MasterPageBrush = null;

        /// <summary>
        /// The PART_Content element from the template. It receives the render transform, and mouse
        /// positions are measured against it, so they come out in content units.
        /// </summary>
        private FrameworkElement content;
        /// <summary>
        /// contentOffsetTransform is added to the transform group before contentScaleTransform. The
        /// translation is therefore expressed in content units and then scaled.
        /// </summary>
        private ScaleTransform contentScaleTransform;
        private TranslateTransform contentOffsetTransform;
        /// <summary>
        /// While true, every ContentScale change recomputes the offsets so that ContentZoomFocus
        /// stays at the ViewportZoomFocus pixel position. The animated zoom methods set it and
        /// clear it when the scale animation completes.
        /// </summary>
        private bool enableContentOffsetUpdateFromScale;
        /// <summary>
        /// Set by SetHorizontalOffset and SetVerticalOffset so that the offset changes they cause
        /// neither invalidate the ScrollViewer again nor re-enter those methods.
        /// </summary>
        private bool disableScrollOffsetSync;
        /// <summary>
        /// Set while ContentScale_PropertyChanged rewrites the offsets, so that the offset handlers
        /// do not overwrite ContentZoomFocusX/Y, which that computation reads.
        /// </summary>
        private bool disableContentFocusSync;
        /// <summary>
        /// Natural size of the content measured without constraint, in content units. It bounds the
        /// offsets and feeds ExtentWidth and ExtentHeight.
        /// </summary>
        private Size unScaledExtent = new Size(0, 0);
        /// <summary>
        /// Size available to this control, in pixels, taken from the measure constraint and the
        /// arrange bounds.
        /// </summary>
        private Size viewport = new Size(0, 0);
        /// <summary>
        /// Visible content width and height capped at the content's own size. When zoomed out so
        /// far that the whole page fits, the cap is the page size, which makes the maximum offset
        /// zero.
        /// </summary>
        private double constrainedContentViewportWidth;
        private double constrainedContentViewportHeight;
        #endregion

        /// <summary>
        /// Must run before Load, because InitContentCache fills the page containers that Load and
        /// ClearCache index into. MainWnd is kept for the loading adorner and is also passed to the
        /// application controller.
        /// </summary>
        public void Initialize(Window MainWnd = null)
        {
            MainWindowHwd = MainWnd;

            // The pages controller receives this control, so page loading requests from it can be
            // routed back to Load.
            var PagesController = new PagesController();
            PagesController.Initialize(this);
            PagesController.UIFacade = _UIFacade;

            _AppController.PagesController = PagesController;
            _AppController.UIFacade = _UIFacade;
            _AppController.GlobalSettingsManager = ClientConfigSettingsManager.Singleton;
            _AppController.DisposeGrafikOnPageSwitch = ClientConfigSettingsManager.Singleton.GetDisposeGraphicSetting();
            _AppController.SetMainWindow(MainWnd);
            // Controller UI notifications arrive through _AppController_UpdateUI, which marshals
            // them to the dispatcher before UpdateUI is raised.
            _AppController.UpdateUI += _AppController_UpdateUI;

            //Mit dem CommunicationStrategy die Events zu dem Objekt hinzufügen
            var CommunicationStrategy = LayerCommunicationFacade.Singleton.CommunicationStrategy;
            // Server-side events go straight to the application controller. Only the update
            // notification passes through this control, so that it is forwarded as a UI command.
            CommunicationStrategy.OnSwitchPage += _AppController.SwitchPageTo;
            CommunicationStrategy.OnLicenseInfo += _AppController.OnLicenseInfo;
            CommunicationStrategy.Reload += _AppController.OnReload;
            CommunicationStrategy.OnUpdateAvailable += CommunicationStrategy_OnUpdateAvailable;


            PageCacheOn = ClientConfigSettingsManager.Singleton.GetPageCaching();
            PageCacheSize = ClientConfigSettingsManager.Singleton.GetPageCacheSize();

            // Requires Content to be a Grid whose first two children are Grids. Otherwise the
            // casts produce null and page loading fails.
            InitContentCache();

            // Checked by Start, which rebuilds the content cache links only after Initialize has
            // run once.
            bInitialized = true;
        }

        //Events von AppController weiterleiten
        void CommunicationStrategy_OnUpdateAvailable(int DisplayInfoScreenInMilliseconds)
        {
            // The display time in milliseconds travels as the command value of an UpdateAvailable
            // command.
            _AppController_UpdateUI(UIUpdateCommand.UpdateAvailable, DisplayInfoScreenInMilliseconds);
        }

        void _AppController_UpdateUI(UIUpdateCommand uuc, object Value)
        {
            // Dispatcher.Invoke blocks the calling thread until UpdateUIFromThread has run on the
            // UI thread. Handlers of UpdateUI may therefore touch UI elements.
            Dispatcher.Invoke(new Action<UIUpdateCommand, object>(UpdateUIFromThread), uuc, Value);          
        }

        private void UpdateUIFromThread(UIUpdateCommand uuc, object Value)
        {
            if(UpdateUI != null)
                UpdateUI.Invoke(uuc, Value);
        }

        private void InitContentCache()
        {
            // Index 0 is the master page grid and index 1 is the user page grid. Load,
            // CheckBackground and ClearCache rely on this order.
            msPageContainer = (Content as Grid).Children[0] as Grid;
            userPageContainer = (Content as Grid).Children[1] as Grid;

            // InitContentCache also runs from Start. The remove-then-add pattern in
            // SubscribeMouseEvents keeps one subscription per handler across repeated calls.
            SubscribeMouseEvents();
        }

        /// <summary>
        /// Returns true only when a user page view for PageID was already cached. A master page
        /// load always returns false. Any exception is logged and the current flag is returned, so
        /// callers never see a throw.
        /// </summary>
        public bool Load(PPCID PageID, bool IsMasterPage, bool bShow)
        {
            bool bAlreadyOnCache = false;

            try
            {
                Brush BckgrndBrush = null;

                if (IsMasterPage)
                {
                    BckgrndBrush = LoadMasterPage(PageID, IsMasterPage, bShow);
                    // Stored even when null, which happens when the master page was loaded hidden.
                    // Later user pages then fall back to the master-lookup branch of
                    // CheckBackground.
                    MasterPageBrush = BckgrndBrush;
                }
                else
                {
                    bAlreadyOnCache = LoadUserPage(PageID, IsMasterPage, bShow, MasterPageBrush);
                }

                // In fit mode every load refits the viewport to the new PageWidth and PageHeight.
                // Manual zooming through ZoomAboutPoint clears fit mode.
                if (IsFitToSize)
                {
                    ScaleToFit();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bAlreadyOnCache;
        }

        /// <summary>
        /// Walks every cached master view. The one matching PageID is shown or hidden according to
        /// bShow, and all others are hidden, so at most that one stays visible. A view is created
        /// and added only when none matches. The brush is returned only when the page is shown.
        /// </summary>
        private Brush LoadMasterPage(PPCID PageID, bool IsMasterPage, bool bShow)
        {
            bool bAlreadyOnCache = false;

            Brush BckgrndBrush = null;

            // Each child is assumed to be a ClientPageControl. Any other element makes the cast
            // return null and throws, which Load catches.
            foreach (var child in msPageContainer.Children)
            {
                if((child as ClientPageControl).PageID.Equals(PageID))
                {
                    bAlreadyOnCache = true;

                    if (bShow)
                    {
                        (child as ClientPageControl).Visibility = Visibility.Visible;
                        // The visible master page supplies the background brush that user pages
                        // may inherit.
                        BckgrndBrush = (child as ClientPageControl).BackgroundBrush;

                        SimpleTrace.DebugError(String.Format("MasterPage {0} IM CACHE gefunden -> Visible gesetzt", (child as ClientPageControl).Name));
                    }
                    else
                    {
                        (child as ClientPageControl).Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    (child as ClientPageControl).Visibility = Visibility.Hidden;
                }
            }

            // A newly created master page stays in the container for the lifetime of the cache. No
            // eviction applies to master pages.
            if(!bAlreadyOnCache)
            {
                var curPage = PageViewCreator.CreateClientPageView(PageID);
                PageViewCreator.LoadClientPageView(PageID, curPage);
                msPageContainer.Children.Add(curPage as ClientPageControl);

                // New views are visible by default, so only a hidden load needs an explicit
                // Visibility change.
                if (!bShow)
                    (curPage as ClientPageControl).Visibility = Visibility.Hidden;
                else
                    BckgrndBrush = (curPage as ClientPageControl).BackgroundBrush;

                SimpleTrace.DebugError(String.Format("MasterPage {0} ERZEUGT -> Visible gesetzt", (curPage as ClientPageControl).Name));
            }

            return BckgrndBrush;
        }

        /// <summary>
        /// Same walk as for master pages, but a shown cached page also gets its background checked,
        /// its LastAccess stamped and its size copied into PageWidth and PageHeight. A miss creates
        /// the view, may evict the oldest view and then appends the new one.
        /// </summary>
        private bool LoadUserPage(PPCID PageID, bool IsMasterpage, bool bShow, Brush MsBgBrush)
        {
            bool bAlreadyOnCache = false;

            // Index-based loop over the user grid. Every child is visited, so duplicates of PageID
            // would each be shown or hidden alike.
            for (int ix = 0; ix < userPageContainer.Children.Count; ix++)
            {
                if ((userPageContainer.Children[ix] as ClientPageControl).PageID.Equals(PageID))
                {
                    bAlreadyOnCache = true;

                    if (bShow)
                    {
                        // Done before the page becomes visible, so it never appears with the wrong
                        // background.
                        CheckBackground(userPageContainer.Children[ix] as ClientPageControl, MsBgBrush);

                        (userPageContainer.Children[ix] as ClientPageControl).Visibility = Visibility.Visible;
                        ((userPageContainer.Children[ix] as ClientPageControl)).LastAccess = DateTime.Now;

                        // The view model's size, not the control's rendered size, defines the page
                        // area for fit and empty-rectangle zooms.
                        PageWidth = ((SydefenPageViewModel)(userPageContainer.Children[ix] as ClientPageControl).DataContext).Width;
                        PageHeight = ((SydefenPageViewModel)(userPageContainer.Children[ix] as ClientPageControl).DataContext).Height;
                    }
                    else
                    {
                        (userPageContainer.Children[ix] as ClientPageControl).Visibility = Visibility.Hidden;
                    }

                    // Logged for every cached match, whether shown or hidden.
                    SimpleTrace.DebugError(String.Format("PAGE {0} - IM CACHE GEFUNDEN", ((userPageContainer.Children[ix] as ClientPageControl).DataContext as SydefenPageViewModel).Name));
                }
                else
                {
                    (userPageContainer.Children[ix] as ClientPageControl).Visibility = Visibility.Hidden;
                }
            }


            ClientPageControl newView = null;

            // On a miss the view is built and loaded before any eviction, so the cache briefly
            // holds one extra view.
            if (!bAlreadyOnCache)
            {
                var curPage = PageViewCreator.CreateClientPageView(PageID);
                PageViewCreator.LoadClientPageView(PageID, curPage);

                newView = curPage as ClientPageControl;

                if (!bShow)
                    newView.Visibility = Visibility.Hidden;

                // Runs for hidden loads as well, so a page loaded ahead of time already carries
                // the right background when it is later shown.
                CheckBackground(newView, MsBgBrush);

                SimpleTrace.DebugError(String.Format("PAGE {0} - ERZEUGT", (newView.DataContext as SydefenPageViewModel).Name));

                // Maximale Anzahl Views gegen OutOfMemoryKrash checken
                if (ClientConfigSettingsManager.Singleton.GetPageCaching())
                {
                    // Eviction runs before the add. With a limit of 15 and 15 views cached, one
                    // view is removed and the new one makes 15 again.
                    CheckCacheSize();
                }

                // Adding after eviction keeps the new view out of the least-recently-accessed
                // search.
                userPageContainer.Children.Add(newView);

                // Page size is taken from a newly created page or a shown cached page. ScaleToFit
                // and the empty-rectangle zoom use these values.
                PageWidth = ((SydefenPageViewModel)newView.DataContext).Width;
                PageHeight = ((SydefenPageViewModel)newView.DataContext).Height;
            }

            return bAlreadyOnCache;
        }

        /// <summary>
        /// Removes at most one view per call: the first view whose LastAccess equals the minimum.
        /// Errors are logged and swallowed, so a failed eviction never blocks page loading.
        /// </summary>
        private void CheckCacheSize()
        {
            try
            {
                // The limit is read from the settings manager on every call. A change takes effect
                // on the next load without reinitializing.
                if (userPageContainer.Children.Count >= ClientConfigSettingsManager.Singleton.GetPageCacheSize())
                {
                    // The oldest access time is found first. The query below then picks the view
                    // carrying it, and ties go to the earliest child in the grid.
                    DateTime dt = userPageContainer.Children.OfType<ClientPageControl>().Min(x => (x as ClientPageControl).LastAccess);

                    var query = from x in userPageContainer.Children.OfType<ClientPageControl>()
                                where (x as ClientPageControl).LastAccess == dt
                                select x;

                    ClientPageControl Cx = query.First();

                    // Removed by ID through RemovePageFromCache, which also disposes the view.
                    RemovePageFromCache(Cx.PageID, userPageContainer);

                    SimpleTrace.DebugError(String.Format("PAGE {0} REMOVED", (Cx.DataContext as SydefenPageViewModel).Name));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }



        /// <summary>
        /// Acts only on pages that name a master page. If a master brush is given and the page
        /// takes its background from the master, the page adopts that brush. Otherwise the page's
        /// own brush is written onto the canvas background of each cached master page with the
        /// matching ID.
        /// </summary>
        private void CheckBackground(ClientPageControl CurPageView, Brush MsBgBrush = null)
        {
            try
            {
                if (!CurPageView.MasterPageID.IsEmpty())
                {
                    // A null MsBgBrush, for example after a hidden master load, always sends
                    // control to the master-lookup branch.
                    if (MsBgBrush != null && CurPageView.TakeBackgroundFromMasterPage)
                    {
                        CurPageView.BackgroundBrush = MsBgBrush;
                    }
                    else
                    {
                        // Each master view's Content is assumed to be a PageCanvas. Failures are
                        // logged at error level and otherwise ignored.
                        foreach (var MasterPageView in msPageContainer.Children)
                        {
                            if ((MasterPageView as ClientPageControl).PageID == CurPageView.MasterPageID)
                            {
                                (((MasterPageView as ClientPageControl).Content as PageCanvas).Background) = CurPageView.BackgroundBrush;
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
        /// Disposing false evicts every user page except the selected one and keeps master pages.
        /// Disposing true removes all user and master pages, disposes the page resource dictionary
        /// and shows a loading adorner meanwhile. Nothing happens while no solution is loaded.
        /// </summary>
        public void ClearCache(bool Disposing = true)
        {
            if (!_AppController.SolutionLoaded)
                return;

            try
            {
                List<PPCID> CachedPageIDs;

                if (!Disposing)
                {
                    // Page IDs are copied into a list first, because RemovePageFromCache changes
                    // Children. Removing while enumerating Children directly would throw.
                    CachedPageIDs = userPageContainer.Children.OfType<ClientPageControl>().Where(x => x.PageID != ApplicationState.Singleton.SelectedPage).Select(x => x.PageID).ToList();
                }
                else
                {
                    (MainWindowHwd as IClientMainWindow).ShowLoadingAdorner(UserMessages.LOADING_ADORNER_CLOSING);

                    // Pumps pending window messages so the adorner is drawn before the long
                    // removal loop blocks the UI thread.
                    System.Windows.Forms.Application.DoEvents();

                    CachedPageIDs = (from x in userPageContainer.Children.OfType<ClientPageControl>() select x.PageID).ToList();
                }

                // Pumping between removals during disposal keeps the adorner responsive while each
                // view is disposed.
                foreach (var CachedPageID in CachedPageIDs)
                {
                    RemovePageFromCache(CachedPageID, userPageContainer);

                    if (Disposing)
                        System.Windows.Forms.Application.DoEvents();
                }

                // Master pages and the shared resource dictionary go only on full disposal, so a
                // partial clear leaves the current master page intact.
                if (Disposing)
                {
                    CachedPageIDs = (from x in msPageContainer.Children.OfType<ClientPageControl>() select x.PageID).ToList();

                    foreach (var CachedPageID in CachedPageIDs)
                    {
                        RemovePageFromCache(CachedPageID, msPageContainer);

                        System.Windows.Forms.Application.DoEvents();
                    }

                    PageResourceDictionary.Dispose();

                    (MainWindowHwd as IClientMainWindow).HideLoadingAdorner();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Removes and disposes the first view in the container whose PageID matches, and returns
        /// it, or null when none matches. Breaking right after the removal keeps the shifted
        /// indices from being read.
        /// </summary>
        private ClientPageControl RemovePageFromCache(PPCID PageID, Grid PageContainer)
        {
            ClientPageControl ClientPage = null;

            try
            {
                for (int ix = 0; ix < PageContainer.Children.Count; ix++)
                {
                    // Per-child try lets a failing child be logged and skipped without ending the
                    // search.
                    try
                    {
                        if ((PageContainer.Children[ix] as ClientPageControl).PageID == PageID)
                        {
                            ClientPage = (PageContainer.Children[ix] as ClientPageControl);
                            PageContainer.Children.Remove(ClientPage);

                            // Disposed after removal from the grid, so a disposed view is never
                            // left in the visual tree.
                            ClientPage.Dispose();

                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return ClientPage;
        }

        /// <summary>
        /// Each start path calls Start first, so the theme handler and content cache links are in
        /// place before the controller opens a solution.
        /// </summary>
        public async Task OpenAsync()
        {
            // The window is looked up from the visual tree, not taken from the stored
            // MainWindowHwd.
            Start();
            await _AppController.OpenAsync(Window.GetWindow(this));
        }

        public void Autostart()
        {
            Start();
            _AppController.Autostart();
        }

        public async Task AutoStartAsync()
        {
            Start();
            await _AppController.AutostartAsync();
        }

        /// <summary>
        /// Rehooks the theme changed event, where removing first prevents a second subscription on
        /// repeated starts. Before Initialize has run, it does nothing else.
        /// </summary>
        private void Start()
        {
            //Events einrichten für ThemeWechsel und der DevEsupress Bibliothek
            try
            {
                XpfThemeManager.OnThemeChanged -= XpfThemeManager_OnThemeChanged;
                XpfThemeManager.OnThemeChanged += XpfThemeManager_OnThemeChanged;

                if(bInitialized)
                {
                    InitContentCache();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        //Wenn sich das Theme geändert hat dann einen Event auslösen
        private void XpfThemeManager_OnThemeChanged(Theme theme)
        {
            try
            {
                // Assigning the dependency property lets bindings on CurrentTheme follow the
                // global theme.
                CurrentTheme = theme;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Result comes straight from the application controller's server connect check.
        /// </summary>
        public bool CheckConnect()
        {
            return _AppController.CheckServerConnect();
        }

        /// <summary>
        /// Clears the caches with full disposal, empties the shared dictionaries, and detaches the
        /// theme and mouse handlers. Close calls this before shutting down the controller.
        /// </summary>
        public void Dispose()
        {
            // Uses the default Disposing true, so the adorner is shown and master pages are
            // removed too. This is skipped when no solution is loaded.
            ClearCache();

            //Alle SharedResourcedictionaries löschen bevor die Ribboninformation neu aufgebaut wird
            SharedResourceDictionary._SharedDictionaries.Clear();

            XpfThemeManager.OnThemeChanged -= XpfThemeManager_OnThemeChanged;

            UnSubscribeMouseEvents();
        }

        public void Close()
        {
            try
            {
                // Cache teardown comes before the controller closes. ClearCache checks
                // _AppController.SolutionLoaded, which Close may change.
                Dispose();

                _AppController.Close();

                //Alle Ressourcedictionaries löschen
                PageResourceDictionary.Dispose();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public void Exit()
        {
            Close();
        }

        /// <summary>
        /// Only raises OnClientOptionChanged. Caching behavior changes through the settings
        /// manager, which LoadUserPage and CheckCacheSize query on each load.
        /// </summary>
        public void SetCachingSettings(PageCachingParams CachingParams)
        {
            if (OnClientOptionChanged != null)
            {
                OnClientOptionChanged(ClientOptionSettings.PageCachingParams, CachingParams);
            }
        }

        /// <summary>
        /// Forwarded to the application controller, which Initialize first seeded from the stored
        /// setting.
        /// </summary>
        public void SetDisposeGraphicOption(bool bValue)
        {
            _AppController.DisposeGrafikOnPageSwitch = bValue; 
        }

        bool _IsFitToSize = false;
        /// <summary>
        /// When true, Load refits every page after loading it. Set by a double-click in MouseDown
        /// and cleared by ZoomAboutPoint.
        /// </summary>
        public bool IsFitToSize
        {
            get
            {
                return _IsFitToSize;
            }
            set
            {
                _IsFitToSize = value;
            }
        }

        #region Content properties

        /// <summary>
        /// Gets or sets the ContentOffsetX.
        /// </summary>
        public double ContentOffsetX
        {
            get { return (double)GetValue(ContentOffsetXProperty); }
            set { SetValue(ContentOffsetXProperty, value); }
        }

        /// <summary>
        /// Fires when ContentOffsetX changes.
        /// </summary>
        public event EventHandler ContentOffsetXChanged;
        #endregion

        #region ContentOffsetY
        /// <summary>
        /// Gets or sets the ContentOffsetY.
        /// </summary>
        public double ContentOffsetY
        {
            get { return (double)GetValue(ContentOffsetYProperty); }
            set { SetValue(ContentOffsetYProperty, value); }
        }

        /// <summary>
        /// Fires when ContentOffsetY changes.
        /// </summary>
        public event EventHandler ContentOffsetYChanged;
        #endregion

        #region ContentScale
        /// <summary>
        /// Gets or sets the ContentScale.
        /// </summary>
        public double ContentScale
        {
            // Always held within MinContentScale and MaxContentScale by ContentScale_Coerce. Each
            // change rescales the transform and recomputes the content viewport size.
            get { return (double)GetValue(ContentScaleProperty); }
            set { SetValue(ContentScaleProperty, value); }
        }

        /// <summary>
        /// Fires when ContentScale changes.
        /// </summary>
        public event EventHandler ContentScaleChanged;

        /// <summary>
        /// Gets or sets the MinContentScale.
        /// </summary>
        public double MinContentScale
        {
            get { return (double)GetValue(MinContentScaleProperty); }
            set { SetValue(MinContentScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the MaxContentScale.
        /// </summary>
        public double MaxContentScale
        {
            get { return (double)GetValue(MaxContentScaleProperty); }
            set { SetValue(MaxContentScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ContentZoomFocusX.
        /// </summary>
        public double ContentZoomFocusX
        {
            // Content point, in content units, that the zoom keeps anchored. Offset changes keep
            // it at the centre of the visible area unless disableContentFocusSync is set.
            get { return (double)GetValue(ContentZoomFocusXProperty); }
            set { SetValue(ContentZoomFocusXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ContentZoomFocusY.
        /// </summary>
        public double ContentZoomFocusY
        {
            get { return (double)GetValue(ContentZoomFocusYProperty); }
            set { SetValue(ContentZoomFocusYProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ViewportZoomFocusX.
        /// </summary>
        public double ViewportZoomFocusX
        {
            // Pixel position within the viewport where ContentZoomFocus is drawn during an
            // animated zoom.
            get { return (double)GetValue(ViewportZoomFocusXProperty); }
            set { SetValue(ViewportZoomFocusXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ViewportZoomFocusY.
        /// </summary>
        public double ViewportZoomFocusY
        {
            get { return (double)GetValue(ViewportZoomFocusYProperty); }
            set { SetValue(ViewportZoomFocusYProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AnimationDuration.
        /// </summary>
        public double AnimationDuration
        {
            get { return (double)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ContentViewportWidth.
        /// </summary>
        public double ContentViewportWidth
        {
            // Viewport size divided by ContentScale, which is how much content fits on screen. For
            // example, 800 pixels at scale 2 show 400 content units.
            get { return (double)GetValue(ContentViewportWidthProperty); }
            set { SetValue(ContentViewportWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ContentViewportHeight.
        /// </summary>
        public double ContentViewportHeight
        {
            get { return (double)GetValue(ContentViewportHeightProperty); }
            set { SetValue(ContentViewportHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the IsMouseWheelScrollingEnabled.
        /// </summary>
        public bool IsMouseWheelScrollingEnabled
        {
            // Gates the IScrollInfo MouseWheel methods, which otherwise do nothing. Default false.
            get { return (bool)GetValue(IsMouseWheelScrollingEnabledProperty); }
            set { SetValue(IsMouseWheelScrollingEnabledProperty, value); }
        }
        #endregion

        #region Content manipulation methods
        /// <summary>
        /// Zooms to newScale while gliding the rectangle's centre to the viewport centre. When the
        /// scale animation completes, the offsets are assigned directly to the rectangle's top-left
        /// corner.
        /// </summary>
        public void AnimatedZoomTo(double newScale, Rect contentRect)
        {
            AnimatedZoomPointToViewportCenter(newScale,
                new Point(contentRect.X + contentRect.Width / 2, contentRect.Y + contentRect.Height / 2),
                (sender, e) =>
                {
                    // after zoom animation finished, then animate offset to final position.
                    ContentOffsetX = contentRect.X;
                    ContentOffsetY = contentRect.Y;
                });
        }

        /// <summary>
        /// Computes the scale that fits the rectangle in the viewport and animates the rectangle's
        /// centre to the viewport centre. A rectangle of zero width and height stands for the whole
        /// current page.
        /// </summary>
        public void AnimatedZoomTo(Rect contentRect)
        {
            if (contentRect.Width == 0 && contentRect.Height == 0)
            {
                contentRect.Width = PageWidth;
                contentRect.Height = PageHeight;
            }

            // ContentScale times ContentViewportWidth equals ViewportWidth, so the new scale works
            // out to ViewportWidth / rect.Width. An 800 x 600 pixel viewport and a 1600 x 900
            // rectangle give 0.5 and about 0.67. The smaller value, 0.5, is taken so that both
            // dimensions fit.
            var scaleX = ContentViewportWidth / contentRect.Width;   // value < 1
            var scaleY = ContentViewportHeight / contentRect.Height; // value < 1

            // Find minimum scale that would maximize contentRect area in view. 
            var newContentScale = ContentScale * Math.Min(scaleX, scaleY);

            AnimatedZoomPointToViewportCenter(newContentScale,
                new Point(contentRect.X + contentRect.Width / 2, contentRect.Y + contentRect.Height / 2),
                null);
        }

        /// <summary>
        /// Immediate counterpart of AnimatedZoomTo(Rect), without the empty-rectangle fallback.
        /// ScaleToFit uses it with the page size.
        /// </summary>
        public void ZoomTo(Rect contentRect)
        {
            var scaleX = ContentViewportWidth / contentRect.Width;   // value < 1
            var scaleY = ContentViewportHeight / contentRect.Height; // value < 1

            // Find minimum scale that would maximize contentRect area in view. 
            var newContentScale = ContentScale * Math.Min(scaleX, scaleY);

            ZoomPointToViewportCenter(newContentScale,
                new Point(contentRect.X + contentRect.Width / 2, contentRect.Y + contentRect.Height / 2));
        }

        /// <summary>
        /// Cancelling first matters, because a running animation would otherwise keep overriding
        /// the assigned offsets.
        /// </summary>
        public void SnapContentOffsetTo(Point contentOffset)
        {
            AnimationHelper.CancelAnimation(this, ContentOffsetXProperty);
            AnimationHelper.CancelAnimation(this, ContentOffsetYProperty);
            ContentOffsetX = contentOffset.X;
            ContentOffsetY = contentOffset.Y;
        }

        /// <summary>
        /// Snap to a point using the current scale factor.
        /// </summary>
        /// <param name="contentPoint">Point in the content to be positioned in the center of the displayed content.</param>
        public void SnapTo(Point contentPoint)
        {
            AnimationHelper.CancelAnimation(this, ContentOffsetXProperty);
            AnimationHelper.CancelAnimation(this, ContentOffsetYProperty);

            // Subtracting half the visible content size puts the point in the centre. For example,
            // point (500, 300) with a 400 x 200 content viewport gives offset (300, 200). Coercion
            // may then clamp the result.
            ContentOffsetX = contentPoint.X - ContentViewportWidth / 2;
            ContentOffsetY = contentPoint.Y - ContentViewportHeight / 2;
        }

        /// <summary>
        /// Animate to a point using the current scale factor.
        /// </summary>
        /// <param name="contentPoint">Point in the content to be positioned in the center of the displayed content.</param>
        public void AnimatedSnapTo(Point contentPoint)
        {
            // Same centring arithmetic as SnapTo, but animated over AnimationDuration.
            var x = contentPoint.X - ContentViewportWidth / 2;
            var y = contentPoint.Y - ContentViewportHeight / 2;

            AnimationHelper.StartAnimation(this, ContentOffsetXProperty, x, AnimationDuration);
            AnimationHelper.StartAnimation(this, ContentOffsetYProperty, y, AnimationDuration);
        }

        /// <summary>
        /// Animate scale while keeping contentZoomFocus point stationary.
        /// This requires the ContentOffset to change as well.
        /// </summary>
        /// <param name="newContentScale">The new scale. This will be clipped to be within MinScale and MaxScale.</param>
        /// <param name="contentZoomFocus">The content point which will remain stationary visually.</param>
        public void AnimatedZoomAboutPoint(double newContentScale, Point contentZoomFocus)
        {
            // Clamped here so the animation target is reachable, because ContentScale_Coerce would
            // cap intermediate values anyway.
            newContentScale = Math.Min(Math.Max(newContentScale, MinContentScale), MaxContentScale);

            AnimationHelper.CancelAnimation(this, ContentZoomFocusXProperty);
            AnimationHelper.CancelAnimation(this, ContentZoomFocusYProperty);
            AnimationHelper.CancelAnimation(this, ViewportZoomFocusXProperty);
            AnimationHelper.CancelAnimation(this, ViewportZoomFocusYProperty);

            // The focus point and its current pixel position are fixed before the scale animation.
            // ContentScale_PropertyChanged then keeps that point under the same pixel while the
            // scale changes.
            ContentZoomFocusX = contentZoomFocus.X;
            ContentZoomFocusY = contentZoomFocus.Y;
            // Converts the focus into viewport pixels. For example, focus 300, offset 100 and
            // scale 1 give pixel 200.
            ViewportZoomFocusX = (ContentZoomFocusX - ContentOffsetX) * ContentScale; //scale
            ViewportZoomFocusY = (ContentZoomFocusY - ContentOffsetY) * ContentScale; //scale
            enableContentOffsetUpdateFromScale = true;

            AnimationHelper.StartAnimation(this, ContentScaleProperty, newContentScale, AnimationDuration,
                (sender, e) =>
                {
                    // Clearing the flag stops later scale changes from moving the offsets. The
                    // viewport focus is then reset to the centre for the next zoom.
                    enableContentOffsetUpdateFromScale = false;
                    ResetViewportZoomFocus();
                });
        }

        /// <summary>
        /// Sets the scale immediately while keeping contentZoomFocus point stationary.
        /// </summary>
        /// <param name="newContentScale">The new scale. This will be clipped to be within MinScale and MaxScale.</param>
        /// <param name="contentZoomFocus">The content point which will remain stationary visually.</param>
        public void ZoomAboutPoint(double newContentScale, Point contentZoomFocus)
        {
            // Any manual zoom leaves fit mode, so the next Load keeps the user's scale.
            IsFitToSize = false;
            newContentScale = Math.Min(Math.Max(newContentScale, MinContentScale), MaxContentScale);

            // x1 is the focus position in pixels at the old scale. Dividing it by the new scale
            // gives its distance from the left edge in content units, and subtracting that from
            // the focus yields the new offset. Example: offset 100, scale 1, focus 300 give x1 =
            // 200. With new scale 2, x2 = 100 and x3 = 200, and (300 - 200) * 2 = 200 pixels as
            // before.
            var x1 = (contentZoomFocus.X - ContentOffsetX) * ContentScale; //scale
            var y1 = (contentZoomFocus.Y - ContentOffsetY) * ContentScale; //scale

            var x2 = x1 / newContentScale;
            var y2 = y1 / newContentScale;

            var x3 = contentZoomFocus.X - x2;
            var y3 = contentZoomFocus.Y - y2;

            // Running animations would override the local values set below, so they are stopped
            // first.
            AnimationHelper.CancelAnimation(this, ContentScaleProperty);
            AnimationHelper.CancelAnimation(this, ContentOffsetXProperty);
            AnimationHelper.CancelAnimation(this, ContentOffsetYProperty);

            // The scale is set before the offsets, so the offset coercion uses the content
            // viewport size of the new scale.
            ContentScale = newContentScale;
            ContentOffsetX = x3;
            ContentOffsetY = y3;
        }

        /// <summary>
        /// Animate scale while keeping the viewport center stationary.
        /// </summary>
        /// <param name="contentScale">The new scale. This will be clipped to be within MinScale and MaxScale.</param>
        public void AnimatedZoomTo(double contentScale)
        {
            // The current viewport centre in content units serves as the zoom focus, so the view
            // zooms about its middle.
            var contentZoomFocus = new Point(ContentOffsetX + ContentViewportWidth / 2, ContentOffsetY + ContentViewportHeight / 2);
            AnimatedZoomAboutPoint(contentScale, contentZoomFocus);
        }

        public void ZoomTo(double contentScale)
        {
            var contentZoomFocus = new Point(ContentOffsetX + ContentViewportWidth / 2, ContentOffsetY + ContentViewportHeight / 2);
            ZoomAboutPoint(contentScale, contentZoomFocus);
        }

        #endregion

        #region ScaleToFit
        /// <summary>
        /// Fits the content's rendered size rather than PageWidth and PageHeight, animated. Does
        /// nothing before the template supplies PART_Content, and any exception is logged.
        /// </summary>
        public void AnimatedScaleToFit()
        {
            try
            {
                if (content == null)
                {
                    return;
                }

                AnimatedZoomTo(new Rect(0, 0, content.ActualWidth, content.ActualHeight));
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Scales the current page to fit into the viewport.
        /// </summary>
        public void ScaleToFit()
        {
            // Fits the last loaded page at once. IsFitToSize is left unchanged because the zoom
            // goes through ZoomPointToViewportCenter, not ZoomAboutPoint.
            double wPage = 0;
            double hPage = 0;

            if (content == null)
            {
                return;
            }

            wPage = PageWidth;
            hPage = PageHeight;

            // The rectangle starts at the origin, so the page centre ends up at the viewport
            // centre. Zero page sizes produce an infinite or undefined scale that coercion has to
            // handle.
            ZoomTo(new Rect(0, 0, wPage, hPage));
        }
        #endregion

        #region Timer
        /// <summary>
        /// Both timer methods delegate entirely to the application controller.
        /// </summary>
        public void InitAutoLogoff()
        {
            _AppController.InitAutoLogoffTimer();
        }

        public void DeInitAutoLogoff()
        {
            _AppController.DeInitAutoLogoffTimer();
        }
        #endregion

        #region Content Properties

        /// <summary>
        /// Default scale 1. The changed callback updates the transform and offsets, and the coerce
        /// callback clamps to Min and Max.
        /// </summary>
        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register("ContentScale", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)1, new PropertyChangedCallback(ContentScale_PropertyChanged), new CoerceValueCallback(ContentScale_Coerce)));

        /// <summary>
        /// Changing either limit reassigns ContentScale clamped to the new range, so the current
        /// scale follows the limits.
        /// </summary>
        public static readonly DependencyProperty MinContentScaleProperty = DependencyProperty.Register("MinContentScale", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0.01, new PropertyChangedCallback(MinOrMaxContentScale_PropertyChanged)));

        public static readonly DependencyProperty MaxContentScaleProperty = DependencyProperty.Register("MaxContentScale", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)10.0, new PropertyChangedCallback(MinOrMaxContentScale_PropertyChanged)));

        /// <summary>
        /// The offset defaults to 0. Coercion bounds it to the range from 0 to the extent minus the
        /// visible content size.
        /// </summary>
        public static readonly DependencyProperty ContentOffsetXProperty = DependencyProperty.Register("ContentOffsetX", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(ContentOffsetX_PropertyChanged), new CoerceValueCallback(ContentOffsetX_Coerce)));

        public static readonly DependencyProperty ContentOffsetYProperty = DependencyProperty.Register("ContentOffsetY", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(ContentOffsetY_PropertyChanged), new CoerceValueCallback(ContentOffsetY_Coerce)));

        /// <summary>
        /// Duration handed to AnimationHelper for every animated zoom and snap.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationProperty = DependencyProperty.Register("AnimationDuration", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0.4));

        public static readonly DependencyProperty ContentZoomFocusXProperty = DependencyProperty.Register("ContentZoomFocusX", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty ContentZoomFocusYProperty = DependencyProperty.Register("ContentZoomFocusY", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty ViewportZoomFocusXProperty = DependencyProperty.Register("ViewportZoomFocusX", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty ViewportZoomFocusYProperty = DependencyProperty.Register("ViewportZoomFocusY", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty ContentViewportWidthProperty = DependencyProperty.Register("ContentViewportWidth", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty ContentViewportHeightProperty = DependencyProperty.Register("ContentViewportHeight", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty IsMouseWheelScrollingEnabledProperty = DependencyProperty.Register("IsMouseWheelScrollingEnabled", typeof(bool), typeof(ZoomAndPanControl),
           new FrameworkPropertyMetadata(false));
        #endregion

        #region constructors
        /// <summary>
        /// Makes the control look up its template through the style keyed by its own type, which
        /// supplies PART_Content.
        /// </summary>
        static ZoomAndPanControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(typeof(ZoomAndPanControl)));
        }
        #endregion

        #region overrides
        #region Mouse Events
        /// <summary>
        /// Set to Panning on a left button press, to Zooming by the press-and-hold timer, and back
        /// to None on release.
        /// </summary>
        private MouseHandlingMode mouseHandlingMode = MouseHandlingMode.None;
        private Point origZoomAndPanControlMouseDownPoint;
        /// <summary>
        /// Press position in content coordinates. Panning measures movement from it, and a
        /// press-and-hold zoom uses it as the focus.
        /// </summary>
        private Point origContentMouseDownPoint;
        private MouseButton mouseButtonDown;

        /// <summary>
        /// Handlers are removed before being added, so repeated calls from InitContentCache keep
        /// one subscription each. A new hold timer is created on every call.
        /// </summary>
        private void SubscribeMouseEvents()
        {
            MouseDown -= ZoomAndPanControl_MouseDown;
            MouseDown += ZoomAndPanControl_MouseDown;

            MouseUp -= ZoomAndPanControl_MouseUp;
            MouseUp += ZoomAndPanControl_MouseUp;

            MouseMove -= ZoomAndPanControl_MouseMove;
            MouseMove += ZoomAndPanControl_MouseMove;

            InitTimer();
        }


        /// <summary>
        /// One-shot timer that turns a left press held without moving for 500 ms into a zoom-in on
        /// release.
        /// </summary>
        private System.Timers.Timer timer = null;
        private int MouseDownSeconds = 0;

        private void InitTimer()
        {
            timer = new System.Timers.Timer();
            timer.Interval = 500;
            // AutoReset false means it fires once per press. MouseDown restarts it, and mouse
            // movement or release stops it.
            timer.AutoReset = false;
            timer.Elapsed += timer_Elapsed;
        }


        /// <summary>
        /// Runs on a timer thread and only switches the mode. The zoom itself happens in MouseUp on
        /// the UI thread.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            mouseHandlingMode = MouseHandlingMode.Zooming;
        }


        private void UnSubscribeMouseEvents()
        {
            MouseDown -= ZoomAndPanControl_MouseDown;
            MouseUp -= ZoomAndPanControl_MouseUp;
            MouseMove -= ZoomAndPanControl_MouseMove;
            MouseWheel -= ZoomAndPanControl_MouseWheel;
        }

        private void ZoomAndPanControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;

            if (e.Delta > 0)
            {
                var relativeZoomPoint = e.GetPosition(content);
                ZoomIn(relativeZoomPoint);
            }
            else if (e.Delta < 0)
            {
                var relativeZoomPoint = e.GetPosition(content);
                ZoomOut(relativeZoomPoint);
            }
        }

        private void ZoomOut(Point contentZoomCenter)
        {
            ZoomAboutPoint(ContentScale - 0.1, contentZoomCenter);
        }

        /// <summary>
        /// Zooms in by the given factor to control the zoom speed.
        /// </summary>
        private void ZoomIn(Point contentZoomCenter, double factor = 0.1)
        {
            // Steps are additive, not multiplicative. A factor of 0.1 at scale 1.2 gives 1.3,
            // before clamping.
            ZoomAboutPoint(ContentScale + factor, contentZoomCenter);
        }

        /// <summary>
        /// Panning works only when enabled in settings and after a left press put the control into
        /// Panning mode.
        /// </summary>
        private void ZoomAndPanControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!ClientConfigSettingsManager.Singleton.GetPanEnabled())
            {
                return;
            }

            if (mouseHandlingMode == MouseHandlingMode.Panning)
            {
                //
                // The user is left-dragging the mouse.
                // Pan the viewport by the appropriate amount.
                //
                Point contentMousePoint = e.GetPosition(content);
                // Positions are in content coordinates of the transformed element. Subtracting the
                // movement from the offsets keeps the grabbed content point under the cursor.
                Vector diff = contentMousePoint - origContentMouseDownPoint;

                // Any real movement cancels the press-and-hold zoom, so a drag never ends in a
                // zoom.
                if (diff.X != 0 || diff.Y != 0)
                    timer.Stop();

                ContentOffsetX -= diff.X; // scale
                ContentOffsetY -= diff.Y; // scale

                e.Handled = true;
            }
        }

        /// <summary>
        /// Always stops the hold timer. A hold that reached Zooming with the left button zooms in
        /// by 0.5 about the press point if zoom-in is enabled. Then capture, mode and cursor are
        /// reset.
        /// </summary>
        private void ZoomAndPanControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            timer.Stop();

            if (mouseHandlingMode != MouseHandlingMode.None)
            {
                if (mouseHandlingMode == MouseHandlingMode.Zooming && mouseButtonDown == MouseButton.Left)
                {
                    if (ClientConfigSettingsManager.Singleton.GetZoomInEnabled())
                    {
                        // Example: scale 1 becomes 1.5 about the point first pressed.
                        ZoomIn(origContentMouseDownPoint, 0.5);
                    }
                }
                ReleaseMouseCapture();
                mouseHandlingMode = MouseHandlingMode.None;
                Cursor = Cursors.Arrow;
            }
        }

        private void ZoomAndPanControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click fits the page and turns on fit mode, unless Shift is held or the
            // setting is off. The handler then continues as for a normal press.
            if (e.ClickCount == 2 && ClientConfigSettingsManager.Singleton.GetScaleToFitEnabled() && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
            {
                ScaleToFit();

                IsFitToSize = true;
            }

            // Assumes the template already supplied content, otherwise this throws.
            content.Focus();
            Keyboard.Focus(content);

            Cursor = Cursors.Hand;
            mouseButtonDown = e.ChangedButton;
            origZoomAndPanControlMouseDownPoint = e.GetPosition(this);
            origContentMouseDownPoint = e.GetPosition(content);

            // Only the left button starts a mode. Other buttons change the cursor and record
            // points but neither capture the mouse nor mark the event handled.
            if (mouseButtonDown == MouseButton.Left)
            {
                //
                // Just a plain old left-down initiates panning mode.
                //

                mouseHandlingMode = MouseHandlingMode.Panning;

                // The hold timer runs only when zoom-in is enabled, so otherwise a long press
                // stays a pan.
                if (ClientConfigSettingsManager.Singleton.GetZoomInEnabled())
                {
                    timer.Start();
                }
            }

            // Capturing ensures MouseUp arrives even if the button is released outside the
            // control, which resets the mode.
            if (mouseHandlingMode != MouseHandlingMode.None)
            {
                //
                // Capture the mouse so that we eventually receive the mouse up event.
                //
                CaptureMouse();
                e.Handled = true;
            }
        }
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Template bindings and the content resolve against this control's properties.
            DataContext = this; // Force the content to use the same DataContext as it's container.

            content = Template.FindName("PART_Content", this) as FrameworkElement;
            if (content != null)
            {
                // The scale transform starts at the current ContentScale, so a scale set before
                // the template was applied is honoured.
                contentScaleTransform = new ScaleTransform(ContentScale, ContentScale);
                contentOffsetTransform = new TranslateTransform();
                UpdateTranslationX();
                UpdateTranslationY();

                // The translation is added before the scale, so it is applied first in content
                // units and then multiplied by the scale.
                TransformGroup group = new TransformGroup();
                group.Children.Add(contentOffsetTransform);
                group.Children.Add(contentScaleTransform);

                content.RenderTransform = group;
            }
        }

        private void InitializeContent()
        {
            content = Template.FindName("PART_Content", this) as FrameworkElement;
            if (content != null)
            {
                contentScaleTransform = new ScaleTransform(ContentScale, ContentScale);
                contentOffsetTransform = new TranslateTransform();
                UpdateTranslationX();
                UpdateTranslationY();
                TransformGroup group = new TransformGroup();
                group.Children.Add(contentOffsetTransform);
                group.Children.Add(contentScaleTransform);
                content.RenderTransform = group;
            }

            SubscribeMouseEvents();
        }

        /// <summary>
        /// Animates the scale and, in parallel, the viewport focus from the point's current pixel
        /// position to the viewport centre. ContentScale_PropertyChanged places the point at the
        /// animated focus on each frame, so the point glides to the centre while zooming. The
        /// callback runs after the scale animation completes.
        /// </summary>
        private void AnimatedZoomPointToViewportCenter(double newContentScale, Point contentZoomFocus, EventHandler callback)
        {
            newContentScale = Math.Min(Math.Max(newContentScale, MinContentScale), MaxContentScale);

            AnimationHelper.CancelAnimation(this, ContentZoomFocusXProperty);
            AnimationHelper.CancelAnimation(this, ContentZoomFocusYProperty);
            AnimationHelper.CancelAnimation(this, ViewportZoomFocusXProperty);
            AnimationHelper.CancelAnimation(this, ViewportZoomFocusYProperty);

            ContentZoomFocusX = contentZoomFocus.X;
            ContentZoomFocusY = contentZoomFocus.Y;
            ViewportZoomFocusX = (ContentZoomFocusX - ContentOffsetX) * ContentScale; //scale
            ViewportZoomFocusY = (ContentZoomFocusY - ContentOffsetY) * ContentScale; //scale
            enableContentOffsetUpdateFromScale = true;

            AnimationHelper.StartAnimation(this, ContentScaleProperty, newContentScale, AnimationDuration,
                (sender, e) =>
                {
                    enableContentOffsetUpdateFromScale = false;
                    if (callback != null)
                    {
                        callback(this, EventArgs.Empty);
                    }
                });

            // Both viewport focus animations use the same duration as the scale animation, so the
            // point reaches the centre as the final scale is reached.
            AnimationHelper.StartAnimation(this, ViewportZoomFocusXProperty, ViewportWidth / 2, AnimationDuration);
            AnimationHelper.StartAnimation(this, ViewportZoomFocusYProperty, ViewportHeight / 2, AnimationDuration);
        }

        /// <summary>
        /// Immediate version: the scale is set first, so ContentViewportWidth and
        /// ContentViewportHeight already reflect it when the centring offsets are computed.
        /// </summary>
        private void ZoomPointToViewportCenter(double newContentScale, Point contentZoomFocus)
        {
            newContentScale = Math.Min(Math.Max(newContentScale, MinContentScale), MaxContentScale);

            AnimationHelper.CancelAnimation(this, ContentScaleProperty);
            AnimationHelper.CancelAnimation(this, ContentOffsetXProperty);
            AnimationHelper.CancelAnimation(this, ContentOffsetYProperty);

            ContentScale = newContentScale;
            ContentOffsetX = contentZoomFocus.X - ContentViewportWidth / 2;
            ContentOffsetY = contentZoomFocus.Y - ContentViewportHeight / 2;
        }

        #endregion

        #region Content properties event handlers


        /// <summary>
        /// Updates the scale transform and the content viewport size. During an animated zoom it
        /// rewrites the offsets, then raises ContentScaleChanged and asks the ScrollViewer to
        /// refresh.
        /// </summary>
        private static void ContentScale_PropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ZoomAndPanControl zoomAndPanControl = (ZoomAndPanControl)o;
            if (zoomAndPanControl.contentScaleTransform != null)
            {
                zoomAndPanControl.contentScaleTransform.ScaleX = zoomAndPanControl.ContentScale;
                zoomAndPanControl.contentScaleTransform.ScaleY = zoomAndPanControl.ContentScale;
            }
            zoomAndPanControl.UpdateContentViewportSize();

            if (zoomAndPanControl.enableContentOffsetUpdateFromScale)
            {
                try
                {
                    // Suppresses focus recomputation in the offset handlers, which would otherwise
                    // move ContentZoomFocus to the viewport centre mid-animation.
                    zoomAndPanControl.disableContentFocusSync = true;
                    // The formula reduces to offset = ContentZoomFocus - ViewportZoomFocus /
                    // scale. For example, focus 300, viewport focus 200 and scale 2 give offset
                    // 200, and the point is drawn at (300 - 200) * 2 = 200 pixels.
                    var viewportOffsetX = zoomAndPanControl.ViewportZoomFocusX - zoomAndPanControl.ViewportWidth / 2;
                    var viewportOffsetY = zoomAndPanControl.ViewportZoomFocusY - zoomAndPanControl.ViewportHeight / 2;
                    var contentOffsetX = viewportOffsetX / zoomAndPanControl.ContentScale;
                    var contentOffsetY = viewportOffsetY / zoomAndPanControl.ContentScale;

                    zoomAndPanControl.ContentOffsetX = zoomAndPanControl.ContentZoomFocusX - zoomAndPanControl.ContentViewportWidth / 2 - contentOffsetX;
                    zoomAndPanControl.ContentOffsetY = zoomAndPanControl.ContentZoomFocusY - zoomAndPanControl.ContentViewportHeight / 2 - contentOffsetY;
                }
                finally
                {
                    zoomAndPanControl.disableContentFocusSync = false;
                }
            }

            if (zoomAndPanControl.ContentScaleChanged != null)
            {
                zoomAndPanControl.ContentScaleChanged(zoomAndPanControl, EventArgs.Empty);
            }

            if (zoomAndPanControl.scrollOwner != null)
            {
                zoomAndPanControl.scrollOwner.InvalidateScrollInfo();
            }

        }

        /// <summary>
        /// Clamps every incoming scale, whether local or animated, into the inclusive Min to Max
        /// range.
        /// </summary>
        private static object ContentScale_Coerce(DependencyObject d, object baseValue)
        {
            ZoomAndPanControl zoomAndPanControl = (ZoomAndPanControl)d;
            double newScale = (double)baseValue;
            newScale = Math.Min(Math.Max(newScale, zoomAndPanControl.MinContentScale), zoomAndPanControl.MaxContentScale);
            return newScale;
        }

        private static void MinOrMaxContentScale_PropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ZoomAndPanControl zoomAndPanControl = (ZoomAndPanControl)o;
            zoomAndPanControl.ContentScale = Math.Min(Math.Max(zoomAndPanControl.ContentScale, zoomAndPanControl.MinContentScale), zoomAndPanControl.MaxContentScale);
        }


        /// <summary>
        /// Updates the translation and recentres ContentZoomFocusX unless a scale-driven update is
        /// in progress. It then notifies listeners and the ScrollViewer, except when the change
        /// came from the ScrollViewer itself.
        /// </summary>
        private static void ContentOffsetX_PropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ZoomAndPanControl zoomAndPanControl = (ZoomAndPanControl)o;
            zoomAndPanControl.UpdateTranslationX();
            if (!zoomAndPanControl.disableContentFocusSync)
            {
                zoomAndPanControl.UpdateContentZoomFocusX();
            }

            if (zoomAndPanControl.ContentOffsetXChanged != null)
            {
                zoomAndPanControl.ContentOffsetXChanged(zoomAndPanControl, EventArgs.Empty);
            }

            if (!zoomAndPanControl.disableScrollOffsetSync && zoomAndPanControl.scrollOwner != null)
            {
                zoomAndPanControl.scrollOwner.InvalidateScrollInfo();
            }

        }

        /// <summary>
        /// Bounds the offset to the range from 0 to extent minus visible width. For example, a
        /// 1000-unit wide page with 200 visible units allows 0 to 800. When the page is narrower
        /// than the view, the bound is 0 and the content is centred by UpdateTranslationX instead.
        /// </summary>
        private static object ContentOffsetX_Coerce(DependencyObject d, object baseValue)
        {
            ZoomAndPanControl zoomAndPanControl = (ZoomAndPanControl)d;
            double newValue = (double)baseValue;
            double minOffsetX = 0;
            double maxOffsetX = Math.Max(0, zoomAndPanControl.unScaledExtent.Width - zoomAndPanControl.constrainedContentViewportWidth);
            newValue = Math.Min(Math.Max(newValue, minOffsetX), maxOffsetX);
            return newValue;
        }

        private static void ContentOffsetY_PropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ZoomAndPanControl zoomAndPanControl = (ZoomAndPanControl)o;
            zoomAndPanControl.UpdateTranslationY();
            if (!zoomAndPanControl.disableContentFocusSync)
            {
                zoomAndPanControl.UpdateContentZoomFocusY();
            }

            if (zoomAndPanControl.ContentOffsetYChanged != null)
            {
                zoomAndPanControl.ContentOffsetYChanged(zoomAndPanControl, EventArgs.Empty);
            }

            if (!zoomAndPanControl.disableScrollOffsetSync && zoomAndPanControl.scrollOwner != null)
            {
                zoomAndPanControl.scrollOwner.InvalidateScrollInfo();
            }
        }

        private static object ContentOffsetY_Coerce(DependencyObject d, object baseValue)
        {
            ZoomAndPanControl zoomAndPanControl = (ZoomAndPanControl)d;
            double newValue = (double)baseValue;
            double minOffsetY = 0;
            double maxOffsetY = Math.Max(0, zoomAndPanControl.unScaledExtent.Height - zoomAndPanControl.constrainedContentViewportHeight);
            newValue = Math.Min(Math.Max(newValue, minOffsetY), maxOffsetY);
            return newValue;
        }

        /// <summary>
        /// Puts the viewport focus back at the centre so the next animated zoom starts from a
        /// neutral point.
        /// </summary>
        private void ResetViewportZoomFocus()
        {
            ViewportZoomFocusX = ViewportWidth / 2;
            ViewportZoomFocusY = ViewportHeight / 2;
        }

        /// <summary>
        /// Does nothing for an unchanged size. Otherwise it recomputes visible content size, focus
        /// and offsets for the new viewport and refreshes the ScrollViewer.
        /// </summary>
        private void UpdateViewportSize(Size newSize)
        {
            if (viewport == newSize)
            {
                return;
            }
            viewport = newSize;
            UpdateContentViewportSize();
            UpdateContentZoomFocusX();
            UpdateContentZoomFocusY();
            ResetViewportZoomFocus();
            // Reassigning the current values runs them through the coerce callbacks again,
            // clamping them to the limits of the new viewport.
            ContentOffsetX = ContentOffsetX;
            ContentOffsetY = ContentOffsetY;
            if (scrollOwner != null)
            {
                scrollOwner.InvalidateScrollInfo();
            }
        }

        /// <summary>
        /// Also recomputes the translations, because both centring and offsets depend on the
        /// visible content size.
        /// </summary>
        private void UpdateContentViewportSize()
        {
            ContentViewportWidth = ViewportWidth / ContentScale;
            ContentViewportHeight = ViewportHeight / ContentScale;

            // Capping at the extent means a zoomed-out page uses its own size for offset limits
            // and focus.
            constrainedContentViewportWidth = Math.Min(ContentViewportWidth, unScaledExtent.Width);
            constrainedContentViewportHeight = Math.Min(ContentViewportHeight, unScaledExtent.Height);

            UpdateTranslationX();
            UpdateTranslationY();
        }

        private void UpdateTranslationX()
        {
            if (contentOffsetTransform != null)
            {
                // When the scaled page is narrower than the viewport, it is centred. For example,
                // width 1000 at scale 0.5 in an 800-pixel view gives content viewport 1600 and X =
                // 300 units, which is 150 pixels on each side. Otherwise the translation scrolls
                // by the offset.
                var zoomedWidth = unScaledExtent.Width * ContentScale;

                if (zoomedWidth < ViewportWidth)
                {
                    contentOffsetTransform.X = (ContentViewportWidth - unScaledExtent.Width) / 2;
                }
                else
                {
                    contentOffsetTransform.X = -ContentOffsetX;
                }
            }
        }

        private void UpdateTranslationY()
        {
            if (contentOffsetTransform != null)
            {
                // Same centring rule as UpdateTranslationX, applied vertically.
                var zoomedHeight = unScaledExtent.Height * ContentScale;

                if (zoomedHeight < ViewportHeight)
                {
                    contentOffsetTransform.Y = (ContentViewportHeight - unScaledExtent.Height) / 2;
                }
                else
                {
                    contentOffsetTransform.Y = -ContentOffsetY;
                }
            }
        }

        /// <summary>
        /// Keeps the zoom focus at the centre of the visible content. For example, offset 200 with
        /// 400 visible units gives a focus of 400.
        /// </summary>
        private void UpdateContentZoomFocusX()
        {
            ContentZoomFocusX = ContentOffsetX + constrainedContentViewportWidth / 2;
        }

        private void UpdateContentZoomFocusY()
        {
            ContentZoomFocusY = ContentOffsetY + constrainedContentViewportHeight / 2;
        }

        /// <summary>
        /// Measures the content without limits to learn its natural extent, then takes the viewport
        /// from the constraint. It reports the constraint as its own size, or the extent in an
        /// infinite direction.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            Size infiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            var extent = base.MeasureOverride(infiniteSize);
            if (extent != unScaledExtent)
            {
                unScaledExtent = extent;
                if (scrollOwner != null)
                {
                    scrollOwner.InvalidateScrollInfo();
                }
            }

            // Determine the viewport size.
            UpdateViewportSize(constraint);

            // We always want to be exactly as large as our container.
            // Zoom / Pan happens inside us (when necessary).
            var width = constraint.Width;
            var height = constraint.Height;
            // Inside an unbounded parent, the control falls back to the content's natural size,
            // because an infinite desired size is not valid.
            if (double.IsInfinity(width))
            {
                width = extent.Width;
            }
            if (double.IsInfinity(height))
            {
                height = extent.Height;
            }

            UpdateTranslationX();
            UpdateTranslationY();

            return new Size(width, height);
        }

        /// <summary>
        /// Arranges the content and updates the extent and the viewport size.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Content is arranged at its desired size, so zoom and pan come only from the render
            // transform, not from layout.
            var arrangeSize = base.ArrangeOverride(DesiredSize);

            //in case content size changed, fire scale change event.
            if (content != null && content.DesiredSize != unScaledExtent)
            {
                // Picks up size changes of the content between measure passes, which updates the
                // offset limits and scroll extent.
                unScaledExtent = content.DesiredSize;
                if (scrollOwner != null)
                {
                    scrollOwner.InvalidateScrollInfo();
                }
            }


            // Determine the viewport size.
            UpdateViewportSize(arrangeBounds);

            return arrangeSize;
        }

        #endregion

        #region IScrollInfo
        bool canVerticallyScroll;
        bool canHorizontallyScroll;

        public bool CanVerticallyScroll
        {
            get { return canVerticallyScroll; }
            set { canVerticallyScroll = value; }
        }

        public bool CanHorizontallyScroll
        {
            get { return canHorizontallyScroll; }
            set { canHorizontallyScroll = value; }
        }

        /// <summary>
        /// Extent and offsets are reported to the ScrollViewer in pixels, that is, content units
        /// times ContentScale.
        /// </summary>
        public double ExtentWidth
        {
            get { return unScaledExtent.Width * ContentScale; }
        }

        public double ExtentHeight
        {
            get { return unScaledExtent.Height * ContentScale; }
        }

        /// <summary>
        /// Pixel size of the viewport as last given by measure or arrange.
        /// </summary>
        public double ViewportWidth
        {
            get { return viewport.Width; }
        }

        public double ViewportHeight
        {
            get { return viewport.Height; }
        }

        /// <summary>
        /// Assigned by the hosting ScrollViewer. While null, scroll invalidation is skipped.
        /// </summary>
        ScrollViewer scrollOwner;

        public ScrollViewer ScrollOwner
        {
            get { return scrollOwner; }
            set { scrollOwner = value; }
        }

        /// <summary>
        /// Example: content offset 200 at scale 1.5 reports 300 pixels.
        /// </summary>
        public double HorizontalOffset
        {
            get { return ContentOffsetX * ContentScale; }
        }

        public double VerticalOffset
        {
            get { return ContentOffsetY * ContentScale; }
        }

        /// <summary>
        /// The ScrollViewer passes pixels, which are converted back to content units. The guard
        /// blocks re-entry and stops the offset handler from invalidating the ScrollViewer during
        /// its own update.
        /// </summary>
        public void SetHorizontalOffset(double offset)
        {
            if (disableScrollOffsetSync) return;
            try
            {
                disableScrollOffsetSync = true;
                ContentOffsetX = offset / ContentScale;
            }
            finally
            {
                disableScrollOffsetSync = false;
            }
        }

        public void SetVerticalOffset(double offset)
        {
            if (disableScrollOffsetSync) return;
            try
            {
                disableScrollOffsetSync = true;
                ContentOffsetY = offset / ContentScale;
            }
            finally
            {
                disableScrollOffsetSync = false;
            }
        }

        /// <summary>
        /// Line steps move a tenth of the visible content. For example, 600 pixels at scale 2 give
        /// 300 units, so a step of 30 units, which is 60 pixels.
        /// </summary>
        public void LineUp()
        {
            ContentOffsetY -= ContentViewportHeight / 10;
        }

        public void LineDown()
        {
            ContentOffsetY += ContentViewportHeight / 10;
        }

        public void LineLeft()
        {
            ContentOffsetX -= ContentViewportWidth / 10;
        }

        public void LineRight()
        {
            ContentOffsetX += ContentViewportWidth / 10;
        }

        /// <summary>
        /// Page steps move one full visible content height or width. Coercion stops them at the
        /// edges.
        /// </summary>
        public void PageUp()
        {
            ContentOffsetY -= ContentViewportHeight;
        }

        public void PageDown()
        {
            ContentOffsetY += ContentViewportHeight;
        }

        public void PageLeft()
        {
            ContentOffsetX -= ContentViewportWidth;
        }

        public void PageRight()
        {
            ContentOffsetX += ContentViewportWidth;
        }

        /// <summary>
        /// Wheel scrolling from the ScrollViewer is ignored unless IsMouseWheelScrollingEnabled is
        /// true.
        /// </summary>
        public void MouseWheelDown()
        {
            if (IsMouseWheelScrollingEnabled)
            {
                LineDown();
            }
        }

        public void MouseWheelLeft()
        {
            if (IsMouseWheelScrollingEnabled)
            {
                LineLeft();
            }
        }

        public void MouseWheelRight()
        {
            if (IsMouseWheelScrollingEnabled)
            {
                LineRight();
            }
        }

        public void MouseWheelUp()
        {
            if (IsMouseWheelScrollingEnabled)
            {
                LineUp();
            }
        }

        /// <summary>
        /// For a visual inside the content, its rectangle is mapped into content units and compared
        /// with the visible area. The offsets are then snapped by the amount it sticks out. The
        /// rectangle passed in is always returned unchanged.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            if (content.IsAncestorOf(visual))
            {
                var transformedRectangle = visual.TransformToAncestor(content).TransformBounds(rectangle);
                // Visible area in content units, comparable with the transformed rectangle.
                var viewportRectangle = new Rect(ContentOffsetX, ContentOffsetY, ContentViewportWidth, ContentViewportHeight);

                if (!transformedRectangle.Contains(viewportRectangle))
                {
                    double dx = 0;
                    double dy = 0;

                    // Left or top overhang takes precedence over right or bottom. For example, a
                    // rectangle starting at 50 with the view at 100 gives dx = -50.
                    if (transformedRectangle.Left < viewportRectangle.Left)
                    {
                        dx = transformedRectangle.Left - viewportRectangle.Left;
                    }
                    else if (transformedRectangle.Right > viewportRectangle.Right)
                    {
                        dx = transformedRectangle.Right - viewportRectangle.Right;
                    }

                    if (transformedRectangle.Top < viewportRectangle.Top)
                    {
                        dy = transformedRectangle.Top - viewportRectangle.Top;
                    }
                    else if (transformedRectangle.Bottom > viewportRectangle.Bottom)
                    {
                        dy = transformedRectangle.Bottom - viewportRectangle.Bottom;
                    }

                    // SnapContentOffsetTo cancels running offset animations so the new position
                    // holds, and coercion still applies.
                    SnapContentOffsetTo(new Point(ContentOffsetX + dx, ContentOffsetY + dy));
                }
            }
            return rectangle;
        }
        #endregion
    }
}
