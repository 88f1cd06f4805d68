using System;
using System.Net.Sockets;
using System.Threading;

namespace NModbus.IO
{
    /// <summary>
    /// Exposes the network stream of a connected TcpClient to a Modbus transport.
    /// </summary>
    public class TcpClientAdapter : IStreamResource
    {
        private TcpClient _tcpClient;

        public TcpClientAdapter(TcpClient tcpClient)
        {
            _tcpClient = tcpClient ?? throw new ArgumentNullException(nameof(tcpClient));
        }

        public int InfiniteTimeout => Timeout.Infinite;

        public int ReadTimeout
        {
            get { return _tcpClient.GetStream().ReadTimeout; }
            set { _tcpClient.GetStream().ReadTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return _tcpClient.GetStream().WriteTimeout; }
            set { _tcpClient.GetStream().WriteTimeout = value; }
        }

        public void DiscardInBuffer()
        {
            NetworkStream stream = _tcpClient.GetStream();
            byte[] buffer = new byte[256];
            while (stream.DataAvailable)
                stream.Read(buffer, 0, buffer.Length);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _tcpClient.GetStream().Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _tcpClient.GetStream().Write(buffer, offset, count);
        }

        public void Dispose()
        {
            _tcpClient?.Close();
            _tcpClient = null;
        }
    }
}
