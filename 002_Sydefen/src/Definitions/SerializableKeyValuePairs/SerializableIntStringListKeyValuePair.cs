using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A number / text list pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableIntStringListKeyValuePair
    {
        public int Key { get; set; }

        public List<string> Value { get; set; }

        public SerializableIntStringListKeyValuePair()
        {
        }

        public SerializableIntStringListKeyValuePair(KeyValuePair<int, List<string>> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
