namespace Sydefen.ComponentProvider.ControlsBase.WPF.SelectionManager
{
   using Sydefen.ComponentModel.Facade;
   using Sydefen.Component.Definitions;
   using Sydefen.Definitions;
   using Sydefen.Definitions.IDs;
   using System.Collections.Generic;
   using System.Windows.Controls;

   /// <summary>
   /// Adds root detection and parent-to-child ordering on top of the plain selection list, using
   /// the facade's view models.
   /// </summary>
   public class PageSelectionManager : SelectionManager
   {
      /// <summary>
      /// Get the IDs of all selected root components
      /// </summary>
      public PPCIDList GetSelectedRootComponents()
      {
         // Keeps selection order. IDs without a view model or control are skipped with a warning.
         PPCIDList lstRet = new PPCIDList();
         foreach(var v in _CurrentSelection)
         {
            AddToListIfComponentIsARootNode(lstRet, v);
         }
         return lstRet;
      }

      /// <summary>
      /// Get the first root component. There should only be one parent node: GetSelectedRootComponents()[0].
      /// </summary>
      public PPCIDList GetSelectedComponentsSortedFromRootToTopComponent()
      {
         PPCIDList lstRet = new PPCIDList();

         // Precondition: at least one selected root, otherwise indexing [0] throws.
         PPCIDList selectedRootComponents = GetSelectedRootComponents();

         // Starts from the parent of the first root, so selected siblings of that root are
         // included too. The result lists all selected children of a node, then recurses into each
         // in turn. Example: P selects A and B, and A selects C, giving A, B, C.
         SortComponentsFromRootToTop(lstRet, ComponentModelFacade.Singleton.GetViewModel(selectedRootComponents[0]).Parent);

         return lstRet;
      }

      private void SortComponentsFromRootToTop(PPCIDList listComp, PPCID iD)
      {
         // Calls GetViewModel for every selected id, so each one must resolve, or reading Parent
         // throws.
         var childIDs = GetSpecificComponentsFromCurrentSelection(id => ComponentModelFacade.Singleton.GetViewModel(id).Parent == iD);
         listComp.AddRange(childIDs);
         foreach(var childID in childIDs)
         {
            SortComponentsFromRootToTop(listComp, childID);
         }
      }

      private void AddToListIfComponentIsARootNode(PPCIDList sclRet, PPCID ID)
      {
         SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(ID);
         if(ecvm != null)
         {
            if(ecvm.Ctrl != null)
            {
               EditorWrapperControl ewc = (EditorWrapperControl)ecvm.Ctrl;
               // preselection is no regular selection. It should not be part of the movement
               if(ewc.IsSelected == true)
               {
                  // selected root level child
                  if(ecvm.Parent.IsPage())
                  {
                     sclRet.Add(ecvm.ID);
                  } // but dont forget to ignore it as root level node, if it has a parent
                  else if(HasSelectedParents(ecvm) == false)
                  {
                     sclRet.Add(ecvm.ID);
                  }
               }
            }
            else
            {
               SimpleTrace.Warning("ecvm.Ctrl is null. This could happen when the user tries to insert a copied component on another page.");
            }
         }
         else
         {
            SimpleTrace.Warning("ecvm is null. ID not found: " + ID.ToString());
         }
      }

      private bool HasSelectedParents(SydefenComponentViewModel target)
      {
         var bHasSelectedParent = false;
         var checkControl = target.Ctrl as EditorWrapperControl;
         if(checkControl != null)
         {
            // Returns false when Ctrl is not an EditorWrapperControl. Every ancestor on the chain
            // must resolve to one.
            while(!checkControl.ParentID.IsPage())
            {
               checkControl = ComponentModelFacade.Singleton.GetViewModel(checkControl.ParentID).Ctrl as EditorWrapperControl;
               if(checkControl.IsSelected)
               {
                  bHasSelectedParent = true;
                  break; // no need to check further parent path. allready found one
               }
            }
         }
         // else there are problems, silently ignore them
         return bHasSelectedParent;
      }
   }
}
