using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.Utils
{
    /// <summary>
    /// Typed copies of untyped sequences: an array or a List&lt;T&gt; of the element type given at
    /// run time (039's BACnet extensions unwrap read values with them).
    /// </summary>
    public static class Extensions
    {
        public static Array ToArray(IEnumerable<object> source, Type elementType)
        {
            List<object> items = new List<object>(source);
            Array result = Array.CreateInstance(elementType, items.Count);
            for (int i = 0; i < items.Count; i++)
                result.SetValue(items[i], i);
            return result;
        }

        public static IList ToList(IEnumerable<object> source, Type elementType)
        {
            IList result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (object item in source)
                result.Add(item);
            return result;
        }
    }
}
