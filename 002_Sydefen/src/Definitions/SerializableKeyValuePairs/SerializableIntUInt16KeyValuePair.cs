using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A number / 16-bit number pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableIntUInt16KeyValuePair
    {
        public int Key { get; set; }

        public ushort Value { get; set; }

        public SerializableIntUInt16KeyValuePair()
        {
        }

        public SerializableIntUInt16KeyValuePair(KeyValuePair<int, ushort> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
