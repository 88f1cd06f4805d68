/*
 * Orders component IDs so that each parent comes before its children, and filters IDs down to
 * those whose editor control is visible and unlocked. The two sort overloads walk the hierarchy
 * depth-first from a given parent ID. One reads each ID's parent through the facade singleton's
 * view model; the other reads it straight from view models passed in. IDs not below the starting
 * ID are left out of the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.ControlsBase.WPF;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Pages
{
    internal class PageDesignerServiceFunctions
    {
        public static void SortComponentsFromRootToTop(PPCIDList UnsortedCompList, PPCIDList SortedCompList, PPCID iD)
        {
            PPCIDList newCompList = GetSpecificComponentsFromCurrentSelection(UnsortedCompList,
                id => ComponentModelFacade.Singleton.GetViewModel(id).Parent == iD);

            // All direct children are appended before any recursion, so with root R having
            // children A and B, and A having child C, the result is A, B, C.
            SortedCompList.AddRange(newCompList);
            foreach (PPCID nextID in newCompList)
            {
                SortComponentsFromRootToTop(UnsortedCompList, SortedCompList, nextID);
            }
        }

        public static void SortComponentsFromRootToTop(ICollection UnsortedCompList, PPCIDList SortedCompList, PPCID iD)
        {
            // Every element of the collection must be a SydefenComponentViewModel, because the
            // helper's foreach casts each one and any other type throws.
            PPCIDList newCompList = GetSpecificComponentsFromCurrentSelection(UnsortedCompList,
                id => id.Parent == iD);

            SortedCompList.AddRange(newCompList);
            foreach (PPCID nextID in newCompList)
            {
                SortComponentsFromRootToTop(UnsortedCompList, SortedCompList, nextID);
            }
        }

        private static PPCIDList GetSpecificComponentsFromCurrentSelection(PPCIDList compList, Predicate<PPCID> pred)
        {
            PPCIDList newCompList = new PPCIDList();
            foreach (PPCID iD in compList)
            {
                if (pred(iD))
                {
                    newCompList.Add(iD);
                }
            }

            return newCompList;
        }

        private static PPCIDList GetSpecificComponentsFromCurrentSelection(ICollection list, Predicate<SydefenComponentViewModel> pred)
        {
            PPCIDList newCompList = new PPCIDList();
            foreach (SydefenComponentViewModel viewModel in list)
            {
                if (pred(viewModel))
                {
                    newCompList.Add(viewModel.ID);
                }
            }

            return newCompList;
        }

        public static PPCIDList FilterVisibleAndUnlockedChilds(PPCIDList list)
        {
            PPCIDList newCompList = new PPCIDList();
            foreach (PPCID iD in list)
            {
                ISydefenComponentViewModel viewModel = ComponentModelFacade.Singleton.GetViewModel(iD);

                // This cast throws if the control is not an EditorWrapperControl.
                EditorWrapperControl ctrl = (EditorWrapperControl)(object)viewModel.Ctrl;

                if(ctrl.IsVisible == true && ctrl.IsLocked == false)
                {
                    newCompList.Add(iD);
                }
            }

            return newCompList;
        }
    }
}
