/*
 * Hosts a page as two canvases, a master layer and a user layer, and routes add, remove, unload
 * and clear calls to one of them by a boolean flag. The page ID lives in Tag. Zoom and fit-to-view
 * scale the whole control through its LayoutTransform. Selection and ID queries walk the user
 * layer recursively, descending into container controls through their child collections, and cast
 * every element they meet to EditorWrapperControl. SetMasterPart replaces the master layer
 * wholesale.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Client.Controls.WPF {
    /// <summary>
    /// Interaction logic for SydefenPageControl.xaml
    /// </summary>
    public partial class SydefenPageControl {
        public SydefenPageControl() {
            InitializeComponent();
        }

        #region "Properties"

        /// <summary>
        /// Backed by Tag rather than a separate field, so anything else written to Tag changes what
        /// this getter casts.
        /// </summary>
        public PPCID PageID {
            get { return (PPCID)this.Tag; }
            set {
                this.Tag = value;
            }
        }

        /// <summary>
        /// The master layer is the first child of _PageCanvas and the user layer the second; the
        /// setter swaps the canvas at index 0 and leaves the user layer alone.
        /// </summary>
        public PageCanvas MasterPagePart {
            get { return (PageCanvas)_PageCanvas.Children[0]; }
            set {
                _PageCanvas.Children[0] = value;
            }
        }
        private PageCanvas UserPagePart
        {
            get { return (PageCanvas)_PageCanvas.Children[1]; }
        }

        #endregion

        #region "public Functions"

        /// <summary>
        /// Empties exactly one layer: false means the user layer, true the master layer. Each child
        /// goes through RemoveControl, and the final Children.Clear() makes sure the layer ends
        /// empty whatever the loop left; nothing is disposed.
        /// </summary>
        public void Clear(bool masterPagePart) {
            if (!masterPagePart) {
                for (int i = 0; i < UserPagePart.Children.Count; i++) {
                    RemoveControl((Control)UserPagePart.Children[i], false);
                }
                UserPagePart.Children.Clear();
            } else {
                for (int i = 0; i < MasterPagePart.Children.Count; i++) {
                    RemoveControl((Control)MasterPagePart.Children[i], false);
                }
                MasterPagePart.Children.Clear();
            }
        }
        /// <summary>
        /// The master layer is emptied first so controls of a previous master page do not remain,
        /// then the given controls are added in list order, which also decides their stacking
        /// order.
        /// </summary>
        public void SetMasterPart(List<EditorWrapperControl> MasterCanvas)
        {
            //remove existing children in MasterCanvas
            Clear(true);

            //Add new Master Canvas Children
            foreach( var control in MasterCanvas)
            {
                AddControl(control, true);
            }

        }

        public void ClearAll() {
            for (int i = 0; i < UserPagePart.Children.Count; i++) {
                RemoveControl((Control)UserPagePart.Children[i], false);
            }
            UserPagePart.Children.Clear();

            for (int i = 0; i < MasterPagePart.Children.Count; i++) {
                RemoveControl((Control)MasterPagePart.Children[i], false);
            }
            MasterPagePart.Children.Clear();
        }

        /// <summary>
        /// Empties both layers and drops Tag and resources; the child controls themselves are not
        /// disposed here.
        /// </summary>
        public void Dispose() {

            this.Tag = null;

            ClearAll();
            if (UserPagePart.Children != null) UserPagePart.Children.Clear();
            if (MasterPagePart.Children != null) MasterPagePart.Children.Clear();
            this.Resources = null;

        }

        /// <summary>
        /// An exception from Children.Add, such as for a control that already has a visual parent,
        /// is traced and swallowed, so the caller gets no signal that the control was not added.
        /// </summary>
        public void AddControl(Control ctrl, bool masterPagePart) {
            try {
                if (!masterPagePart) {
                    UserPagePart.Children.Add(ctrl);
                } else {
                    MasterPagePart.Children.Add(ctrl);
                }
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Removing a control that is not in the chosen layer does nothing. Setting the parameter
        /// to null changes only the local copy, so the control and the caller's reference stay
        /// alive.
        /// </summary>
        public void RemoveControl(Control ctrl, bool masterPagePart) {
            if (!masterPagePart) {
                UserPagePart.Children.Remove(ctrl);
                ctrl = null;
            } else {
                MasterPagePart.Children.Remove(ctrl);
                ctrl = null;
            }

            ctrl = null;
        }

        public void UnloadControl(Control ctrl, bool masterPagePart) {
            if (!masterPagePart) {
                UserPagePart.Children.Remove(ctrl);
            } else {
                MasterPagePart.Children.Remove(ctrl);
            }
        }

        /// <summary>
        /// Returns the live canvas, so changes made through it change the page directly.
        /// </summary>
        public PageCanvas GetPageCanvas(bool GetMasterPageCanvas) {
            PageCanvas canv = null;
            if (GetMasterPageCanvas) {
                canv = MasterPagePart;
            } else {
                canv = UserPagePart;
            }
            return canv;
        }

        public System.Windows.Controls.UIElementCollection GetControlCollection(bool MasterPagePart) {
            return (MasterPagePart ? this.MasterPagePart.Children : this.UserPagePart.Children);
        }

        /// <summary>
        /// Percent to scale factor: 150 becomes 1.5 on both axes. The new transform replaces any
        /// earlier one, including one set by FitPageToView.
        /// </summary>
        public void Zoom(int nValue) {

            // zoom to percentage
            double sf = nValue / 100.0;

            ScaleTransform st = new ScaleTransform(sf, sf);
            this.LayoutTransform = st;
        }

        /// <summary>
        /// Takes the smaller of the width and height ratios so the whole page fits and keeps its
        /// aspect ratio. Example: view 800x600, page 400x400 gives 2.0 and 1.5, so the page is
        /// scaled by 1.5 and 150 is returned.
        /// </summary>
        public int FitPageToView(Size ViewSize) {

            int nRet = 100;   // 100 percent

            try {

                // determine zoom factor
                double dXZoom = ViewSize.Width / this.ActualWidth;
                double dYZoom = ViewSize.Height / this.ActualHeight;

                double dZoom = Math.Min(dXZoom, dYZoom);
                if (!double.IsNaN(dZoom) && !double.IsInfinity(dZoom)) {
                    ScaleTransform st = new ScaleTransform(dZoom, dZoom);
                    this.LayoutTransform = st;
                }

                // If the minimum ratio is NaN or infinite, as when the page has no measured size
                // yet, no transform was applied and Convert.ToInt32 throws; the exception is
                // traced and 100 is returned.
                nRet = Convert.ToInt32(Math.Round(dZoom * 100));
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
            }

            return nRet;
        }

        /// <summary>
        /// Smallest size that still shows every user-layer control: the largest right and bottom
        /// edges of their bounding boxes. An empty layer gives 0x0, and master-layer controls are
        /// not counted.
        /// </summary>
        public Size GetPossibleMinSize() {

            Size size = new Size(0, 0);
            for (int i = 0; i < UserPagePart.Children.Count; i++) {
                var br = ControlHelper.GetBoundingBox((Control)UserPagePart.Children[i]);
                size.Height = Math.Max(br.Bottom, size.Height);
                size.Width = Math.Max(br.Right, size.Width);
            }

            return size;
        }

        #region "Handle Selection"

        public List<Control> GetListOfSelectedControls() {

            return RecursiveGetSelectedControls(UserPagePart.Children);
        }

        /// <summary>
        /// Depth-first: a selected container comes before its selected descendants, and a
        /// container's children are searched whether or not the container itself is selected. Every
        /// element must be an EditorWrapperControl, or the foreach cast throws.
        /// </summary>
        List<Control> RecursiveGetSelectedControls(UIElementCollection ControlCollection) {
            List<Control> lc = new List<Control>();

            foreach (EditorWrapperControl ewc in ControlCollection) {
                if (ewc.Content is SydefenContainerControl) {
                    // container control

                    if (ewc.IsSelected) {
                        lc.Add(ewc);
                    }
                    var cRes = RecursiveGetSelectedControls((ewc.Content as SydefenContainerControl).GetChilds());
                    lc.AddRange(cRes);
                } else if (ewc.IsSelected) {
                    lc.Add(ewc);
                }

            }

            return lc;
        }


        /// <summary>
        /// Top-level wrappers are matched by their Tag and then searched inside when they hold a
        /// container; a wrapper whose Tag is not a PPCID is skipped together with its contents.
        /// Returns null if nothing matches.
        /// </summary>
        EditorWrapperControl GetControl(PPCID ComponentID) {
            EditorWrapperControl ret = null;
            foreach (EditorWrapperControl ewc in UserPagePart.Children) {
                if (ewc.Tag is PPCID) {
                    if ((PPCID)ewc.Tag == ComponentID) {
                        ret = ewc;
                        break;
                    }
                    // wc.Content is SydefenContainerControl
                    if (ret == null && ewc.Content is SydefenContainerControl) {
                        var eca = ewc.Content as SydefenContainerControl;
                        ret = RecursiveGetControl(ComponentID, eca.GetChilds());

                        if (ret != null) break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Nested levels compare ComponentID instead of Tag and skip elements that are not
        /// EditorWrapperControl; the first match in depth-first order ends the search.
        /// </summary>
        EditorWrapperControl RecursiveGetControl(PPCID ComponentID, UIElementCollection col) {
            EditorWrapperControl ret = null;
            foreach (Control ctrl in col) {
                if (ctrl is EditorWrapperControl) {
                    var cont = ctrl as EditorWrapperControl;
                    if (cont != null) {
                        if (cont.ComponentID == ComponentID) {
                            ret = cont;
                            break;
                        }
                        // wc.Content is SydefenContainerControl
                        if (cont.Content is SydefenContainerControl) {
                            var eca = cont.Content as SydefenContainerControl;
                            ret = RecursiveGetControl(ComponentID, eca.GetChilds());

                            if (ret != null) break;
                        }
                    } // cont != null
                } // ctrl is EditorWrapperControl
            }

            return ret;
        }

        /// <summary>
        /// Collects the IDs of all direct and indirect children of a container, not the container's
        /// own ID. An unknown ID or a non-container component gives an empty list.
        /// </summary>
        public PPCIDList GetChildIDs(PPCID idComponent) {
            PPCIDList lst = new PPCIDList();

            var ewc = GetControl(idComponent);
            if (ewc != null && ewc.Content is SydefenContainerControl) {
                // control is a container control
                var ec = ewc.Content as SydefenContainerControl;
                RecursiveGetChildIDs(ec.GetChilds(), lst);
            }

            return lst;
        }

        /// <summary>
        /// A container's ID comes from its content's Tag, a plain control's from its wrapper's Tag;
        /// plain wrappers without a PPCID tag are left out. Each parent's ID comes before its
        /// children's.
        /// </summary>
        void RecursiveGetChildIDs(UIElementCollection ControlCollection, PPCIDList lst) {
            foreach (EditorWrapperControl ewc in ControlCollection) {
                if (ewc.Content is SydefenContainerControl) {
                    // container control
                    var ec = ewc.Content as SydefenContainerControl;
                    lst.Add((PPCID)ec.Tag);

                    // call recursive function for child element
                    RecursiveGetChildIDs(ec.GetChilds(), lst);
                } else if (ewc.Tag != null && ewc.Tag is PPCID) {
                    // normal sydefen control
                    PPCID cid = (PPCID)ewc.Tag;
                    lst.Add(cid);
                }
            }
        }


        /// <summary>
        /// Like GetListOfSelectedControls, but keeps only selected controls whose parent is the
        /// page itself, so selected controls inside a container are dropped even though the walk
        /// reaches them.
        /// </summary>
        public List<Control> GetListOfSelectedRootControls() {
            return RecursiveGetSelectedRootControls(UserPagePart.Children);
        }

        List<Control> RecursiveGetSelectedRootControls(UIElementCollection ControlCollection) {
            List<Control> lcRet = new List<Control>();

            foreach (EditorWrapperControl ewc in ControlCollection) {
                if (ewc.Content is SydefenContainerControl) {
                    // container control
                    AddToListIfControlIsRootNode(lcRet, ewc);

                    var lcRes = RecursiveGetSelectedRootControls((ewc.Content as SydefenContainerControl).GetChilds());
                    lcRet.AddRange(lcRes);
                } else {
                    AddToListIfControlIsRootNode(lcRet, ewc);
                }

            }

            return lcRet;
        }


        void AddToListIfControlIsRootNode(List<Control> lcRet, EditorWrapperControl control) {
            if (control.IsSelected)
                if (control.ParentID.IsPage()) {
                    lcRet.Add(control);
                }
        }
        #endregion
        #endregion

    }
}
