using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a search response: the control endpoint of the answering device, its hardware
    /// block and its supported service families block.
    /// </summary>
    public class CSearchResponseBody : CEibnetIpMsgBody
    {
        protected CIpv4Hpai m_ControlEndpoint;
        protected CDeviceInformationDib m_DeviceHardware;
        protected CSuppSvcFamiliesDib m_SupportedServiceFamilies;

        public CSearchResponseBody()
        {
            m_eServiceType = SvcType.ServiceTypeSearchResponse;
            m_ControlEndpoint = new CIpv4Hpai();
            m_DeviceHardware = new CDeviceInformationDib();
            m_SupportedServiceFamilies = new CSuppSvcFamiliesDib();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            m_ControlEndpoint.ToProtocolRep(ref Packet);
            m_DeviceHardware.ToProtocolRep(ref Packet);
            m_SupportedServiceFamilies.ToProtocolRep(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            m_ControlEndpoint.Initialize(ref Packet);
            m_DeviceHardware.Initialize(ref Packet);
            m_SupportedServiceFamilies.Initialize(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_SupportedServiceFamilies.GetSize(0) + m_DeviceHardware.GetSize(0) + m_ControlEndpoint.GetSize(nDerivedTotalSize);
        }

        #region properties definitions - here we cast explicitly
        public CIpv4Hpai ControlEndpoint
        {
            get { return (m_ControlEndpoint); }
            set { m_ControlEndpoint = value; }
        }

        public CDeviceInformationDib DeviceHardware
        {
            get { return (m_DeviceHardware); }
            set { m_DeviceHardware = value; }
        }

        public CSuppSvcFamiliesDib SupportedServiceFamilies
        {
            get { return (m_SupportedServiceFamilies); }
            set { m_SupportedServiceFamilies = value; }
        }
        #endregion
    }
}
