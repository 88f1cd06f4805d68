/*
 * Observable collection that also forwards property changes from its items as ItemPropertyChanged,
 * tagged with the item's index. Item handlers are attached on construction, add and replace, and
 * detached on remove, replace and clear; AddRange adds many items under one Reset notification and
 * subscribes each item itself, because suppressed notifications skip the usual attach step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Sydefen.Definitions;

namespace Sydefen.Utils.WpfUtils
{
    public class FullyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public event EventHandler<ItemPropertyChangedEventArgs> ItemPropertyChanged;
        /// <summary>
        /// While true, OnCollectionChanged returns before subscribing items or notifying listeners.
        /// </summary>
        bool _suppressNotifications = false;
        /// <summary>
        /// An empty collection has nothing to observe; items arrive later through Add or AddRange.
        /// </summary>
        public FullyObservableCollection() : base()
        {
        }

        public FullyObservableCollection(List<T> list) : base(list)
        {
            this.ObserveAll();
        }

        public FullyObservableCollection(IEnumerable<T> enumerable)
            : base(enumerable)
        {
            this.ObserveAll();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suppressNotifications) return;
            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                // Detaching keeps a removed or replaced item from reporting later changes to
                // ChildPropertyChanged, which throws for items not in the collection.
                foreach (T item in e.OldItems)
                    item.PropertyChanged -= this.ChildPropertyChanged;
            }
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (T item in e.NewItems)
                {
                    if (_suppressNotifications) continue;
                    item.PropertyChanged += this.ChildPropertyChanged;
                }
            }

            base.OnCollectionChanged(e);
        }
        public void AddRange(IEnumerable<T> list)
        {
            if (list == null)
                return;
            _suppressNotifications = true;
            try
            {
                foreach (T item in list)
                {
                    // Unsubscribing before subscribing keeps an item from getting two handlers if
                    // it is passed in twice or was already attached.
                    item.PropertyChanged -= this.ChildPropertyChanged;
                    item.PropertyChanged += this.ChildPropertyChanged;
                    this.Add(item);
                }
                // One Reset event covers the whole range, so listeners see a single change instead
                // of one per item.
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                _suppressNotifications = false;
            }
            catch (Exception ex)
            {
                // A failing item stops the loop; items already added stay in the collection, and
                // no Reset is raised for them.
                SimpleTrace.DebugError(ex.ToString());
            }
           finally
           {
                _suppressNotifications = false;  
            }
        }
        protected void OnItemPropertyChanged(ItemPropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(this, e);
        }
        protected void OnItemPropertyChanged(int index, PropertyChangedEventArgs e)
        {
            OnItemPropertyChanged(new ItemPropertyChangedEventArgs(index, e));
        }
        /// <summary>
        /// Items are detached here because clearing raises Reset, whose event carries no old items
        /// for OnCollectionChanged to detach.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in this.Items) item.PropertyChanged -= this.ChildPropertyChanged;
            base.ClearItems();
        }

        private void ObserveAll()
        {
            foreach (T item in this.Items) item.PropertyChanged += this.ChildPropertyChanged;
        }
        /// <summary>
        /// Looks up the sender's current index on each change with a linear scan; a sender not in
        /// the collection throws ArgumentException.
        /// </summary>
        private void ChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            T typedSender = (T)sender;
            int i = this.Items.IndexOf(typedSender);
            if (i < 0)
                throw new ArgumentException("Received property notification from item not in collection");

            this.OnItemPropertyChanged(i, e);
        }
    }
    public class ItemPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Position of the changed item at the time of the notification.
        /// </summary>
        public int CollectionIndex { get; }
        public ItemPropertyChangedEventArgs(int index, string name) : base(name)
        {
            this.CollectionIndex = index;
        }
        public ItemPropertyChangedEventArgs(int index, PropertyChangedEventArgs args)
            : this(index, args.PropertyName)
        {
        }
    }
}
