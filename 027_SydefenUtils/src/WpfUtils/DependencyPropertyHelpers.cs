/*
 * Helpers over WPF dependency properties and the visual tree: listing an object's dependency
 * properties, enumerating its data bindings, finding the first descendant of a type, and forcing
 * bound targets to re-read their sources. The RefreshAll methods walk every visual descendant
 * recursively and apply the matching per-element Refresh method to each, so either all bindings or
 * only string-typed ones are pulled again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Sydefen.Utils.WpfUtils
{
    public static class DependencyPropertyHelpers
    {
        public static IList<DependencyProperty> GetAttachedProperties(object element)
        {
            if (element == null) throw new System.ArgumentNullException("element");

            var result = new List<DependencyProperty>();
            // The filter combines set, unset and valid properties, so properties are listed
            // whether or not they have a local value.
            var coersion = new PropertyFilterAttribute(PropertyFilterOptions.SetValues | PropertyFilterOptions.UnsetValues | PropertyFilterOptions.Valid);

            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(element, new Attribute[] { coersion }))
            {
                // FromProperty returns null for plain CLR properties, which are skipped; only
                // attached ones are kept here.
                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(prop);
                if (dpd != null && dpd.IsAttached)
                {
                    result.Add(dpd.DependencyProperty);
                }
            }

            return result;
        }

        public static IList<DependencyProperty> GetProperties(object element)
        {
            if (element == null) throw new System.ArgumentNullException("element");

            var result = new List<DependencyProperty>();
            var coercions = new PropertyFilterAttribute(PropertyFilterOptions.SetValues | PropertyFilterOptions.UnsetValues | PropertyFilterOptions.Valid);

            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(element, new Attribute[] { coercions }))
            {
                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(prop);
                // Same walk as GetAttachedProperties but keeps every property backed by a
                // dependency property, attached or not.
                if (dpd != null)
                {
                    result.Add(dpd.DependencyProperty);
                }
            }

            return result;
        }

        /// <summary>
        /// Yields lazily, so local values are read as the sequence is enumerated; only single
        /// Binding objects are returned, since MultiBinding and PriorityBinding expressions fail
        /// the BindingExpression cast.
        /// </summary>
        public static IEnumerable<Binding> EnumerateBindings(DependencyObject element)
        {
            if (element == null)
                throw new System.ArgumentNullException("element");

            LocalValueEnumerator lve = element.GetLocalValueEnumerator();

            while (lve.MoveNext())
            {
                LocalValueEntry entry = lve.Current;
                if (BindingOperations.IsDataBound(element, entry.Property))
                {
                    BindingExpression expression = entry.Value as BindingExpression;
                    if (expression != null)
                    {
                        Binding binding = expression.ParentBinding;
                        yield return binding;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it and stops at the
        /// first match; the parent itself is never tested, and null is returned when no descendant
        /// matches.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;

            T childControl = null;
            int numberOfChildren = VisualTreeHelper.GetChildrenCount(parent);

            for (int count = 0; count < numberOfChildren; count++)
            {
                var child = VisualTreeHelper.GetChild(parent, count);

                childControl = child as T;
                if (childControl == null)
                {
                    // A match anywhere under an earlier child wins over all later siblings.
                    childControl = FindChild<T>(child);
                    if (childControl != null) break;
                }
                else
                    break;
            }

            return childControl;
        }

        /// <summary>
        /// Refreshes each child before its own descendants; the parent passed in is not refreshed
        /// itself, only everything below it.
        /// </summary>
        public static void RefreshAllBindings(DependencyObject parent)
        {
            if (parent != null)
            {
                var count = VisualTreeHelper.GetChildrenCount(parent);
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    RefreshBindings(child);
                    RefreshAllBindings(child);
                }
            }
        }

        /// <summary>
        /// Same walk as RefreshAllBindings, restricted to string-typed properties.
        /// </summary>
        public static void RefreshAllStringBindings(DependencyObject parent)
        {
            if (parent != null)
            {
                var count = VisualTreeHelper.GetChildrenCount(parent);
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    RefreshStringBindings(child);
                    RefreshAllStringBindings(child);
                }
            }
        }

        /// <summary>
        /// Only local values are enumerated, so a binding applied by a style setter is not
        /// refreshed; UpdateTarget makes each expression re-read its source into the target.
        /// </summary>
        public static void RefreshBindings(DependencyObject element)
        {
            var lve = element.GetLocalValueEnumerator();
            while (lve.MoveNext())
            {
                var entry = lve.Current;
                if (BindingOperations.IsDataBound(element, entry.Property))
                {
                    // The three checks cover Binding, MultiBinding and PriorityBinding
                    // expressions; any other value is left alone.
                    if (entry.Value is BindingExpression)
                        (entry.Value as BindingExpression).UpdateTarget();
                    if (entry.Value is MultiBindingExpression)
                        (entry.Value as MultiBindingExpression).UpdateTarget();
                    if (entry.Value is PriorityBindingExpression)
                        (entry.Value as PriorityBindingExpression).UpdateTarget();
                }
            }
        }

        public static void RefreshStringBindings(DependencyObject element)
        {
            var lve = element.GetLocalValueEnumerator();
            while (lve.MoveNext())
            {
                var entry = lve.Current;
                // Uses the property's declared type, so a binding on an object-typed property that
                // happens to hold a string is skipped.
                if (BindingOperations.IsDataBound(element, entry.Property) && entry.Property.PropertyType == typeof(string))
                {
                    if (entry.Value is BindingExpression)
                        (entry.Value as BindingExpression).UpdateTarget();
                    if (entry.Value is MultiBindingExpression)
                        (entry.Value as MultiBindingExpression).UpdateTarget();
                    if (entry.Value is PriorityBindingExpression)
                        (entry.Value as PriorityBindingExpression).UpdateTarget();
                }
            }
        }
    }
}
