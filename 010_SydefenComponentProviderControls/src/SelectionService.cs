/*
 * Keeps the list of selected canvas items and sets each item's IsSelected flag as it enters or
 * leaves the list. It raises an event when single items are added. Group queries treat the canvas
 * children as a tree linked from ParentID to ID: they climb to a root, then collect its whole
 * subtree. The query helpers cast selected items to IEditorWrapperControl, so the list is expected
 * to hold only such controls.
 */
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class SelectionService
    {
        public event ComponentsSelectedDelegate OnComponentsSelected;
        public event ComponentSelectedDelegate OnComponentSelected;

        public delegate void ComponentsSelectedDelegate(List<ISelectable> CurrentSelection);
        public delegate void ComponentSelectedDelegate(ISelectable Component);

        /// <summary>
        /// Set only by the canvas constructor, and needed by SelectAll and the group methods.
        /// </summary>
        private Canvas PageCanvas;


        private List<ISelectable> currentSelection;
        /// <summary>
        /// Created on first read, so the getter never returns null.
        /// </summary>
        public List<ISelectable> CurrentSelection
        {
            get
            {
                if (currentSelection == null)
                {
                    currentSelection = new List<ISelectable>();
                }
                return currentSelection;
            }
        }

        public PPCIDList GetSelectedItems()
        {
            PPCIDList temp = new PPCIDList();
            for (int i = 0; i < CurrentSelection.Count; i++)
            {
                // Throws InvalidCastException for any selected item that is not an
                // IEditorWrapperControl. The returned IDs keep selection order.
                temp.Add(((IEditorWrapperControl)CurrentSelection[i]).ComponentID);
            }
            return temp;
        }

        public void ComponentsSelected()
        {
            if (OnComponentsSelected != null)
            {
                OnComponentsSelected(currentSelection);
            }
        }

        private void ComponentSelected(ISelectable Component)
        {
            if (OnComponentSelected != null)
            {
                OnComponentSelected(Component);
            }
        }

        public SelectionService(Canvas canvas)
        {
            this.PageCanvas = canvas;
        }

        public SelectionService()
        {
        }

        /// <summary>
        /// Adds an item to the selection, removes all other selections
        /// </summary>
        public void SelectItem(ISelectable item)
        {
            // Clearing first makes this item the only one selected. The item must also be a
            // Control for the focus cast.
            ClearSelection();
            AddToSelection(item);
            ((System.Windows.Controls.Control)item).Focus();
        }

        /// <summary>
        /// Add item to selection
        /// </summary>
        public void AddToSelection(ISelectable item)
        {
            // There is no duplicate check: adding an item twice lists it twice, and each add
            // raises OnComponentSelected.
            item.IsSelected = true;
            CurrentSelection.Add(item);
            ComponentSelected(item);
        }
        public void RemoveFromSelection(ISelectable item)
        {
            item.IsSelected = false;
            // Removes only the first occurrence and raises no event.
            CurrentSelection.Remove(item);
        }
        /// <summary>
        /// Clears the Selection
        /// </summary>
        public void ClearSelection()
        {
            // Flags are reset before the list is emptied, because after Clear the items can no
            // longer be reached. No event is raised.
            CurrentSelection.ForEach(item =>
            {
                item.IsSelected = false;
            });
            CurrentSelection.Clear();
        }

        /// <summary>
        /// Selects all the items in the current page
        /// </summary>
        public void SelectAll()
        {
            ClearSelection();

            // Unlike AddToSelection, this raises no per-item event.
            CurrentSelection.AddRange(PageCanvas.Children.OfType<ISelectable>());
            CurrentSelection.ForEach(item =>
            {
                item.IsSelected = true;
            });

        }

        /// <summary>
        /// Gets all members of a group, by recursive invocation
        /// </summary>
        public List<IGroupable> GetGroupMembers(IGroupable item)
        {
            IEnumerable<IGroupable> list = PageCanvas.Children.OfType<IGroupable>();

            // Example: with A as the root, B's parent A and C's parent B, the item C yields root A
            // and the list A, B, C.
            IGroupable root = GetRoot(list, item);
            return GetGroupMembers(list, root);
        }

        public IGroupable GetGroupRoot(IGroupable item)
        {
            IEnumerable<IGroupable> list = PageCanvas.Children.OfType<IGroupable>();

            return GetRoot(list, item);
        }

        private IGroupable GetRoot(IEnumerable<IGroupable> list, IGroupable node)
        {
            IGroupable temp = null;
            if (node != null)
            {
                var parent = node.ParentID;
                temp = node;
            }
            else
            {
                return node;
            }

            // The climb stops at the first node whose ParentID matches no ID among the canvas
            // children. A parent outside the canvas therefore ends it.
            foreach (IGroupable test in list)
            {
                if (test.ID == node.ParentID)
                {
                    return GetRoot(list, test);
                }
            }
            return temp;
        }

        private List<IGroupable> GetGroupMembers(IEnumerable<IGroupable> list, IGroupable parent)
        {
            List<IGroupable> selection = new List<IGroupable>();
            // Depth-first: the parent comes before each child's subtree.
            selection.Add(parent);
            IEnumerable<IGroupable> children = list.Where(node => node.ParentID == parent.ID);
            foreach (IGroupable node in children)
            {
                selection.AddRange(GetGroupMembers(list, node));
            }
            return selection;
        }


        public bool IsChildSelection()
        {
            bool bRet = false;

            if (CurrentSelection.Count > 0)
            {
                // Only the first selected item is checked; the others do not affect the result.
                IEditorWrapperControl wc = (IEditorWrapperControl)CurrentSelection[0];
                if (wc.IsSydefenContainerChild)
                {
                    bRet = true;
                }
            }

            return bRet;
        }
        public bool HasElements()
        {
            bool bRet = false;
            if (CurrentSelection.Count > 0)
            {
                bRet = true;
            }

            return bRet;
        }

        public bool HasSameParent(PPCID ParentID)
        {
            bool bRet = false;

            // As in IsChildSelection, only the first selected item's ParentID is compared.
            if (CurrentSelection.Count > 0 && ((IEditorWrapperControl)CurrentSelection[0]).ParentID == ParentID)
            {
                bRet = true;
            }

            return bRet;
        }
    }

}
