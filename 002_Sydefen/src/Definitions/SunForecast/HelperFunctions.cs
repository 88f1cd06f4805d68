using System;
using System.Globalization;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// Names of the channels' data points ("Washer_SpNameSuffixPower": the channel's name, an
    /// underscore and the suffix; the component's translation cuts at the last underscore), and the
    /// import of an energy price list given as text.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string spNameSuffix)
        {
            return channelName + "_" + spNameSuffix;
        }

        /// <summary>
        /// Reads a price list, one "time;price" a line (a comma or a tab also separates; the time as
        /// a date and time or a time of day, the price with a decimal point or comma). Empty lines
        /// are skipped; a line that does not read counts in lineErrCounter and is left out.
        /// </summary>
        public static EnergyPriceChannelList Import(string text, out int lineErrCounter)
        {
            EnergyPriceChannelList list = new EnergyPriceChannelList();
            lineErrCounter = 0;
            int id = 0;
            foreach (string rawLine in (text ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                int separator = line.IndexOfAny(new[] { ';', '\t' });
                if (separator < 0)
                {
                    separator = line.IndexOf(',');
                }
                DateTime time;
                double price;
                if (separator <= 0
                    || !DateTime.TryParse(line.Substring(0, separator).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                    || !double.TryParse(line.Substring(separator + 1).Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out price))
                {
                    lineErrCounter++;
                    continue;
                }
                id++;
                EnergyPriceChannel entry = new EnergyPriceChannel { ID = id, Time = time, Price = price, Name = "Price " + id };
                list.Add(entry.Name, entry);
            }
            return list;
        }
    }
}
