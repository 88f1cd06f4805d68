/*
 * Declares selection by component ID: a count, the selected list, adding one ID or a list,
 * removing one ID and clearing all.
 */
using System.Windows;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.ControlsBase.WPF.SelectionManager
{
    interface ISelectionManager
    {
        int SelectionCount { get; }
        PPCIDList GetSelectedComponents();
        void AddToSelection(PPCID ComponentToSelect);
        void AddToSelection(PPCIDList ComponentToSelect);        
        void ClearSelection();
        void RemoveFromSelection(PPCID ComponentToRemove);        
    }
}
