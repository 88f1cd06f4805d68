// Stand-in for the KNX SDK (Cyteza.Falcon): KNX individual (a.l.d) and group (m/m/s, m/s or plain number) addresses.
using System;

namespace Cyteza.Falcon
{
    /// <summary>Individual address "area.line.device" (4/4/8 bits).</summary>
    public struct IndividualAddress : IEquatable<IndividualAddress>
    {
        public IndividualAddress(ushort fullAddress)
        {
            FullAddress = fullAddress;
        }

        public IndividualAddress(string address)
        {
            FullAddress = Parse(address).FullAddress;
        }

        public ushort FullAddress { get; private set; }
        public int AreaAddress { get { return FullAddress >> 12; } }
        public int LineAddress { get { return (FullAddress >> 8) & 0x0F; } }
        public int DeviceAddress { get { return FullAddress & 0xFF; } }

        /// <summary>The two address bytes, high byte first.</summary>
        public byte[] GetBytes()
        {
            return new[] { (byte)(FullAddress >> 8), (byte)FullAddress };
        }

        public static IndividualAddress Parse(string address)
        {
            if (address == null)
                throw new ArgumentNullException("address");
            string[] parts = address.Trim().Split('.');
            int area, line, device;
            if (parts.Length != 3 || !int.TryParse(parts[0], out area) || !int.TryParse(parts[1], out line) || !int.TryParse(parts[2], out device)
                || area < 0 || area > 15 || line < 0 || line > 15 || device < 0 || device > 255)
                throw new FormatException("Not an individual address: '" + address + "'");
            return new IndividualAddress((ushort)((area << 12) | (line << 8) | device));
        }

        public static explicit operator IndividualAddress(string address)
        {
            return Parse(address);
        }

        public bool Equals(IndividualAddress other) { return FullAddress == other.FullAddress; }
        public override bool Equals(object obj) { return obj is IndividualAddress && Equals((IndividualAddress)obj); }
        public override int GetHashCode() { return FullAddress; }
        public override string ToString() { return AreaAddress + "." + LineAddress + "." + DeviceAddress; }
    }

    /// <summary>Group address (16 bits), written as "main/middle/sub" (5/3/8 bits).</summary>
    public struct GroupAddress : IEquatable<GroupAddress>
    {
        public GroupAddress(ushort address)
        {
            Address = address;
        }

        /// <summary>Three-level "m/m/s", two-level "m/s" (5/11 bits) or a plain number.</summary>
        public GroupAddress(string address)
        {
            Address = Parse(address);
        }

        public ushort Address { get; private set; }

        public byte[] GetBytes()
        {
            return new[] { (byte)(Address >> 8), (byte)Address };
        }

        private static ushort Parse(string address)
        {
            if (address == null)
                throw new ArgumentNullException("address");
            string[] parts = address.Trim().Split('/');
            var n = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!int.TryParse(parts[i], out n[i]) || n[i] < 0)
                    throw new FormatException("Not a group address: '" + address + "'");
            if (parts.Length == 3 && n[0] <= 31 && n[1] <= 7 && n[2] <= 255)
                return (ushort)((n[0] << 11) | (n[1] << 8) | n[2]);
            if (parts.Length == 2 && n[0] <= 31 && n[1] <= 2047)
                return (ushort)((n[0] << 11) | n[1]);
            if (parts.Length == 1 && n[0] <= 65535)
                return (ushort)n[0];
            throw new FormatException("Not a group address: '" + address + "'");
        }

        public bool Equals(GroupAddress other) { return Address == other.Address; }
        public override bool Equals(object obj) { return obj is GroupAddress && Equals((GroupAddress)obj); }
        public override int GetHashCode() { return Address; }
        public override string ToString() { return (Address >> 11) + "/" + ((Address >> 8) & 0x07) + "/" + (Address & 0xFF); }
    }
}

namespace Cyteza.Falcon
{
    /// <summary>KNX serial number of a device (6 bytes); the default is 0000:00000000.</summary>
    public struct SerialNumber
    {
        private readonly byte[] _bytes;

        public SerialNumber(byte[] bytes)
        {
            if (bytes == null || bytes.Length != 6)
                throw new ArgumentException("A serial number has 6 bytes.", "bytes");
            _bytes = (byte[])bytes.Clone();
        }

        public byte[] GetBytes()
        {
            return _bytes == null ? new byte[6] : (byte[])_bytes.Clone();
        }

        public override string ToString()
        {
            byte[] b = GetBytes();
            return b[0].ToString("X2") + b[1].ToString("X2") + ":" + b[2].ToString("X2") + b[3].ToString("X2") + b[4].ToString("X2") + b[5].ToString("X2");
        }
    }
}
