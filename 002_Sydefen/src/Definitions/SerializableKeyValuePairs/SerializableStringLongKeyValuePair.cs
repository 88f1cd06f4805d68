using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A string / long pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableStringLongKeyValuePair
    {
        public string Key { get; set; }

        public long Value { get; set; }

        public SerializableStringLongKeyValuePair()
        {
        }

        public SerializableStringLongKeyValuePair(KeyValuePair<string, long> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
