// Stand-in for the KNX SDK (Cyteza.Falcon): KNXnet/IP frames (header, HPAI, services) and cEMI L_Data frames with
// group APDUs (read, response, write), as sent and parsed by CytezaBus and IpDeviceDiscovery.
using System;
using System.IO;
using System.Net;

namespace Cyteza.Falcon
{
    internal static class Frames
    {
        public const ushort SearchRequest = 0x0201, SearchResponse = 0x0202;
        public const ushort ConnectRequest = 0x0205, ConnectResponse = 0x0206;
        public const ushort ConnectionStateRequest = 0x0207, ConnectionStateResponse = 0x0208;
        public const ushort DisconnectRequest = 0x0209, DisconnectResponse = 0x020A;
        public const ushort TunnelingRequest = 0x0420, TunnelingAck = 0x0421;
        public const ushort RoutingIndication = 0x0530;

        public const byte LDataReq = 0x11, LDataCon = 0x2E, LDataInd = 0x29;

        private const int ApciRead = 0x000, ApciResponse = 0x040, ApciWrite = 0x080;

        /// <summary>Frame = header (06 10 service length) + body.</summary>
        public static byte[] Frame(ushort service, params byte[][] parts)
        {
            var ms = new MemoryStream();
            int length = 6;
            foreach (byte[] p in parts) length += p.Length;
            ms.Write(new byte[] { 0x06, 0x10, (byte)(service >> 8), (byte)service, (byte)(length >> 8), (byte)length }, 0, 6);
            foreach (byte[] p in parts) ms.Write(p, 0, p.Length);
            return ms.ToArray();
        }

        /// <summary>Service type and body of a received frame, false if it is not KNXnet/IP.</summary>
        public static bool Parse(byte[] data, out ushort service, out byte[] body)
        {
            service = 0;
            body = null;
            if (data.Length < 6 || data[0] != 0x06 || data[1] != 0x10)
                return false;
            service = (ushort)((data[2] << 8) | data[3]);
            int length = (data[4] << 8) | data[5];
            if (length > data.Length || length < 6)
                return false;
            body = new byte[length - 6];
            Array.Copy(data, 6, body, 0, body.Length);
            return true;
        }

        /// <summary>Host protocol address information (UDP over IPv4).</summary>
        public static byte[] Hpai(IPEndPoint endPoint)
        {
            byte[] ip = endPoint == null ? new byte[4] : endPoint.Address.GetAddressBytes();
            int port = endPoint == null ? 0 : endPoint.Port;
            return new byte[] { 0x08, 0x01, ip[0], ip[1], ip[2], ip[3], (byte)(port >> 8), (byte)port };
        }

        public static IPEndPoint ReadHpai(byte[] data, int offset)
        {
            var ip = new IPAddress(new[] { data[offset + 2], data[offset + 3], data[offset + 4], data[offset + 5] });
            return new IPEndPoint(ip, (data[offset + 6] << 8) | data[offset + 7]);
        }

        /// <summary>cEMI L_Data frame of a group telegram.</summary>
        public static byte[] GroupCemi(byte messageCode, IndividualAddress source, GroupAddress destination, GroupEventType type, GroupValue value, MessagePriority priority)
        {
            int apci = type == GroupEventType.ValueRead ? ApciRead : type == GroupEventType.ValueResponse ? ApciResponse : ApciWrite;
            byte[] data = value == null || value.IsShort ? new byte[0] : value.Value;
            byte apciLow = (byte)(apci & 0xFF);
            if (value != null && value.IsShort)
                apciLow |= (byte)(value.Value[0] & 0x3F);
            var cemi = new byte[10 + data.Length + 1];
            cemi[0] = messageCode;
            cemi[1] = 0;                                         // no additional info
            cemi[2] = (byte)(0xB0 | ((int)priority << 2));        // standard frame, no repeat, broadcast, priority
            cemi[3] = 0xE0;                                      // group address, hop count 6
            cemi[4] = (byte)(source.FullAddress >> 8);
            cemi[5] = (byte)source.FullAddress;
            cemi[6] = (byte)(destination.Address >> 8);
            cemi[7] = (byte)destination.Address;
            cemi[8] = (byte)(data.Length + 1);                   // APDU length after the TPCI byte
            cemi[9] = (byte)((apci >> 8) & 0x03);                // TPCI (unnumbered data) + APCI high bits
            cemi[10] = apciLow;
            Array.Copy(data, 0, cemi, 11, data.Length);
            return cemi;
        }

        /// <summary>Group event of a cEMI L_Data frame; false for other frames (individual addressing, other APCI).</summary>
        public static bool ParseGroupCemi(byte[] cemi, out byte messageCode, out GroupEventArgs e, out bool confirmOk)
        {
            e = null;
            confirmOk = false;
            messageCode = cemi.Length > 0 ? cemi[0] : (byte)0;
            if (cemi.Length < 2)
                return false;
            int i = 2 + cemi[1];
            if (cemi.Length < i + 9)
                return false;
            byte ctrl1 = cemi[i], ctrl2 = cemi[i + 1];
            confirmOk = (ctrl1 & 0x01) == 0;
            if ((ctrl2 & 0x80) == 0)
                return false;
            var source = new IndividualAddress((ushort)((cemi[i + 2] << 8) | cemi[i + 3]));
            var destination = new GroupAddress((ushort)((cemi[i + 4] << 8) | cemi[i + 5]));
            int length = cemi[i + 6];
            if (cemi.Length < i + 8 + length)
                return false;
            int apci = ((cemi[i + 7] & 0x03) << 8) | cemi[i + 8];
            var data = new byte[Math.Max(0, length - 1)];
            Array.Copy(cemi, i + 9, data, 0, data.Length);
            var priority = (MessagePriority)((ctrl1 >> 2) & 0x03);
            switch (apci & 0x3C0)
            {
                case ApciRead:
                    e = new GroupEventArgs(GroupEventType.ValueRead, source, destination, null, priority);
                    return true;
                case ApciResponse:
                    e = new GroupEventArgs(GroupEventType.ValueResponse, source, destination, GroupValue.FromTelegram((byte)apci, data), priority);
                    return true;
                case ApciWrite:
                    e = new GroupEventArgs(GroupEventType.ValueWrite, source, destination, GroupValue.FromTelegram((byte)apci, data), priority);
                    return true;
                default:
                    return false;
            }
        }
    }
}
