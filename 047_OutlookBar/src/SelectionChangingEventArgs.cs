using System;

namespace OutlookBar
{
    /// <summary>
    /// EventArgs for the SelectionChanging-Event
    /// </summary>
    public class SelectionChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Arguments passed to handlers before the selected category changes; a handler can set
        /// Cancel to keep the current one.
        /// </summary>
        private bool _cancel;
        private OutlookBarCategory _olditem;
        private OutlookBarCategory _newitem;

        /// <summary>
        /// The new category comes first and the current one second, the reverse of the field order.
        /// </summary>
        public SelectionChangingEventArgs(OutlookBarCategory newitem, OutlookBarCategory olditem)
        {
            _olditem = olditem;
            _newitem = newitem;
        }

        /// <summary>
        /// Set to True if a selection change should be cancelled
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        /// <summary>
        /// The currently selected outlookbar category item. Could be null.
        /// </summary>
        public OutlookBarCategory CurrentItem
        {
            get { return _olditem; }
        }

        /// <summary>
        /// The outlookbar item that would be selected, if the selection change is allowed
        /// </summary>
        public OutlookBarCategory NewItem
        {
            get { return _newitem; }
        }
    }
}
