// Plain stand-in for the Azure IoT Hub service SDK (Microsoft.Azure.Devices): ServiceClient, Message and the
// partition key resolver of Microsoft.Azure.Devices.Common. The IoT hub is a vendor's cloud service that this
// stand-in does not reach: CreateFromConnectionString checks the connection string (HostName, SharedAccessKeyName,
// SharedAccessKey), SendAsync fails with IotHubCommunicationException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Microsoft.Azure.Devices
{
    public enum DeliveryAcknowledgement { None = 0, PositiveOnly = 1, NegativeOnly = 2, Full = 3 }

    public class IotHubCommunicationException : Exception
    {
        public IotHubCommunicationException(string message) : base(message) { }
    }

    /// <summary>A cloud-to-device message.</summary>
    public class Message
    {
        private readonly byte[] _body;

        public Message(byte[] byteArray) { _body = byteArray ?? new byte[0]; }

        public string MessageId { get; set; }
        public DeliveryAcknowledgement Ack { get; set; }
    }

    /// <summary>The parts of an IoT hub connection string.</summary>
    internal sealed class IotHubConnectionString
    {
        public string HostName, SharedAccessKeyName, SharedAccessKey, SharedAccessSignature;

        public static IotHubConnectionString Parse(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString)) throw new ArgumentNullException("connectionString");
            var cs = new IotHubConnectionString();
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0) continue;
                string key = part.Substring(0, eq).Trim(), value = part.Substring(eq + 1).Trim();
                switch (key.ToLowerInvariant())
                {
                    case "hostname": cs.HostName = value; break;
                    case "sharedaccesskeyname": cs.SharedAccessKeyName = value; break;
                    case "sharedaccesskey": cs.SharedAccessKey = value; break;
                    case "sharedaccesssignature": cs.SharedAccessSignature = value; break;
                }
            }
            if (string.IsNullOrEmpty(cs.HostName)) throw new ArgumentException("The connection string has no HostName.", "connectionString");
            if (string.IsNullOrEmpty(cs.SharedAccessKey) && string.IsNullOrEmpty(cs.SharedAccessSignature))
                throw new ArgumentException("The connection string has neither SharedAccessKey nor SharedAccessSignature.", "connectionString");
            if (!string.IsNullOrEmpty(cs.SharedAccessKey)) Convert.FromBase64String(cs.SharedAccessKey);   // must be base64
            return cs;
        }
    }

    public class ServiceClient
    {
        private readonly IotHubConnectionString _connection;

        private ServiceClient(IotHubConnectionString connection) { _connection = connection; }

        public static ServiceClient CreateFromConnectionString(string connectionString)
        {
            return new ServiceClient(IotHubConnectionString.Parse(connectionString));
        }

        /// <summary>Fails: the IoT hub is not reachable from the stand-in.</summary>
        public Task SendAsync(string deviceId, Message message)
        {
            if (string.IsNullOrWhiteSpace(deviceId)) throw new ArgumentException("deviceId");
            if (message == null) throw new ArgumentNullException("message");
            return Unreachable();
        }

        public Task CloseAsync() { return Task.FromResult(0); }

        private Task Unreachable()
        {
            var tcs = new TaskCompletionSource<int>();
            tcs.SetException(new IotHubCommunicationException("The IoT hub " + _connection.HostName + " is a cloud service the stand-in does not reach."));
            return tcs.Task;
        }
    }
}

namespace Microsoft.Azure.Devices.Common
{
    /// <summary>Maps a partition key (a device id) to an Event Hub partition.</summary>
    public static class EventHubPartitionKeyResolver
    {
        private const short LogicalPartitionCount = short.MaxValue;

        /// <summary>
        /// The partition ("0".."n-1") of a key: a stable hash of the key spread over the logical partitions, which
        /// are split into partitionCount ranges. The hash is the stand-in's own (FNV-1a), not the service's.
        /// </summary>
        public static string ResolveToPartition(string partitionKey, int partitionCount)
        {
            if (string.IsNullOrWhiteSpace(partitionKey)) throw new ArgumentNullException("partitionKey");
            if (partitionCount < 1 || partitionCount > 32) throw new ArgumentOutOfRangeException("partitionCount", partitionCount, "Should be between 1 and 32.");
            uint hash = 2166136261;
            foreach (char c in partitionKey.ToUpperInvariant())
            {
                hash ^= c;
                hash *= 16777619;
            }
            int logicalPartition = (int)(hash % LogicalPartitionCount);
            int shortRangeWidth = LogicalPartitionCount / partitionCount;
            int remaining = LogicalPartitionCount - partitionCount * shortRangeWidth;
            int largeRangeWidth = shortRangeWidth + 1;
            int largeRanges = largeRangeWidth * remaining;
            int index = logicalPartition < largeRanges ? logicalPartition / largeRangeWidth : remaining + (logicalPartition - largeRanges) / shortRangeWidth;
            return index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
