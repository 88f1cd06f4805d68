using System;
using System.Globalization;

namespace Sydefen
{
    /// <summary>
    /// The attributes of XMLRWTools for numbers with fractions and WPF colours (the effect settings of 016).
    /// Doubles are written invariant, colours as "#AARRGGBB"; a missing or unreadable attribute reads as 0 or
    /// transparent black.
    /// </summary>
    public static partial class XMLRWTools
    {
        public static double ReadDoubleAttribute(this System.Xml.XmlReader reader, string name)
        {
            double value;
            double.TryParse(reader.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static System.Windows.Media.Color ReadColorAttribute(this System.Xml.XmlReader reader, string name)
        {
            try
            {
                string text = reader.GetAttribute(name);
                if (!string.IsNullOrEmpty(text))
                {
                    return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(text);
                }
            }
            catch (FormatException)
            {
            }
            return default(System.Windows.Media.Color);
        }

        public static void WriteDoubleAttribute(this System.Xml.XmlWriter writer, string name, double value)
        {
            writer.WriteAttributeString(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void WriteColorAttribute(this System.Xml.XmlWriter writer, string name, System.Windows.Media.Color value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
