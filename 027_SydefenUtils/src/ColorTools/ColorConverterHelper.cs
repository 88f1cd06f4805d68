/*
 * Converts colours between System.Drawing.Color, WPF SolidColorBrush and hex text in either
 * direction. The static methods are independent of each other and keep no state. Where a
 * conversion fails, the exception is logged through SimpleTrace and a fallback is returned instead
 * of throwing: null, an empty string or transparent black.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Sydefen.Definitions;

namespace Sydefen.Utils.ColorTools
{
    public static class ColorConverterHelper
    {
        /// <summary>
        /// Copies all four channels one to one, so alpha is kept; for example, ARGB (128, 255, 0,
        /// 0) becomes a half-transparent red brush.
        /// </summary>
        public static SolidColorBrush ConvertDrawingColorToSolidColorBrush(System.Drawing.Color Value)
        {

            return 
                new SolidColorBrush (Color.FromArgb(Value.A, Value.R, Value.G, Value.B));
        }

        /// <summary>
        /// Wandelt einen Farbcode in eine Farbe, welche zum Hintergrundlicht gefahren werden kann. Farbcode sollte "#" enthalten.
        /// </summary>
        public static SolidColorBrush StringToSolidColorBrush(String ColorCode)
        {
            SolidColorBrush retVal = null;

            try
            {

                // Null or empty input returns null without logging anything.
                if(string.IsNullOrEmpty (ColorCode))
                {
                    return retVal;
                }

                // Every "#" is removed, not only a leading one. For example, "#80FF0000" becomes
                // "80FF0000", which has 8 characters and gives A=128, R=255, G=0, B=0.
                var s = ColorCode.Replace("#", "");
                string a= "00";
                string r = "00";
                string g = "00";
                string b = "00";
              
                // Only 8-character (AARRGGBB) and 6-character (RRGGBB) codes are handled. Any
                // other length, such as the short form "#F00", leaves retVal null.
                if (s.Length == 8)
                {
                    a = s.Substring(0, 2);
                    r = s.Substring(2, 2);
                    g = s.Substring(4, 2);
                    b = s.Substring(6, 2);

                    // Base-16 parsing throws FormatException on non-hex characters such as "GG".
                    // The catch below logs it, and the method returns null.
                    byte cA = Convert.ToByte(a, 16);
                    byte cR = Convert.ToByte(r, 16);
                    byte cG = Convert.ToByte(g, 16);
                    byte cB = Convert.ToByte(b, 16);

                    retVal = new SolidColorBrush(Color.FromArgb(cA, cR, cG, cB));
                }
                 else if (s.Length == 6)
                {
                    r = s.Substring(0, 2);
                    g = s.Substring(2, 2);
                    b = s.Substring(4, 2);

                    byte cR = Convert.ToByte(r, 16);
                    byte cG = Convert.ToByte(g, 16);
                    byte cB = Convert.ToByte(b, 16);

                    // FromRgb sets alpha to 255, so a 6-character code always gives an opaque
                    // brush.
                    retVal = new SolidColorBrush(Color.FromRgb(cR, cG, cB));
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return retVal;
        }

        public static string SystemDrawingColorToString(System.Drawing.Color color)
        {
            
            string retVal = string.Empty;

            try
            {
                // Alpha is always written as FF, whatever color.A is. For example, R=255, G=128,
                // B=0 gives "#FFFF8000".
                retVal = String.Format("#FF{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return retVal;
        }

        public static System.Drawing.Color ConvertColorFromSolidColorBrush(SolidColorBrush solidColorBrush)
        {
            // This fully transparent black is returned when the brush is null.
            System.Drawing.Color retVal = 
                System.Drawing.Color.FromArgb(0, System.Drawing.Color.Black);

            try
            {
                if(solidColorBrush!=null)
                {
                    retVal = System.Drawing.Color.FromArgb(solidColorBrush.Color.A,
                        solidColorBrush.Color.R,
                        solidColorBrush.Color.G,
                        solidColorBrush.Color.B);
                }
            }
            catch(Exception ex)
            {
                // Unlike the other methods, this one logs through SimpleTrace.Error and not
                // DebugError.
                SimpleTrace.Error(ex.ToString());
            }

            return retVal;
        }
    }
}
