/*
 * Carries the category and the item being dragged to drag event handlers; both are set once in the
 * constructor and can only be read afterwards.
 */
using System;

namespace OutlookBar
{
    /// <summary>
    /// EventArgs for dragging an item of a category.
    /// </summary>
    public class CategoryItemDragEventArgs : EventArgs
    {
        
        private OutlookBarCategory _category;

        private OutlookBarCategoryItem _item;


        /// <summary>
        /// Stores the arguments as given without null checks, so either property can return null.
        /// </summary>
        public CategoryItemDragEventArgs(OutlookBarCategory category, OutlookBarCategoryItem item)
        {
            _category = category;
            _item = item;
        }

        public OutlookBarCategory Category
        {
            get { return _category; }
        }

        public OutlookBarCategoryItem CategoryItem
        {
            get  { return _item; }
        }


    }
}
