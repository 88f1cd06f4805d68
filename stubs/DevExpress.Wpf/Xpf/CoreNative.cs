// Stand-in for DevExpress.Xpf.Core.Native, written from the project's calls: the popup owner's content and a search
// of an element's visual tree (templates are applied on the way, so a popup's content can be searched as it opens).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    /// <summary>An editor with a popup: Child is the popup's content.</summary>
    public interface IPopupContentOwner
    {
        FrameworkElement Child { get; }
    }

    public static class LayoutHelper
    {
        /// <summary>The first element of root's visual tree (root included, depth first) that matches.</summary>
        public static FrameworkElement FindElement(FrameworkElement root, Func<FrameworkElement, bool> predicate)
        {
            if (root == null) return null;
            if (predicate(root)) return root;
            root.ApplyTemplate();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                var found = FindElement(VisualTreeHelper.GetChild(root, i) as FrameworkElement, predicate);
                if (found != null) return found;
            }
            return null;
        }
    }

    public static class FrameworkElementHelper
    {
        /// <summary>The element of this name in root's visual tree (templates applied on the way); null if there is none.</summary>
        public static FrameworkElement GetElementByName(this FrameworkElement root, string name)
        {
            return LayoutHelper.FindElement(root, e => e.Name == name);
        }
    }

    /// <summary>Adds the pairs to the dictionary one by one (a key already there throws, as Add does).</summary>
    public static class DictionaryExtensions
    {
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items) { dictionary.Add(item.Key, item.Value); }
        }
    }
}
