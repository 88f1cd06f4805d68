using System;
using System.Threading;
using System.Threading.Tasks;

namespace NModbus
{
    /// <summary>
    /// Represents a Modbus slave network.
    /// </summary>
    public interface IModbusSlaveNetwork : IDisposable
    {
        /// <summary>
        /// Listen to incoming Modbus request and propagates <see cref="IModbusMessage"/>
        /// to the corresponding Modbus slave. Calls to this method will block until it is canceled using the
        /// <paramref name="cancellationToken"/>.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task.</returns>
        Task ListenAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Add a Modbus slave to the network. Note that the <see cref="IModbusSlave.UnitId"/>
        /// of each slave must by unique on the network.
        /// </summary>
        /// <param name="slave">The <see cref="IModbusSlave"/> to add to the network.</param>
        void AddSlave(IModbusSlave slave);

        /// <summary>
        /// Gets the Modbus slave with the matching Unit ID.
        /// </summary>
        /// <param name="unitId">The Modbus slave unit ID.</param>
        /// <returns>The <see cref="IModbusSlave"/> instance.</returns>
        IModbusSlave GetSlave(byte unitId);

        /// <summary>
        /// Removes the Modbus slave with the matching Unit ID from the network.
        /// </summary>
        /// <param name="unitId">The Modbus slave unit ID.</param>
        void RemoveSlave(byte unitId);
    }
}
