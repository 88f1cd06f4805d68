// Plain stand-in for the device registry of the Azure IoT Hub service SDK (Microsoft.Azure.Devices): RegistryManager
// and the Device with its connection state and keys, as 039's device list (DevicesProcessor) reads them. The
// registry is part of the vendor's cloud service: CreateFromConnectionString checks the connection string,
// GetDevicesAsync fails with IotHubCommunicationException.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Azure.Devices
{
    public enum DeviceConnectionState { Disconnected = 0, Connected = 1 }

    public class SymmetricKey
    {
        public string PrimaryKey { get; set; }
        public string SecondaryKey { get; set; }
    }

    public class AuthenticationMechanism
    {
        public SymmetricKey SymmetricKey { get; set; }
    }

    /// <summary>A device of the hub's registry.</summary>
    public class Device
    {
        public Device(string id) { Id = id; }

        public string Id { get; private set; }
        public DeviceConnectionState ConnectionState { get; set; }
        public DateTime LastActivityTime { get; set; }
        public int CloudToDeviceMessageCount { get; set; }
        public AuthenticationMechanism Authentication { get; set; }
    }

    public class RegistryManager
    {
        private readonly IotHubConnectionString _connection;

        private RegistryManager(IotHubConnectionString connection) { _connection = connection; }

        public static RegistryManager CreateFromConnectionString(string connectionString)
        {
            return new RegistryManager(IotHubConnectionString.Parse(connectionString));
        }

        internal string HostName { get { return _connection.HostName; } }

        /// <summary>Fails: the IoT hub's registry is not reachable from the stand-in.</summary>
        public Task<IEnumerable<Device>> GetDevicesAsync(int maxCount)
        {
            var tcs = new TaskCompletionSource<IEnumerable<Device>>();
            tcs.SetException(new IotHubCommunicationException("The IoT hub " + _connection.HostName + " is a cloud service the stand-in does not reach."));
            return tcs.Task;
        }

        public Task CloseAsync() { return Task.FromResult(0); }
    }
}
