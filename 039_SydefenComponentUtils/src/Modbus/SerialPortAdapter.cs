using NModbus.IO;
using System;
using System.IO.Ports;
using System.Threading;

namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// Exposes a SerialPort to NModbus; read exceptions reach the library, write exceptions are
    /// swallowed.
    /// </summary>
    public class SerialPortAdapter : IStreamResource
    {
        private const string NewLine = "\r\n";

        private SerialPort _serialPort;

        public SerialPortAdapter(SerialPort serialPort)
        {
            _serialPort = serialPort;
            // The CRLF line ending is set here for line-based reads.
            _serialPort.NewLine = NewLine;
        }

        public int InfiniteTimeout
        {
            get { return Timeout.Infinite; }
        }

        public int ReadTimeout
        {
            get { return _serialPort.ReadTimeout; }
            set { _serialPort.ReadTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return _serialPort.WriteTimeout; }
            set { _serialPort.WriteTimeout = value; }
        }

        public void DiscardInBuffer()
        {
            try
            {
                _serialPort.DiscardInBuffer();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        ///     Reads a sequence of bytes from the serial port and advances the read position by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes that is the storage location for the data being read.</param>
        /// <param name="offset">The index of the buffer at which to begin writing.</param>
        /// <param name="count">The number of bytes to be read.</param>
        /// <returns>The number of bytes that were read. The return value can be less than the number of bytes requested.</returns>
        public int Read(byte[] buffer, int offset, int count)
        {
            // Read failures, for example a read timeout, propagate to the caller.
            return _serialPort.Read(buffer, offset, count);
        }

        /// <summary>
        ///     Writes a sequence of bytes to the serial port and advances the write position by the number of bytes written.
        /// </summary>
        /// <param name="buffer">An array of bytes that contains the data to write to the serial port.</param>
        /// <param name="offset">The index of the buffer at which to begin copying bytes to the port.</param>
        /// <param name="count">The number of bytes to write.</param>
        public void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                // A failed write is silently dropped, so the library only notices it when the
                // response read fails afterwards.
                _serialPort.Write(buffer, offset, count);
            }
            catch (Exception e)
            {

            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_serialPort != null)
                {
                    // Disposing the adapter also closes the port it wraps; the port must not be
                    // reused afterwards.
                    _serialPort.Dispose();
                    _serialPort = null;
                }
            }
        }
    }
}
