// Plain stand-in for the Azure Service Bus / Event Hubs client (Microsoft.ServiceBus.Messaging): EventHubClient,
// consumer groups, receivers and EventData. Event Hubs (here the IoT hub's built-in endpoint) is a vendor's cloud
// service that this stand-in does not reach: CreateFromConnectionString checks the connection string,
// GetRuntimeInformation throws MessagingCommunicationException, so no receiver is ever created.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.ServiceBus.Messaging
{
    public class MessagingException : Exception
    {
        public MessagingException(string message) : base(message) { }
    }

    public class MessagingCommunicationException : MessagingException
    {
        public MessagingCommunicationException(string message) : base(message) { }
    }

    /// <summary>An event: body bytes, application properties and system properties (such as the device id).</summary>
    public class EventData
    {
        private readonly byte[] _body;

        public EventData(byte[] byteArray) { _body = byteArray ?? new byte[0]; }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public IDictionary<string, object> SystemProperties { get; } = new Dictionary<string, object>();

        public byte[] GetBytes() { return (byte[])_body.Clone(); }
    }

    public class EventHubRuntimeInformation
    {
        public int PartitionCount { get; set; }
    }

    public class EventHubClient
    {
        private readonly string _endpoint;
        private readonly string _path;

        private EventHubClient(string endpoint, string path) { _endpoint = endpoint; _path = path; }

        /// <summary>Accepts an IoT hub (HostName=...) or Service Bus (Endpoint=sb://...) connection string.</summary>
        public static EventHubClient CreateFromConnectionString(string connectionString, string path)
        {
            if (string.IsNullOrWhiteSpace(connectionString)) throw new ArgumentNullException("connectionString");
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentNullException("path");
            string endpoint = null;
            bool key = false;
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0) continue;
                string name = part.Substring(0, eq).Trim().ToLowerInvariant(), value = part.Substring(eq + 1).Trim();
                if (name == "endpoint" || name == "hostname") endpoint = value;
                if (name == "sharedaccesskey" || name == "sharedaccesssignature") key = value.Length > 0;
            }
            if (string.IsNullOrEmpty(endpoint)) throw new ArgumentException("The connection string has no Endpoint or HostName.", "connectionString");
            if (!key) throw new ArgumentException("The connection string has no shared access key.", "connectionString");
            return new EventHubClient(endpoint, path);
        }

        /// <summary>Throws: the service is not reachable from the stand-in.</summary>
        public EventHubRuntimeInformation GetRuntimeInformation()
        {
            throw new MessagingCommunicationException("The Event Hub " + _endpoint + "/" + _path + " is a cloud service the stand-in does not reach.");
        }

        public EventHubConsumerGroup GetConsumerGroup(string groupName) { return new EventHubConsumerGroup(this, groupName); }

        public void Close() { }

        internal string Describe() { return _endpoint + "/" + _path; }
    }

    public class EventHubConsumerGroup
    {
        private readonly EventHubClient _client;

        internal EventHubConsumerGroup(EventHubClient client, string groupName) { _client = client; GroupName = groupName; }

        public string GroupName { get; private set; }

        /// <summary>Throws: the service is not reachable from the stand-in.</summary>
        public EventHubReceiver CreateReceiver(string partitionId, DateTime startingDateTimeUtc)
        {
            throw new MessagingCommunicationException("The Event Hub " + _client.Describe() + " is a cloud service the stand-in does not reach.");
        }

    }

    /// <summary>A receiver of one partition (never created by the stand-in).</summary>
    public abstract class EventHubReceiver
    {
        public abstract Task<EventData> ReceiveAsync(TimeSpan waitTime);

        public abstract void Close();
    }
}
