/*
 * Loads an image from a path or URI string for display, returning a BitmapFrame, or null when
 * nothing can be loaded. ConvertBack hands the target value back unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.IO;
using Sydefen.Definitions;

namespace Sydefen.Utils.WpfUtils.ValueConverters
{
    public class PathToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Uri resulturi;
            BitmapFrame returnvalue = null;
            try
            {
                string pathToSaveFile = value as string;
                // A null or unparseable string fails TryCreate and leaves the result null. A
                // string that parses but points at a missing or unreadable image throws in
                // BitmapFrame.Create; this is logged and also yields null.
                if (Uri.TryCreate(pathToSaveFile, UriKind.RelativeOrAbsolute, out _))
                {
                    resulturi = new Uri(pathToSaveFile, UriKind.RelativeOrAbsolute);
                    returnvalue = BitmapFrame.Create(resulturi);
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return returnvalue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
