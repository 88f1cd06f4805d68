using System;
using System.Collections.Generic;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.Definitions
{
    /// <summary>
    /// The light scenes of a light scene component, as it stores and exports them.
    /// </summary>
    [Serializable]
    public class SerializableLongLightSceneConfigKeyValuePairList : List<SerializableLongLightSceneConfigKeyValuePair>
    {
        public SerializableLongLightSceneConfigKeyValuePairList()
        {
        }

        public SerializableLongLightSceneConfigKeyValuePairList(IEnumerable<SerializableLongLightSceneConfigKeyValuePair> pairs)
            : base(pairs)
        {
        }
    }
}
