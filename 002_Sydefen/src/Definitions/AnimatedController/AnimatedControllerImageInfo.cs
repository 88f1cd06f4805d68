using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.AnimatedController
{
    /// <summary>
    /// One image of an animated controller: its place in the sequence (from 1) and the ID of its
    /// media element. Image holds a new image until it is stored (its DatabaseId is negative
    /// until then).
    /// </summary>
    [Serializable]
    public class AnimatedControllerImageInfo
    {
        public long DatabaseId { get; set; }

        public int Position { get; set; }

        [XmlIgnore]
        public System.Drawing.Image Image { get; set; }
    }
}
