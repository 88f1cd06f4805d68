using System.Windows;
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls
{
    /// <summary>
    /// Finds the named parts of a control's template (the slider's pointer, the image brush's image
    /// and rectangle) in the visual tree.
    /// </summary>
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// Depth-first search for the first descendant of type T with the given name; an empty name
        /// returns the first T found.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string childName)
            where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T;
                if (found != null && (string.IsNullOrEmpty(childName) || (child as FrameworkElement)?.Name == childName))
                {
                    return found;
                }

                found = FindChild<T>(child, childName);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
