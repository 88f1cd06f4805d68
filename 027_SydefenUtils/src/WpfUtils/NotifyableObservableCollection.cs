/*
 * Two ObservableCollection variants: one that delivers each CollectionChanged handler on its
 * subscriber's dispatcher thread, and one that adds a range of items with a single Reset
 * notification instead of one per item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace Sydefen.Utils.WpfUtils
{
    public class ObservableList<T> : ObservableCollection<T>
    {
        public override event NotifyCollectionChangedEventHandler CollectionChanged;


        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Blocks changes to the collection while the handlers run.
            using (BlockReentrancy())
            {
                var eventHandler = CollectionChanged;
                if (eventHandler == null)
                    return;

                Delegate[] delegates = eventHandler.GetInvocationList();
                // Walk thru invocation list
                foreach (NotifyCollectionChangedEventHandler handler in delegates)
                {
                    // A subscriber that is a DispatcherObject owned by another thread is called
                    // through its Dispatcher.Invoke, which waits for the handler to finish; other
                    // handlers run on the calling thread.
                    var dispatcherObject = handler.Target as DispatcherObject;
                    // If the subscriber is a DispatcherObject and different thread
                    if (dispatcherObject != null && dispatcherObject.CheckAccess() == false)
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, new object[] { e });
                    else
                        handler(this, e);
                }
            }
        }
    }
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        private bool _suppressNotifications = false;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_suppressNotifications)
                base.OnCollectionChanged(e);
        }
        public void AddRange(IEnumerable<T> list)
        {
            if (list == null)
                return;

            _suppressNotifications = true;

            foreach (T item in list)
            {
                // Each Add still raises the Count and indexer PropertyChanged notifications; only
                // CollectionChanged is held back.
                this.Add(item);
            }
            // Cleared before raising Reset, otherwise the override would swallow the Reset too.
            _suppressNotifications = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
