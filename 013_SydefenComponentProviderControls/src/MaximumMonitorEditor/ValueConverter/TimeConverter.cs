/*
 * A one-way converter that formats a count of seconds as H:MM:SS, with minutes and seconds padded
 * to two digits and hours unpadded and not wrapped at 24.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MaximumMonitorEditor.ValueConverter
{
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string time = "0:00:00";
            UInt32 secs = 0;

            string hStr;
            string mStr;
            string sStr;

            try
            {
                // Negative, overflowing or non-numeric input throws here and yields "0:00:00",
                // while null converts to 0.
                secs = System.Convert.ToUInt32(value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                return time;
            }

            if (secs == 0)
            {
                return time;
            }

            UInt32 h = 0, m = 0, s = 0;

            // For example, 3725 gives h=1, leaving 125, then m=2 and s=5, which formats as
            // "1:02:05".
            h = secs / 3600;
            secs -= h * 3600;
            m = secs / 60;
            s = secs - m * 60;

            // Hours are written unpadded in both branches, so 90000 seconds gives "25:00:00".
            if (h < 10)
            {
                hStr = h.ToString();
            }
            else
            {
                hStr = h.ToString();
            }
            if (m < 10)
            {
                mStr = "0" + m.ToString();
            }
            else
            {
                mStr = m.ToString();
            }
            if (s < 10)
            {
                sStr = "0" + s.ToString();
            }
            else
            {
                sStr = s.ToString();
            }

            // When all three parts exceed 9, no padding applies, so 45296 gives "12:34:56", the
            // same text as the padded path.
            if (h > 9 && m > 9 && s > 9)
            {
                time = h.ToString() + ":" + m.ToString() + ":" + s.ToString();
            }
            else
            {
                time = hStr + ":" + mStr + ":" + sStr;
            }

            return time;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only target-ward conversion is supported; any write-back throws.
            throw new NotSupportedException("no two way binding allowed!");
        }
    }
}
