using System;
using NModbus.IO;

namespace NModbus
{
    /// <summary>
    /// Carries Modbus messages over a stream resource in one framing (TCP/UDP, RTU or ASCII).
    /// </summary>
    public interface IModbusTransport : IDisposable
    {
        /// <summary>
        /// Gets or sets the read timeout in milliseconds.
        /// </summary>
        int ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the write timeout in milliseconds.
        /// </summary>
        int WriteTimeout { get; set; }

        /// <summary>
        /// Gets the stream resource the frames go over.
        /// </summary>
        IStreamResource StreamResource { get; }

        /// <summary>
        /// Sends a request and returns the slave's response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response; a <see cref="SlaveException"/> is thrown for an exception response.</returns>
        IModbusMessage UnicastMessage(IModbusMessage request);

        /// <summary>
        /// Reads the next request (a slave network's side).
        /// </summary>
        /// <returns>The request; an IOException is thrown for a broken or cut frame.</returns>
        IModbusMessage ReadRequest();

        /// <summary>
        /// Writes a message in this transport's framing.
        /// </summary>
        /// <param name="message">The message.</param>
        void Write(IModbusMessage message);
    }
}
