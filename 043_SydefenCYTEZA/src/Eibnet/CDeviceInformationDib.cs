using System;
using System.Net;
using System.Text;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CDeviceInformationDib device hardware description information block (54 octets): medium,
    /// device status, individual address, project installation id, serial number, routing
    /// multicast address, MAC address and a 30-octet friendly name (ISO 8859-1, padded with
    /// zeros).
    /// </summary>
    public class CDeviceInformationDib : CDib
    {
        protected CytezaMediumCode m_eMediumCode;
        protected byte m_byDeviceStatus;
        protected IndivAddr m_IndivAddress;
        protected ProjInstId m_ProjInstId;
        protected CDevSerNum m_SerialNumber;
        protected IPAddress m_RoutingMulticastAddress;
        protected CMacAddr m_MacAddress;
        protected string m_sDeviceFriendlyName;
        //! the friendly name always takes 30 octets
        private const int FRIENDLY_NAME_LENGTH = 30;
        //! octets after the 2-octet base: 1+1+2+2+6+4+6+30
        private const int m_ConstStructureLength = 52;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDeviceInformationDib()
        {
            m_nStructureLength = GetSize(0);
            m_eDescriptionType = DescType.DescTypeDeviceInfo;
            m_eMediumCode = CytezaMediumCode.CytezaMediumCodeTP1;
            m_byDeviceStatus = 0;
            m_IndivAddress = new IndivAddr();
            m_ProjInstId = new ProjInstId();
            m_SerialNumber = new CDevSerNum();
            m_RoutingMulticastAddress = Constants.EibnetMCAddr;
            m_MacAddress = new CMacAddr();
            m_sDeviceFriendlyName = "";
        }

        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            base.ToProtocolRep(ref Packet);
            CProtocolRep.Add(ref Packet, (int)m_eMediumCode, 1);
            Packet.Add(m_byDeviceStatus);
            CProtocolRep.Add(ref Packet, m_IndivAddress.Address, 2);
            CProtocolRep.Add(ref Packet, m_ProjInstId.ProjectInstallationId, 2);
            m_SerialNumber.ToProtocolRep(ref Packet);
            CProtocolRep.Add(ref Packet, Convert.ToUInt32(IpFam.v4(m_RoutingMulticastAddress)), 4);
            m_MacAddress.ToProtocolRep(ref Packet);
            byte[] abyName = Encoding.GetEncoding("ISO-8859-1").GetBytes(m_sDeviceFriendlyName ?? "");
            for (int ii = 0; ii < FRIENDLY_NAME_LENGTH; ii++)
            {
                Packet.Add(ii < abyName.Length ? abyName[ii] : (byte)0);
            }
            return (eRetVal);
        }

        /// <summary>
        /// The friendly name ends at its first zero octet.
        /// </summary>
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            base.Initialize(ref Packet);
            m_eMediumCode = (CytezaMediumCode)CProtocolRep.GetInt(ref Packet, 1);
            m_byDeviceStatus = CProtocolRep.GetByte(ref Packet);
            m_IndivAddress = new IndivAddr(CProtocolRep.GetUshort(ref Packet, 2));
            m_ProjInstId = new ProjInstId();
            m_ProjInstId.ProjectInstallationId = CProtocolRep.GetUshort(ref Packet, 2);
            m_SerialNumber = new CDevSerNum();
            m_SerialNumber.Initialize(ref Packet);
            m_RoutingMulticastAddress = new IPAddress(Convert.ToInt64(CProtocolRep.GetUintLE(ref Packet, 4)));
            m_MacAddress = new CMacAddr();
            m_MacAddress.Initialize(ref Packet);
            byte[] abyName = new byte[FRIENDLY_NAME_LENGTH];
            int nNameLength = 0;
            for (int ii = 0; ii < FRIENDLY_NAME_LENGTH; ii++)
            {
                abyName[ii] = CProtocolRep.GetByte(ref Packet);
                if (abyName[ii] != 0 && nNameLength == ii)
                {
                    nNameLength++;
                }
            }
            m_sDeviceFriendlyName = Encoding.GetEncoding("ISO-8859-1").GetString(abyName, 0, nNameLength);
            return (eRetVal);
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return base.GetSize(nDerivedTotalSize + m_ConstStructureLength);
        }

        #region properties definitions - here we cast explicitly
        /// <summary>
        /// DeviceStatus; bit 0 is the programming mode
        /// </summary>
        public byte DeviceStatus
        {
            get { return (m_byDeviceStatus); }
            set { m_byDeviceStatus = value; }
        }

        /// <summary>
        /// MacAddress
        /// </summary>
        public CMacAddr MacAddress
        {
            get { return (m_MacAddress); }
            set { m_MacAddress = value; }
        }

        /// <summary>
        /// DeviceFriendlyName (at most 30 characters are sent)
        /// </summary>
        public string DeviceFriendlyName
        {
            get { return (m_sDeviceFriendlyName); }
            set { m_sDeviceFriendlyName = value; }
        }
        #endregion
    }
}
