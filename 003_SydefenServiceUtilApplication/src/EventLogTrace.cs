/*
 * Writes timestamped messages to the Windows event log under one fixed source name, with Info and
 * Error sharing a single static EventLog and writing identically formatted entries that give no
 * entry type.
 */
using System.Diagnostics;
using System;

namespace Sydefen.ServiceUtil.Application
{
    public class EventLogTrace
    {
        static EventLog appLog = new EventLog();

        public static void Info(string sMsg)
        {
            appLog.Source = "Sydefen.ServiceUtil.Application";
            appLog.WriteEntry(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg);
        }

        public static void Error(string sMsg)
        {
            appLog.Source = "Sydefen.ServiceUtil.Application";
            appLog.WriteEntry(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg);
        }
    }
}
