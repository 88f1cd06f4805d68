/*
 * Sorts an ObservableCollection in place with Move calls, so bound views see moves rather than a
 * reset; for example [c, a, b] becomes [a, c, b] and then [a, b, c].
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sydefen.Utils.WpfUtils
{
    public static class ObservableCollectionExtensions
    {
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sortableList = new List<T>(collection);
            sortableList.Sort(comparison);

            for (int i = 0; i < sortableList.Count; i++)
            {
                collection.Move(collection.IndexOf(sortableList[i]), i);
            }
        }
    }
}
