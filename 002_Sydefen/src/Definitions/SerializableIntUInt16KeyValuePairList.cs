using System;
using System.Collections.Generic;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.Definitions
{
    [Serializable]
    public class SerializableIntUInt16KeyValuePairList : List<SerializableIntUInt16KeyValuePair>
    {
    }
}
