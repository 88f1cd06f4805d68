/*
 * Recursive visual-tree walks that call ApplyTemplate on each FrameworkElement before reading its
 * children, so controls whose templates were not yet applied expose their template parts.
 * FindChild returns the first element, in depth-first order starting with the parent itself, that
 * has a given name or type; Traverse visits every node and logs child type names.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sydefen.Definitions;
using System.Security.Policy;

namespace Sydefen.Utils.WpfUtils
{
    public class VisualTreeTraversal
    {
        public static DependencyObject Traverse(DependencyObject parent)
        {
            if (parent == null)
                return null;

            DependencyObject rightType = null;

            // ApplyTemplate builds a templated control's visual children, which are otherwise
            // absent until its template has been applied.
            if (parent is FrameworkElement)
                (parent as FrameworkElement).ApplyTemplate();

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // Each child's result overwrites the previous one; a childless node yields null,
                // so the type of each leaf is logged.
                rightType = VisualTreeTraversal.Traverse(child);
                if (rightType == null)
                {
                    SimpleTrace.Error(child.GetType().FullName);
                }
            }
            return rightType;
        }
        public static DependencyObject FindChild(DependencyObject parent, string name)
        {
            if (parent == null || string.IsNullOrEmpty(name))
                return null;

            // The parent itself is tested first, so a match at the root is returned without
            // walking further.
            if (parent is FrameworkElement && (parent as FrameworkElement).Name == name)
            {
                return parent;
            }

            DependencyObject rightType = null;

            if (parent is FrameworkElement)
                (parent as FrameworkElement).ApplyTemplate();

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                rightType = FindChild(child, name);
                if (rightType != null)
                {
                    break;
                }
            }
            return rightType;
        }
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;

            // Unlike DependencyPropertyHelpers.FindChild, this returns the parent itself when it
            // is already of type T.
            if (parent is T)
            {
                return parent as T;
            }

            DependencyObject rightType = null;

            if (parent is FrameworkElement)
                (parent as FrameworkElement).ApplyTemplate();

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                rightType = VisualTreeTraversal.FindChild<T>(child) as DependencyObject;
                if (rightType != null)
                {
                    break;
                }
            }
            return rightType as T;
        }
    }
}
