/*
 * Settings bundle keyed by a Guid: the reader record, three on/off switches and two integer
 * delays.
 */
using System;


namespace Sydefen.ComponentUtils.Feig
{
    public class ReaderThreadParameter
    {
        public Guid guid;
        public ReaderData readerData;
        public bool connectToReader;
        public bool startNotificationTask;
        public bool notifyWithAck;
        public int pollingDelay;
        public int reconnectDelay;
    }
}
