namespace NModbus
{
    /// <summary>
    /// A Modbus message: the unit address, the function code and the protocol data unit that
    /// follows, plus the transaction id of the TCP/UDP frame.
    /// </summary>
    public interface IModbusMessage
    {
        /// <summary>
        /// Gets or sets the function code; an exception response has the top bit (0x80) set.
        /// </summary>
        byte FunctionCode { get; set; }

        /// <summary>
        /// Gets or sets the address of the slave (unit id).
        /// </summary>
        byte SlaveAddress { get; set; }

        /// <summary>
        /// Gets or sets the transaction id of the Modbus TCP/UDP header.
        /// </summary>
        ushort TransactionId { get; set; }

        /// <summary>
        /// Gets the bytes after the function code.
        /// </summary>
        byte[] Data { get; }

        /// <summary>
        /// Gets the message frame: slave address followed by the protocol data unit.
        /// </summary>
        byte[] MessageFrame { get; }

        /// <summary>
        /// Gets the protocol data unit: function code followed by the data.
        /// </summary>
        byte[] ProtocolDataUnit { get; }

        /// <summary>
        /// Initializes the message from a message frame (slave address, function code, data).
        /// </summary>
        /// <param name="frame">The message frame.</param>
        void Initialize(byte[] frame);
    }
}
