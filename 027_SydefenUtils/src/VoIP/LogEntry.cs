/*
 * Holds one log record: its time, LogLevel, an index and the message text.
 */
using Ozeki.Common.Logger;
using System;

namespace Sydefen.Utils.VoIP
{
    public class LogEntry
    {
        public DateTime DateTime { get; set; }
        public LogLevel LogLevel { get; set; }
        public int Index { get; set; }
        public string Message { get; set; }
    }
}
