using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A number / string pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableLongStringKeyValuePair
    {
        public long Key { get; set; }

        public string Value { get; set; }

        public SerializableLongStringKeyValuePair()
        {
        }

        public SerializableLongStringKeyValuePair(KeyValuePair<long, string> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
