using System;
using System.Collections.Generic;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A history id / fault message pair that the XML serializer can write (KeyValuePair has no
    /// setters).
    /// </summary>
    [Serializable]
    public class SerializableLongMessageKeyValuePair
    {
        public long Key { get; set; }

        public FaultManagerMessage Value { get; set; }

        public SerializableLongMessageKeyValuePair()
        {
        }

        public SerializableLongMessageKeyValuePair(KeyValuePair<long, FaultManagerMessage> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
