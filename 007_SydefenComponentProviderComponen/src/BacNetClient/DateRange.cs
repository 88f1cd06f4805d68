using System;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    /// <summary>
    /// A period from start to end (a schedule's effective period).
    /// </summary>
    public class DateRange
    {
        public DateTime start = DateTime.MinValue;
        public DateTime end = DateTime.MaxValue;
    }
}
