using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.Definitions.LightScene
{
    /// <summary>
    /// A light scene: its number, its name and the values of the channels it recalls.
    /// </summary>
    [Serializable]
    public class LightSceneConfig
    {
        public LightSceneConfig()
        {
        }

        public LightSceneConfig(string name, int id)
            : this(name, id, new List<LightSceneChannel>())
        {
        }

        public LightSceneConfig(string name, int id, List<LightSceneChannel> channels)
        {
            Name = name;
            Id = id;
            Channels = channels ?? new List<LightSceneChannel>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public List<LightSceneChannel> Channels { get; set; } = new List<LightSceneChannel>();

        /// <summary>
        /// The channels in the order they are set when the scene is recalled.
        /// </summary>
        public List<LightSceneChannel> SortedChannels
        {
            get { return Channels.OrderBy(c => c.SortOrder).ToList(); }
        }
    }
}
