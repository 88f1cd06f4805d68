using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A number / bool pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableIntBoolKeyValuePair
    {
        public int Key { get; set; }

        public bool Value { get; set; }

        public SerializableIntBoolKeyValuePair()
        {
        }

        public SerializableIntBoolKeyValuePair(KeyValuePair<int, bool> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
