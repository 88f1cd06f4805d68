/*
 * Declares the event-argument types exchanged between the integrations and their consumers. All of
 * them are plain public fields with no behaviour. Nullable booleans let a connection report leave
 * a state unset. The gateway data type starts every statistics dictionary empty, so readers can
 * enumerate or index it without null checks; each dictionary maps a string key to a statistics
 * Result.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.Chirp;
using Result = Sydefen.ComponentUtils.Chirp.GatewayStatisticsResponse.Result;

namespace Sydefen.ComponentUtils.Chirp
{

    /// <summary>
    /// verbose marks messages that a consumer may filter out. Both integrations shown set it to
    /// false.
    /// </summary>
    public class ChirpDebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose;
    }

    public class ChirpEventSystemConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Both integrations always set this value; null is possible only for instances created
        /// elsewhere.
        /// </summary>
        public bool? connected;
    }

    public class ChirpDeviceMessageEventArgs : EventArgs
    {
        /// <summary>
        /// This is an MQTT-style topic. The MQTT integration passes the broker topic through, and
        /// the HTTP integration builds the same shape from the body and the query.
        /// </summary>
        public string topic;
        public string appId;
        public string deviceId;
        public string message;
    }

    public class ChirpConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// These hold two independent states, so a report can update one and leave the other null.
        /// </summary>
        public bool? eventSystemConnected;
        public bool? apiConnected;
    }

    public class ChirpDeviceDataEventArgs : EventArgs
    {
        public DevicesResponse.DevicesResponse devices;
        public string organization;
        public string Application;
    }

    public class ChirpGatewayDataEventArgs : EventArgs
    {
        public GatewaysResponse.GatewaysResponse gateways;
        public Dictionary<string, string> organizations = new Dictionary<string, string>();
        public Dictionary<string, Result> statsLastMinute = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsLastHour = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsLastDay = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsLastWeek = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsLastMonth = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsLastYear = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsCurrentMinute = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsCurrentHour = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsCurrentDay = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsCurrentWeek = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsCurrentMonth = new Dictionary<string, Result>();
        public Dictionary<string, Result> statsCurrentYear = new Dictionary<string, Result>();
    }

}
