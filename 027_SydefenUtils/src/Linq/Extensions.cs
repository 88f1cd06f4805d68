/*
 * Lazily yields a tree in depth-first pre-order, each node before its children's subtrees, and a
 * null child sequence marks a leaf. For example, A{B{D}, C} yields A, B, D, C.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Linq
{
    public static class Extensions
    {
        public static IEnumerable<T> FlattenHierarchy<T>(this T node, Func<T, IEnumerable<T>> getChildEnumerator)
        {
            yield return node;

            if (getChildEnumerator(node) != null)
            {
                foreach (T child in getChildEnumerator(node))
                {
                    foreach (T grandChild in child.FlattenHierarchy(getChildEnumerator))
                    {
                        yield return grandChild;
                    }
                }
            }
        }
    }
}
