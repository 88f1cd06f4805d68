using System;
using System.Xml.Serialization;
using Microsoft.Exchange.WebServices.Data;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// The Exchange calendar the calendar component imports appointments from: the server (EWS
    /// address and version), the account, the calendar folder (empty: every calendar) and how many
    /// days ahead are read.
    /// </summary>
    [Serializable]
    public class ExchangeAccount
    {
        public string Url { get; set; } = string.Empty;

        public ExchangeVersion Version { get; set; } = ExchangeVersion.Exchange2010_SP2;

        public string User { get; set; } = string.Empty;

        public string Pwd { get; set; } = string.Empty;

        public string Domain { get; set; } = string.Empty;

        public string CalendarName { get; set; } = string.Empty;

        public int Days { get; set; } = 30;

        [NonSerialized]
        private CalendarOutputList _Outputlist;

        /// <summary>
        /// The calendar's outputs, to find an imported appointment's output by its location (not
        /// saved; the component hands them over).
        /// </summary>
        [XmlIgnore]
        public CalendarOutputList Outputlist
        {
            get { return _Outputlist; }
        }

        public void SetOutputlist(CalendarOutputList outputs)
        {
            _Outputlist = outputs;
        }
    }
}
