using System;

namespace SerialNET
{
    /// <summary>
    /// Specifies the handshake protocol used in serial port transmissions.
    /// </summary>
    [Flags]
    public enum Handshake
    {
        /// <summary>
        /// No control
        /// </summary>
        None = 0,
        /// <summary>
        /// Request To Send
        /// </summary>
        RTS = 1,
        /// <summary>
        /// Data Terminal Ready
        /// </summary>
        DTR = 2,
    }
}
