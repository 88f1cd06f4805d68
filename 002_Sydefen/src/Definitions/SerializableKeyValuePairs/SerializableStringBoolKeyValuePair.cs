using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A string / bool pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableStringBoolKeyValuePair
    {
        public string Key { get; set; }

        public bool Value { get; set; }

        public SerializableStringBoolKeyValuePair()
        {
        }

        public SerializableStringBoolKeyValuePair(KeyValuePair<string, bool> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
