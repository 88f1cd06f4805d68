/*
 * Discovers KNXnet/IP devices by multicasting a search request from every local adapter address
 * and collecting the search responses that arrive within a wait window. EnumerateDevices gathers
 * the adapter addresses and starts one EnumDevices worker thread per address. Each worker takes
 * the next address from the shared m_AddressList under a mutex, binds a UDP socket there, sends
 * one search request and appends parsed CSearchResponse objects to m_DeviceList under its lock.
 * When a specific IP or MAC is sought, the matching worker leaves only that response in the list
 * and signals m_SpecificDeviceFound so the caller's wait ends early. Afterwards running workers
 * are aborted and their sockets closed. DeviceInfo wraps one response for display,
 * GetDeviceDescription queries a single device by unicast, and the enumerator iterates over itself
 * as DeviceInfo objects.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Read-only view over one CSearchResponse. Most properties dereference Body.ControlEndpoint or
    /// Body.DeviceHardware without a null check, so they throw if that part is missing, while
    /// ToString checks both and falls back to placeholder text.
    /// </summary>
    public class DeviceInfo
    {
        public enum DispType
        {
            Name,
            IpAddress,
            NameAndIpAddress,
            MacAddress,
            NameAndMacAddress,
            NameAndMacAddressAndIpAddress,
        }

        protected DispType m_DisplayType;
        protected CSearchResponse m_sresp;



        public DeviceInfo(CSearchResponse sresp)
        {
            m_sresp = sresp;
            m_DisplayType = DispType.NameAndIpAddress;
        }

        /// <summary>
        /// Builds a response for a device known only by name and endpoint; only ControlEndpoint and
        /// the friendly name are filled, so MAC, status and service families keep whatever a new
        /// CSearchResponse and CDeviceInformationDib hold.
        /// </summary>
        public DeviceInfo(string Name, CIpv4Hpai remoteControlEP)
        {
            m_sresp = new CSearchResponse();
            m_sresp.Body.ControlEndpoint = remoteControlEP;
            m_sresp.Body.DeviceHardware = new CDeviceInformationDib();
            m_sresp.Body.DeviceHardware.DeviceFriendlyName = Name;
            m_DisplayType = DispType.NameAndIpAddress;
        }

        public override string ToString()
        {
            string strInformation = "";

            switch (DisplayType)
            {
                case DispType.Name:
                    if (m_sresp.Body.DeviceHardware != null)
                        strInformation = m_sresp.Body.DeviceHardware.DeviceFriendlyName;
                    break;

                case DispType.IpAddress:
                    // Returns directly, so a present endpoint skips the empty-text fallback at the
                    // end, while a null endpoint falls through to it.
                    if (m_sresp.Body.ControlEndpoint != null)
                        return m_sresp.Body.ControlEndpoint.IpAddress.ToString();
                    break;

                case DispType.NameAndIpAddress:
                    if (m_sresp.Body.DeviceHardware != null)
                        strInformation = m_sresp.Body.DeviceHardware.DeviceFriendlyName;
                    if (m_sresp.Body.ControlEndpoint != null)
                        strInformation = strInformation + " (" + m_sresp.Body.ControlEndpoint.IpAddress.ToString() + ")";
                    break;

                case DispType.MacAddress:
                    if (m_sresp.Body.DeviceHardware != null)
                        strInformation = m_sresp.Body.DeviceHardware.MacAddress.ToString();
                    break;

                case DispType.NameAndMacAddress:
                    if (m_sresp.Body.DeviceHardware != null)
                        strInformation = m_sresp.Body.DeviceHardware.DeviceFriendlyName
                            + " (" + m_sresp.Body.DeviceHardware.MacAddress.ToString() + ")";
                    break;

                case DispType.NameAndMacAddressAndIpAddress:
                    if (m_sresp.Body.DeviceHardware != null)
                        strInformation = m_sresp.Body.DeviceHardware.DeviceFriendlyName
                            + " (" + m_sresp.Body.DeviceHardware.MacAddress.ToString();
                    if (m_sresp.Body.ControlEndpoint != null)
                    {
                        strInformation += (strInformation == "" ? "(" : ", ");
                        strInformation += m_sresp.Body.ControlEndpoint.IpAddress.ToString();
                    }
                    // Closes the parenthesis opened by either branch; skipped when neither part
                    // was present.
                    if(strInformation != "")
                        strInformation += ")";
                    break;

                default:
                    strInformation = "undefined viewtype";
                    break;
            }

            // Also reached when the fields exist but the friendly name itself is empty.
            if (strInformation == "")
                strInformation = "object values null";
            
            return strInformation;
        }

        // Property declarations

        public DispType DisplayType
        {
            get
            {
                return m_DisplayType;
            }
            set
            {
                m_DisplayType = value;
            }
        }

        public CIpv4Hpai RemoteConfigEP
        {
            get
            {
                return m_sresp.Body.ControlEndpoint;
            }
        }

        public IPAddress IpAddress
        {
            get
            {
                return m_sresp.Body.ControlEndpoint.IpAddress;
            }
        }

        public uint IpAddressValue
        {
            get
            {
                // Like the other endpoint properties, this throws if the response has no control
                // endpoint.
                return (uint) Convert.ToUInt32(IpFam.v4(m_sresp.Body.ControlEndpoint.IpAddress));
            }
        }

        public ushort PortNumber
        {
            get
            {
                return m_sresp.Body.ControlEndpoint.PortNumber;
            }
        }

        public byte[] MacAddress
        {
            get
            {
                return (byte[]) m_sresp.Body.DeviceHardware.MacAddress.Address;
            }
        }

        public CDeviceInformationDib DeviceInformation
        {
            get
            {
                return m_sresp.Body.DeviceHardware;
            }
        }

        public string DeviceFriendlyName
        {
            get 
            {
                return m_sresp.Body.DeviceHardware.DeviceFriendlyName;
            }
        }

        public CSuppSvcFamiliesDib ServiceFamilies
        {
            get
            {
                return m_sresp.Body.SupportedServiceFamilies;
            }
        }

        public byte Status
        {
            get
            {
                return m_sresp.Body.DeviceHardware.DeviceStatus;
            }
        }
    }


    #region CYTEZA IP Device Enumerator

	/// <summary>
	/// 
	/// CDeviceEnumerator searches for KNXnet/IP devices on all local network interfaces.
	/// It also provides the ability to enumerate devices based on a specific service family, 
    /// or to find a device by its IP address or MAC address.
    /// By default, all devices are enumerated.
    /// The service family can be specified in the property RequiredServiceFamily of type SvcFamily.
    /// If an IP address is specified in the method GetEndPoint(), enumeration stops as soon as this device
    /// is found.
    /// If a MAC address is specified in the method GetEndPoint(), enumeration stops as soon as this device
    /// is found.
    /// 
    /// Note: Due to the way gateways respond to requests, available gateways must not be found at
    /// a guaranteed time. Even for the same network configuration, there may be any amount of
    /// available gateways. The major losing reason for this is the UDP's unreliability in contrast to TCP.
    /// Not all gateways may respond to a single request, so you should run
    /// the gateway discovery algorithm at least twice to discover all available gateways.
	/// 
	/// <b>HOW TO USE THIS CLASS</b>
    /// 
    /// TO SEARCH FOR ALL LOCAL DEVICES, CALL
    /// 
    ///  deviceEnumerator = new CDeviceEnumerator();
    ///  deviceEnumerator.Enumerate();
    /// 
    /// TO FIND A DEVICE BY ITS IP ADDRESS OR MAC ADDRESS, CALL
    /// 
    ///  deviceEnumerator = new CDeviceEnumerator();
    ///  CIpv4Hpai endPoint = deviceEnumerator.GetEndPoint(address);
    ///  if (endPoint != null)
    ///  {
    ///     // Remote device present
    ///  } 
    /// 
    ///  international references
	///  CYTEZA V1.1   3/5/3 - 02 Core Annex 2.16.8
	///  EN 13321-1 3.2.7.3 - 2.16.8
	///  KNXnet/IP Specification AN187 v1.0 - 8.6
	///  3/5/3 - 2.19.3
	/// 
	///  german references
	///  KNXnet/IP Protokoll - 7.6
	/// </summary>
	[Guid("C374EE88-849E-4dcb-8D0E-9D874B403957")]
    public class CDeviceEnumerator : IEnumerator, IEnumerable
	{
        #region *** DllImports ***

        /// <summary>
        /// Native pair used when the Is95NT check is false: Load starts an adapter walk, and each
        /// FindNext call returns the next adapter's address and name until nextOneFound comes back
        /// false. PreserveSig=false makes a failing HRESULT surface as an exception.
        /// </summary>
        [DllImport("EisIpAdapterInfo.dll", EntryPoint="Load", PreserveSig=false)]
        static extern private void Load();

        [DllImport("EisIpAdapterInfo.dll", EntryPoint="FindNext", CharSet=CharSet.Unicode, PreserveSig=false)]
        static extern private void FindNext ([MarshalAs(UnmanagedType.BStr)] out string address,
                                             [MarshalAs(UnmanagedType.BStr)] out string name,
                                             out bool nextOneFound);

        #endregion *** DllImports ***

        #region *** Data Declarations ***
        /// <summary>
        /// Used by worker threads to log when they are aborted.
        /// </summary>
        public CytezaLogHelper Log = new CytezaLogHelper();

        /// <summary>
        /// The pre-transmit handler receives the encoded search request by ref just before sending,
        /// so it may inspect or replace the bytes that go out.
        /// </summary>
        public delegate void PreTransmitConfigRawDataHandler(ref byte[] abyData);
        /// <summary>
        /// The receive handler gets the sender and a copy of exactly the received bytes, for every
        /// datagram, before any filtering or parsing.
        /// </summary>
        public delegate void ReceiveConfigRawDataHandler(IPEndPoint ep, byte[] abyData);

        /// <summary>
        /// Both events are raised on worker threads, so with several adapters handlers can run
        /// concurrently.
        /// </summary>
        public event PreTransmitConfigRawDataHandler OnPreTransmitConfigRawData;
        public event ReceiveConfigRawDataHandler OnReceiveConfigRawData;

        /// <summary>
        /// ServiceFamilyUndefined means no filtering; any other value drops responses whose service
        /// family list lacks it.
        /// </summary>
        protected SvcFamily m_eRequiredServiceFamily;
        
		/// <summary>
		/// Shared by all worker threads and by Count and GetDeviceInfo; access goes through its
		/// SyncRoot lock.
		/// </summary>
		protected ArrayList			m_DeviceList;			// list of CSearchResponse objects

		/// <summary>
		/// Used only by a full enumeration; specific IP or MAC lookups wait a fixed 2000 ms
		/// instead.
		/// </summary>
		protected int				m_nSearchTimeout;		// how many seconds we wait for a device to respond

		protected Socket			m_sockMc;

		protected IPAddress			m_SpecificDevice;		// IP address of specific device we are searching for

		/// <summary>
		/// When set, workers stop at the first response whose hardware MAC compares equal to these
		/// bytes.
		/// </summary>
		protected byte[]			m_SpecificMacAddress;	// MAC address of specific device we are searching for

        /// <summary>
        /// Responses sent from this address are ignored by workers, and
        /// GetDeviceDescription(IPAddress) and GetDeviceDescription(byte[]) pass it as the local
        /// endpoint; Initialize overwrites this initializer.
        /// </summary>
        protected IPAddress m_LocalInterfaceAddress = CEibnetIpConnection.GetDefaultLocalIpAddress();
        /// <summary>
        /// Serializes the workers' take-first-and-remove on m_AddressList.
        /// </summary>
        protected Mutex m_AddressListAccess = new Mutex();
        /// <summary>
        /// Adapter addresses as strings, consumed from the front, one per worker thread.
        /// </summary>
        protected ArrayList m_AddressList = new ArrayList();
        protected ArrayList m_ThreadList = new ArrayList();
        protected ArrayList m_SocketList = new ArrayList();
        /// <summary>
        /// Set by the worker that finds the specific device so the waiting EnumerateDevices can
        /// return before its timeout.
        /// </summary>
        protected AutoResetEvent m_SpecificDeviceFound = new AutoResetEvent(false);
        #endregion *** Data Declarations ***

		#region *** Constructors & Destructor ***

		public CDeviceEnumerator()
		{
			m_eRequiredServiceFamily	= SvcFamily.ServiceFamilyUndefined;
			Initialize();
		}

		public CDeviceEnumerator(SvcFamily eRequiredServiceFamily)
		{
			m_eRequiredServiceFamily	= eRequiredServiceFamily;
			Initialize();
		}

        /// <summary>
        /// Sets the interface address after Initialize, because Initialize resets it to the default
        /// local address.
        /// </summary>
        public CDeviceEnumerator(IPAddress	InterfaceIpAddress)
		{
			m_eRequiredServiceFamily	= SvcFamily.ServiceFamilyUndefined;
			Initialize();
			m_LocalInterfaceAddress		= InterfaceIpAddress;
		}

        public CDeviceEnumerator(IPAddress	InterfaceIpAddress, SvcFamily eRequiredServiceFamily)
		{
			m_eRequiredServiceFamily	= eRequiredServiceFamily;
			Initialize();
			m_LocalInterfaceAddress		= InterfaceIpAddress;
		}

		/// <summary>
		/// Shared by all constructors: empty device list, a 2-second search timeout and the default
		/// local interface address.
		/// </summary>
		private void Initialize()
		{
			m_DeviceList				= new ArrayList();
			m_nSearchTimeout			= 2;
			m_LocalInterfaceAddress		= CEibnetIpConnection.GetDefaultLocalIpAddress();
		}
		#endregion *** Constructors & Destructor ***

		#region *** Methods & Functions ***

		/// <summary>
		/// Clears both targets so workers collect every response and the caller sleeps the full
		/// SearchTimeout.
		/// </summary>
		public void Enumerate()
		{
			m_SpecificDevice					= null;
			m_SpecificMacAddress				= null;
			EnumerateDevices();
		}

        /// <summary>
        /// Searches for the device with this IP and returns its control endpoint, or null. On a hit
        /// the worker left only that response at index 0; on a timeout the list holds whatever else
        /// answered, which is why the first entry is checked against ipaddr again.
        /// </summary>
        public CIpv4Hpai GetEndPoint(IPAddress ipaddr)
		{
			m_SpecificDevice		= ipaddr;
			m_SpecificMacAddress	= null;

			CIpv4Hpai retVal		= null;

			int deviceCount			= EnumerateDevices();

			if (deviceCount > 0 && GetDeviceInfo(0).IpAddress.Equals(ipaddr))
			{
				retVal				= GetDeviceInfo(0).RemoteConfigEP;
			}

			return retVal;
		}

        /// <summary>
        /// MAC counterpart of GetEndPoint(IPAddress): same early-stop search and the same check of
        /// index 0, then the MAC target is cleared again before returning.
        /// </summary>
        public CIpv4Hpai GetEndPoint(byte[] MacAddress)
		{
			m_SpecificDevice		= null;
			m_SpecificMacAddress	= MacAddress;

            CIpv4Hpai retVal			= null;

			int deviceCount			= EnumerateDevices();

			if (deviceCount > 0 && GetDeviceInfo(0).DeviceInformation.MacAddress.CompareTo(MacAddress))
			{
				retVal				= GetDeviceInfo(0).RemoteConfigEP;
			}

			m_SpecificMacAddress	= null;

			return retVal;
		}

		/// <summary>
		/// Runs one discovery round and returns the number of responses collected. Order matters:
		/// clear shared state, collect adapter addresses, start workers, wait, then abort workers
		/// and close their sockets.
		/// </summary>
		protected int EnumerateDevices()
		{
            bool terminateOnDeviceFound = false;
            // Workers write the list under this lock, so clearing takes it too.
            lock (m_DeviceList.SyncRoot)
            {
                m_DeviceList.Clear();
            }
            // Drops any leftover signal so the wait below reflects only this round.
            m_SpecificDeviceFound.Reset();
            m_AddressList.Clear();
            m_ThreadList.Clear();
            m_SocketList.Clear();

            Thread thrd = null;

            // check for Win9X/NT
            if (CytezaAux.Is95NT())
            {
                // Dns.GetHostEntry("") resolves the local host, so its address list stands in for
                // the adapter list on this path.
                IPHostEntry ipEntry = Dns.GetHostEntry("");
                IPAddress[] addresses = ipEntry.AddressList;
                foreach (IPAddress ip in addresses)
                {
                    m_AddressList.Add(ip.ToString());
                }
            }
            else
            {
                string	deviceAddr	= "";
                string  deviceFriendlyName = "";
                bool	nextOneFound	= true;
                // Load must precede the FindNext loop; the values returned with nextOneFound false
                // are discarded.
                Load();
                while(nextOneFound)
                {
                    FindNext(out deviceAddr, out deviceFriendlyName, out nextOneFound);
                    if ( nextOneFound )
                    {
                        SimpleTrace.Info("adapter addr = " + deviceAddr + ", name = " + deviceFriendlyName );
                        m_AddressList.Add(deviceAddr);
                    }
                }
            }


            // One worker per address; each worker takes its own address from m_AddressList rather
            // than from i, so which thread gets which adapter depends on scheduling.
            int threads = m_AddressList.Count;
            for (int i = 0; i < threads; i++)
            {
                thrd = new Thread(new ThreadStart(EnumDevices));
                thrd.Start();
                m_ThreadList.Add(thrd);
            }

            // wait until all threads are done
            if (m_SpecificDevice == null && m_SpecificMacAddress == null)
            {
                Thread.Sleep((m_nSearchTimeout * 1000));
            }
            else
            {
                if (m_SpecificDevice != null)
                {
                    try
                    {
                        terminateOnDeviceFound = m_SpecificDeviceFound.WaitOne(2000, true);
                    }
                    catch
                    {
                        terminateOnDeviceFound = false;
                    }
                }
                else
                {
                    try
                    {
                        terminateOnDeviceFound = m_SpecificDeviceFound.WaitOne(2000, true);
                    }
                    catch
                    {
                        terminateOnDeviceFound = false;
                    }
                }
            }

            // shutdown all threads and attached socket
            for (int i = 0; i < threads; i++)
            {
                thrd = (Thread)m_ThreadList[i];
                if (thrd.ThreadState == System.Threading.ThreadState.Running)
                {
                    thrd.Abort();
                    thrd.Join();
                }
            }
            // Bounded by m_SocketList.Count because fewer sockets than threads may exist.
            for (int i = 0; i < threads; i++)
            {
                if(i < m_SocketList.Count)
                {
                    Socket socket = (Socket) m_SocketList[i];
                    if (socket != null)
                    {
                        try 
                        {
                            socket.Shutdown(SocketShutdown.Both);
                            socket.Close();
                        }
                        catch(ObjectDisposedException)
                        {
                            // Occurs when closing too late. Socket internally disposed.
                            // Object already disposed => nothing more to do.
                        }
                    }
                }
            }

            // Count reads the list under its lock.
            return Count;
		}

        /// <summary>
        /// Sets the socket back to blocking mode.
        /// </summary>
        private static void WorkaroundDotNet20BlockingProblem(ref Socket sck)
        {
            sck.Blocking = true;
        }


		/// <summary>
		/// Worker body for one adapter: bind, join the multicast group, send one search request,
		/// then poll for responses until a specific match ends the loop or EnumerateDevices aborts
		/// the thread.
		/// </summary>
		protected void EnumDevices()
		{
			Socket sck								= null;
			IPAddress LocalInterfaceAddress         = null;
            string strAdapter                       = "0.0.0.0";
            IPAddress TmpInterfaceAddress           = new IPAddress((long)0);

            m_AddressListAccess.WaitOne();
            if (m_AddressList.Count > 0)
            {
                strAdapter = (string)m_AddressList[0];
                m_AddressList.RemoveAt(0);
                TmpInterfaceAddress = IPAddress.Parse(strAdapter);
            }
            m_AddressListAccess.ReleaseMutex();

            try
            {
                IPEndPoint lPoint = new IPEndPoint(Constants.EibnetMCAddr, Constants.EibnetMCPort);
                try
                {
                    LocalInterfaceAddress = CEibnetIpConnection.GetDefaultLocalIpAddress();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("CEibnetIpConnection.GetDefaultLocalIpAddress() failed: " + ex.ToString());
                    throw new CytezaIpException("CEibnetIpConnection.GetDefaultLocalIpAddress() failed", ex);
                }
                if (!TmpInterfaceAddress.Equals(IPAddress.Parse("127.0.0.1")))
                {
                    LocalInterfaceAddress = TmpInterfaceAddress;
                }

                if (!LocalInterfaceAddress.Equals(IPAddress.Parse("127.0.0.1")) 
                    && !LocalInterfaceAddress.Equals(IPAddress.Parse("0.0.0.0")))
                {
                    sck = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                    CDeviceEnumerator.WorkaroundDotNet20BlockingProblem(ref sck);

                    // bind to the interface and the port I want to receive incoming search responses
                    sck.Bind(new IPEndPoint(LocalInterfaceAddress, Constants.EibnetMCPort));
                    // Registered under lock so EnumerateDevices can close it even while this
                    // thread is blocked or aborted.
                    lock (m_SocketList.SyncRoot)
                    {
                        m_SocketList.Add(sck);
                    }

                    // Joining the group on this interface lets the socket receive search responses
                    // sent to the multicast address.
                    MulticastOption mcOpt = new MulticastOption(Constants.EibnetMCAddr, LocalInterfaceAddress);

                    try
                    {
                        sck.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcOpt);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("? SetSocketOption(AddMembership) failed: " + ex.ToString());
                        throw;
                    }

                    try
                    {
                        sck.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 64);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("? SetSocketOption(MulticastTimeToLive) failed: " + ex.ToString());
                        throw;
                    }

                    // Non-blocking from here on: a ReceiveFrom with no data waiting throws a
                    // SocketException, which the loop treats as zero bytes and follows with a 10
                    // ms sleep, so the loop polls.
                    sck.Blocking = false;

                    // The request carries this socket's bound address and port so devices know
                    // where to send their responses.
                    CSearchRequest		search	= new CSearchRequest(LocalInterfaceAddress, ((IPEndPoint)sck.LocalEndPoint).Port);			
                    byte[] abyData = search.ToProtocolRep();
                    if(OnPreTransmitConfigRawData != null)
                        OnPreTransmitConfigRawData(ref abyData);

                    // Sent to the multicast group endpoint, not to any single device.
                    sck.SendTo(abyData, lPoint);

                    byte[]	Receivebuffer			= new byte[1024];
                    int		nBytes					= 0;
                    
                    EndPoint remotePoint			= new IPEndPoint(0, 0);

                    while (true)
                    {
                        try
                        {
                            if (sck != null)
                            {
                                nBytes						= sck.ReceiveFrom(Receivebuffer, ref remotePoint);
                                if(OnReceiveConfigRawData != null)
                                {
                                    // Copies exactly nBytes, so handlers never see stale bytes
                                    // from earlier, longer datagrams.
                                    byte[] abyDataRec = new System.Byte[nBytes];
                                    for(int i = 0; i < nBytes;i++)
                                        abyDataRec[i] = Receivebuffer[i];
                                    OnReceiveConfigRawData((IPEndPoint) remotePoint, abyDataRec);
                                }
                            }
                            else
                            {
                                nBytes = 0;
                                Thread.Sleep(10);
                            }
                        }
                        catch(SocketException)
                        {
                            nBytes = 0;
                        }
                        // Skips datagrams from m_LocalInterfaceAddress; this compares against the
                        // enumerator-wide address, not the adapter this worker bound to.
                        if (nBytes > 0
                            &&	!((IPEndPoint)remotePoint).Address.Equals(m_LocalInterfaceAddress))
                        {
                            CEibnetIpMsg		eibnetMsg		= null;
                            CSearchResponse		sresp			= null;

                            // parse response
                            eibnetMsg						= new CEibnetIpMsg(Receivebuffer);

                            if ((eibnetMsg).Body.ServiceType == SvcType.ServiceTypeSearchResponse)
                            {
                                sresp						= new CSearchResponse(eibnetMsg);

                                // The continue goes straight to the next receive, skipping the 10
                                // ms sleep.
                                if (m_eRequiredServiceFamily != SvcFamily.ServiceFamilyUndefined)
                                {
                                    // check if device does support the required service family
                                    if (!sresp.Body.SupportedServiceFamilies.IsSvcFamilySupported(m_eRequiredServiceFamily))
                                        continue;
                                }

                                // check if we got the answer matching our request
                                if (m_SpecificDevice != null
                                    && !m_SpecificDevice.Equals(new IPAddress((long)0))
                                    && m_SpecificDevice.Equals(sresp.Body.ControlEndpoint.IpAddress))
                                {
                                    lock (m_DeviceList.SyncRoot)
                                    {
                                        // Clear then Add leaves the match at index 0; entries
                                        // other workers append later go after it, which is what
                                        // GetEndPoint relies on.
                                        m_DeviceList.Clear();
                                        m_DeviceList.Add(sresp);
                                    }
                                    m_SpecificDeviceFound.Set();
                                    break;
                                }
                                else if (m_SpecificMacAddress != null
                                    && sresp.Body.DeviceHardware.MacAddress.CompareTo(m_SpecificMacAddress))
                                {
                                    lock (m_DeviceList.SyncRoot)
                                    {
                                        m_DeviceList.Clear();
                                        m_DeviceList.Add(sresp);
                                    }
                                    m_SpecificDeviceFound.Set();
                                    break;
                                }
                                // m_DeviceList is shared by all worker threads and is written here
                                // under its lock.
                                lock (m_DeviceList.SyncRoot)
                                {
                                    m_DeviceList.Add(sresp);
                                }
                            }
                        }
                        else
                        {
                            // Nothing usable was received; pause briefly before polling again.
                            Thread.Sleep(10);
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException e)
            {
                Log.InfoLog("EnumDevices: thread aborted: " + e.ToString());
                Sydefen.Definitions.SimpleTrace.Info("EnumDevices: thread aborted: " + e.ToString());
            }
            catch (ObjectDisposedException e) 
            {
                SimpleTrace.Error("EnumDevices: object disposed exception: " + e.ToString());
                return;
            }
			catch (Exception ex)
			{
                // Bind, option or parse failures close the socket here; it stays in m_SocketList,
                // and EnumerateDevices absorbs the resulting ObjectDisposedException when closing
                // it again.
                if (sck != null)
                {
                    sck.Shutdown(SocketShutdown.Both);
                    sck.Close();
                    sck = null;
                }

                if (ex.GetType() != typeof(ObjectDisposedException))
                {
                    SimpleTrace.Error("Unexpected exception while enumerating devices on " + (LocalInterfaceAddress != null ? LocalInterfaceAddress.ToString() : "") + ": " + ex.ToString());
                }
                return;
			}
		}

        /// <summary>
        /// Finds the device's control port in the last enumeration result and queries it; throws if
        /// no enumeration has filled the list, and returns null if no entry has this address or no
        /// valid reply arrives.
        /// </summary>
        public CDescriptionResponseBody GetDeviceDescription(IPAddress DeviceAddress)
		{
			int							nIndex;
			IPAddress					deviceAddress;
			if (m_DeviceList.Count == 0) throw new ApplicationException("Device list not initialized.");
			for (nIndex = 0; nIndex < m_DeviceList.Count; nIndex++)
			{
				deviceAddress						= ((CSearchResponse)m_DeviceList[nIndex]).Body.ControlEndpoint.IpAddress;
				if (deviceAddress.Equals(DeviceAddress))
				{
					return							GetDeviceDescription(m_LocalInterfaceAddress, DeviceAddress, Convert.ToInt32(((CSearchResponse)m_DeviceList[nIndex]).Body.ControlEndpoint.PortNumber));
				}
			}
			return null;
		}

		/// <summary>
		/// Same as the IP overload but matches entries by MAC bytes, then queries that entry's
		/// control endpoint address and port.
		/// </summary>
		public CDescriptionResponseBody GetDeviceDescription(byte[] MacAddress)
		{
			int							nIndex;
			CMacAddr					macAddress		= new CMacAddr(MacAddress);
			if (m_DeviceList.Count == 0) throw new ApplicationException("Device list not initialized.");
			for (nIndex = 0; nIndex < m_DeviceList.Count; nIndex++)
			{
				if (macAddress.CompareTo(((CSearchResponse)m_DeviceList[nIndex]).Body.DeviceHardware.MacAddress.Address))
				{
					return							GetDeviceDescription(m_LocalInterfaceAddress, ((CSearchResponse)m_DeviceList[nIndex]).Body.ControlEndpoint.IpAddress, Convert.ToInt32(((CSearchResponse)m_DeviceList[nIndex]).Body.ControlEndpoint.PortNumber));
				}
			}
			return null;
		}

        public static CDescriptionResponseBody GetDeviceDescription(IPAddress LocalInterfaceAddress, IPAddress DeviceAddress, int nPortNumber)
		{
            CIpv4Hpai deviceEP = new CIpv4Hpai(DeviceAddress, nPortNumber);
			return							GetDeviceDescription(LocalInterfaceAddress, deviceEP);
		}

        /// <summary>
        /// Sends one description request over a blocking UDP socket and waits once, up to
        /// CONNECTIONSTATE_REQUEST_TIMEOUT seconds plus 500 ms, for the reply. Returns the body
        /// only if a reply came from exactly the device's address and port and parsed; otherwise
        /// null.
        /// </summary>
        public static CDescriptionResponseBody GetDeviceDescription(IPAddress LocalInterfaceAddress, CIpv4Hpai ConfigEndpoint)
		{
			Socket		udpSocket					= new Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);

            CDeviceEnumerator.WorkaroundDotNet20BlockingProblem(ref udpSocket);

			// Connect binds the socket to a local port, which the next lines read for the control
			// endpoint, and restricts incoming datagrams to that peer.
			udpSocket.Connect(new IPEndPoint(ConfigEndpoint.IpAddress, Convert.ToInt32(ConfigEndpoint.PortNumber)));

            udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, Timeouts.CONNECTIONSTATE_REQUEST_TIMEOUT * 1000 + 500);

            // Tells the device where to reply; it uses the given interface address, which may
            // differ from the socket's actual local address.
            CIpv4Hpai		localControlEP				= new CIpv4Hpai(LocalInterfaceAddress, ((IPEndPoint)udpSocket.LocalEndPoint).Port);
			IPEndPoint		remoteControlEP				= new IPEndPoint(ConfigEndpoint.IpAddress, Convert.ToInt32(ConfigEndpoint.PortNumber));
			CDescriptionRequest		dreq				= new CDescriptionRequest();
			dreq.Body.ControlEndpoint					= localControlEP;
			CDescriptionResponse	dresp				= null;
			byte[] abyData					= dreq.ToProtocolRep();

			udpSocket.SendTo(abyData, remoteControlEP);

			byte[]	Receivebuffer						= new byte[1024];
			int		nBytes								= 0;
			EndPoint remotePoint						= new IPEndPoint(0, 0);

			// A timeout or any receive error counts as no reply, leading to a null result.
			try {nBytes						= udpSocket.ReceiveFrom(Receivebuffer, ref remotePoint);}
			catch (Exception)
			{
				nBytes						= 0;
			}
			if (nBytes > 0
				&& remoteControlEP.Address.Equals(((IPEndPoint)remotePoint).Address)
                && remoteControlEP.Port == ((IPEndPoint)remotePoint).Port)
			{
				try 
				{
					// A malformed reply yields null instead of an exception.
					dresp						= new CDescriptionResponse(Receivebuffer);
				}
				catch (Exception)
				{
					dresp						= null;
				}
			}

			if(dresp != null)
				return dresp.Body;
			return null;
		}

		/// <summary>
		/// Returns a new DeviceInfo wrapper with the default display type. With Count 3, valid
		/// indexes are 0..2; index 3 throws with "Index=3, Range=0..2".
		/// </summary>
		public DeviceInfo GetDeviceInfo(int Index)
		{
			CSearchResponse			sresp;
			lock (m_DeviceList.SyncRoot)
			{
				if (Index > Count - 1 || Index < 0) throw new IndexOutOfRangeException("Index=" + Index.ToString() + ", Range=0.." + (Count - 1).ToString());

				sresp		= (CSearchResponse) m_DeviceList[Index];
			}
			DeviceInfo				di			= new DeviceInfo(sresp);

			return di;
		}
		#endregion *** Methods & Functions ***

        #region *** Properties ***

        /// <summary>
        /// Read by worker threads for each response, so changing it mid-search affects the
        /// remaining responses.
        /// </summary>
        public SvcFamily RequiredServiceFamily
        {
            get
            {
                return m_eRequiredServiceFamily;
            }
            set
            {
                m_eRequiredServiceFamily = value;
            }
        }

        public int Count
        {
            get
            {
                lock (m_DeviceList.SyncRoot)
                {
                    return m_DeviceList.Count;
                }
            }
        }

        public int SearchTimeout
        {
            get
            {
                return m_nSearchTimeout;
            }
            set
            {
                // Capped at 600 seconds, e.g. 900 is stored as 600; no lower bound is applied.
                m_nSearchTimeout = Math.Min(value, 600);
            }
        }

        #endregion *** Properties ***

        #region IEnumerator Members

        /// <summary>
        /// Cursor for the self-enumeration; GetEnumerator returns this object without resetting it,
        /// so a second foreach yields items only after Reset is called.
        /// </summary>
        int position = -1;

        public IEnumerator GetEnumerator()
        {
            return this;
        }

        public bool MoveNext()
        {
            position++;
            return (position < Count);
        }

        public void Reset()
        {
            position = -1;
        }

        /// <summary>
        /// Builds a DeviceInfo on each read; throws IndexOutOfRangeException before the first
        /// MoveNext or past the end.
        /// </summary>
        public object Current
        {
            get
            {
                return GetDeviceInfo(position);
            }
        }

        #endregion

	}
	#endregion CYTEZA IP Device Enumerator

    public class CBufferConvert
    {
        public CBufferConvert()
        {
        }

        /// <summary>
        /// Formats each byte as lowercase hex with a "0x" prefix, no zero padding and a trailing
        /// space, e.g. {0x0A, 0xFF} gives "0xa 0xff ". A null array throws inside the try and is
        /// rethrown as ApplicationException.
        /// </summary>
        public static string ToString(byte[] abyData)
        {
            string strBufferText = "";

            try
            {
                foreach (byte iL in abyData)
                {
                    strBufferText += "0x";
                    strBufferText += Convert.ToString(iL, 16);
                    strBufferText += " ";
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Could not convert byte array to string: " + ex.ToString());
                throw new ApplicationException("Could not convert byte array to string.", ex);
            }


            return strBufferText;
        }

    }

}
