using System.Collections.Generic;
using System.Windows;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Definitions;


namespace Sydefen.ComponentProvider.ControlsBase.WPF.SelectionManager
{
    /// <summary>
    /// Keeps the selection of the whole solution and answers questions about it per page, using the
    /// page ID that each component ID yields through ToPageID.
    /// </summary>
    public class SolutionSelectionManager : SelectionManager
    {

        #region PublicMethods

        /// <summary>
        /// Liefert nur die Ids der selektierten Komponenten, die sich auf der übergebenen Id befinden
        /// </summary>
        /// <param name="PageID">muß eine pageid sein, mit der es gleich geprüft wird</param>
        /// <returns>id Liste</returns>
        public PPCIDList GetSelectedComponentsOnSpecificPage(PPCID PageID)
        {
            // A component counts as on the page when the page ID derived from its view model's ID
            // equals PageID, so PageID must itself be a page ID for anything to match.
            return GetSpecificComponentsFromCurrentSelection(pi => ComponentModelFacade.Singleton.GetViewModel(pi).ID.ToPageID() == PageID);
        }


        public PPCIDList GetSelectedRootComponentsOnSpecificPage(PPCID PageID)
        {            
            PPCIDList CompIDList = new PPCIDList();
            // Takes the selected components whose parent is the page itself and that lie on
            // PageID.
            PPCIDList PageIDList = GetSpecificComponentsFromCurrentSelection(pi => ComponentModelFacade.Singleton.GetViewModel(pi).Parent.IsPage() && ComponentModelFacade.Singleton.GetViewModel(pi).ID.ToPageID() == PageID);
            CompIDList.AddRange(PageIDList);

            // These roots come from the whole selection; only those on PageID whose parent is not
            // the page are added, so IDs already added above are not repeated.
            PPCIDList OtherRootsOnSpecificPageIdList = GetNonPageRoots();
            foreach (PPCID RootID in OtherRootsOnSpecificPageIdList)
            {
                SydefenComponentViewModel RootViewModel = ComponentModelFacade.Singleton.GetViewModel(RootID);
                if (!RootViewModel.Parent.IsPage() && RootViewModel.ID.ToPageID() == PageID)
                {
                    CompIDList.Add(RootID);
                }
            }

            return CompIDList;
        }

        /// <summary>
        /// A selected ID counts as a root when no other selected component names it as a non-page
        /// parent. Quadratic in the selection size; an empty selection gives an empty list.
        /// </summary>
        private PPCIDList GetNonPageRoots()
        {
            PPCIDList RootIDlist = new PPCIDList();            
            foreach (PPCID id1 in _CurrentSelection)
            {
                bool IsParentInSelection = false;
                foreach (PPCID id2 in _CurrentSelection)
                {
                    SydefenComponentViewModel ChildViewModel = ComponentModelFacade.Singleton.GetViewModel(id2);
                    // Page parents are skipped here, so a component sitting directly on a page
                    // still counts as a root.
                    if (!ChildViewModel.Parent.IsPage() && id1 == ChildViewModel.Parent)
                    {
                        IsParentInSelection = true;
                    }
                }
                if (!IsParentInSelection)
                {
                    RootIDlist.Add(id1);
                }
            }
            return RootIDlist;
        }

        /// <summary>
        /// Deselektiere alle anderen Komponenten und selektiere die übergebene Komponente
        /// </summary>
        /// <param name="ComponentToSelect"></param>
        public void SelectThisComponentAndDeselectAllOthersInTheWholeProject(PPCID ComponentToSelect)
        {
            // Clearing first means the given component ends up as the only selected one in the
            // project.
            ClearSelection();
            AddToSelection(ComponentToSelect);
        }


        /// <summary>
        /// Deselektiere alle anderen Komponenten auf derselben Seite und selektiere die übergebene Komponente
        /// </summary>
        /// <param name="ComponentToSelect"></param>
        public void SelectThisComponentAndDeselectAllOthersOnTheSamePage(PPCID ComponentToSelect)
        {
            // Only selections on the component's own page are dropped; selections on other pages
            // stay.
            RemoveAllComponentsFromSelectionsWhichAreLocatedOnTheSamePage(ComponentToSelect.ToPageID());
            AddToSelection(ComponentToSelect);
        } 

        #endregion PublicMethods

        /// <summary>
        /// Entfernt alle selektierten Komponenten, die sich auf der übergebenen Seite befinden, aus der Selektion
        /// </summary>
        /// <param name="PageID">muß eine pageid sein, mit der es gleich geprüft wird</param>
        public void RemoveAllComponentsFromSelectionsWhichAreLocatedOnTheSamePage(PPCID PageID)
        {
            // The IDs are gathered into a separate list before removing, so the selection is not
            // changed while it is being enumerated.
            PPCIDList PageIDList = GetSelectedComponentsOnSpecificPage(PageID);
            foreach (PPCID ComponentID in PageIDList)
            {
                RemoveFromSelection(ComponentID);
            }
        }
    }
}
