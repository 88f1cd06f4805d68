namespace NModbus
{
    /// <summary>
    /// Knows one Modbus function: how long its RTU frames are and how a slave answers it.
    /// </summary>
    public interface IModbusFunctionService
    {
        /// <summary>
        /// Gets the function code.
        /// </summary>
        byte FunctionCode { get; }

        /// <summary>
        /// Gets the number of bytes that still follow the first 7 bytes of an RTU request frame
        /// (CRC included).
        /// </summary>
        /// <param name="frameStart">The first 7 bytes of the frame.</param>
        int GetRtuRequestBytesToRead(byte[] frameStart);

        /// <summary>
        /// Gets the number of bytes that still follow the first 4 bytes of an RTU response frame
        /// (CRC included).
        /// </summary>
        /// <param name="frameStart">The first 4 bytes of the frame.</param>
        int GetRtuResponseBytesToRead(byte[] frameStart);

        /// <summary>
        /// Applies a request to a data store and returns the response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="dataStore">The data store of the slave.</param>
        /// <returns>The response.</returns>
        IModbusMessage HandleSlaveRequest(IModbusMessage request, ISlaveDataStore dataStore);
    }
}
