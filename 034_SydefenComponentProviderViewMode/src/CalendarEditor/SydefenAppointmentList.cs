/*
 * An observable list of appointments that can tell whether it differs from another list, and can
 * remove every matching appointment with a single reset notification.
 */
using Sydefen.Definitions;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor {

    public class SydefenAppointmentList : FullyObservableCollection<SydefenAppointment> {

        public SydefenAppointmentList() {
        }

        public SydefenAppointmentList(List<SydefenAppointment> list) : base(list) {
        }

        /// <summary>
        /// Lists differ when their counts differ, or when an item here has no match by uniqueName
        /// in appList or fails IsEqual against the first match. For example, two lists of three
        /// where one appointment was renamed give true. Any exception, such as a null appList, is
        /// logged, and the value reached so far is returned.
        /// </summary>
        public bool IsDifferent(List<SydefenAppointment> appList) {
            bool isDifferent = false;
            try {                
                if (Count != appList.Count) {
                    isDifferent = true;
                }
                else {
                    foreach (var item in this) {
                        SydefenAppointment comparedEl = appList.FirstOrDefault(x => x.uniqueName.Equals(item.uniqueName));
                        if (comparedEl != null) {
                            if (item.IsEqual(comparedEl)) {
                                continue;
                            } else {
                                isDifferent = true;
                                break;
                            }                        
                        }
                        else {
                            isDifferent = true;
                            break;
                        }
                    }
                }
            }
            catch(Exception ex) {
                SimpleTrace.DebugError(ex.ToString());
            }
            return isDifferent;
        }

        public void RemoveAll(Predicate<SydefenAppointment> predicate) {
            // Matches are copied to a separate list first, so Items is never changed while it is
            // being enumerated.
            var elementsToRemove = this.Items.Where( x => predicate.Invoke(x)).ToList();
            elementsToRemove.ForEach(item => this.Items.Remove(item));

            // Removing through Items raises no per-item events, so Count, the indexer and one
            // Reset are announced here, even when nothing was removed.
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }
}
