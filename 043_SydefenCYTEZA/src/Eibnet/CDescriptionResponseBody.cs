using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a description response: the device hardware block and the supported service
    /// families block. Further blocks a device may append (manufacturer data) are not read.
    /// </summary>
    public class CDescriptionResponseBody : CEibnetIpMsgBody
    {
        protected CDeviceInformationDib m_DeviceHardware;
        protected CSuppSvcFamiliesDib m_SupportedServiceFamilies;

        public CDescriptionResponseBody()
        {
            m_eServiceType = SvcType.ServiceTypeDescriptionResponse;
            m_DeviceHardware = new CDeviceInformationDib();
            m_SupportedServiceFamilies = new CSuppSvcFamiliesDib();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            m_DeviceHardware.ToProtocolRep(ref Packet);
            m_SupportedServiceFamilies.ToProtocolRep(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            m_DeviceHardware.Initialize(ref Packet);
            m_SupportedServiceFamilies.Initialize(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_SupportedServiceFamilies.GetSize(0) + m_DeviceHardware.GetSize(nDerivedTotalSize);
        }

        #region properties definitions - here we cast explicitly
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
