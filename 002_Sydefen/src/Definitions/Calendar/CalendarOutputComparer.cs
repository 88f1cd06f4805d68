using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// Orders calendar outputs by their names (as the culture sorts them).
    /// </summary>
    public class CalendarOutputComparer : IComparer<CalendarOutput>
    {
        public int Compare(CalendarOutput x, CalendarOutput y)
        {
            return string.Compare(x?.Name, y?.Name, StringComparison.CurrentCulture);
        }
    }
}
