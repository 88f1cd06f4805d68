namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
   using Sydefen.ComponentModel.Facade;
   using Sydefen.Component.Definitions;
   using Sydefen.ComponentProvider.BasicControls.WPF;
   using Sydefen.Definitions;
   using Sydefen.Definitions.IDs;
   using Sydefen.Utils;
   using System.Collections.Generic;
   using System.Windows.Controls;
   using System.Windows.Input;
   using System;
   using System.Windows;
   using System.Windows.Media;
   using Sydefen.ComponentProvider.ControlsVisible.WPF.MakroPanel;

   /// <summary>
   /// Interaction logic for SydefenPageControl.xaml
   /// </summary>
   public partial class SydefenPageControl : UserControl
   {
      /// <summary>
      /// Zoom in percent: 100 means scale 1.0. Ctrl plus mouse wheel changes it in steps of 2.
      /// </summary>
      private Int32 ZoomValue = 100;
      /// <summary>
      /// REM: This is important for a matrix control containing an embedded document control (a page)
      /// Without this there are rendering issues when zooming in.
      /// </summary>
      public SydefenPageControl()
      {
         RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.Default;
         int t = RenderCapability.Tier >> 16; // shift by 16 bits to get the tier number
         this.InitializeComponent();
      }

      /// <summary>
      /// Only acts while Ctrl is held; without Ctrl the wheel event passes on untouched.
      /// </summary>
      private void SydefenPageControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
      {
         if(Keyboard.Modifiers == ModifierKeys.Control)
         {
            if(e.Delta > 0)
            {
               ZoomValue += 2;
            }
            else
            {
               // The value only shrinks while above 10, so from the start value of 100 it bottoms
               // out at 10. There is no upper bound.
               if(ZoomValue > 10) { ZoomValue -= 2; }
            }
            this.Zoom(ZoomValue);
            // Precondition: this page sits in a Grid whose parent is an
            // SydefenEditorPageWrapperControl. Any other host makes a cast yield null and the next
            // line throws. The wrapper gets the same zoom value so both stay in step.
            SydefenEditorPageWrapperControl masterPageWrapper = ((this.Parent as Grid).Parent as SydefenEditorPageWrapperControl);
            masterPageWrapper.ZoomPage(ZoomValue);
            // Marking the event handled keeps the wheel from also scrolling the surrounding view.
            e.Handled = true;
         }
      }

      /// <summary>
      /// Access id of page.
      /// </summary>
      public PPCID PageID { get { return (PPCID)Tag; } set { Tag = value; } }

      /// <summary>
      /// Relies on the XAML order: child 0 is the master part and child 1 the user part. The user
      /// part comes later, so it draws on top. Reordering the XAML swaps both properties.
      /// </summary>
      private PageCanvas MasterPagePart
      {
         get { return (PageCanvas)_PageCanvas.Children[0]; }
      }
      private PageCanvas UserPagePart
      {
         get { return (PageCanvas)_PageCanvas.Children[1]; }
      }

      /// <summary>
      /// Remove all components (Sydefen.ComponentProvider.ControlsBase.WPF.EditorWrapperControl) from EditorControl.
      /// Except the SydefenPageControl itself, which is not part of the canvas itself.
      /// </summary>
      public void Clear(Boolean masterPagePart)
      {
         // Only the chosen part is emptied. Controls are removed from the canvas, not disposed.
         if(!masterPagePart)
         {
            for(int i = 0; i < UserPagePart.Children.Count; i++)
            {
               Control c = (Control)UserPagePart.Children[i];
               UserPagePart.Children.Remove(c);
               c = null;
            }
            UserPagePart.Children.Clear();
         }
         else
         {
            for(int i = 0; i < MasterPagePart.Children.Count; i++)
            {
               Control c = (Control)MasterPagePart.Children[i];
               MasterPagePart.Children.Remove(c);
               c = null;
            }
            MasterPagePart.Children.Clear();
         }
      }

      /// <summary>
      /// Remove all components (Sydefen.ComponentProvider.ControlsBase.WPF.EditorWrapperControl) from EditorControl.
      /// Except the SydefenPageControl itself, which is not part of the canvas itself.
      /// </summary>
      public void ClearAll()
      {
         for(Int32 i = 0; i < UserPagePart.Children.Count; i++)
         {
            Control c = (Control)UserPagePart.Children[i];
            UserPagePart.Children.Remove(c);
            c = null;
         }
         UserPagePart.Children.Clear();
         for(Int32 i = 0; i < MasterPagePart.Children.Count; i++)
         {
            Control c = (Control)MasterPagePart.Children[i];
            MasterPagePart.Children.Remove(c);
            c = null;
         }
         MasterPagePart.Children.Clear();
      }

      /// <summary>
      /// Dispose object and all child objects and clear all
      /// </summary>
      public void Dispose()
      {
         // Tag holds PageID, so the page id is dropped before the children are removed.
         Tag = null;
         ClearAll();
         if(UserPagePart.Children != null)
         {
            UserPagePart.Children.Clear();
         }
         if(MasterPagePart.Children != null)
         {
            MasterPagePart.Children.Clear();
         }
         // Dropping Content and Resources detaches the canvas tree from this control.
         Content = null;
         Resources = null;
      }

      /// <summary>
      /// Add specified component to EditorControl.
      /// </summary>
      public void AddControl(Control ctrl, Boolean masterPagePart)
      {
         if(!masterPagePart)
         {
            UserPagePart.Children.Add(ctrl);
         }
         else
         {
            MasterPagePart.Children.Add(ctrl);
         }
      }

      /// <summary>
      /// Remove specified component from EditorControl, do not dispose.
      /// </summary>
      public void RemoveControl(Control ctrl, Boolean masterPagePart)
      {
         if(!masterPagePart)
         {
            UserPagePart.Children.Remove(ctrl);
            ctrl = null;
         }
         else
         {
            MasterPagePart.Children.Remove(ctrl);
            ctrl = null;
         }
      }
      /// <summary>
      /// Remove specified component from EditorControl, do not dispose.
      /// </summary>
      public void UnloadControl(Control ctrl, Boolean masterPagePart)
      {
         if(!masterPagePart)
         {
            UserPagePart.Children.Remove(ctrl);
         }
         else
         {
            MasterPagePart.Children.Remove(ctrl);
         }
      }

      /// <summary>
      /// Get Page Canvas for page as control embedded in a page library.
      /// </summary>
      public PageCanvas GetPageCanvas(Boolean GetMasterPageCanvas)
      {
         PageCanvas pc = null;

         if(GetMasterPageCanvas)
         {
            pc = MasterPagePart;
         }
         else
         {
            pc = UserPagePart;
         }
         return pc;
      }

      /// <summary>
      /// Returns reference to root child control collection.
      /// Use it to add all components which were an editor root children previously.
      /// </summary>
      public UIElementCollection GetControlCollection(Boolean bMasterPagePart)
      {
         if(bMasterPagePart)
         {
            return MasterPagePart.Children;
         }
         else
         {
            return UserPagePart.Children;
         }
      }

      /// <summary>
      /// Returns a sorted collection of EditorWrapperControls containing parent and all of its children.
      /// </summary>
      public EditorWrapperControlList GetCompleteControlCollectionParentChildOrdered(Boolean bMasterPagePart)
      {
         if(bMasterPagePart)
         {
            return GetCompleteMasterPageControlCollection();
         }
         else
         {
            return GetCompleteUserPageControlCollection();
         }
      }

      private EditorWrapperControlList GetCompleteMasterPageControlCollection()
      {
         EditorWrapperControlList lstRet = new EditorWrapperControlList();
         AddControlsInParentChildOrder(MasterPagePart.Children, lstRet);
         return lstRet;
      }

      /// <summary>
      /// Only top-level entries whose ParentID is a page are taken. Each container then appends its
      /// descendants depth-first, so a parent always precedes its children. Example: a page with A
      /// (holding B and C) and then D gives A, B, C, D.
      /// </summary>
      private static void AddControlsInParentChildOrder(UIElementCollection col, EditorWrapperControlList ewcl)
      {
         foreach(var v in col)
         {
            if(v is EditorWrapperControl ewc)
            {
               if(ewc.ParentID.IsPage())
               {
                  ewcl.Add(ewc);
                  if(ewc.IsSydefenContainerControl)
                  {
                     AddControlsInParentChildOrder2(ewc, ewcl);
                  }
               }
            }
         }
      }

      private static void AddControlsInParentChildOrder2(EditorWrapperControl ewcParent, EditorWrapperControlList ewcl)
      {
         if(ewcParent.Content is SydefenContainerControl ec)
         {
            foreach(var v in ec.GetChilds())
            {
               if(v is EditorWrapperControl ewc)
               {
                  // Only children whose ParentID is this container are taken. Entries shown inside
                  // it but owned elsewhere are skipped, along with their subtrees.
                  if(ewc.ParentID == ewcParent.ComponentID)
                  {
                     ewcl.Add(ewc);
                     AddControlsInParentChildOrder2(ewc, ewcl);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Returns collection of the parent and all children.
      /// </summary>
      public EditorWrapperControlList GetControlCollectionFromComponent(PPCID idComponent, Boolean bMasterPagePart)
      {
         // Returns an empty list when the id is not found in the chosen part.
         EditorWrapperControlList lstRet = new EditorWrapperControlList();
         EditorWrapperControl parent = null;
         if(bMasterPagePart)
         {
            parent = RecursiveGetControl(idComponent, MasterPagePart.Children);
         }
         else
         {
            parent = RecursiveGetControl(idComponent, UserPagePart.Children);
         }
         if(parent != null)
         {
            lstRet.Add(parent);
            if(parent.IsSydefenContainerControl)
            {
               AddControlsInParentChildOrder2(parent, lstRet);
            }
         }
         return lstRet;
      }

      private EditorWrapperControlList GetCompleteUserPageControlCollection()
      {
         EditorWrapperControlList list = new EditorWrapperControlList();
         AddControlsInParentChildOrder(UserPagePart.Children, list);
         return list;
      }

      /// <summary>
      /// Zoom content
      /// </summary>
      public void Zoom(int nValue)
      {
         // Example: 150 gives a scale of 1.5. LayoutTransform makes layout reserve the scaled
         // size, so surrounding scroll areas follow it.
         double valueDbl = nValue / 100.0;
         ScaleTransform transform = new System.Windows.Media.ScaleTransform(valueDbl, valueDbl);
         LayoutTransform = transform;
      }

      /// <summary>
      /// Fit page on view.
      /// </summary>
      public int FitPageToView(Size ViewSize)
      {
         // Returns the applied zoom in percent, or 100 when an exception is caught.
         var nRet = 100;
         try
         {
            // Example: a view of 420x594 on a page of 210x297 gives 2 on both axes, so 200 is
            // returned. Min keeps the whole page visible. If Width or Height is unset (NaN), the
            // transform stays unchanged. Converting NaN to Int32 then throws, and the catch
            // returns 100.
            double zoomX = ViewSize.Width / this.Width;
            double zoomY = ViewSize.Height / this.Height;
            var val = Math.Min(zoomX, zoomY);

            if(!Double.IsNaN(val))
            {
               var transform = new ScaleTransform(val, val);
               LayoutTransform = transform;
            }
            nRet = Convert.ToInt32(Math.Round(val * 100));
         }
         catch(Exception ex)
         {
            SimpleTrace.Error(ex.ToString());
         }

         return nRet;
      }

      /// <summary>
      /// Get the Size of all controls placed on the page. The size of the parent will include all its childs with its appropriate size.
      /// </summary>
      public Size GetPossibleMinSize()
      {
         // Measures the user part only, from the canvas origin. An empty page gives 0x0.
         Size sz = new Size(0, 0);
         for(int i = 0; i < UserPagePart.Children.Count; i++)
         {
            Control c = (Control)UserPagePart.Children[i];
            Rect rc = ControlHelper.GetBoundingBox(c);
            sz.Height = Math.Max(rc.Bottom, sz.Height);
            sz.Width = Math.Max(rc.Right, sz.Width);
         }
         return sz;
      }

      /// <summary>
      /// Get List of references to all currently selected controls which can be manipulated. (Not only root level!)
      /// </summary>
      public List<Control> GetListOfSelectedControls()
      {
         List<Control> lstRet = new List<Control>();

         lstRet = RecursiveGetSelectedControls(UserPagePart.Children);

         return lstRet;
      }

      /// <summary>
      /// Every child must be an EditorWrapperControl, or the foreach cast throws. A selected
      /// container and its selected descendants are all returned.
      /// </summary>
      private List<Control> RecursiveGetSelectedControls(UIElementCollection ControlCollection)
      {
         List<Control> lstRet = new List<Control>();
         foreach(EditorWrapperControl ewc in ControlCollection)
         {
            if(ewc.Content is SydefenContainerControl)
            {
               if(ewc.IsSelected == true)
               {
                  lstRet.Add(ewc);
               }
               lstRet.AddRange(RecursiveGetSelectedControls((ewc.Content as SydefenContainerControl).GetChilds()));
            }
            else
            {
               if(ewc.IsSelected == true)
               {
                  lstRet.Add(ewc);
               }
            }
         }
         return lstRet;
      }

      /// <summary>
      /// Get reference to the top level EditorWrapperControl which is containing a component itself.
      /// Note: if other components next to this component are also within this editor wrapper control, the properties of the wrapping editor wrapper control have to be configured appropriately.
      /// </summary>
      private EditorWrapperControl GetControl(PPCID ComponentID)
      {
         // Searches the user part only. Top-level wrappers are matched by Tag and nested ones by
         // ComponentID. A top-level child whose Tag is not a PPCID is neither matched nor searched
         // into.
         EditorWrapperControl retliClCtrl = null;

         foreach(EditorWrapperControl ewc in UserPagePart.Children)
         {
            if(ewc.Tag is PPCID)
            {
               if((PPCID)ewc.Tag == ComponentID)
               {
                  retliClCtrl = ewc;
                  break;
               }
               else
               {
                  if(retliClCtrl == null && ewc.Content is SydefenContainerControl)
                  {
                     SydefenContainerControl cc = ewc.Content as SydefenContainerControl;
                     retliClCtrl = RecursiveGetControl(ComponentID, cc.GetChilds());
                     if(retliClCtrl != null)
                     {
                        break;
                     }
                  }
               }
            }
         }
         return retliClCtrl;
      }

      /// <summary>
      /// Get reference to the child level EditorWrapperControl which is containing a component itself.
      /// </summary>
      private EditorWrapperControl RecursiveGetControl(PPCID ComponentID, UIElementCollection col)
      {
         // Depth-first, and the first match wins. Returns null when the id is absent.
         EditorWrapperControl retliClCtrl = null;
         foreach(Control ewc in col)
         {
            if(ewc is EditorWrapperControl)
            {
               EditorWrapperControl c = ewc as EditorWrapperControl;
               if(c != null)
               {
                  if(c.ComponentID == ComponentID)
                  {
                     retliClCtrl = c;
                     break;
                  }
                  else
                  {
                     if(c.Content is SydefenContainerControl)
                     {
                        SydefenContainerControl cc = c.Content as SydefenContainerControl;
                        retliClCtrl = RecursiveGetControl(ComponentID, cc.GetChilds());
                        if(retliClCtrl != null)
                        {
                           break;
                        }
                     }
                  }
               }
            }
         }
         return retliClCtrl;
      }

      /// <summary>
      /// Get the IDs of the direct childs of the control denoted by idComponent (PPCID).
      /// The IDs are from root of hierarchy and direct child first down to childs childs of hierarchy.
      /// </summary>
      public PPCIDList GetChildIDs(PPCID idComponent)
      {
         // Returns an empty list when the component is not found or is not a container. For a
         // MakroPanelControl, the children of its opened canvas are appended after its regular
         // children.
         PPCIDList IDs = new PPCIDList();

         EditorWrapperControl ewc = GetControl(idComponent);

         if(ewc != null)
         {
            if(ewc.Content is SydefenContainerControl)
            {
               SydefenContainerControl ecc = ewc.Content as SydefenContainerControl;
               RecursiveGetChildIDs(ecc.GetChilds(), IDs);
               if(ewc.Content is MakroPanelControl)
               {
                  RecursiveGetChildIDs((ewc.Content as MakroPanelControl).GetCanvasOpendChild(), IDs);
               }
            }
         }
         return IDs;
      }

      private void RecursiveGetChildIDs(UIElementCollection ControlCollection, PPCIDList lst)
      {
         // A container contributes the ID in its content's Tag; a leaf contributes its wrapper's
         // Tag. Leaves without a PPCID Tag are skipped.
         foreach(EditorWrapperControl ewc in ControlCollection)
         {
            if(ewc.Content is SydefenContainerControl)
            {
               SydefenContainerControl ecc = ewc.Content as SydefenContainerControl;
               lst.Add((PPCID)ecc.Tag);
               RecursiveGetChildIDs(ecc.GetChilds(), lst);
            }
            else
            {
               if(ewc.Tag != null && ewc.Tag is PPCID)
               {
                  PPCID refID = (PPCID)ewc.Tag;
                  lst.Add(refID);
               }
            }
         }
      }

      /// <summary>
      /// Get List of references to all currently selected EditorWrapperControls which can be manipulated. Note: Only selected root level nodes are accessed!
      /// </summary>
      public List<Control> GetListOfSelectedRootControls()
      {
         List<Control> lstRet = new List<Control>();

         lstRet = RecursiveGetSelectedRootControls(UserPagePart.Children);

         return lstRet;
      }

      /// <summary>
      /// Descends into every container, selected or not. A selected child under a selected parent
      /// is filtered out by HasSelectedParents, so only the topmost selected items remain.
      /// </summary>
      private List<Control> RecursiveGetSelectedRootControls(UIElementCollection ControlCollection)
      {
         List<Control> lstRet = new List<Control>();
         foreach(EditorWrapperControl ewc in ControlCollection)
         {
            if(ewc.Content is SydefenContainerControl)
            {
               AddToListIfControlIsRootNode(lstRet, ewc);
               lstRet.AddRange(RecursiveGetSelectedRootControls((ewc.Content as SydefenContainerControl).GetChilds()));
               // special content of makropanel
               if(ewc.Content is MakroPanelControl)
               {
                  lstRet.AddRange(RecursiveGetSelectedRootControls((ewc.Content as MakroPanelControl).GetCanvasOpendChild()));
               }
            }
            else
            {
               AddToListIfControlIsRootNode(lstRet, ewc);
            }
         }
         return lstRet;
      }

      private void AddToListIfControlIsRootNode(List<Control> lcRet, EditorWrapperControl control)
      {
         if(control.IsSelected == true)
         {
            if(control.ParentID.IsPage())
            {
               lcRet.Add(control);
            }
            else
            {
               if(HasSelectedParents(control) == false)
               {
                  lcRet.Add(control);
               }
            }
         }
      }

      /// <summary>
      /// Walks the ParentID chain up to the page via the facade's view models and stops at the
      /// first selected ancestor. Every ancestor must resolve to a view model whose Ctrl is an
      /// EditorWrapperControl.
      /// </summary>
      private bool HasSelectedParents(EditorWrapperControl target)
      {
         var bHasSelectedParent = false;
         var checkControl = target;
         while(!checkControl.ParentID.IsPage())
         {
            checkControl = ComponentModelFacade.Singleton.GetViewModel(checkControl.ParentID).Ctrl as EditorWrapperControl;
            if(checkControl.IsSelected)
            {
               bHasSelectedParent = true;
               break;
            }
         }
         return bHasSelectedParent;
      }
   }
}
