using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// How the OCPP component draws its charging diagrams with gnuplot: colours of text,
    /// background and graph, the picture's resolution in pixels and the axis labels of the day
    /// and month diagrams. The colours are kept as ARGB so that the configuration is saved.
    /// </summary>
    [Serializable]
    public class GnuplotConfiguration : ICloneable
    {
        public int ForeColorArgb { get; set; } = System.Drawing.Color.Black.ToArgb();

        public int BackColorArgb { get; set; } = System.Drawing.Color.White.ToArgb();

        public int GraphColorArgb { get; set; } = System.Drawing.Color.SteelBlue.ToArgb();

        [XmlIgnore]
        public System.Drawing.Color ForeColor
        {
            get { return System.Drawing.Color.FromArgb(ForeColorArgb); }
            set { ForeColorArgb = value.ToArgb(); }
        }

        [XmlIgnore]
        public System.Drawing.Color BackColor
        {
            get { return System.Drawing.Color.FromArgb(BackColorArgb); }
            set { BackColorArgb = value.ToArgb(); }
        }

        [XmlIgnore]
        public System.Drawing.Color GraphColor
        {
            get { return System.Drawing.Color.FromArgb(GraphColorArgb); }
            set { GraphColorArgb = value.ToArgb(); }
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
