// Stand-in for Fleck12 (a Fleck WebSocket server fork): one client after the handshake. Reads RFC 6455 frames
// (masked by the client, fragmented or not), answers pings and close frames, and sends text frames.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Fleck12
{
    internal class WebSocketConnection : IWebSocketConnection
    {
        private const int OpContinuation = 0x0, OpText = 0x1, OpBinary = 0x2, OpClose = 0x8, OpPing = 0x9, OpPong = 0xA;

        private readonly WebSocketServer _server;
        private readonly Stream _stream;
        private readonly object _writeLock = new object();
        private bool _closed;

        public WebSocketConnection(WebSocketServer server, Stream stream, IWebSocketConnectionInfo info)
        {
            _server = server;
            _stream = stream;
            ConnectionInfo = info;
            OnOpen = () => { };
            OnClose = () => { };
            OnMessage = message => { };
            OnError = e => { };
        }

        public Action OnOpen { get; set; }
        public Action OnClose { get; set; }
        public Action<string> OnMessage { get; set; }
        public Action<Exception> OnError { get; set; }
        public IWebSocketConnectionInfo ConnectionInfo { get; private set; }

        public Task Send(string message)
        {
            try
            {
                WriteFrame(OpText, Encoding.UTF8.GetBytes(message));
                return Task.FromResult(0);
            }
            catch (Exception e)
            {
                Fail(e);
                var failed = new TaskCompletionSource<int>();
                failed.SetException(e);
                return failed.Task;
            }
        }

        public void Close()
        {
            Close(1000);
        }

        /// <summary>Runs the receive loop on the caller's thread until the connection ends.</summary>
        internal void Run()
        {
            OnOpen();
            var message = new MemoryStream();
            int messageOpcode = -1;
            try
            {
                while (!_closed)
                {
                    int b0 = ReadByte(), b1 = ReadByte();
                    bool fin = (b0 & 0x80) != 0;
                    int opcode = b0 & 0x0F;
                    bool masked = (b1 & 0x80) != 0;
                    long length = b1 & 0x7F;
                    if (length == 126)
                        length = (ReadByte() << 8) | ReadByte();
                    else if (length == 127)
                    {
                        length = 0;
                        for (int i = 0; i < 8; i++)
                            length = (length << 8) | (long)ReadByte();
                    }
                    if (length > int.MaxValue)
                        throw new InvalidDataException("Frame too large");
                    byte[] mask = masked ? ReadBytes(4) : null;
                    byte[] payload = ReadBytes((int)length);
                    if (mask != null)
                        for (int i = 0; i < payload.Length; i++)
                            payload[i] ^= mask[i % 4];

                    switch (opcode)
                    {
                        case OpPing:
                            WriteFrame(OpPong, payload);
                            break;
                        case OpPong:
                            break;
                        case OpClose:
                            int code = payload.Length >= 2 ? (payload[0] << 8) | payload[1] : 1000;
                            Close(code);
                            return;
                        case OpText:
                        case OpBinary:
                        case OpContinuation:
                            if (opcode != OpContinuation)
                            {
                                message.SetLength(0);
                                messageOpcode = opcode;
                            }
                            message.Write(payload, 0, payload.Length);
                            if (fin)
                            {
                                if (messageOpcode == OpText)
                                    OnMessage(Encoding.UTF8.GetString(message.ToArray()));
                                message.SetLength(0);
                            }
                            break;
                        default:
                            throw new InvalidDataException("Unknown opcode " + opcode);
                    }
                }
            }
            catch (Exception e)
            {
                if (!_closed)
                {
                    if (!(e is EndOfStreamException))
                        Fail(e);
                    else
                        Close(1006);
                }
            }
        }

        private void Fail(Exception e)
        {
            if (_closed)
                return;
            _server.Debug("Connection error: " + e.Message);
            try { OnError(e); } catch { }
            Close(1011);
        }

        private void Close(int code)
        {
            lock (_writeLock)
            {
                if (_closed)
                    return;
                _closed = true;
                if (code != 1006)
                {
                    try { WriteFrameUnlocked(OpClose, new[] { (byte)(code >> 8), (byte)code }); } catch { }
                }
                try { _stream.Close(); } catch { }
            }
            _server.Remove(this);
            try { OnClose(); } catch { }
        }

        private void WriteFrame(int opcode, byte[] payload)
        {
            lock (_writeLock)
            {
                if (_closed)
                    throw new IOException("The connection is closed.");
                WriteFrameUnlocked(opcode, payload);
            }
        }

        private void WriteFrameUnlocked(int opcode, byte[] payload)
        {
            var frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126)
                frame.WriteByte((byte)payload.Length);
            else if (payload.Length <= 0xFFFF)
            {
                frame.WriteByte(126);
                frame.WriteByte((byte)(payload.Length >> 8));
                frame.WriteByte((byte)payload.Length);
            }
            else
            {
                frame.WriteByte(127);
                long length = payload.Length;
                for (int i = 7; i >= 0; i--)
                    frame.WriteByte((byte)(length >> (8 * i)));
            }
            frame.Write(payload, 0, payload.Length);
            byte[] bytes = frame.ToArray();
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
        }

        private int ReadByte()
        {
            int b = _stream.ReadByte();
            if (b < 0)
                throw new EndOfStreamException();
            return b;
        }

        private byte[] ReadBytes(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }
    }
}
