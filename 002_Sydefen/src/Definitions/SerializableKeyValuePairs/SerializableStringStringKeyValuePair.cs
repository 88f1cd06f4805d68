using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A string / string pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableStringStringKeyValuePair
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public SerializableStringStringKeyValuePair()
        {
        }

        public SerializableStringStringKeyValuePair(KeyValuePair<string, string> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
