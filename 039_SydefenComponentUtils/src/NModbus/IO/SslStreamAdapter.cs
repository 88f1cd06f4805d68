using System;
using System.Net.Security;
using System.Threading;

namespace NModbus.IO
{
    /// <summary>
    /// Exposes an authenticated TLS stream (Modbus/TCP Security) to a Modbus transport.
    /// </summary>
    public class SslStreamAdapter : IStreamResource
    {
        private SslStream _sslStream;

        public SslStreamAdapter(SslStream sslStream)
        {
            _sslStream = sslStream ?? throw new ArgumentNullException(nameof(sslStream));
        }

        public int InfiniteTimeout => Timeout.Infinite;

        public int ReadTimeout
        {
            get { return _sslStream.ReadTimeout; }
            set { _sslStream.ReadTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return _sslStream.WriteTimeout; }
            set { _sslStream.WriteTimeout = value; }
        }

        /// <summary>
        /// A TLS stream cannot tell how much is waiting: nothing is dropped.
        /// </summary>
        public void DiscardInBuffer()
        {
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _sslStream.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _sslStream.Write(buffer, offset, count);
            _sslStream.Flush();
        }

        public void Dispose()
        {
            _sslStream?.Dispose();
            _sslStream = null;
        }
    }
}
