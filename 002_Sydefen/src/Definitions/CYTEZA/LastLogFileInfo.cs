using System;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// The newest telegram log file of a CYTEZA component: its name, the date in its name, the
    /// file counter and the number of lines (telegrams) already in it. A new instance describes
    /// no file yet (counters 0, date now).
    /// </summary>
    public class LastLogFileInfo
    {
        public string FileName { get; set; } = string.Empty;

        public DateTime FileDate { get; set; } = DateTime.Now;

        public int FileCounter { get; set; }

        public int LineCounter { get; set; }
    }
}
