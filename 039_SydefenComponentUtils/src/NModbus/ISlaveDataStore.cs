namespace NModbus
{
    /// <summary>
    /// The four tables a Modbus slave serves.
    /// </summary>
    public interface ISlaveDataStore
    {
        /// <summary>
        /// Gets the coils (read/write bits: functions 1, 5 and 15).
        /// </summary>
        IPointSource<bool> CoilDiscretes { get; }

        /// <summary>
        /// Gets the discrete inputs (read-only bits: function 2).
        /// </summary>
        IPointSource<bool> CoilInputs { get; }

        /// <summary>
        /// Gets the holding registers (read/write words: functions 3, 6 and 16).
        /// </summary>
        IPointSource<ushort> HoldingRegisters { get; }

        /// <summary>
        /// Gets the input registers (read-only words: function 4).
        /// </summary>
        IPointSource<ushort> InputRegisters { get; }
    }
}
