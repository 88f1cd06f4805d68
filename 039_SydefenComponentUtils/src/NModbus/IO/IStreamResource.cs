using System;

namespace NModbus.IO
{
    /// <summary>
    /// A byte stream a Modbus transport reads and writes: a serial port, a TCP or UDP socket, a
    /// TLS stream.
    /// </summary>
    public interface IStreamResource : IDisposable
    {
        /// <summary>
        /// Gets the value that means "no timeout".
        /// </summary>
        int InfiniteTimeout { get; }

        /// <summary>
        /// Gets or sets the read timeout in milliseconds.
        /// </summary>
        int ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the write timeout in milliseconds.
        /// </summary>
        int WriteTimeout { get; set; }

        /// <summary>
        /// Drops the bytes received and not read yet.
        /// </summary>
        void DiscardInBuffer();

        /// <summary>
        /// Reads up to count bytes into the buffer.
        /// </summary>
        /// <returns>The number of bytes read.</returns>
        int Read(byte[] buffer, int offset, int count);

        /// <summary>
        /// Writes count bytes of the buffer.
        /// </summary>
        void Write(byte[] buffer, int offset, int count);
    }
}
