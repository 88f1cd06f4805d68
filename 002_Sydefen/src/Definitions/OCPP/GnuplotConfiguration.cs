using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// How the OCPP component draws its charging diagrams with gnuplot: colours of text,
    /// background and graph, the picture's resolution in pixels and the axis labels of the day
    /// and month diagrams. The colours (WPF colours, as the diagrams take them) are kept as ARGB so
    /// that the configuration is saved.
    /// </summary>
    [Serializable]
    public class GnuplotConfiguration : ICloneable
    {
        public int ForeColorArgb { get; set; } = System.Drawing.Color.Black.ToArgb();

        public int BackColorArgb { get; set; } = System.Drawing.Color.White.ToArgb();

        public int GraphColorArgb { get; set; } = System.Drawing.Color.SteelBlue.ToArgb();

        [XmlIgnore]
        public System.Windows.Media.Color ForeColor
        {
            get { return FromArgb(ForeColorArgb); }
            set { ForeColorArgb = ToArgb(value); }
        }

        [XmlIgnore]
        public System.Windows.Media.Color BackColor
        {
            get { return FromArgb(BackColorArgb); }
            set { BackColorArgb = ToArgb(value); }
        }

        [XmlIgnore]
        public System.Windows.Media.Color GraphColor
        {
            get { return FromArgb(GraphColorArgb); }
            set { GraphColorArgb = ToArgb(value); }
        }

        private static System.Windows.Media.Color FromArgb(int argb)
        {
            return System.Windows.Media.Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        private static int ToArgb(System.Windows.Media.Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }

        public int RES_X { get; set; } = 1200;

        public int RES_Y { get; set; } = 600;

        public string X_LABEL_DAY { get; set; } = "Time";

        public string X_LABEL_MONTH { get; set; } = "Day";

        public string Y_LABEL { get; set; } = "Energy [kWh]";

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
