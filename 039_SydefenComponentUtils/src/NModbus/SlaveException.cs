using System;

namespace NModbus
{
    /// <summary>
    /// Thrown by a master when the slave answers with an exception response.
    /// </summary>
    public class SlaveException : Exception
    {
        /// <summary>
        /// Creates the exception of an exception response.
        /// </summary>
        /// <param name="functionCode">The function code of the response (top bit set).</param>
        /// <param name="slaveExceptionCode">The exception code (1 illegal function, 2 illegal data address, 3 illegal data value, 4 slave device failure, ...).</param>
        public SlaveException(byte functionCode, byte slaveExceptionCode)
            : base($"Function code {functionCode & 0x7F}: slave exception code {slaveExceptionCode}.")
        {
            FunctionCode = functionCode;
            SlaveExceptionCode = slaveExceptionCode;
        }

        /// <summary>
        /// Gets the function code of the response.
        /// </summary>
        public byte FunctionCode { get; }

        /// <summary>
        /// Gets the exception code.
        /// </summary>
        public byte SlaveExceptionCode { get; }
    }
}
