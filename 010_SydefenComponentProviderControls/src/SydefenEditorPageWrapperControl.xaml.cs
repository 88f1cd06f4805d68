/*
 * Hosts an editor page, made of a user part and a master part, inside a WPF wrapper: it places,
 * removes and unloads wrapped controls either into their parent container or directly onto the
 * page, switches simulation mode, and forwards zoom and input to the inner page control. Drops are
 * resolved in fixed steps: hit-test at the mouse, walk up the visual tree to the first PPCID tag,
 * map that ID to its logical parent (a container or the page) and that parent's canvas, then raise
 * an event with the ID and canvas-local coordinates. A shared-property drop instead fills one
 * reused context menu whose items each carry a NetSPPacket; a click raises OnCreateNetDragAndDrop,
 * and closing the menu empties it again. The zoom value is kept per instance and also in a static
 * field that every instance overwrites.
 */
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;
using Sydefen.Definitions;
using Sydefen.Definitions.DragAndDrop;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.DragAndDrop;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ComponentDragAndDropPacket = Sydefen.Editor.Definitions.DragAndDrop.ComponentCreateDragAndDropPacket;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    /// <summary>
    /// Interaction logic for SydefenEditorPageWrapperControl.xaml
    /// </summary>
    public partial class SydefenEditorPageWrapperControl : SydefenWrapperBaseClass, IDisposable, SydefenPage.IEditorPageView
    {

        #region Member

        /// <summary>
        /// Popup menu for connecting shared properties
        /// </summary>
        private ContextMenu _SharedPropertyPopUpMenu = null;

        /// <summary>
        /// Static, so it is shared by all instances and holds the value of whichever page zoomed or
        /// fitted last.
        /// </summary>
        private static int _ZoomValue = 100;

        private bool _UserPageLoaded = false;
        private bool _MasterPageLoaded = false;
        private bool _IsMasterPage = false;

        /// <summary>
        /// Fully transparent but not null, so the empty user canvas stays hit-testable for clicks
        /// and drops while simulation is off; it is restored when simulation mode ends.
        /// </summary>
        private SolidColorBrush _UserPageBackground = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Scratch values for the drop position. The canvas-relative point is stored here and then
        /// rounded to whole pixels through Convert.ToInt32, which rounds halves to even (10.5 gives
        /// 10, 11.5 gives 12).
        /// </summary>
        private System.Drawing.Point _pttmp = new System.Drawing.Point(0, 0);

        private Point _ControlPosition = new Point(0d, 0d);

        /// <summary>
        /// Comparer used only to order shared properties by name before they are listed in the
        /// popup menu.
        /// </summary>
        private IComparer _SorterCSWD = new CompareStringsWithDigits();

        #endregion Member

        #region Properties

        /// <summary>
        /// Set only by the constructor that receives a view size, from the view model's own flag;
        /// the other constructor leaves it false unless a caller sets it.
        /// </summary>
        public bool HoldInCache { get; set; }

        #endregion Properties

        #region Constructors

        public SydefenEditorPageWrapperControl(object PageViewModel)
        {
            // Assigned before InitializeComponent so the bindings built from the XAML find the
            // view model as soon as they are created.
            this.DataContext = PageViewModel;

            InitializeComponent();

            // One menu is created per page and reused for every shared-property drop; its Closed
            // handler clears the items added for the last drop and is unhooked again in Dispose.
            _SharedPropertyPopUpMenu = new ContextMenu();
            _SharedPropertyPopUpMenu.Closed += new RoutedEventHandler(SharedPropertyPopUpMenu_Close);
        }

        public SydefenEditorPageWrapperControl(object PageViewModel, Size ViewSize)
        {
            // PageViewModel must be an SydefenPageViewModel here. Any other type, or null, makes
            // the cast yield null, and reading HoldInCache then throws.
            HoldInCache = (PageViewModel as SydefenPageViewModel).HoldInCache;
            this.DataContext = PageViewModel;

            InitializeComponent();

            _SharedPropertyPopUpMenu = new ContextMenu();
            _SharedPropertyPopUpMenu.Closed += new RoutedEventHandler(SharedPropertyPopUpMenu_Close);
        }

        /// <summary>
        /// A negative value chooses fit-to-view: -1 fits the page into ViewSize and stores the
        /// resulting zoom. Any value of zero or more is passed on to ZoomPage unchanged.
        /// </summary>
        private void SetZoomFaktor(int zoomValue, Size ViewSize)
        {
            if (zoomValue < 0)
            {
                FitEditorPageToView(ViewSize);
            }
            else
            {
                ZoomPage(zoomValue);
            }
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// The drop events below are raised only when a handler is attached; without one, the
        /// matching drop reports itself as not handled.
        /// </summary>
        public event CreateComponentDragAndDropDelegate OnCreateComponentDragAndDrop;

        public event CreateMakroDragAndDropDelegate OnCreateMakroDragAndDrop;

        public event CreateScadaCompDragAndDropDelegate OnCreateScadaCompDragAndDrop;

        public event GetComponentSharedPropertyInfoDelegate OnGetSharedPropertyInfo;

        public event FileDragAndDropDelegate OnFileDragAndDrop;

        public event NotifyPageClickedDelegate OnNotifyPageClicked;

        public event CreateNetDragAndDropDelegate OnCreateNetDragAndDrop;

        public event MouseEventHandler OnPageMouseMove;

        public event KeyEventHandler OnPageKeyDown;

        #endregion Events

        #region IPageView Members

        /// <summary>
        /// The page ID is stored both as this control's Tag, where the closing logic looks it up,
        /// and on the inner page control, which PageID reads from and writes to.
        /// </summary>
        public void Initialize(PPCID pageID, string PageName)
        {
            this.Tag = pageID; // to be able to tell what to remove if this page closes
            this.PageID = pageID;
            _SydefenPageControl.PageID = pageID;
            DisplayName = PageName;
        }

        #endregion IPageView Members

        #region SydefenEditorPageWrapperControl Members

        /// <summary>
        /// Base cleanup runs first, then the inner page drops all its controls and the resource
        /// dictionary is released. Removing a freshly created delegate works because delegates that
        /// share a target and method compare equal. The menu field is null afterwards, so this page
        /// must not take shared-property drops after disposal.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _SydefenPageControl.ClearAll();
            Resources = null;

            _SharedPropertyPopUpMenu.Closed -= new RoutedEventHandler(SharedPropertyPopUpMenu_Close);
            _SharedPropertyPopUpMenu = null;
        }

        public void Clear(bool MasterPagePart)
        {
            _SydefenPageControl.Clear(MasterPagePart);
        }

        /// <summary>
        /// Returns this wrapper itself, so callers place the whole wrapper, not the inner page
        /// control, in their layout.
        /// </summary>
        public ContentControl PageControl
        {
            get
            {
                return this;
            }
        }

        #region IPage

        public string DisplayName { get; set; } = string.Empty;

        public bool UserPagePartLoaded
        {
            get => _UserPageLoaded;
            set => _UserPageLoaded = value;
        }

        public bool MasterPagePartLoaded
        {
            get => _MasterPageLoaded;
            set => _MasterPageLoaded = value;
        }

        public bool IsMasterPage
        {
            get => _IsMasterPage;
            set => _IsMasterPage = value;
        }

        public PPCID PageID
        {
            get
            {
                return _SydefenPageControl.PageID;
            }
            set
            {
                _SydefenPageControl.PageID = value;
            }
        }

        public PageCanvas GetPageCanvas(bool GetMasterPageCanvas)
        {
            return _SydefenPageControl.GetPageCanvas(GetMasterPageCanvas);
        }

        /// <summary>
        /// The items are cast to EditorWrapperControl by every loop in this class, so both parts
        /// must hold only wrapped controls.
        /// </summary>
        public UIElementCollection GetControlCollection(bool MasterPagePart)
        {
            return _SydefenPageControl.GetControlCollection(MasterPagePart);
        }

        public EditorWrapperControlList GetCompleteControlCollectionParentChildOrdered(bool MasterPagePart)
        {
            return _SydefenPageControl.GetCompleteControlCollectionParentChildOrdered(MasterPagePart);
        }

        public EditorWrapperControlList GetControlCollectionFromComponent(bool MasterPagePart)
        {
            return _SydefenPageControl.GetCompleteControlCollectionParentChildOrdered(MasterPagePart);
        }

        public EditorWrapperControlList GetControlCollectionFromComponent(PPCID idComponent, bool bMasterPagePart)
        {
            return _SydefenPageControl.GetControlCollectionFromComponent(idComponent, bMasterPagePart);
        }

        public PPCIDList GetChildIDs(PPCID idComponent)
        {
            return _SydefenPageControl.GetChildIDs(idComponent);
        }

        /// <summary>
        /// A null canvas background, unlike the transparent brush, is not hit-testable, so during
        /// simulation clicks on empty page area no longer reach the user canvas. The flag is then
        /// pushed into every control of both page parts, nested containers included.
        /// </summary>
        public void ActivateSimulationMode(bool Activate)
        {
            IsSimulationOn = Activate;

            if (Activate)
            {
                GetPageCanvas(false).Background = null;
            }
            else
            {
                GetPageCanvas(false).Background = _UserPageBackground;
            }

            // Only the background of the user part changes; the master part is walked for the flag
            // alone.
            UIElementCollection Collection = GetControlCollection(false);
            foreach (EditorWrapperControl editorWrapper in Collection)
            {
                SetSimulationMode(Activate, editorWrapper);
            }

            Collection = GetControlCollection(true);
            foreach (EditorWrapperControl editorWrapper in Collection)
            {
                SetSimulationMode(Activate, editorWrapper);
            }
        }

        /// <summary>
        /// For a container, the flag is set on the container and on each direct child, and every
        /// child that is itself a container is visited again recursively. Example: for container A
        /// holding container B, which holds label L, A and B are set, the recursive call sets B
        /// again and then L.
        /// </summary>
        private void SetSimulationMode(bool bActivate, EditorWrapperControl control)
        {
            SydefenContainerControl ctrlConainter = control.Content as SydefenContainerControl;
            if (ctrlConainter != null)
            {
                control.IsSimulationOn = bActivate;
                foreach (EditorWrapperControl SubControl in ctrlConainter.GetChilds())
                {
                    var subContainer = SubControl.Content as SydefenContainerControl;
                    SubControl.IsSimulationOn = bActivate;
                    if (subContainer != null)
                    {
                        this.SetSimulationMode(bActivate, SubControl);
                    }
                }
            }
            else
            {
                control.IsSimulationOn = bActivate;
            }
        }

        /// <summary>
        /// ParentID must not be empty, or this throws. A control that is not an
        /// EditorWrapperControl is silently ignored. Only the given page part is searched for the
        /// parent container. When no container matches, the control goes directly onto the page,
        /// with IsSydefenContainerChild set to false.
        /// </summary>
        public void AddControl(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            // The ParentID argument is not updated by the lookup, so the wrapper gets the same ID
            // whether it lands in a container or on the page.
            if (!ParentID.IsEmpty())
            {
                if (ctrl is EditorWrapperControl) // now the ctrl is already wrapped before it comes here into this control
                {
                    SydefenContainerControl ctrlContainer;
                    if ((ctrlContainer = FindParentContainer(ref ParentID, MasterPagePart)) != null)
                    {
                        EditorWrapperControl wrappedCtrlChild = ctrl as EditorWrapperControl;
                        wrappedCtrlChild.ParentID = ParentID;
                        wrappedCtrlChild.IsSydefenContainerChild = true;

                        ctrlContainer.AddControl(ctrl);
                    }
                    else // the control is a child of the complete page
                    {
                        EditorWrapperControl wrappedCtrlChild = ctrl as EditorWrapperControl;
                        wrappedCtrlChild.ParentID = ParentID;

                        wrappedCtrlChild.IsSydefenContainerChild = false;
                        _SydefenPageControl.AddControl(ctrl, MasterPagePart);
                    }
                }
            }
            else
            {
                throw new Exception("The ParentID cant be empty!");
            }
        }

        /// <summary>
        /// Searches the user part first and falls back to the master part, so when both parts hold
        /// a match the user part's container is returned.
        /// </summary>
        private SydefenContainerControl FindParentContainer(ref PPCID ParentID)
        {
            SydefenContainerControl ctrlContainer = GetParentContainerControl(ParentID, GetControlCollection(false));
            if (ctrlContainer == null)
            {
                ctrlContainer = GetParentContainerControl(ParentID, GetControlCollection(true));
            }

            return ctrlContainer;
        }

        /// <summary>
        /// Unlike the overload above, only the requested part is searched.
        /// </summary>
        private SydefenContainerControl FindParentContainer(ref PPCID ParentID, bool MasterPagePart)
        {
            SydefenContainerControl ctrlContainer = GetParentContainerControl(ParentID, GetControlCollection(MasterPagePart));

            return ctrlContainer;
        }

        /// <summary>
        /// Uses the same lookup as AddControl: a parent container in the given part removes the
        /// control itself, otherwise the page part does. Non-wrapped controls are ignored, and an
        /// empty ParentID throws ArgumentException rather than the plain Exception AddControl
        /// throws.
        /// </summary>
        public void RemoveControl(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            if (!ParentID.IsEmpty())
            {
                if (ctrl is EditorWrapperControl) // now the ctrl is already wrapped before it comes here into this control
                {
                    SydefenContainerControl ctrlContainer;
                    if ((ctrlContainer = FindParentContainer(ref ParentID, MasterPagePart)) != null)
                    {
                        ctrlContainer.RemoveControl(ctrl);
                    }
                    else // the control is a child of the complete page
                    {
                        _SydefenPageControl.RemoveControl(ctrl, MasterPagePart);
                    }
                }
            }
            else
            {
                throw new ArgumentException("ParentID is empty");
            }
        }

        /// <summary>
        /// Mirrors RemoveControl but calls UnloadControl on the container or on the page part, with
        /// the same lookup, the same skip for non-wrapped controls and the same ArgumentException.
        /// </summary>
        public void UnloadControl(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            if (!ParentID.IsEmpty())
            {
                if (ctrl is EditorWrapperControl) // now the ctrl is already wrapped before it comes here into this control
                {
                    SydefenContainerControl ctrlContainer;
                    if ((ctrlContainer = FindParentContainer(ref ParentID, MasterPagePart)) != null)
                    {
                        ctrlContainer.UnloadControl(ctrl);
                    }
                    else // the control is a child of the complete page
                    {
                        _SydefenPageControl.UnloadControl(ctrl, MasterPagePart);
                    }
                }
            }
            else
            {
                throw new ArgumentException("The ParentID cant be empty!");
            }
        }

        public Size GetPossibleMinSize()
        {
            return _SydefenPageControl.GetPossibleMinSize();
        }

        #endregion IPage

        #region zooming

        public int PageZoomValue { get => _PageZoomValue; set => _PageZoomValue = value; }

        /// <summary>
        /// The value goes to the inner page control first and is then recorded both in the instance
        /// field and in the shared static field.
        /// </summary>
        public void ZoomPage(int nValue)
        {
            _SydefenPageControl.Zoom(nValue);
            _PageZoomValue = nValue;
            _ZoomValue = nValue;
        }

        /// <summary>
        /// The inner page control computes the zoom that fits ViewSize; that result is stored like
        /// a manual zoom and also returned to the caller.
        /// </summary>
        public int FitEditorPageToView(Size ViewSize)
        {
            _PageZoomValue = _SydefenPageControl.FitPageToView(ViewSize);
            _ZoomValue = _PageZoomValue;
            return _PageZoomValue;
        }

        private int _PageZoomValue = 100;

        #endregion zooming

        #region DragAndDrop

        /// <summary>
        /// Only component-create packets and file drops get the Move effect here; every other
        /// format, the shared-property packet included, is given None.
        /// </summary>
        private void UserControl_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(ComponentDragAndDropPacket)))
                {
                    e.Effects = DragDropEffects.Move;
                }
                else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Effects = DragDropEffects.Move;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The packet types are tested in a fixed order: component-create, then shared-property,
        /// then file drop. Exceptions from the handlers, such as the one thrown for an empty parent
        /// ID, are caught and logged here, so a failed drop never leaves this method.
        /// </summary>
        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(ComponentDragAndDropPacket)))
                {
                    e.Handled = HandleComponentCreateDragAndDrop(e);
                }
                else if (e.Data.GetDataPresent(typeof(Sydefen.Definitions.DragAndDrop.SharedPropertyDragAndDropPacket)))
                {
                    e.Handled = this.HandleSharedPropertyDragAndDrop(e);
                }
                else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Handled = this.HandleFileDrop(e);
                }
                else
                {
                    // GetFormats(false) lists only the formats the data object holds natively,
                    // without conversions, so the log shows exactly what was dropped.
                    StringBuilder sbdr = new StringBuilder();
                    string[] strFormat = e.Data.GetFormats(false);

                    if (strFormat != null)
                    {
                        foreach (string singlesStr in strFormat)
                        {
                            sbdr.AppendLine(singlesStr);
                        }
                    }
                    SimpleTrace.Info("Finding Mouseclick loss UserControl_Drop Unknown format: " + sbdr.ToString());
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The packet is read from the first format the data object reports. Which event fires
        /// depends on which presentation the packet carries: a macro presentation wins over a SCADA
        /// one, and with neither set the plain component event is used. The result is true only
        /// when an event was raised.
        /// </summary>
        private bool HandleComponentCreateDragAndDrop(DragEventArgs e)
        {
            bool bRetValue = false;

            string[] formats = e.Data.GetFormats();
            ComponentDragAndDropPacket cd = (ComponentDragAndDropPacket)e.Data.GetData(formats[0], false);
            if (cd.MakroComponentPresentation != null)
            {
                if (OnCreateMakroDragAndDrop != null)
                {
                    PPCID newParentID = new PPCID(0, 0, 0);
                    // The point is taken relative to the element under the mouse, because the hit
                    // test below is run against that same element.
                    Point p = e.GetPosition((IInputElement)e.OriginalSource);

                    //Is necessary when the drop occurs at a location that contains no item
                    HitTestResult result = HitTest((UIElement)e.OriginalSource, p);
                    if (result != null)
                    {
                        newParentID = GetFirstParentIdFromChildControl(result.VisualHit);
                    }

                    // over page
                    if (!newParentID.IsEmpty())
                    {
                        Canvas parent = null;
                        // The ID found under the mouse may belong to any control; this turns it
                        // into the container or page that should receive the new item, and gives
                        // back that parent's canvas for the position.
                        newParentID = GetIdOfLogicalParent(newParentID, GetControlCollection(false), out parent);
                        // Measuring against the parent canvas gives coordinates in that
                        // container's own space. Example: a drop 120.5 and 40.4 pixels from a
                        // container canvas's origin is reported as 120 and 40.
                        _ControlPosition = e.GetPosition((IInputElement)parent);

                        _pttmp.X = Convert.ToInt32(_ControlPosition.X);
                        _pttmp.Y = Convert.ToInt32(_ControlPosition.Y);

                        this.OnCreateMakroDragAndDrop(_pttmp.X, _pttmp.Y, newParentID, cd.MakroComponentPresentation);
                        bRetValue = true;
                    }
                }
            }
            else if (cd.ScadaCompInfoPresentation != null)
            {
                if (OnCreateScadaCompDragAndDrop != null)
                {
                    PPCID newParentID = new PPCID(0, 0, 0);
                    Point p = e.GetPosition((IInputElement)e.OriginalSource);

                    //Is necessary when the drop occurs at a location that contains no item
                    HitTestResult result = HitTest((UIElement)e.OriginalSource, p);
                    if (result != null)
                    {
                        newParentID = GetFirstParentIdFromChildControl(result.VisualHit);
                    }

                    // over page
                    if (!newParentID.IsEmpty())
                    {
                        Canvas parent = null;
                        newParentID = GetIdOfLogicalParent(newParentID, GetControlCollection(false), out parent);
                        _ControlPosition = e.GetPosition((IInputElement)parent);

                        _pttmp.X = Convert.ToInt32(_ControlPosition.X);
                        _pttmp.Y = Convert.ToInt32(_ControlPosition.Y);

                        // This event takes only the parent ID and the presentation; no drop
                        // coordinates are passed to its handler.
                        this.OnCreateScadaCompDragAndDrop(newParentID, cd.ScadaCompInfoPresentation);
                        bRetValue = true;
                    }
                }
            }
            else if (OnCreateComponentDragAndDrop != null)
            {
                PPCID newParentID = new PPCID(0, 0, 0);
                Point p = e.GetPosition((IInputElement)e.OriginalSource);

                //Is necessary when the drop occurs at a location that contains no item
                HitTestResult result = HitTest((UIElement)e.OriginalSource, p);
                if (result != null)
                {
                    newParentID = GetFirstParentIdFromChildControl(result.VisualHit);
                }

                if (!newParentID.IsEmpty())
                {
                    Canvas parent;
                    newParentID = GetIdOfLogicalParent(newParentID, GetControlCollection(false), out parent);
                    _ControlPosition = e.GetPosition((IInputElement)parent);

                    _pttmp.X = Convert.ToInt32(_ControlPosition.X);
                    _pttmp.Y = Convert.ToInt32(_ControlPosition.Y);

                    this.OnCreateComponentDragAndDrop(_pttmp.X, _pttmp.Y, newParentID, cd.ComponentTypePresentation);
                    bRetValue = true;
                }
                else
                {
                    // In this branch only, an empty ID throws rather than returning false;
                    // UserControl_Drop catches and logs it.
                    throw new Exception("ParentID is null!");
                }
            }

            return bRetValue;
        }

        /// <summary>
        /// Performs a HitTest on the given UIElement at the specified
        /// location relative to the element. Ignores non-visible and
        /// non-hit-testable elements when calculating result.
        /// </summary>
        /// <param name="visual">The visual to test pontentially
        /// hit elements within.</param>
        /// <param name="point">The location to perform the test at
        /// relative to the visual.</param>
        /// <returns>The Visual that was closest to being hit within
        /// visible & hit-testable elements - or 'null' if none were found.</returns>
        public static HitTestResult HitTest(UIElement visual, Point point)
        {
            HitTestResult result = null;

            // The filter runs before each candidate is tested and prunes whole subtrees that are
            // hidden or not hit-testable. The result callback stops at the first hit, and WPF
            // reports hits from the front of the z-order, so the topmost eligible visual is
            // returned.
            VisualTreeHelper.HitTest(
                visual,
                target =>
                {
                    UIElement uiElement = target as UIElement;

                    if (uiElement != null)
                    {
                        // Only allow hit-testable and visible elements to be considered for hit-testing
                        if (!uiElement.IsHitTestVisible || !uiElement.IsVisible)
                        {
                            return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
                        }
                    }

                    return HitTestFilterBehavior.Continue;
                },

                target =>
                {
                    result = target;
                    return HitTestResultBehavior.Stop;
                },

                new PointHitTestParameters(point));

            return result;
        }

        /// <summary>
        /// Starts from the page's own ID and the user canvas and searches the given collection
        /// depth first, matching on each wrapper's Tag. A matching container yields its own
        /// ComponentID and canvas; a matching plain control yields its ParentID and, if a container
        /// with that ID exists in either part, that container's canvas. Example: a drop on a label
        /// inside container C returns C's ID and C's canvas.
        /// </summary>
        private PPCID GetIdOfLogicalParent(PPCID id, UIElementCollection ControlCollection, out Canvas LogicalParentCanvas)
        {
            PPCID LogicalParentID = PageID;
            LogicalParentCanvas = GetPageCanvas(false);

            foreach (EditorWrapperControl childSydefenWrapper in ControlCollection)
            {
                if (id == (PPCID)childSydefenWrapper.Tag)
                {
                    if (childSydefenWrapper.Content is SydefenContainerControl)
                    {
                        LogicalParentID = childSydefenWrapper.ComponentID;
                        LogicalParentCanvas = (childSydefenWrapper.Content as SydefenContainerControl).GetContainerCanvas();
                        break;
                    }
                    else
                    {
                        LogicalParentID = childSydefenWrapper.ParentID;
                        var ctrlContainer = this.FindParentContainer(ref LogicalParentID);
                        if (ctrlContainer == null)
                        {
                            // No container holds this ID, so it stays as the control's ParentID
                            // while the canvas stays the page canvas set above.
                            break;
                        }

                        LogicalParentCanvas = ctrlContainer.GetContainerCanvas();
                        break;
                    }
                }
                else
                {
                    if (childSydefenWrapper.Content is SydefenContainerControl)
                    {
                        SydefenContainerControl childControl = childSydefenWrapper.Content as SydefenContainerControl;
                        if (childControl != null)
                        {
                            // The recursive call resets the canvas to the page canvas and changes
                            // it only on a match, so a search that finds nothing hands back the
                            // page ID and page canvas, and the outer loop moves on to the next
                            // sibling.
                            LogicalParentID = GetIdOfLogicalParent(id, childControl.GetChilds(), out LogicalParentCanvas);

                            // Any result other than the page ID ends the search. A match whose
                            // logical parent is the page itself looks the same as no match, so the
                            // outer loop keeps searching after it.
                            if (LogicalParentID != this.PageID)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return LogicalParentID;
        }

        /// <summary>
        /// Depth-first search by the wrapper's Tag; the first match wins. A match that is not a
        /// container ends the search in its collection with null, and an enclosing level then
        /// continues with its later siblings.
        /// </summary>
        private static SydefenContainerControl GetParentContainerControl(PPCID id, UIElementCollection ControlCollection)
        {
            SydefenContainerControl parentControl = null;

            foreach (EditorWrapperControl childSydefenWrapper in ControlCollection)
            {
                if (id == (PPCID)childSydefenWrapper.Tag)
                {
                    if (!(childSydefenWrapper.Content is SydefenContainerControl))
                    {
                        break; // the matching parent is not a container
                    }

                    // The type test above looks at Content, but the returned object comes from
                    // GetOriginalControl, so the cast relies on both being the same container.
                    parentControl = (SydefenContainerControl)childSydefenWrapper.GetOriginalControl();
                    break;
                }
                else
                {
                    if (childSydefenWrapper.Content is SydefenContainerControl)
                    {
                        SydefenContainerControl childControl = childSydefenWrapper.Content as SydefenContainerControl;
                        if (childControl != null)
                        {
                            parentControl = GetParentContainerControl(id, childControl.GetChilds());
                            if (parentControl != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return parentControl;
        }

        /// <summary>
        /// The walk starts at the parent of the hit visual, not at the visual itself, and climbs
        /// until it finds a FrameworkElement with a non-null Tag. If that Tag is not a PPCID, the
        /// walk stops anyway and returns the initial value; reaching the tree root without a tag
        /// returns it as well.
        /// </summary>
        private PPCID GetFirstParentIdFromChildControl(DependencyObject child)
        {
            PPCID newParentID = new PPCID(0, 0, 0);

            if (child != null)
            {
                DependencyObject LastParent = VisualTreeHelper.GetParent(child);

                if (LastParent != null)
                {
                    if (LastParent is FrameworkElement)
                    {
                        object tag = (LastParent as FrameworkElement).Tag;

                        if (tag != null)
                        {
                            if (tag is PPCID)
                            {
                                newParentID = (PPCID)tag;
                            }
                        }
                        else
                        {
                            newParentID = GetFirstParentIdFromChildControl(LastParent);
                        }
                    }
                    else
                    {
                        newParentID = GetFirstParentIdFromChildControl(LastParent);
                    }
                }
            }

            return newParentID;
        }

        #endregion DragAndDrop

        #region Pages Eventhandler

        /// <summary>
        /// Exceptions thrown by the subscriber are logged and do not bubble up to the page control.
        /// </summary>
        private void SydefenPageControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (OnPageKeyDown != null)
                {
                    OnPageKeyDown(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SydefenPageControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicks count only in editing: not in client mode, not in simulation, and only
                // when the page control itself raised the event. The rubber-band start point is
                // recorded before subscribers are told about the click.
                if (!_InClientMode && sender is SydefenPageControl && !this.IsSimulationOn)
                {
                    SetStartPositionOfRubberbandSelection(sender, e);

                    if (OnNotifyPageClicked != null)
                    {
                        OnNotifyPageClicked((PPCID)(sender as SydefenPageControl).Tag);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SydefenPageControl_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Uses the same editing-only conditions as the button-down handler; the selection
                // rubber band is updated before subscribers see the move.
                if (!_InClientMode && sender is SydefenPageControl && !this.IsSimulationOn)
                {
                    ShowSelectionRubberband(sender, e);

                    if (OnPageMouseMove != null)
                    {
                        OnPageMouseMove(sender, e);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion Pages Eventhandler

        #region SharedProperty

        private int CompareSharedPropInfo(SharedPropertyInfo x, SharedPropertyInfo y)
        {
            return this._SorterCSWD.Compare(x.Name, y.Name);
        }

        /// <summary>
        /// The hit test here calls VisualTreeHelper.HitTest without the visibility filter used by
        /// HitTest above. The menu is shown only if the destination info exists and the source and
        /// destination share a macro ID or either one is a macro component.
        /// </summary>
        private bool HandleSharedPropertyDragAndDrop(DragEventArgs e)
        {
            bool bRetValue = false;

            string[] formats = e.Data.GetFormats();
            Sydefen.Definitions.DragAndDrop.SharedPropertyDragAndDropPacket spdd =
                        (Sydefen.Definitions.DragAndDrop.SharedPropertyDragAndDropPacket)e.Data.GetData(formats[0], false);

            if (spdd != null)
            {
                Point p = e.GetPosition((IInputElement)e.OriginalSource); // Maustastenkoordinanten
                Point globalMouseCoord = ((UIElement)e.OriginalSource).PointToScreen(p); // für das popupmenu

                HitTestResult result = VisualTreeHelper.HitTest((UIElement)e.OriginalSource, p);
                if (result != null)
                {
                    PPCID DestinationComponentPageID = GetFirstParentIdFromChildControl(result.VisualHit);
                    if (OnGetSharedPropertyInfo != null)
                    {
                        CommunicationInfo infoDestination = OnGetSharedPropertyInfo(DestinationComponentPageID);

                        if (infoDestination != null)
                        {
                            if (infoDestination.ComponentMakroID == spdd.SPPID.ComponentMakroID || spdd.SPPID.IsMakroComponent || infoDestination.IsMakroComponent)
                            {
                                // This sorts the destination's list in place by Name, so the order
                                // also stays changed in the CommunicationInfo the subscriber
                                // returned.
                                infoDestination.SharedProperties.Sort(CompareSharedPropInfo);
                                CreateAndShowSharedPropertyPopupMenu(spdd, infoDestination);
                                bRetValue = true;
                            }
                        }
                    }
                }
            }

            return bRetValue;
        }

        /// <summary>
        /// With no hit, the initial ID reaches the check below unchanged; a hit that yields no
        /// PPCID returns false at once. The dropped paths and the resolved logical parent go to the
        /// subscriber, whose return value becomes the result.
        /// </summary>
        private bool HandleFileDrop(DragEventArgs e)
        {
            bool bRetValue = false;

            PPCID newParentID = new PPCID(0, 0, 0);
            Point p = e.GetPosition((IInputElement)e.OriginalSource);

            //Is necessary when the drop occurs at a location that contains no item
            HitTestResult result = HitTest((UIElement)e.OriginalSource, p);

            if (result != null)
            {
                newParentID = GetFirstParentIdFromChildControl(result.VisualHit);
                if (newParentID.IsEmpty())
                {
                    // no valid drop spot
                    return false;
                }
            }

            if (!newParentID.IsEmpty())
            {
                Canvas parent;
                newParentID = GetIdOfLogicalParent(newParentID, GetControlCollection(false), out parent);
                // For the FileDrop format the data is a string array of the dropped file paths.
                string[] strExportOptions = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (OnFileDragAndDrop != null)
                {
                    bRetValue = OnFileDragAndDrop(strExportOptions, newParentID);
                }
            }

            return bRetValue;
        }

        /// <summary>
        /// The item's Tag is the NetSPPacket built when the menu was filled. Failures are both
        /// logged and shown to the user in a message box.
        /// </summary>
        private void SharedPropertyItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                if (menuItem != null && menuItem.Tag != null)
                {
                    NetSPPacket nsp = (NetSPPacket)menuItem.Tag;
                    if (nsp != null)
                    {
                        if (OnCreateNetDragAndDrop != null)
                        {
                            OnCreateNetDragAndDrop(nsp);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Items are only appended here and removed by the Closed handler, so each drop lists only
        /// its own destination's properties. Every item carries a packet whose source is the
        /// dragged shared property and whose destination combines the target component's ID, macro
        /// flag and macro ID with that item's SPID.
        /// </summary>
        private void CreateAndShowSharedPropertyPopupMenu(Sydefen.Definitions.DragAndDrop.SharedPropertyDragAndDropPacket spdd, CommunicationInfo ciDestination)
        {
            foreach (SharedPropertyInfo sharedProp in ciDestination.SharedProperties)
            {
                MenuItem mi = new MenuItem();
                mi.Header = sharedProp.DisplayName;
                mi.Icon = ControlsBaseWpfRes.GetIconImage(sharedProp);
                mi.Click += new RoutedEventHandler(SharedPropertyItemClicked);

                NetSPPacket nsp = new NetSPPacket();
                nsp.Source = spdd.SPPID;
                nsp.Destination = new SharedPropertyPacketID();
                nsp.Destination.ComponentID = ciDestination.ComponentID;
                nsp.Destination.IsMakroComponent = ciDestination.IsMakroComponent;
                nsp.Destination.ComponentMakroID = ciDestination.ComponentMakroID;
                nsp.Destination.SPID = sharedProp.SPID;

                mi.Tag = nsp;

                _SharedPropertyPopUpMenu.Items.Add(mi);
            }

            // The menu is opened relative to this whole wrapper, not to the element under the
            // mouse.
            _SharedPropertyPopUpMenu.PlacementTarget = (UIElement)this;
            _SharedPropertyPopUpMenu.IsOpen = true;
        }

        /// <summary>
        /// Click handlers are unhooked and tags cleared only on items that carry a NetSPPacket. The
        /// list is then emptied so the next drop starts with an empty menu.
        /// </summary>
        private void SharedPropertyPopUpMenu_Close(object sender, EventArgs e)
        {
            try
            {
                foreach (var obj in _SharedPropertyPopUpMenu.Items)
                {
                    MenuItem mi = obj as MenuItem;
                    if (mi != null)
                    {
                        if (mi.Tag != null && mi.Tag is NetSPPacket)
                        {
                            mi.Click -= new RoutedEventHandler(SharedPropertyItemClicked);
                            mi.Tag = null;
                        }
                    }
                }

                _SharedPropertyPopUpMenu.Items.Clear();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion SharedProperty

        #endregion SydefenEditorPageWrapperControl Members
    }
}
