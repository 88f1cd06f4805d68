using System;
using System.Collections.Generic;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.Definitions
{
    [Serializable]
    public class SerializableBacNetObjectTypeIntKeyValuePairList : List<SerializableBacNetObjectTypeIntKeyValuePair>
    {
    }
}
