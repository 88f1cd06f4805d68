namespace Sydefen.ComponentProvider.ControlsBase.WPF.SelectionManager
{
   using Sydefen.ComponentModel.Facade;
   using Sydefen.Component.Definitions;
   using Sydefen.Definitions.IDs;
   using System.Collections.Generic;
   using System.Windows.Controls;

   public class SelectionManager : ISelectionManager
   {
      /// <summary>
      /// Stores a list of IDs that are currently selected
      /// </summary>
      protected PPCIDList _CurrentSelection = new PPCIDList();
      /// <summary>
      /// Gets the number of currently selected components. The same as count for GetSelectedComponents()
      /// </summary>
      public int SelectionCount
      {
         get { return _CurrentSelection.Count; }
      }

      /// <summary>
      /// Gets the currently selected components.
      /// </summary>
      public PPCIDList GetSelectedComponents()
      {
         // Returns the live list, not a copy. Changes made by the caller alter the selection
         // itself.
         return _CurrentSelection;
      }

      /// <summary>
      /// Adds a component to the current selection. The control is not visually marked as selected. Use the controls preselection mark manually.
      /// </summary>
      public void AddToSelection(PPCID ComponentToSelect)
      {
         _CurrentSelection.Add(ComponentToSelect);
      }

      /// <summary>
      /// Adds components to the current selection. The control is not visually marked as selected. Use the controls preselection mark manually.
      /// </summary>
      public void AddToSelection(PPCIDList ComponentToSelect)
      {
         _CurrentSelection.AddRange(ComponentToSelect);
      }

      /// <summary>
      /// Resets the selection to empty.
      /// </summary>
      public void ClearSelection()
      {
         _CurrentSelection.Clear();
      }

      /// <summary>
      /// Remove a specific component from the current selection. The control keeps being selected. Use the controls selection mark manually.
      /// </summary>
      public void RemoveFromSelection(PPCID ComponentToRemove)
      {
         _CurrentSelection.Remove(ComponentToRemove);
      }

      /// <summary>
      /// Get the of all selected components which comply with predicate.
      /// </summary>
      public PPCIDList GetSpecificComponentsFromCurrentSelection(System.Predicate<PPCID> pred)
      {
         // Results keep selection order. An empty selection gives an empty list.
         PPCIDList lstRet = new PPCIDList();

         foreach(var v in _CurrentSelection)
         {
            if(pred(v) == true)
            {
               lstRet.Add(v);
            }
         }

         return lstRet;
      }

   }
}
