/*
 * Mutable record for one reader: its address, notification port, name and status flags.
 * startedTimestamp stays at DateTime.MinValue until something sets it.
 */
using System;

namespace Sydefen.ComponentUtils.Feig
{
    public class ReaderData
    {
        public string ip;
        public int notificationPort;
        public string info;

        public string Name;

        public bool deactivated;

        public bool connected;
        public bool listening;
        public DateTime startedTimestamp = DateTime.MinValue;
    }
}
