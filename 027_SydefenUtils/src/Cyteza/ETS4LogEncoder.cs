/*
 * Renders one telegram as a single Telegram element string holding a UTC timestamp, the raw data
 * text and a service name chosen by direction.
 */
using Sydefen.Definitions;
using System;
using System.Linq;
using System.Text;

namespace Sydefen.Utils.Cyteza
{
    public class ETS4LogEncoder
    {
        public static string CreateTelegramEntry(DateTime dtNow, string sRawTelegram, bool bSend)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<Telegram Timestamp=\"");
            // iso 8601 format yyyy-mm-ddThh:mm:ss.fffffffZ
            DateTime utcDiffNow = TimeZoneInfo.ConvertTimeToUtc(dtNow);
            // ConvertTimeToUtc treats Local and Unspecified times as local. The pattern keeps
            // seven fractional digits, so 2.5 s past the minute prints as 02.5000000.
            sb.Append(utcDiffNow.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ", System.Globalization.CultureInfo.InvariantCulture));
            sb.Append("\" RawData=\"");
            sb.Append(sRawTelegram);
            if (bSend)
            {
                // A sent entry with empty raw data yields an empty string, while received entries
                // are written even when empty.
                if (string.IsNullOrEmpty(sRawTelegram))
                    return string.Empty;
                sb.Append("\" FrameFormat=\"CommonEmi\" Service=\"L_Data.con\"/>");
            }
            else
            {
                sb.Append("\" FrameFormat=\"CommonEmi\" Service=\"L_Data.ind\"/>");
            }
            return sb.ToString();
        }
    }
}
