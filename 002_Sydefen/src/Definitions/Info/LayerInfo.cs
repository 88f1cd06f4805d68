using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A drawing layer of a page. LayerState holds the flags STATE_VISIBLE and STATE_LOCKED.
    /// </summary>
    [Serializable]
    public class LayerInfo
    {
        public const byte STATE_VISIBLE = 0x01;
        public const byte STATE_LOCKED = 0x02;

        public byte LayerID { get; set; }

        public string Name { get; set; } = string.Empty;

        public byte LayerState { get; set; }

        /// <summary>
        /// The components drawn on the layer.
        /// </summary>
        public List<ComponentInfo> CompsInfo { get; set; } = new List<ComponentInfo>();
    }
}
