using System;
using System.Globalization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Date and time as text that reads back the same on every machine, whatever its culture.
    /// </summary>
    public static class DateTimeHelper
    {
        public static string getCultureFixedString(DateTime value)
        {
            return value.ToString("o", CultureInfo.InvariantCulture);
        }

        public static DateTime parseCultureFixedDateTimeString(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
