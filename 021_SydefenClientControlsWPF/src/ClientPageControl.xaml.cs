/*
 * Hosts one page of the client as a canvas and places wrapped component controls on it, either
 * directly or inside container controls nested on the page. Adding, removing and unloading all
 * resolve the parent ID by a depth-first search through the canvas children and each container's
 * children. When no container matches, they fall back to the canvas. The page ID lives in the
 * control's Tag, the same place the wrappers keep their component IDs. Dispose walks the page view
 * model's component tree so that children are taken down before their parents.
 */
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions; 
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Client.Controls.WPF
{
    /// <summary>
    /// Interaktionslogik für ClientPageControl.xaml
    /// </summary>
    public partial class ClientPageControl : UserControl, IClientPageView
    {

        /// <summary>
        /// Last time the page was used; it stays DateTime.MinValue until Initialize or the setter
        /// supplies a value.
        /// </summary>
        private DateTime _LastAccess = DateTime.MinValue;

        private bool _IsMasterPage = false;

        public bool HoldInCache { get; set; }

        public DateTime LastAccess
        {
            get { return _LastAccess; }
            set { _LastAccess = value; }
        }

        public PPCID PageID
        {
            // The page ID is kept in the control's Tag rather than a field, and the getter casts
            // whatever Tag currently holds.
            get { return (PPCID)this.Tag; }
            set { this.Tag = value; }
        }

        public PPCID MasterPageID { get; set; }

        public bool IsMasterPage
        {
            get { return _IsMasterPage; }
            set
            {
                _IsMasterPage = value;
            }
        }

        public Brush BackgroundBrush { get; set; }
        public bool TakeBackgroundFromMasterPage { get; set; }


        /// <summary>
        /// The view model becomes the DataContext before InitializeComponent, so the markup's
        /// bindings resolve against it as soon as they are created.
        /// </summary>
        public ClientPageControl(SydefenPageViewModel PageViewModel)
        {
            this.DataContext = PageViewModel;
            InitializeComponent();

            
            // The brush is looked up in application resources under the string form of the view
            // model's brush ID. TryFindResource yields null for a missing key and the as-cast
            // yields null for a resource that is not a Brush, so BackgroundBrush can be null.
            this.BackgroundBrush = Application.Current.TryFindResource(PageViewModel.BackgroundBrush.ID.ToString()) as Brush;
            TakeBackgroundFromMasterPage = PageViewModel.TakeBackgroundFromMasterPage;
        }

        /// <summary>
        /// A null MasterPageID argument keeps any master page ID already set, and the emptiness
        /// test below uses the resulting value, so the assignment has to come before the test.
        /// </summary>
        public void Initialize(PPCID pageID, string sPageName, DateTime LastAccess, PPCID? MasterPageID = null)
        {
            if (MasterPageID != null)
                this.MasterPageID = MasterPageID.Value;
            this.PageID = pageID;
            this._LastAccess = LastAccess;

            // With a master page the canvas background is cleared, which leaves the canvas itself
            // transparent.
            if (!this.MasterPageID.IsEmpty())
                this.pageCanvas.Background = null;

        }

        public void AddControl(System.Windows.Controls.Control ctrl)
        {
            pageCanvas.Children.Add(ctrl);
        }

        /// <summary>
        /// Adds the controll to the container control, specified by ParentID. In case the Container could not be found in childs, the ctrl will
        /// be added to the Page Container
        /// </summary>
        /// <param name="ParentID"></param>
        /// <param name="ctrl"></param>
        public void AddControl(PPCID ParentID, System.Windows.Controls.Control ctrl)
        {
            // An empty parent ID adds nothing and returns silently.
            if (ParentID.IsEmpty())
                return;

            // The as-casts assume ctrl is an EditorWrapperControl; for any other control the first
            // property access throws NullReferenceException before Add, the catch traces it, and
            // the control is not added.
            try
            {
                // Page-level parents go straight onto the canvas, and the wrapper records that it
                // is not inside a container.
                if (ParentID.IsPage())
                {
                    (ctrl as EditorWrapperControl).ParentID = ParentID;
                    (ctrl as EditorWrapperControl).IsSydefenContainerChild = false;
                    pageCanvas.Children.Add(ctrl);
                }
                else
                {
                    // For any other parent the container tree is searched; if no wrapper with that
                    // ID holds a container, the control lands on the canvas instead but still
                    // records the requested ParentID.
                    SydefenContainerControl editCntrl = FindParentContainer(ref ParentID);

                    if (null != editCntrl)
                    {
                        (ctrl as EditorWrapperControl).ParentID = ParentID;
                        (ctrl as EditorWrapperControl).IsSydefenContainerChild = true;
                        editCntrl.AddControl(ctrl);
                    }
                    else
                    {
                        (ctrl as EditorWrapperControl).ParentID = ParentID;
                        (ctrl as EditorWrapperControl).IsSydefenContainerChild = false;
                        pageCanvas.Children.Add(ctrl);
                     }
                }

            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        public void Clear(bool MasterPagePart)
        {
            // Each RemoveControl call can shrink Children, so the loop walks the index downwards
            // and no element shifts into a slot that is still to be visited.
            for (int i = pageCanvas.Children.Count - 1; i >= 0; i--)
            {
                Control ctrl = pageCanvas.Children[i] as Control;
                this.pageCanvas.RemoveControl(ctrl);
            }
        }

        public void RemoveControl(PPCID ParentID, System.Windows.Controls.Control ctrl)
        {
            try
            {
                // Only wrapper controls are removed; any other control type is ignored without a
                // trace.
                if (ctrl is EditorWrapperControl)
                {
                    
                    // The same parent lookup as AddControl decides whether the control is taken
                    // out of a container or off the canvas.
                    SydefenContainerControl editCntrl = FindParentContainer(ref ParentID);

                    if (null != editCntrl)
                    {
                        editCntrl.RemoveControl(ctrl);
                    }
                    else
                    {
                        pageCanvas.RemoveControl(ctrl);
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        public void UnloadControl(PPCID ParentID, System.Windows.Controls.Control ctrl)
        {
            // Unlike RemoveControl this has no exception handling, and the canvas fallback removes
            // the control from Children directly.
            if (ctrl is EditorWrapperControl)
            {
                
                SydefenContainerControl editCntrl = FindParentContainer(ref ParentID);

                if (null != editCntrl)
                {
                    editCntrl.UnloadControl(ctrl);
                }
                else
                {
                    pageCanvas.Children.Remove(ctrl);
                }
            }
        }

        public void Dispose()
        {
            // Collects the IDs of all components below this page in parent-before-child order,
            // then walks the list backwards so every child is removed and disposed before its
            // container. For page P with children A and B, where A holds A1, the list is A, B, A1
            // and removal runs A1, B, A.
            PPCIDList _ParentsControlCache = new PPCIDList();
            SydefenPageViewModel pVm = DataContext as SydefenPageViewModel;

            try
            {
                this.SortComponentsFromRootToTop(pVm.ViewModels.Values, _ParentsControlCache, PageID);

                for (int i = _ParentsControlCache.Count - 1; i >= 0; i--)
                {
                    SydefenComponentViewModel ecvm = (SydefenComponentViewModel)pVm.ViewModels[_ParentsControlCache[i]];
                    if (null != ecvm)
                    {
                        this.RemoveControl(_ParentsControlCache[i], ecvm.Ctrl);
                        // After disposal the view model's Ctrl is cleared so it no longer refers
                        // to the disposed wrapper.
                        if (ecvm.Ctrl != null)
                        {
                            ((EditorWrapperControl)ecvm.Ctrl).Dispose();
                            ecvm.Ctrl = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure stops the teardown at that point and is only traced, so the remaining
                // controls stay where they are.
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// returns the parent as SydefenContainerControl
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        private SydefenContainerControl FindParentContainer(ref PPCID ParentID)
        {
            // Searches the canvas children depth-first for the wrapper whose Tag equals ParentID
            // and returns its container control, or null.
            SydefenContainerControl retC = GetParentContainerControl(ParentID, this.pageCanvas.Children);

            if (null == retC)
                retC = GetParentContainerControl(ParentID, this.pageCanvas.Children);

            return retC;
        }

        /// <summary>
        /// returns the parent as SydefenContainerControl
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ControlCollection"></param>
        /// <returns></returns>
        private static SydefenContainerControl GetParentContainerControl(PPCID id, UIElementCollection ControlCollection)
        {
            SydefenContainerControl ret = null;

            // The foreach casts every child to EditorWrapperControl, so a child of any other type
            // throws InvalidCastException.
            foreach (EditorWrapperControl ec in ControlCollection)
            {
                // A wrapper whose Tag matches ends the scan of this collection: its container is
                // returned if it wraps one, otherwise null is returned from this level.
                if (id == (PPCID)ec.Tag)
                {
                    if (!(ec.Content is SydefenContainerControl))
                        break;

                    ret = (SydefenContainerControl)ec.GetOriginalControl();
                    break;
                }
                else if (ec.Content is SydefenContainerControl)
                {
                    SydefenContainerControl tmpCtrl = ec.Content as SydefenContainerControl;
                    if (null != tmpCtrl)
                    { 
                        ret = GetParentContainerControl(id, tmpCtrl.GetChilds());
                        if (null != ret)
                            break;
                    }
                
                }
            }

            return ret;
        }

        /// <summary>
        /// Sortrt die gefunden Controls für die Vererbungsbeziehung
        /// </summary>
        /// <param name="UnsortedCompList"></param>
        /// <param name="SortedCompList"></param>
        /// <param name="iD"></param>
        private void SortComponentsFromRootToTop(ICollection UnsortedCompList, PPCIDList SortedCompList, PPCID iD)
        {
            // Appends all direct children of iD, then recurses into each one, so every component
            // appears after its parent; each call scans the whole collection again.
            PPCIDList SortedPCIDList = this.GetSpecificComponentsFromCurrentSelection(UnsortedCompList, id => id.Parent == iD);

            SortedCompList.AddRange(SortedPCIDList);

            foreach (PPCID Id in SortedPCIDList)
            {
                this.SortComponentsFromRootToTop(UnsortedCompList, SortedCompList, Id);
            }
        }


        /// <summary>
        /// Returns the IDs of the component view models in the list that match the predicate
        /// </summary>
        /// <param name="list">the component view models</param>
        /// <param name="pred">the condition a component has to meet</param>
        private PPCIDList GetSpecificComponentsFromCurrentSelection(ICollection list, Predicate<SydefenComponentViewModel> pred)
        {
            PPCIDList ret = new PPCIDList();

            // Every item in the collection is cast to SydefenComponentViewModel; other types throw
            // InvalidCastException.
            foreach (SydefenComponentViewModel ecvm in list)
            {
                if (pred(ecvm))
                {
                    ret.Add(ecvm.ID);
                }
            }

            return ret;
        }

        /// <summary>
        /// A container match removes the control from there; otherwise the two-argument overload
        /// runs, which looks the container up again and then takes the control off the canvas.
        /// </summary>
        public void RemoveControl(PPCID ParentID, Control ctrl, bool MasterPagePart)
        {
            if (ctrl is EditorWrapperControl)
            {
                SydefenContainerControl editCntrl = FindParentContainer(ref ParentID);

                if (null != editCntrl)
                {
                    editCntrl.RemoveControl(ctrl);                
                }
                else
                {
                    this.RemoveControl(ParentID, ctrl);                
                }
            }
        }
    }
}
