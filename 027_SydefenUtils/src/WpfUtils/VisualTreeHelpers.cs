using System.Windows;
using System.Windows.Media;

namespace Sydefen.Utils.WpfUtils
{
    /// <summary>
    /// Searches up the visual tree of an element.
    /// </summary>
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// The window the element lies in; null if it lies in none.
        /// </summary>
        public static Window GetParentWindow(DependencyObject child)
        {
            DependencyObject parent = child;
            while (parent != null && !(parent is Window))
            {
                parent = VisualTreeHelper.GetParent(parent) ?? LogicalTreeHelper.GetParent(parent);
            }
            return parent as Window;
        }
    }
}
