using System;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Sydefen.Definitions.Graphic
{
    /// <summary>
    /// A brush (colour, gradient or image) of a view, named by the id of its media element.
    /// Views look the brush up by ID.ToString() in the resources; WPFBrush holds it when it is
    /// already at hand. The predefined brushes of SydefenBrushes have negative ids, media elements
    /// of the project positive ones.
    /// </summary>
    [Serializable]
    public class GraphicInfo : ICloneable
    {
        public long ID { get; set; }

        /// <summary>
        /// A Brush, kept as object: a field of a WPF type would keep the class from loading where
        /// WPF is missing (server runtime under Mono).
        /// </summary>
        [XmlIgnore]
        [NonSerialized]
        private object _WPFBrush;

        [XmlIgnore]
        public Brush WPFBrush
        {
            get { return (Brush)_WPFBrush; }
            set { _WPFBrush = value; }
        }

        public GraphicInfo()
        {
        }

        public GraphicInfo(long ID, Brush WPFBrush)
        {
            this.ID = ID;
            _WPFBrush = WPFBrush;
        }

        public object Clone()
        {
            return new GraphicInfo(ID, WPFBrush);
        }

        public override string ToString()
        {
            return ID.ToString();
        }
    }
}
