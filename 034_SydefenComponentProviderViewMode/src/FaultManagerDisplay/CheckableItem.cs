/*
 * Wraps one data value with a nullable check flag for WPF binding and keeps a group of such items
 * in step. Setting IsChecked copies the new value onto every item of the host collection through
 * SetIsChecked. SetIsChecked only stores the field and raises a change notice, so the copy never
 * cascades or calls back. The update callback then runs once, with the item that was changed.
 */
using Sydefen.Utils.WpfUtils;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
    {
    public class CheckableItem<T> : BindableObject, ICheckableItem
        {
        /// <summary>
        /// Null is a valid third state and is copied to the group just like true or false.
        /// </summary>
        private bool? _IsChecked;

        private T _Data;

        private bool _IsCheckAll;

        /// <summary>
        /// updateCallback must not be null, because the IsChecked setter calls it without a check.
        /// </summary>
        public CheckableItem(T data, IEnumerable<CheckableItem<T>> parent, Action<CheckableItem<T>> updateCallback, bool isCheckAll)
            {
            this.IsCheckAll = isCheckAll;
            this.Data = data;
            this.HostCollection = parent;
            this.ChangedAction = updateCallback;
            }

        public bool? IsChecked
            {
            get
                {
                return _IsChecked;
                }

            set
                {
                // Only a real change propagates; assigning the current value raises no notice and
                // skips both the group copy and the callback.
                if (value != _IsChecked)
                    {
                    _IsChecked = value;
                    this.OnPropertyChanged("IsChecked");
                    if (this.HostCollection != null)
                        {
                        // The collection may contain this item itself; SetIsChecked then finds the
                        // value already stored and does nothing.
                        foreach (var ci in this.HostCollection)
                            {
                            ci.SetIsChecked(value);
                            }
                        }

                    this.ChangedAction(this);
                    }
                }
            }


        public bool IsCheckAll
            {
            get { return _IsCheckAll; }
            set
                {
                if (value != _IsCheckAll)
                    {
                    _IsCheckAll = value;
                    this.OnPropertyChanged("IsSelectAll");
                    }
                }
            }


        public T Data
            {
            get
                {
                return this._Data;
                }

            set
                {
                // Equals is called on the incoming value, so Data expects a non-null value when T
                // is a reference type.
                if (!value.Equals(this._Data))
                    {
                    this._Data = value;
                    this.OnPropertyChanged("Data");
                    }
                }
            }


        private Action<CheckableItem<T>> ChangedAction { get; set; }

        private IEnumerable<CheckableItem<T>> HostCollection { get; set; }

        public void SetIsChecked(bool? value)
            {
            if (this.IsChecked != value)
                {
                this._IsChecked = value;
                this.OnPropertyChanged("IsChecked");
                }
            }
        }
    }
