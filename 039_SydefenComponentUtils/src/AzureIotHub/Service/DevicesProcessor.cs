using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Azure.Devices;

namespace Sydefen.ComponentUtils.AzureIotHub.Service
{
    /// <summary>
    /// Reads the device list of an IoT hub from its registry (the hub's service connection
    /// string), with the devices' keys and connection strings as details.
    /// </summary>
    public class DevicesProcessor
    {
        private const int MAX_COUNT_OF_DEVICES = 1000;

        private readonly string _ConnectionString;
        private readonly string _ProtocolGatewayHostName;

        public DevicesProcessor(string connectionString, string protocolGatewayHostName)
        {
            _ConnectionString = connectionString;
            _ProtocolGatewayHostName = protocolGatewayHostName;
        }

        /// <summary>
        /// The hub's devices, ordered by ID; with details their keys and connection strings (the
        /// async flag only says whether those are read in the same pass, which they always are).
        /// </summary>
        public async Task<List<DeviceEntity>> GetDevices(bool getDetails, bool getDetailsAsync)
        {
            RegistryManager registryManager = RegistryManager.CreateFromConnectionString(_ConnectionString);
            try
            {
                IEnumerable<Device> devices = await registryManager.GetDevicesAsync(MAX_COUNT_OF_DEVICES);
                string hostName = GetHostName();
                return devices.OrderBy(d => d.Id).Select(d => ToEntity(d, getDetails, hostName)).ToList();
            }
            finally
            {
                await registryManager.CloseAsync();
            }
        }

        private DeviceEntity ToEntity(Device device, bool getDetails, string hostName)
        {
            DeviceEntity entity = new DeviceEntity
            {
                Id = device.Id,
                ConnectionState = device.ConnectionState.ToString(),
                LastActivityTime = device.LastActivityTime,
                CloudToDeviceMessageCount = device.CloudToDeviceMessageCount,
                ConnectionString = string.Empty
            };
            if (getDetails && device.Authentication != null && device.Authentication.SymmetricKey != null)
            {
                entity.PrimaryKey = device.Authentication.SymmetricKey.PrimaryKey;
                entity.ConnectionString = "HostName=" + hostName + ";DeviceId=" + device.Id + ";SharedAccessKey=" + entity.PrimaryKey
                    + (string.IsNullOrEmpty(_ProtocolGatewayHostName) ? string.Empty : ";GatewayHostName=" + _ProtocolGatewayHostName);
            }
            return entity;
        }

        private string GetHostName()
        {
            foreach (string part in _ConnectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().ToLowerInvariant() == "hostname")
                {
                    return part.Substring(eq + 1).Trim();
                }
            }
            return string.Empty;
        }
    }
}
