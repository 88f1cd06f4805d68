using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A string / double pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableStringDoubleKeyValuePair
    {
        public string Key { get; set; }

        public double Value { get; set; }

        public SerializableStringDoubleKeyValuePair()
        {
        }

        public SerializableStringDoubleKeyValuePair(KeyValuePair<string, double> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
