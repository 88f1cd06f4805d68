using System;
using System.Collections.ObjectModel;
using System.Net.Sockets;

namespace NModbus
{
    /// <summary>
    /// Represents a Modbus slave network.
    /// </summary>
    public interface IModbusTcpSlaveNetwork : IModbusSlaveNetwork, IDisposable
    {
        /// <summary>
        /// Gets the collection of TcpClient dynamically added or removed to the network.
        /// </summary>
        ReadOnlyCollection<TcpClient> Masters { get; }
    }
}
