// Stand-in for MQTTnet: MQTT 3.1/3.1.1 control packets on the wire (fixed header with remaining length, UTF-8
// strings with length prefix) and a channel that reads and writes them on a stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Exceptions;

namespace MQTTnet.Implementations
{
    internal enum PacketType : byte
    {
        Connect = 1, ConnAck = 2, Publish = 3, PubAck = 4, PubRec = 5, PubRel = 6, PubComp = 7,
        Subscribe = 8, SubAck = 9, Unsubscribe = 10, UnsubAck = 11, PingReq = 12, PingResp = 13, Disconnect = 14
    }

    internal sealed class Packet
    {
        public PacketType Type;
        public byte Flags;
        public byte[] Body;
        private int _position;

        public Packet(PacketType type, byte flags, byte[] body) { Type = type; Flags = flags; Body = body ?? new byte[0]; }

        public bool AtEnd { get { return _position >= Body.Length; } }
        public byte ReadByte() { if (_position >= Body.Length) throw new MqttProtocolViolationException("Packet too short."); return Body[_position++]; }
        public ushort ReadUInt16() { return (ushort)((ReadByte() << 8) | ReadByte()); }
        public byte[] ReadBinary() { int length = ReadUInt16(); return ReadBytes(length); }
        public string ReadString() { return Encoding.UTF8.GetString(ReadBinary()); }
        public byte[] ReadRest() { return ReadBytes(Body.Length - _position); }

        private byte[] ReadBytes(int count)
        {
            if (_position + count > Body.Length) throw new MqttProtocolViolationException("Packet too short.");
            var b = new byte[count];
            Array.Copy(Body, _position, b, 0, count);
            _position += count;
            return b;
        }
    }

    internal sealed class PacketBuilder
    {
        private readonly List<byte> _body = new List<byte>();
        public PacketBuilder Byte(int b) { _body.Add((byte)b); return this; }
        public PacketBuilder UInt16(int v) { _body.Add((byte)(v >> 8)); _body.Add((byte)v); return this; }
        public PacketBuilder Binary(byte[] b) { b = b ?? new byte[0]; UInt16(b.Length); _body.AddRange(b); return this; }
        public PacketBuilder String(string s) { return Binary(Encoding.UTF8.GetBytes(s ?? "")); }
        public PacketBuilder Raw(byte[] b) { if (b != null) _body.AddRange(b); return this; }

        public byte[] Build(PacketType type, int flags)
        {
            var f = new List<byte> { (byte)(((int)type << 4) | (flags & 0x0F)) };
            int length = _body.Count;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                if (length > 0) digit |= 0x80;
                f.Add(digit);
            } while (length > 0);
            f.AddRange(_body);
            return f.ToArray();
        }
    }

    /// <summary>Packets over a stream; writes are serialized.</summary>
    internal sealed class PacketChannel : IDisposable
    {
        private readonly Stream _stream;
        private readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);
        private volatile bool _disposed;

        public PacketChannel(Stream stream) { _stream = stream; }

        public DateTime LastReceived { get; private set; } = DateTime.UtcNow;
        public DateTime LastSent { get; private set; } = DateTime.UtcNow;

        public async Task WriteAsync(byte[] packet, CancellationToken token = default(CancellationToken))
        {
            await _writeLock.WaitAsync(token).ConfigureAwait(false);
            try
            {
                if (_disposed) throw new MqttCommunicationException("The connection is closed.");
                await _stream.WriteAsync(packet, 0, packet.Length, token).ConfigureAwait(false);
                await _stream.FlushAsync(token).ConfigureAwait(false);
                LastSent = DateTime.UtcNow;
            }
            catch (IOException e) { throw new MqttCommunicationException(e); }
            catch (ObjectDisposedException e) { throw new MqttCommunicationException(e); }
            finally { _writeLock.Release(); }
        }

        /// <summary>The next packet; null when the peer closed the connection.</summary>
        public async Task<Packet> ReadAsync(CancellationToken token = default(CancellationToken))
        {
            var header = new byte[1];
            if (!await ReadExactlyAsync(header, 1, token).ConfigureAwait(false))
                return null;
            int multiplier = 1, length = 0;
            var one = new byte[1];
            for (int i = 0; ; i++)
            {
                if (i == 4) throw new MqttProtocolViolationException("Bad remaining length.");
                if (!await ReadExactlyAsync(one, 1, token).ConfigureAwait(false)) return null;
                length += (one[0] & 0x7F) * multiplier;
                multiplier *= 128;
                if ((one[0] & 0x80) == 0) break;
            }
            var body = new byte[length];
            if (length > 0 && !await ReadExactlyAsync(body, length, token).ConfigureAwait(false))
                return null;
            LastReceived = DateTime.UtcNow;
            return new Packet((PacketType)(header[0] >> 4), (byte)(header[0] & 0x0F), body);
        }

        private async Task<bool> ReadExactlyAsync(byte[] buffer, int count, CancellationToken token)
        {
            int read = 0;
            try
            {
                while (read < count)
                {
                    int n = await _stream.ReadAsync(buffer, read, count - read, token).ConfigureAwait(false);
                    if (n <= 0) return false;
                    read += n;
                }
                return true;
            }
            catch (IOException) { return false; }
            catch (ObjectDisposedException) { return false; }
        }

        public void Dispose()
        {
            _disposed = true;
            try { _stream.Dispose(); } catch { }
        }
    }

    internal static class Codec
    {
        public static byte[] Publish(MqttApplicationMessage m, ushort packetId, bool dup = false)
        {
            var b = new PacketBuilder().String(m.Topic);
            if (m.QualityOfServiceLevel != Protocol.MqttQualityOfServiceLevel.AtMostOnce) b.UInt16(packetId);
            b.Raw(m.Payload);
            return b.Build(PacketType.Publish, (dup ? 0x08 : 0) | ((int)m.QualityOfServiceLevel << 1) | (m.Retain ? 1 : 0));
        }

        public static MqttApplicationMessage ReadPublish(Packet p, out ushort packetId)
        {
            var m = new MqttApplicationMessage
            {
                Topic = p.ReadString(),
                QualityOfServiceLevel = (Protocol.MqttQualityOfServiceLevel)((p.Flags >> 1) & 3),
                Retain = (p.Flags & 1) != 0
            };
            packetId = m.QualityOfServiceLevel == Protocol.MqttQualityOfServiceLevel.AtMostOnce ? (ushort)0 : p.ReadUInt16();
            m.Payload = p.ReadRest();
            return m;
        }

        public static byte[] IdOnly(PacketType type, ushort packetId)
        {
            return new PacketBuilder().UInt16(packetId).Build(type, type == PacketType.PubRel ? 2 : 0);
        }

        public static byte[] Empty(PacketType type) { return new PacketBuilder().Build(type, 0); }
    }
}
