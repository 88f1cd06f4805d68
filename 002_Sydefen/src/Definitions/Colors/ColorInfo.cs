using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.Colors
{
    /// <summary>
    /// A colour property of a component (fore, back and series colours), stored as its ARGB parts so that it
    /// serializes; the property grid edits it with the colour editor.
    /// </summary>
    [Serializable]
    public class ColorInfo
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public ColorInfo()
        {
        }

        public ColorInfo(System.Drawing.Color color)
            : this(color.A, color.R, color.G, color.B)
        {
        }

        public ColorInfo(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        [XmlIgnore]
        public System.Drawing.Color Color
        {
            get { return System.Drawing.Color.FromArgb(A, R, G, B); }
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", A, R, G, B);
        }
    }
}
