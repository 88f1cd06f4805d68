/*
 * Wraps an inner page control (_SydefenPageControl) that holds a user part and a master part, each
 * with its own canvas of editor controls, and exposes it as an editor page view. Adding, removing
 * and unloading a control goes by parent ID: a page ID sends the control to the page itself, while
 * any other ID is looked up recursively as a container, first among user-part controls and then
 * among master-part ones, falling back to the page when no container matches. Simulation mode
 * swaps the user canvas background and sets IsSimulationOn on every wrapped control, descending
 * into containers. Key presses from the page control are passed to OnPageKeyDown, and clicks and
 * mouse moves reach subscribers only outside client mode and simulation. Initialize is meant to
 * run after construction to set the page ID, name and last access time.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions.DragAndDrop;
using Sydefen.Editor.Definitions.DragAndDrop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Sydefen.Client.Controls.WPF
{
    /// <summary>
    /// Interaction logic for SydefenEditorPageWrapperControl.xaml
    /// </summary>
    public partial class SydefenEditorPageWrapperControl : SydefenWrapperBaseClass, IDisposable, IEditorPageView
    {
        #region EventHandling
        /// <summary>
        /// Raised by the left-button handler with the PPCID held in the clicked page control's Tag.
        /// </summary>
        public event NotifyPageClickedDelegate OnNotifyPageClicked;
        public event MouseEventHandler OnPageMouseMove;
        public event KeyEventHandler OnPageKeyDown;
        #endregion

        #region Members
        /// <summary>
        /// Stays at DateTime.MinValue until Initialize stores the caller's last access time.
        /// </summary>
        private DateTime _LastAccess = DateTime.MinValue;

        private string _DisplayName = string.Empty;
        /// <summary>
        /// A separate public field, not the backing field of UserPagePartLoaded; setting one does
        /// not change the other.
        /// </summary>
        public bool UserPartLoaded;
        private bool _UserPageLoaded = false;
        private bool _MasterPageLoaded = false;
        private bool _IsMasterPage = false;
        /// <summary>
        /// Brush put back on the user canvas when simulation ends; Transparent, unlike null, keeps
        /// empty canvas areas hit-testable in WPF.
        /// </summary>
        private SolidColorBrush _UserPageBackground = new SolidColorBrush(Colors.Transparent);
        /// <summary>
        /// Starts at 100 and is overwritten by ZoomPage, FitEditorPageToView or the PageZoomValue
        /// setter.
        /// </summary>
        private int _PageZoomValue = 100;

        System.Drawing.Point _pttmp = new System.Drawing.Point(0, 0);
        private Point _ControlPosition = new Point(0, 0);

        private IComparer _SorterCSWD = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
        #endregion

        #region Initialize
        /// <summary>
        /// DataContext is assigned before InitializeComponent, so the XAML bindings see the view
        /// model when the components are built.
        /// </summary>
        public SydefenEditorPageWrapperControl(object PageViewModel)
        {
            this.DataContext = PageViewModel;

            InitializeComponent();
        }

        /// <summary>
        /// Chains to the first constructor, so the page canvas already exists when its background
        /// is cleared here.
        /// </summary>
        public SydefenEditorPageWrapperControl(object PageViewModel, bool InClientMode)
            : this(PageViewModel)
        {
            _InClientMode = InClientMode;
            // A null background makes empty areas of the user canvas ignore mouse hits.
            this.GetPageCanvas(false).Background = null;
        }

        #region Implementation of IEditorPageView
        /// <summary>
        /// The ID is stored as this control's Tag and passed through PageID to the inner page
        /// control, which also holds the value that the PageID getter returns.
        /// </summary>
        public void Initialize(PPCID pageID, string PageName, DateTime LastAccess)
        {
            this.Tag = pageID;
            PageID = pageID;
            _SydefenPageControl.PageID = pageID;
            DisplayName = PageName;
            _LastAccess = LastAccess;
        }

        #endregion
        #endregion

        #region Control Methods
        /// <summary>
        /// The base class is disposed first, then every control on the inner page is cleared, and
        /// the resource dictionary is released last.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();

            _SydefenPageControl.ClearAll();

            this.Resources = null;
        }

        public void Clear(bool MasterPagePart)
        {
            _SydefenPageControl.Clear(MasterPagePart);
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the canvas. Only direct
        /// children of the master canvas are collected: controls nested inside containers are not
        /// included, and children that are not EditorWrapperControl are skipped.
        /// </summary>
        public List<EditorWrapperControl> GetMasterPartControls()
        {
            List<EditorWrapperControl> result = new List<EditorWrapperControl>();

            foreach (object control in GetPageCanvas(true).Children)
            {
                EditorWrapperControl ctrl = control as EditorWrapperControl;

                if (ctrl != null)
                {
                    result.Add(ctrl);
                }
            }

            return result;
        }

        public void SetMasterPart(List<EditorWrapperControl> MasterPart)
        {
            _SydefenPageControl.SetMasterPart(MasterPart);
        }
        #endregion

        #region Properties
        public ContentControl PageControl
        {
            get { return this; }
        }

        public string DisplayName
        {
            get { return this._DisplayName; }
            set { _DisplayName = value; }
        }

        public bool UserPagePartLoaded
        {
            get { return this._UserPageLoaded; }
            set { _UserPageLoaded = value; }
        }

        public bool MasterPagePartLoaded
        {
            get { return this._MasterPageLoaded; }
            set { _MasterPageLoaded = value; }
        }

        public bool IsMasterPage
        {
            get { return this._IsMasterPage; }
            set { _IsMasterPage = value; }
        }

        /// <summary>
        /// Has no field of its own; both getter and setter go straight to the inner page control.
        /// </summary>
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

        public UIElementCollection GetControlCollection(bool MasterPagePart)
        {
            return _SydefenPageControl.GetControlCollection(MasterPagePart);
        }

        public PPCIDList GetChildIDs(PPCID idComponent)
        {
            return _SydefenPageControl.GetChildIDs(idComponent);
        }

        /// <summary>
        /// The flag is set before the canvases are walked, so the mouse handlers stop notifying
        /// from this point on.
        /// </summary>
        public void ActivateSimulationMode(bool Activate)
        {
            this.IsSimulationOn = Activate;

            if (Activate)
            {
                GetPageCanvas(false).Background = null;
            }
            else
            {
                GetPageCanvas(false).Background = _UserPageBackground;
            }

            // foreach casts each child, so every element in both collections must be an
            // EditorWrapperControl or the loop throws InvalidCastException.
            foreach (EditorWrapperControl control in GetControlCollection(false))
            {
                SetSimulationMode(Activate, control);
            }

            foreach (EditorWrapperControl control in GetControlCollection(true))
            {
                SetSimulationMode(Activate, control);
            }
        }

        /// <summary>
        /// A non-container only gets its flag set. A container sets its own flag and each direct
        /// child's, then recurses into children that are containers. Example: container A holding
        /// container B holding C sets A and B in the first call, then the recursion on B sets B
        /// again and then C.
        /// </summary>
        private void SetSimulationMode(bool bActivate, EditorWrapperControl control)
        {
            SydefenContainerControl contControl = control.Content as SydefenContainerControl;

            if (contControl != null)
            {
                control.IsSimulationOn = bActivate;

                foreach (EditorWrapperControl subControl in contControl.GetChilds())
                {
                    SydefenContainerControl contControl2 = subControl.Content as SydefenContainerControl;

                    subControl.IsSimulationOn = bActivate;

                    if (contControl2 != null)
                    {
                        SetSimulationMode(bActivate, subControl);
                    }
                }
            }
            else
            {
                control.IsSimulationOn = bActivate;
            }
        }

        /// <summary>
        /// An empty ParentID throws, while a control that is not an EditorWrapperControl is
        /// silently ignored. A page ID places the control on the page at top level; any other ID
        /// makes it a container child when FindParentContainer finds that container. When none is
        /// found it goes on the page at top level but keeps the requested ParentID. MasterPagePart
        /// matters only when the control lands on the page.
        /// </summary>
        public void AddControl(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            if (ParentID.IsEmpty() == false)
            {
                if (ctrl is EditorWrapperControl)
                {
                    if (ParentID.IsPage() == true)
                    {
                        (ctrl as EditorWrapperControl).ParentID = ParentID;
                        (ctrl as EditorWrapperControl).IsSydefenContainerChild = false;
                        _SydefenPageControl.AddControl(ctrl, MasterPagePart);
                    }
                    else
                    {
                        SydefenContainerControl parentControl = FindParentContainer(ref ParentID);

                        if (parentControl != null)
                        {
                            (ctrl as EditorWrapperControl).ParentID = ParentID;
                            (ctrl as EditorWrapperControl).IsSydefenContainerChild = true;
                            parentControl.AddControl(ctrl);
                        }
                        else
                        {
                            (ctrl as EditorWrapperControl).ParentID = ParentID;
                            (ctrl as EditorWrapperControl).IsSydefenContainerChild = false;
                            _SydefenPageControl.AddControl(ctrl, MasterPagePart);
                        }
                    }
                }
            }
            else
            {
                // Thrown only for an empty ID; a valid but unknown ID falls back to the page
                // instead.
                throw new Exception("The ParentID cant be empty!");
            }
        }

        /// <summary>
        /// Same placement rules as AddControl, but any Control is accepted and its ParentID and
        /// IsSydefenContainerChild are left unchanged.
        /// </summary>
        public void AddControlV2(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            if (ParentID.IsEmpty() == false)
            {
                if (ParentID.IsPage() == true)
                {
                    _SydefenPageControl.AddControl(ctrl, MasterPagePart);
                }
                else
                {
                    SydefenContainerControl parentControl = FindParentContainer(ref ParentID);

                    if (parentControl != null)
                    {
                        parentControl.AddControl(ctrl);
                    }
                    else
                    {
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
        /// Returns null when the ID is missing or belongs to a non-container control. If both parts
        /// held the ID, the user part's container would win because it is searched first. ParentID
        /// is passed by ref but is not changed here.
        /// </summary>
        private SydefenContainerControl FindParentContainer(ref PPCID ParentID)
        {
            SydefenContainerControl parentControl = GetParentContainerControl(ParentID, GetControlCollection(false));

            if (parentControl == null)
            {
                //  Maybe we search here for a master page component
                parentControl = GetParentContainerControl(ParentID, GetControlCollection(true));
            }

            return parentControl;
        }

        /// <summary>
        /// Does not reject empty IDs or test for a page ID. A page ID is searched as a component,
        /// matches no container, and so removal falls to the page control's MasterPagePart
        /// collection. Controls that are not EditorWrapperControl are ignored.
        /// </summary>
        public void RemoveControl(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            if (ctrl is EditorWrapperControl)
            {
                SydefenContainerControl parentControl = FindParentContainer(ref ParentID);

                if (parentControl != null)
                {
                    parentControl.RemoveControl(ctrl);
                }
                else
                {
                    _SydefenPageControl.RemoveControl(ctrl, MasterPagePart);
                }
            }
        }

        /// <summary>
        /// Follows the same routing as RemoveControl but unloads the control rather than removing
        /// it.
        /// </summary>
        public void UnloadControl(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            if (ctrl is EditorWrapperControl)
            {
                SydefenContainerControl parentControl = FindParentContainer(ref ParentID);

                if (parentControl != null)
                {
                    parentControl.UnloadControl(ctrl);
                }
                else
                {
                    _SydefenPageControl.UnloadControl(ctrl, MasterPagePart);
                }
            }
        }

        public Size GetPossibleMinSize()
        {
            return _SydefenPageControl.GetPossibleMinSize();
        }

        /// <summary>
        /// The setter only records the value; the page is scaled only through ZoomPage or
        /// FitEditorPageToView.
        /// </summary>
        public int PageZoomValue
        {
            get
            {
                return _PageZoomValue;
            }

            set
            {
                _PageZoomValue = value;
            }
        }

        /// <summary>
        /// The page control is zoomed first and the value is recorded only afterwards, so an
        /// exception from Zoom leaves PageZoomValue unchanged.
        /// </summary>
        public void ZoomPage(int nValue)
        {
            _SydefenPageControl.Zoom(nValue);
            _PageZoomValue = nValue;
        }

        /// <summary>
        /// The page control works out the zoom that fits ViewSize; that value is cached in
        /// PageZoomValue and returned.
        /// </summary>
        public int FitEditorPageToView(Size ViewSize)
        {
            _PageZoomValue = _SydefenPageControl.FitPageToView(ViewSize);
            return _PageZoomValue;
        }

        /// <summary>
        /// Only a ComponentCreateDragAndDropPacket shows the Move effect. Any other payload,
        /// SharedPropertyDragAndDropPacket included, shows None. Errors are logged instead of being
        /// thrown back into WPF's drag loop.
        /// </summary>
        private void UserControl_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(ComponentCreateDragAndDropPacket)) == true)
                {
                    e.Effects = System.Windows.DragDropEffects.Move;
                }
                else
                {
                    e.Effects = System.Windows.DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Creates nothing itself. It only logs the format names of drops that carry neither known
        /// packet type; GetFormats(false) lists native formats only, leaving out the ones the data
        /// could be converted to.
        /// </summary>
        private void UserControl_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                if(e.Data.GetDataPresent(typeof(ComponentCreateDragAndDropPacket)) == false && e.Data.GetDataPresent(typeof(SharedPropertyDragAndDropPacket)) == false)
                {
                // Unknown drop
                    StringBuilder sb = new StringBuilder();
                    var aValues = e.Data.GetFormats(false);
                    if (aValues != null)
                    {
                        foreach(var value in aValues)
                            sb.AppendLine(value);
                    }

                    SimpleTrace.Info("Finding Mouseclick loss UserControl_Drop Unknown format: " + sb.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region HelperMethods
        /// <summary>
        /// Starts from PageID and the user canvas. A matching container is its own logical parent,
        /// giving its ComponentID and container canvas. A matching plain control gives its
        /// ParentID, plus that container's canvas when one is found, otherwise the user canvas. A
        /// missing ID returns PageID and the user canvas.
        /// </summary>
        private PPCID GetIdOfLogicalParent(PPCID id, UIElementCollection ControlCollection, out Canvas LogicalParentCanvas)
        {
            PPCID ParentID = PageID;
            LogicalParentCanvas = GetPageCanvas(false);

            foreach (EditorWrapperControl control in ControlCollection)
            {
                if (id == (PPCID)control.Tag)
                {
                    if (control.Content is SydefenContainerControl)
                    {
                        ParentID = control.ComponentID;
                        LogicalParentCanvas = (control.Content as SydefenContainerControl).GetContainerCanvas();
                        break;
                    }
                    else
                    {
                        ParentID = control.ParentID;
                        
                        SydefenContainerControl containerCtrl = FindParentContainer(ref ParentID);

                        if (containerCtrl != null)
                        {
                            LogicalParentCanvas = containerCtrl.GetContainerCanvas();
                        }

                        break;
                    }
                }
                else
                {
                    if (control.Content is SydefenContainerControl)
                    {
                        SydefenContainerControl containerCtrl = control.Content as SydefenContainerControl;

                        if (containerCtrl != null)
                        {
                            // The recursive call resets LogicalParentCanvas to the user canvas
                            // before searching. A subtree result equal to PageID counts as not
                            // found, so the search goes on to the next sibling.
                            ParentID = GetIdOfLogicalParent(id, containerCtrl.GetChilds(), out LogicalParentCanvas);

                            if (ParentID != PageID)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return ParentID;
        }

        /// <summary>
        /// Matches a control by the PPCID in its Tag. A match whose Content is a container returns
        /// the control from GetOriginalControl. A match that is not a container ends the search
        /// with null rather than looking further. Non-matching containers are searched depth first,
        /// and the first hit stops the loop.
        /// </summary>
        private static SydefenContainerControl GetParentContainerControl(PPCID id, UIElementCollection ControlCollection)
        {
            SydefenContainerControl containerCtrl = null;

            foreach (EditorWrapperControl control in ControlCollection)
            {
                if (id == (PPCID)control.Tag)
                {
                    if (control.Content is SydefenContainerControl)
                    {
                        containerCtrl = (SydefenContainerControl)(object)control.GetOriginalControl();
                    }

                    break;
                }
                else
                {
                    if (control.Content is SydefenContainerControl)
                    {
                        SydefenContainerControl control2 = control.Content as SydefenContainerControl;

                        if (control2 != null)
                        {
                            containerCtrl = GetParentContainerControl(id, control2.GetChilds());

                            if (containerCtrl != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return containerCtrl;
        }

        /// <summary>
        /// Differs from GetParentContainerControl in that the collection's elements are tested as
        /// containers themselves, not through a wrapper's Content, and each is cast to Control.
        /// </summary>
        private static SydefenContainerControl GetParentContainerControlV2(PPCID id, UIElementCollection ControlCollection)
        {
            SydefenContainerControl containerCtrl = null;

            foreach (Control control in ControlCollection)
            {
                if (id == (PPCID)control.Tag)
                {
                    if (control is SydefenContainerControl)
                    {
                        containerCtrl = control as SydefenContainerControl;
                    }

                    break;
                }
                else
                {
                    if (control is SydefenContainerControl)
                    {
                        SydefenContainerControl control2 = control as SydefenContainerControl;

                        if (control2 != null)
                        {
                            containerCtrl = GetParentContainerControlV2(id, control2.GetChilds());

                            if (containerCtrl != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return containerCtrl;
        }

        /// <summary>
        /// Starts with the child's visual parent, so the child's own Tag is never read. Parents
        /// that are not FrameworkElements, or whose Tag is null, are passed over. The first
        /// non-null Tag ends the walk: a PPCID is returned, and any other Tag type leaves the
        /// result at PPCID(0, 0, 0), which is also returned when the root is reached.
        /// </summary>
        private PPCID GetFirstParentIdFromChildControl(DependencyObject child)
        {
            PPCID FirstParentID = new PPCID(0, 0, 0);

            if (child != null)
            {
                DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);

                if (parentObject != null)
                {
                    if (parentObject is FrameworkElement)
                    {
                        object TagObject = (parentObject as FrameworkElement).Tag;

                        if (TagObject != null)
                        {
                            if (TagObject is PPCID)
                            {
                                FirstParentID = (PPCID)TagObject;
                            }
                        }
                        else
                        {
                            FirstParentID = GetFirstParentIdFromChildControl(parentObject);
                        }
                    }
                    else
                    {
                        FirstParentID = GetFirstParentIdFromChildControl(parentObject);
                    }
                }
            }

            return FirstParentID;
        }
        #endregion

        #region EventHandling
        /// <summary>
        /// Passed on in every mode, unlike the mouse events; exceptions from subscribers are logged
        /// and not rethrown.
        /// </summary>
        private void SydefenPageControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (this.OnPageKeyDown != null)
                {
                    OnPageKeyDown(sender, e);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Notifies only outside client mode and simulation, and only when the sender is a
        /// SydefenPageControl. The sender's Tag is cast to PPCID and handed to subscribers.
        /// </summary>
        private void SydefenPageControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_InClientMode == false && sender is SydefenPageControl && IsSimulationOn == false)
                {
                    if (OnNotifyPageClicked != null)
                    {
                        OnNotifyPageClicked((PPCID)(sender as SydefenPageControl).Tag);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same client-mode, sender and simulation checks as the click handler before
        /// passing the original event arguments on.
        /// </summary>
        private void SydefenPageControl_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (_InClientMode == false && sender is SydefenPageControl && IsSimulationOn == false)
                {
                    if (OnPageMouseMove != null)
                    {
                        OnPageMouseMove(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
    }
}
