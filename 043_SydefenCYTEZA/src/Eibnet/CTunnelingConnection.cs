/*
 * Sets up a tunnelling connection on top of CEibnetIpConnection. Each constructor fixes the remote
 * control endpoint, taken from an HPAI, a DeviceInfo or a raw address and port, and the local
 * interface address, using the default local address when none is given; Initialize then installs
 * a CTunnelingCri, whose TunnelingLayer the property exposes.
 */
namespace Sydefen.CYTEZA.Eibnet
{
	public class CTunnelingConnection : CEibnetIpConnection
	{
		public CTunnelingConnection()
		{
			Initialize();
		}

        public CTunnelingConnection(System.Net.IPAddress LocalInterfaceAddressParam, CIpv4Hpai remoteConfigEP) 
        {
            m_remoteConfigEP = remoteConfigEP;
            LocalInterfaceAddress = LocalInterfaceAddressParam;
            Initialize();
        }

        /// <summary>
        /// The DeviceInfo is kept so ToString can show its name and address; the endpoint is read
        /// from it once here.
        /// </summary>
        public CTunnelingConnection(System.Net.IPAddress LocalInterfaceAddressParam, DeviceInfo remoteDeviceInfo) 
        {
            m_DeviceInfo = remoteDeviceInfo;
            m_remoteConfigEP = m_DeviceInfo.RemoteConfigEP;
            LocalInterfaceAddress = LocalInterfaceAddressParam;
            Initialize();
        }

        public CTunnelingConnection(System.Net.IPAddress LocalInterfaceAddressParam, uint nIpAddress, ushort nPortNumber) 
        {
            m_remoteConfigEP = new CIpv4Hpai(nIpAddress, nPortNumber);
            LocalInterfaceAddress = LocalInterfaceAddressParam;
            Initialize();
        }

        public CTunnelingConnection(CIpv4Hpai remoteConfigEP) 
        {
            m_remoteConfigEP = remoteConfigEP;
            LocalInterfaceAddress = GetDefaultLocalIpAddress(); ;
            Initialize();
        }

        public CTunnelingConnection(DeviceInfo remoteDeviceInfo) 
        {
            m_DeviceInfo = remoteDeviceInfo;
            m_remoteConfigEP = m_DeviceInfo.RemoteConfigEP;
            LocalInterfaceAddress = GetDefaultLocalIpAddress(); ;
            Initialize();
        }

        public CTunnelingConnection(uint nIpAddress, ushort nPortNumber) 
        {
            m_remoteConfigEP = new CIpv4Hpai(nIpAddress, nPortNumber);
            LocalInterfaceAddress = GetDefaultLocalIpAddress(); ;
            Initialize();
        }

		/// <summary>
		/// Called last by every constructor; the TunnelingLayer property casts m_cri and relies on
		/// it holding the CTunnelingCri created here.
		/// </summary>
		private void Initialize()
		{
            m_cri = new CTunnelingCri();
		}

        public override string ToString()
        {
            if (m_DeviceInfo != null)
            {
                return "Tunneling Connection to " + m_DeviceInfo.ToString();
            }
            else
            {
                return "Tunneling Connection to " + m_remoteConfigEP.ToString();
            }
        }

        // Property declarations
        public TunnelingCytezaLayer TunnelingLayer
        {
            get
            {
                return ((CTunnelingCri)m_cri).TunnelingLayer;
            }
            set
            {
                ((CTunnelingCri)m_cri).TunnelingLayer = value;
            }
        }
    }
}
