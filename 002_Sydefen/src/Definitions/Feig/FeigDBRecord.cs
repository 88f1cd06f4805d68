using System;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// One access attempt at an RFID reader as kept in the access history table.
    /// </summary>
    [Serializable]
    public class FeigDBRecord
    {
        public long DBID { get; set; }
        /// <summary>
        /// A PIN was typed instead of a card being shown.
        /// </summary>
        public bool WasPin { get; set; }
        public string CardIdOrPin { get; set; }
        public int InternalUserId { get; set; }
        public string InternalName { get; set; }
        public string ReaderName { get; set; }
        public int ReaderAddress { get; set; }
        public bool AccessGranted { get; set; }
        public bool AccessDenied { get; set; }
        public DateTime Timestamp { get; set; }
        public string AditionalInfo { get; set; }

        /// <summary>
        /// The column names of the access history export, in the order GetCsv writes the values.
        /// </summary>
        public string GetCsvHeader(string separator)
        {
            return string.Join(separator, new[] { "DBID", "WasPin", "CardIdOrPin", "InternalUserId", "InternalName",
                "ReaderName", "ReaderAddress", "AccessGranted", "AccessDenied", "Timestamp", "AditionalInfo" });
        }

        /// <summary>
        /// The attempt as one line of the export (the time in the culture fixed form).
        /// </summary>
        public string GetCsv(string separator)
        {
            return string.Join(separator, new[] { DBID.ToString(), WasPin.ToString(), CardIdOrPin, InternalUserId.ToString(),
                InternalName, ReaderName, ReaderAddress.ToString(), AccessGranted.ToString(), AccessDenied.ToString(),
                DateTimeHelper.getCultureFixedString(Timestamp), AditionalInfo });
        }
    }
}
