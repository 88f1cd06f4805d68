using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NModbus.IO
{
    /// <summary>
    /// Exposes a UdpClient as a byte stream: a received datagram is handed out over as many reads
    /// as the transport makes, and each write is sent as one datagram to the connected peer or, when
    /// the client is not connected, to the sender of the last datagram.
    /// </summary>
    public class UdpClientAdapter : IStreamResource
    {
        private UdpClient _udpClient;
        private byte[] _buffer = new byte[0];
        private int _bufferOffset;
        private IPEndPoint _lastSender;

        public UdpClientAdapter(UdpClient udpClient)
        {
            _udpClient = udpClient ?? throw new ArgumentNullException(nameof(udpClient));
        }

        public int InfiniteTimeout => Timeout.Infinite;

        public int ReadTimeout
        {
            get { return _udpClient.Client.ReceiveTimeout; }
            set { _udpClient.Client.ReceiveTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return _udpClient.Client.SendTimeout; }
            set { _udpClient.Client.SendTimeout = value; }
        }

        public void DiscardInBuffer()
        {
            _buffer = new byte[0];
            _bufferOffset = 0;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            if (_bufferOffset >= _buffer.Length)
            {
                IPEndPoint remote = null;
                try
                {
                    _buffer = _udpClient.Receive(ref remote);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
                {
                    throw new IOException("UDP receive timed out.", e);
                }
                _lastSender = remote;
                _bufferOffset = 0;
            }

            int n = Math.Min(count, _buffer.Length - _bufferOffset);
            Buffer.BlockCopy(_buffer, _bufferOffset, buffer, offset, n);
            _bufferOffset += n;
            return n;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            byte[] datagram = new byte[count];
            Buffer.BlockCopy(buffer, offset, datagram, 0, count);
            if (_udpClient.Client.Connected || _lastSender == null)
                _udpClient.Send(datagram, count);
            else
                _udpClient.Send(datagram, count, _lastSender);
        }

        public void Dispose()
        {
            _udpClient?.Close();
            _udpClient = null;
        }
    }
}
