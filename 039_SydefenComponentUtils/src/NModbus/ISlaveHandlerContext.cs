namespace NModbus
{
    /// <summary>
    /// Slave handler context providing the handlers of the function codes a Modbus slave serves.
    /// </summary>
    public interface ISlaveHandlerContext
    {
        /// <summary>
        /// Gets the Modbus function service matching the specified function code.
        /// </summary>
        /// <param name="functionCode">The function code.</param>
        /// <returns>The Modbus service.</returns>
        IModbusFunctionService GetHandler(byte functionCode);
    }
}
