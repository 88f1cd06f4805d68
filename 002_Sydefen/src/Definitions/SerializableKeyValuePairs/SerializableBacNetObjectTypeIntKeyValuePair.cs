using System;
using System.Collections.Generic;
using Sydefen.Definitions.BacNet;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A BACnet object type / int pair that the XML serializer can write (KeyValuePair has no setters).
    /// </summary>
    [Serializable]
    public class SerializableBacNetObjectTypeIntKeyValuePair
    {
        public BacnetObjectTypes Key { get; set; }

        public int Value { get; set; }

        public SerializableBacNetObjectTypeIntKeyValuePair()
        {
        }

        public SerializableBacNetObjectTypeIntKeyValuePair(KeyValuePair<BacnetObjectTypes, int> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
