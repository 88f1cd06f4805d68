/*
 * Extends CHpai with a four-byte address and a two-byte port to form the IPv4 host protocol
 * address block. Each constructor fixes the host protocol to IPv4 UDP and stores the length from
 * GetSize(0). ToProtocolRep and Initialize handle the CHpai part (length and protocol code) first
 * and then the address and port, so both directions keep the same field order. CompareTo lets
 * lists of these blocks be sorted by address and then by port.
 */
using System;
using System.Net;
namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CIpv4Hpai is the host protocol address information for IPv4
    /// </summary>
    public class CIpv4Hpai : CHpai, IComparable
    {
        protected IPAddress m_ipaddrAddress;
        protected ushort m_nPortNumber;
        const int m_ConstStructureLength = 6;
        /// <summary>
        /// Constructor
        /// </summary>
        public CIpv4Hpai()
        {
            // GetSize(0) passes 6 to CHpai.GetSize, which adds its own 2, so the stored length is
            // 8.
            m_nStructureLength = GetSize(0);
            m_eHostProtocolCode = HostProtocol.HostProtocolIpv4Udp;
            m_nPortNumber = 0;
            m_ipaddrAddress = new System.Net.IPAddress(0);
        }
        public CIpv4Hpai(uint nIpAddress, ushort nPortNumber)
        {
            m_nStructureLength = GetSize(0);
            m_eHostProtocolCode = HostProtocol.HostProtocolIpv4Udp;
            m_nPortNumber = nPortNumber;
            // IPAddress(long) takes the first octet from the lowest byte, so 0x0100007F becomes
            // 127.0.0.1.
            m_ipaddrAddress = new System.Net.IPAddress(Convert.ToInt64(nIpAddress));
        }
        public CIpv4Hpai(System.Net.IPAddress IpAddress, ushort nPortNumber)
        {
            m_nStructureLength = GetSize(0);
            m_eHostProtocolCode = HostProtocol.HostProtocolIpv4Udp;
            m_nPortNumber = nPortNumber;
            m_ipaddrAddress = IpAddress;
        }
        public CIpv4Hpai(System.Net.IPAddress IpAddress, int nPortNumber)
        {
            m_nStructureLength = GetSize(0);
            m_eHostProtocolCode = HostProtocol.HostProtocolIpv4Udp;
            // Convert.ToUInt16 throws OverflowException for ports outside 0 to 65535 instead of
            // wrapping.
            m_nPortNumber = Convert.ToUInt16(nPortNumber);
            m_ipaddrAddress = IpAddress;
        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            base.ToProtocolRep(ref Packet);
            if (m_ipaddrAddress != null)
            {
                long lIp = IpFam.v4(m_ipaddrAddress);
                // Convert.ToUInt32 throws OverflowException if the value is negative or above
                // 4294967295.
                CProtocolRep.Add(ref Packet, Convert.ToUInt32(lIp), 4);
            }
            else
            {
                throw new System.ApplicationException("CIpv4Hpai::m_ipaddrIpAddress is null");
            }
            CProtocolRep.Add(ref Packet, m_nPortNumber, 2);
            return (eRetVal);
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            // Consumes the length and the protocol code first, throwing if the code is not a
            // HostProtocol value, before the address and port bytes are read.
            base.Initialize(ref Packet);
            m_ipaddrAddress = new System.Net.IPAddress(Convert.ToInt64(CProtocolRep.GetUintLE(ref Packet, 4)));
            m_nPortNumber = CProtocolRep.GetUshort(ref Packet, 2);
            return (eRetVal);
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = 0;
            nRetVal = base.GetSize(nDerivedTotalSize + m_ConstStructureLength);
            return (nRetVal);
        }

        /// <summary>
        /// Overriden conversion method.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            string sRetVal = "";

            if (m_ipaddrAddress != null)
            {
                sRetVal = "IP address = " + m_ipaddrAddress.ToString() + ", ";
            }
            sRetVal = sRetVal + "port number = " + m_nPortNumber.ToString();
            return sRetVal;
        }

        /// <summary>
        /// the methods defines the way to sort IP addresses aso in a control
        /// you may call "lst.Sort(ArrayList)""
        /// </summary>
        /// <param name="obj">the object to comapre with</param>
        /// <returns>=0 is equal, &lt;0 this is smaller, &gt;0 this is big </returns>
        public int CompareTo(object obj)
        {
            //in the compare to we first sort the ip, second the port number
            CIpv4Hpai hpaiOther = (CIpv4Hpai)obj;
            // An argument of another type throws InvalidCastException and a null argument throws
            // NullReferenceException here; addresses are compared first and only equal addresses
            // fall through to the port.
            long lRetVal = IpFam.v4(m_ipaddrAddress) - IpFam.v4(hpaiOther.IpAddress);
            if (lRetVal != 0)
            {
                return (int)lRetVal;
            }
            // Both ports are widened to int, so 3671 against 3672 gives -1 with no overflow.
            return m_nPortNumber - hpaiOther.PortNumber;
        }


        #region properties definitions - here we cast implicitly
        /// <summary>
        /// IpAddress (32 bit)
        /// </summary>
        public IPAddress IpAddress
        {
            get { return (m_ipaddrAddress); }
            set { m_ipaddrAddress = value; }
        }

        /// <summary>
        /// IpAddress (32 bit) in network byte order
        /// </summary>
        public IPAddress IpAddressNetworkOrder
        {
            get {
                long loipAddressHBO = IpFam.v4(m_ipaddrAddress);
                // On a little-endian host the eight bytes are reversed, which moves the 32-bit
                // value into the upper half; dividing by 4294967296 shifts it back down and the
                // mask keeps 32 bits, so 0x0A000001 ends up as 0x0100000A.
                long loIpAddressNBO = System.Net.IPAddress.HostToNetworkOrder(loipAddressHBO);
                long lo64BitIpAddress = (loIpAddressNBO / 4294967296) & 4294967295;
                IPAddress oIpAddress = new IPAddress(lo64BitIpAddress);
                return oIpAddress;
            }
        }
        /// <summary>
        /// PortNumber (16 bit)
        /// </summary>
        public ushort PortNumber
        {
            get { return (m_nPortNumber); }
            set { m_nPortNumber = value; }
        }
        #endregion
    }
}
