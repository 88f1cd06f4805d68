using System;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ServerChecker
{
    /// <summary>
    /// One server the server checker tests: its address (host, or URL for HTTP), port (TCP),
    /// the kind of test, the timeout in seconds and the time between two checks in minutes. The
    /// channel is found in its list by its ID; its shared properties are named after its name.
    /// </summary>
    [Serializable]
    public class ServerCheckerChannel : SharedPropertyCandidateEntry
    {
        [NonSerialized]
        private object _CheckConnectionLock = new object();

        public int ID { get; set; }

        public string Address { get; set; } = string.Empty;

        public int Port { get; set; } = 80;

        public ConnectionType ConnectionType { get; set; } = ConnectionType.Ping;

        /// <summary>
        /// Seconds a test may take.
        /// </summary>
        public int Timeout { get; set; } = 5;

        /// <summary>
        /// Minutes between two checks.
        /// </summary>
        public int CheckInterval { get; set; } = 5;

        /// <summary>
        /// When the channel was last checked (run time only).
        /// </summary>
        [XmlIgnore]
        public DateTime LastCheckTimestamp { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Held while a check of the channel runs, so checks of one channel don't overlap.
        /// </summary>
        [XmlIgnore]
        public object CheckConnectionLock
        {
            get { return _CheckConnectionLock ?? (_CheckConnectionLock = new object()); }
        }

        /// <summary>
        /// True when CheckInterval minutes have passed since the last check.
        /// </summary>
        public bool RequestRequired(DateTime now)
        {
            return LastCheckTimestamp == DateTime.MinValue || now >= LastCheckTimestamp.AddMinutes(CheckInterval);
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ServerCheckerChannel other = (ServerCheckerChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Address = other.Address;
            Port = other.Port;
            ConnectionType = other.ConnectionType;
            Timeout = other.Timeout;
            CheckInterval = other.CheckInterval;
        }

        /// <summary>
        /// The channel's check input; its other properties are outputs of their own.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(bool), typeof(DataPointBooleanValue) };
        }
    }
}
