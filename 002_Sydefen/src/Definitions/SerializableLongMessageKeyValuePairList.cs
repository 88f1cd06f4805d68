using System;
using System.Collections.Generic;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.Definitions
{
    /// <summary>
    /// The fault manager's message lists as runtime values.
    /// </summary>
    [Serializable]
    public class SerializableLongMessageKeyValuePairList : List<SerializableLongMessageKeyValuePair>
    {
    }
}
