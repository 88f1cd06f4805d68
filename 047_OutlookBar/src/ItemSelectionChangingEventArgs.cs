using System;

namespace OutlookBar
{
    /// <summary>
    /// EventArgs for the ItemSelectionChanging-Event
    /// </summary>
    public class ItemSelectionChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Arguments passed to handlers before the selected item changes; setting Cancel keeps the
        /// current item.
        /// </summary>
        private OutlookBarCategoryItem _olditem;
        private OutlookBarCategoryItem _newitem;
        private bool _cancel;

        /// <summary>
        /// The new item comes first and the current one second; the current item may be null when
        /// nothing was selected.
        /// </summary>
        public ItemSelectionChangingEventArgs(OutlookBarCategoryItem newitem, OutlookBarCategoryItem olditem)
        {
            _olditem = olditem;
            _newitem = newitem;
        }

        /// <summary>
        /// The currently selected outlookbar item. Could be null.
        /// </summary>
        public OutlookBarCategoryItem CurrentItem
        {
            get { return _olditem; }
        }

        /// <summary>
        /// The outlookbar item that would be selected, if the selection change is allowed
        /// </summary>
        public OutlookBarCategoryItem NewItem
        {
            get { return _newitem; }
        }

        /// <summary>
        /// Set to True if a selection change should be cancelled
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
