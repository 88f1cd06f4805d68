namespace NModbus.Data
{
    /// <summary>
    /// Base interface for collection of modbus types.
    /// </summary>
    public interface IModbusMessageDataCollection
    {
        /// <summary>
        /// Network ready bytes for the PayLoad Segment of the modbus packet
        /// </summary>
        byte[] NetworkBytes { get; }

        /// <summary>
        /// Held as a byte, so a count above 255 cannot be represented.
        /// </summary>
        byte ByteCount { get; }
    }
}
