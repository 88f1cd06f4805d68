using Sydefen.Definitions;
using System.Windows;

namespace Sydefen.Utils.Font
{
    /// <summary>
    /// Class: FontUtils
    /// </summary>
    public class FontUtils
    {
        /// <summary>
        /// Parses the Font Style enumeration value (e.g. in the RTF Format file) 
        /// </summary>
        /// <param name="sValue">FontStyle string value</param>
        /// <returns>FontStyle enum value</returns>
        public static System.Windows.FontStyle FromString(string sValue)
        {
            // If the text matches no known style, this default value is returned, after a warning.
            System.Windows.FontStyle fs = new FontStyle();
            // Matching is exact and case-sensitive against the WPF style names "Italic", "Normal"
            // and "Oblique".
            if (sValue == System.Windows.FontStyles.Italic.ToString())
            {
                fs = System.Windows.FontStyles.Italic;
            }
            else if (sValue == System.Windows.FontStyles.Normal.ToString())
            {
                fs = System.Windows.FontStyles.Normal;
            }
            else if (sValue == System.Windows.FontStyles.Oblique.ToString())
            {
                fs = System.Windows.FontStyles.Oblique;
            }
            else
            {
                SimpleTrace.Warning("Unknown font style: " + sValue);
            }

            return fs;
        }
    }
}
