using System;
using System.Collections.Generic;
using Sydefen.Definitions.LightScene;

namespace Sydefen.Definitions.SerializableKeyValuePairs
{
    /// <summary>
    /// A scene number / light scene pair that the XML serializer can write.
    /// </summary>
    [Serializable]
    public class SerializableLongLightSceneConfigKeyValuePair
    {
        public long Key { get; set; }

        public LightSceneConfig Value { get; set; }

        public SerializableLongLightSceneConfigKeyValuePair()
        {
        }

        public SerializableLongLightSceneConfigKeyValuePair(KeyValuePair<long, LightSceneConfig> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
}
