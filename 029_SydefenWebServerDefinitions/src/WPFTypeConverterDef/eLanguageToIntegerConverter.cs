/*
 * WPF value converter between the language enum and an integer: German is 1, anything else 0, and
 * back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using static Sydefen.Definitions.WebServer.WebServerDef;

namespace Sydefen.WebServer.Definitions.WPFTypeConverterDef
{
    public class eLanguageToIntegerConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Int32 result = 0;

            if (eLanguage.German == (eLanguage)value)
            {
                result = 1;
            }

            return result;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            eLanguage result = eLanguage.English;
            
            // Any integer other than 1 converts back to English, so a language besides German and
            // English does not survive a round trip.
            if ((Int32)value == 1)
            {
                result = eLanguage.German;
            }            

            return result;
        }
    }
}
