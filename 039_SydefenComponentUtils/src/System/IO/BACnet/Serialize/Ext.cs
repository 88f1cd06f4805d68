/*
 * Extension helpers that report whether a property reference, or a sequence holding at most one,
 * has identifier 8.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.IO.BACnet.Serialize
{
    internal static class Ext
    {
        /// <summary>
        /// SingleOrDefault throws when the sequence holds more than one reference.
        /// </summary>
        public static bool IsAllProperties(this IEnumerable<BacnetPropertyReference> source) => source.SingleOrDefault().IsAllProperties();

        public static bool IsAllProperties(this BacnetPropertyReference source) => source.propertyIdentifier == 8;
    }
}
