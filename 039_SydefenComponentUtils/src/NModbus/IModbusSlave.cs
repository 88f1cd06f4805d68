using NModbus.Message;

namespace NModbus
{
    /// <summary>
    /// Represents a Modbus slave.
    /// </summary>
    public interface IModbusSlave
    {
        /// <summary>
        /// Gets the slave unit ID.
        /// </summary>
        byte UnitId { get; }

        /// <summary>
        /// Gets the <see cref="ISlaveDataStore"/> used by the modbus slave.
        /// </summary>
        ISlaveDataStore DataStore { get; }

        /// <summary>
        /// Applies a request to a slave and returns the response.
        /// </summary>
        /// <param name="request">The Modbus request.</param>
        /// <returns>The Modbus reponse.</returns>
        IModbusMessage ApplyRequest(IModbusMessage request);
    }
}
