/*
 * Keeps state for one connected charge point: its socket, the requests still awaiting a reply, its
 * channel, a backend socket with messages buffered while that link is being built, and timestamps
 * for meter data per connector and for heartbeats. Setting LastSeen recomputes NextCheck from the
 * channel's heartbeat interval, so the channel should be assigned first.
 */
using Fleck12;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.Definitions.OCPP;
using WebSocketSharp;

namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// Represents a connected charge point
    /// </summary>
    public partial class ChargePoint
    {
        public Guid Guid;
        public IWebSocketConnection Socket;
        public ConcurrentDictionary<string,OcppMessage> AwaitedResponses = new ConcurrentDictionary<string, OcppMessage>();
        public bool TriggerMessageRequested = false;
        public OCPPChannel channel;

        public string Serial = "";
        public WebSocket BackendProxy_WebSocket = null;
        public List<string> BackendProxy_BufferedMessages = new List<string>();
        public bool BackendProxy_ConnectionInProgress = false;

        public Dictionary<int, DateTime> Proxy_LastMeterDataTimestamp = new Dictionary<int, DateTime>();

        public int Proxy_MeterSampleInterval = 0;
        public int Proxy_HeartbeatInterval = 0;
        public DateTime Proxy_LastHeartbeatTimestamp = DateTime.MinValue;

        /// <summary>
        /// Returns DateTime.MinValue for a connector that was never recorded, which is earlier than
        /// any real timestamp.
        /// </summary>
        public DateTime GetLastMeterTimestamp(int con)
        {
            if (Proxy_LastMeterDataTimestamp.ContainsKey(con))
            {
                return Proxy_LastMeterDataTimestamp[con];
            }
            return DateTime.MinValue;
        }
        
        /// <summary>
        /// Adds the entry on first use and overwrites it after that, so each connector keeps only
        /// its latest timestamp.
        /// </summary>
        public void SetLastMeterTimestamp(int con, DateTime dt)
        {
            if (!Proxy_LastMeterDataTimestamp.ContainsKey(con))
                Proxy_LastMeterDataTimestamp.Add(con, dt); 
            else
                Proxy_LastMeterDataTimestamp[con] = dt;
        }

        /// <summary>
        /// when no connection to backend was possible waiting time before reconnection
        /// </summary>
        public DateTime NoBackendReconnectionUntil = DateTime.MinValue;

        /// <summary>
        /// dealy in minutes before a new attempt to connect to the backend
        /// </summary>
        public int ReconnectionDelayMinutes = 1;

        private int _LastSeen = int.MinValue;
        public int LastSeen { 
            get 
            {
                return _LastSeen;
            } 
            set 
            {
                _LastSeen = value;
                // Example: a LastSeen of 1,000,000 with an interval of 300 gives 1,000,000 +
                // 300,000 + 10,000 = 1,310,000. An interval of 0 falls back to 60, which gives
                // 1,070,000. The int sum is unchecked, so a value near int.MaxValue wraps to a
                // negative number.
                if (channel != null)
                {
                    int heartbeatInterval = channel.HeartbeatInterval > 0 ? channel.HeartbeatInterval : 60; // if not set default to 60'
                    NextCheck = _LastSeen + (heartbeatInterval * 1000) + 10000; // 10 sec after last hreart
                }    
                else
                    NextCheck = _LastSeen + (120 * 1000); // next check 2 min after not seen
            }
        }

        /// <summary>
        /// Closes connection
        /// </summary>
        public void CloseConection()
        {
            // A null Socket is skipped and exceptions are swallowed, so calling this never throws.
            try
            {
                Socket?.Close();
            }
            catch { }
        }

        /// <summary>
        /// Starts at int.MinValue, lower than any other int, until LastSeen is first set.
        /// </summary>
        public int NextCheck = int.MinValue;
    }
}
