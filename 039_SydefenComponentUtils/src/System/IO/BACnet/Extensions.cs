using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Sydefen.Definitions.BacNet;
using Utilities = Sydefen.Utils;

namespace System.IO.BACnet
{
    public static class Extensions
    {
        public static IEnumerable<BacnetObjectId> OfObjectType(this IEnumerable<BacnetObjectId> source, BacnetObjectTypes type)
        {
            return source.Where(id => id.Type == type);
        }

        public static IEnumerable<BACnetObject> OrderBy(this IEnumerable<BACnetObject> source, BACnetObjectSorting order = BACnetObjectSorting.ByIdentifier)
        {
            if (order == BACnetObjectSorting.ByIdentifier)
                return source.OrderBy(obj => obj.ObjectId);

            throw new NotImplementedException($"Failed order by not implemented sorting of '{order}'!");
        }
        public static IEnumerable<BACnetObject> OfObjectType(this IEnumerable<BACnetObject> source, BacnetObjectTypes type)
        {
            return source.Where(obj => obj.ObjectId.Type == type);
        }
        public static IEnumerable<BACnetObject> OfRootObjects(this IEnumerable<BACnetObject> source)
        {
            return source.Where(obj => obj.IsRoot);
        }

        public static IEnumerable<BacnetPropertyValue> OfSucceeded(this IEnumerable<BacnetPropertyValue> source)
        {
            return source.Where(val => val.value.Count != 1 || val.value.First().Tag != BacnetApplicationTags.BACNET_APPLICATION_TAG_ERROR);
        }
        public static T Unwrap<T>(this IEnumerable<BacnetValue> source)
        {
            object obj = Unwrap(source);

            if (obj == null)
                return default;

            Type t = obj.GetType();
            Type r = typeof(T);

            if (t != r)
            {
                if (obj is IEnumerable == typeof(IEnumerable).IsAssignableFrom(r))
                    throw new NotImplementedException();
                else if (obj is IEnumerable)
                {
                    throw new InvalidCastException($"Failed to transform unwrapped enumerable value into type '{r.Name}'!");
                }
                else
                {
                    Type t0 = r.IsArray ? r.GetElementType() : r.GenericTypeArguments.Single();

                    IEnumerable<object> innerGeneric = Enumerable.Repeat(obj, 1);

                    if (r.IsArray)
                        obj = Utilities.Extensions.ToArray(innerGeneric, t0);
                    else if (typeof(IList).IsAssignableFrom(r))
                        obj = Utilities.Extensions.ToList(innerGeneric, t0);
                    else throw new InvalidCastException($"Failed to transform unwrapped non-enumerable value into unsupported type '{r.Name}'!");
                }
            }

            return (T)obj;
        }
        public static bool TryUnwrap<T>(this IEnumerable<BacnetValue> source, out T result) where T : class
        {
            try
            {
                result = source.Unwrap<T>();
                return true;
            }
            catch (Exception) { }

            result = default(T);
            return false;
        }

        public static bool UnwrapIfSucceeded(this IEnumerable<BacnetValue> source, out object result)
        {
            if ((result = Unwrap(source)) is BacnetError)
                result = null;

            return result != null;
        }
        public static object Unwrap(this IEnumerable<BacnetValue> source)
        {
            try
            {
                if (source == null)
                    return null;

                if (source is IList<BacnetValue> list)
                    switch (list.Count)
                    {
                        case 0:
                            return null;
                        case 1:
                            return list.First().Value;
                        default:
                            Type commonType = list.Select(item => item.Value).First()?.GetType() ?? typeof(object);
                            return Utilities.Extensions.ToList(list.Select(item => item.Value), commonType);
                    }
                else throw new NotSupportedException($"Failed to unwrap value of unexpected type '{source.GetType().Name}'!");
            }
            catch (InvalidCastException ex)
            {
                throw new InvalidCastException($"Failed to unwrap result due to failed cast!", ex);
            }
        }

        public static bool TryGetObject(this IReadOnlyDictionary<BacnetObjectTypes, BACnetObject[]> source, BacnetObjectId objectId, out BACnetObject obj)
        {
            if (source.TryGetValue(objectId.Type, out BACnetObject[] objects))
                obj = objects.FirstOrDefault(o => objectId.Equals(o.ObjectId));
            else obj = null;

            return obj != null;
        }

        public static bool IsListType(this BacnetPropertyIds property) => ListProperties.Contains(property);
        static HashSet<BacnetPropertyIds> ListProperties = new HashSet<BacnetPropertyIds>()
        {
            BacnetPropertyIds.PROP_OBJECT_LIST,
            BacnetPropertyIds.PROP_SUBORDINATE_LIST,
            BacnetPropertyIds.PROP_PROPERTY_LIST,
        };

        [Conditional("DEBUG")]
        public static void Dump(this IEnumerable<BACnetObject> source, bool recursive = true)
        {
#if DEBUG
            int id = 0;
            foreach (var item in source)
                item.Dump(ref id, recursive);
#endif
        }
        private static void Dump(this BACnetObject source, ref int index, bool recursive = true, int level = 0)
        {
#if DEBUG
            if(level > 0)
                string.Concat(Enumerable.Repeat(' ', level * 2));
            

            if (recursive && source is BACnetView view)
            {
                level++;

                foreach (var item in view)
                    Dump(item, ref index, true, level);
            }
#endif
        }
    }
}
