using System;
using System.Collections;
using Sydefen.CYTEZA.Eibnet;
using Sydefen.Definitions;
using Sydefen.Utils;
using System.Net;
using Microsoft.Win32;


namespace Sydefen.CYTEZA
{
#if REPEATED_DEFINITIONS // the delegates are built from Definitions.cs, the copy the other wrappers use
	public delegate void BusmonPacketHandler(byte[] data);
	public delegate void BCUStateChangedHandler(BCUState state);


	public delegate void eisDataHandler(byte[] src, EISData data,
		byte[] grpAddr, bool bOwnTelegram, string strIncomingRawTelegram,
		EIBPhysAddr rcvPhysAddr);

	public delegate void EIBRequestValueExecutedHandler();

	public delegate void EIBValueConfirmedHandler(byte[] address);
	public delegate void EIBValueNotConfirmedHandler(byte[] address);

	public delegate void L_Data_Handler();


	// EIB-Ereignisse der 1. Generation --> obsolete
	public delegate void ft12Event();

	// FT1.2-Hostevents
	public delegate void EIBDebugMessageHandler(string strDebugMessage);
#endif

	/// <summary>
	/// Wraps one KNXnet/IP link, either a tunnelling connection to a gateway or a routing multicast
	/// connection, chosen by _useRouting, and turns received frames into eisDataEvent and BCU state
	/// events.
	/// </summary>
	public class EIBEibnetWrapper : SimpleEIBWrapperInterface, EIBRequestable
	{
		#region public events
		public event BusmonPacketHandler BusmonPacketEvent;
		public event BCUStateChangedHandler BCUStateChangedEvent;
		public event eisDataHandler eisDataEvent;
		public event EIBRequestValueExecutedHandler RequestValueExecutedEvent;
		public event EIBValueConfirmedHandler EIBValueConfirmedEvent;
		public event EIBValueNotConfirmedHandler EIBValueNotConfirmedEvent;

		public event L_Data_Handler L_Data_reqEvent;
		public event L_Data_Handler L_Data_conEvent;


		public event L_Data_Handler L_Data_indEvent;
		public event ft12Event FT12ByteRejectedEvent;
		public event ft12Event FT12FrameReceivedEvent;
		public event EIBDebugMessageHandler OnDebugMessage;

        #endregion

        #region public properties

        public Configuration.CYTEZAInterfaceConfigurationData ConfigurationData
        {
            set
            {
                // A config type matching neither case leaves _useRouting, Port and IpAddress
                // unchanged. Only the routing branch sets IndividualAddress; for tunnelling it is
                // read from the gateway on connect.
                switch (value.ConfigType)
                {
                    case Definitions.CYTEZA.CYTEZAConfigType.Routing:
                    {
                        _useRouting	= true;
                        Port = value.RoutingPort;
                        IpAddress = IPAddress.Parse(value.RoutingIPAddress);
                        IndividualAddress = this.ParseIndividualAddress(value.RoutingCYTEZAAddress);
                    }
                    break;
                    case Definitions.CYTEZA.CYTEZAConfigType.Tunneling:
                    case Definitions.CYTEZA.CYTEZAConfigType.Tunneling_Network:
                    {
                        _useRouting	= false;

                        if (value.ConfigType == Definitions.CYTEZA.CYTEZAConfigType.Tunneling)
                        {
                            Port = value.TunnelingPort;
                            IpAddress = System.Net.IPAddress.Parse(value.TunnelingIPAddress);
                        }
                        else
                        {
                            Port = value.TunnelingPort_2;
                            IpAddress = System.Net.IPAddress.Parse(value.TunnelingIPAddress_2);
                        }
                    }
                    break;
                }
                    
            }
        }


        /// <summary>
        /// Parses "area.line.device" into the 16-bit form area&lt;&lt;12 | line&lt;&lt;8 | device,
        /// e.g. "1.2.3" gives 0x1203 = 4611. Input with fewer than two dots returns DefaultIA.
        /// Non-numeric parts make int.Parse throw.
        /// </summary>
        private int ParseIndividualAddress(string sIndividualAddress)
        {
            int ret = DefaultIA;
            //decode input string
			string ia = sIndividualAddress;

			int pos = ia.IndexOf('.');
			if (pos > 0)
			{
				int pos2 = ia.IndexOf('.', pos + 1);
				if (pos2 > 0)
				{
					ret = (int.Parse(ia.Substring(0, pos)) << 12) +
						(int.Parse(ia.Substring(pos + 1, pos2 - pos - 1)) << 8) +
						int.Parse(ia.Substring(pos2 + 1));
				}
			}

            return ret;
        }
        #endregion

        #region logging object
        private class LogObject
		{
			public void LogInfo(string sMsg)
			{
				Definitions.SimpleTrace.Info(sMsg);
            }

			public void LogError(string sMsg)
			{
				Definitions.SimpleTrace.Error(sMsg);
			}
		}
		private LogObject _log = new LogObject();

		#endregion

		#region stop event
		private System.Threading.ManualResetEvent _StopEvent = new System.Threading.ManualResetEvent(false);
		#endregion

		#region common members

		private CTunnelingConnection _conGateway;
		private CRoutingConnection _conRouting;
		private bool _started;
		private const string IARegValueName = "CytezaIA";
		protected bool _useRouting;

		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// 0xFF0F decodes as 15.15.15 with the shift scheme used by ParseIndividualAddress.
		/// </summary>
		const int DefaultIA = 0xFF0F;

		/// <summary>
		/// Runs the connect on a worker task, so Start returns before the connection exists and
		/// _started stays false until it succeeds. A failed tunnelling connect leaves _conGateway
		/// null, which is what CheckConnect tests for.
		/// </summary>
		public void Start( bool bReconnect = false)
		{
			// Cleared first so the reconnect loop in OnGwDisconnect is not cut short by an
			// earlier Stop.
			_StopEvent.Reset();
			System.Threading.Tasks.Task.Run(() =>
			{
				if (!_useRouting)
				{
					CIpv4Hpai hpai = new CIpv4Hpai(_IpAddress, _Port);
					DeviceInfo infos = new DeviceInfo("", hpai);

					_conGateway = new CTunnelingConnection(infos);


					_conGateway.OnDisconnect += new Sydefen.CYTEZA.Eibnet.CEibnetIpConnection.DisconnectHandler(OnGwDisconnect);
					_conGateway.OnReceiveData += new Sydefen.CYTEZA.Eibnet.CEibnetIpConnection.ReceiveDataHandler(OnGwReceiveData);
					_conGateway.Log.sSourceDescription = "[TunnelingConnectionObj]";
					_conGateway.Log.OnInfoLog += new Sydefen.CYTEZA.Eibnet.CytezaLogHelper.InfoLogHandler(this.Log_OnInfoLog);
					_conGateway.Log.OnErrorLog += new Sydefen.CYTEZA.Eibnet.CytezaLogHelper.ErrorLogHandler(this.Log_OnErrorLog);

					_conGateway.TunnelingLayer = TunnelingCytezaLayer.TunnelLinkLayer;

					try
					{
						// Connect
						_log.LogInfo("EibnetConnector::EstablishConnection Connecting...");
						_conGateway.Connect();
						// The tunnelling gateway assigns the individual address, so it replaces
						// any value set through the properties.
						_lLocalIndividualAddress = Convert.ToInt32(_conGateway.IndividualAddress);

						_started = true;
						if (_StopEvent.WaitOne(0, false)) { Stop(); return; }

						// inform embedding application that connection attempt succeeded
						_log.LogInfo("EibnetConnector::EstablishConnection Sending lifetime info");
						this.SendLifeTimeInfo(true);
					}
					catch (Exception e)
					{
						this._conGateway = null;
						SimpleTrace.DebugError("Error opening connection: " + e.ToString());
					}
				}
				else
				{
					_conRouting = new CRoutingConnection(_IpAddress, _Port);
					_conRouting.OnRoutingInd += new Sydefen.CYTEZA.Eibnet.CRoutingConnection.cEmiDataHandler(OnRoutingInd);
					try
					{
						//Create key
						const string SUB_KEY = @"SOFTWARE\VellaFen\ CytezaIA";

						Microsoft.Win32.RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SUB_KEY);
						// Reads a stored address if the key exists. Otherwise it writes the
						// current address under a different path, which this lookup does not open.
						if (pKey != null)
						{
							_lLocalIndividualAddress = Int32.Parse((string)pKey.GetValue(IARegValueName, DefaultIA.ToString()));
						}
						else
						{
							pKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
							if (pKey != null)
							{
								RegistryKey pAppKey = pKey.OpenSubKey(@"VellaFen", true);
								if (pAppKey == null)
								{
									pAppKey = pKey.CreateSubKey("VellaFen");
								}

								if (pAppKey != null)
								{
									pAppKey.SetValue(IARegValueName, _lLocalIndividualAddress.ToString());
								}
							}
						}

						SimpleTrace.Info("EstablishConnection CYTEZA Multicast connection...");

						_conRouting.Enable();
						_started = true;
						if (_StopEvent.WaitOne(0, false)) { Stop(); return; }

						// inform embedding application that connection attempt succeeded
						SimpleTrace.Info("EstablishConnection - Sending lifetime info");
						this.SendLifeTimeInfo(true);
					}
					catch (Exception e)
					{
						Definitions.SimpleTrace.Error("EibnetConnector::EstablishConnection Caught application exception on disconnect: " +e.ToString());
						_conRouting.OnRoutingInd -= new Sydefen.CYTEZA.Eibnet.CRoutingConnection.cEmiDataHandler(OnRoutingInd);
						_conRouting = null;
					}
				}
			});
		}

		/// <summary>
		/// Common handler for received EIB data , 
		/// irrespective whether they were received 
		/// via Eibnet or via routing.
		/// </summary>
		/// <param name="bIntern"></param>
		/// <param name="data"></param>
		private void processReceivedData(byte[] data, bool bIntern)
		{
			// Every received frame signals timeoutEvent, so WaitForSilentBus returns true when
			// traffic arrives within its timeout.
			timeoutEvent.Set();

			// data[1] is the EMI message code; 0x11, 0x2E and 0x29 raise the request, confirmation
			// and indication events respectively.
			if (data[1] == 0x11)
			{
				if (L_Data_reqEvent != null)
					L_Data_reqEvent();
			}
			if (data[1] == 0x2E)
			{
				if (L_Data_conEvent != null)
					L_Data_conEvent();
			}
			if (data[1] == 0x29)
			{
				// Indications whose source (data[3..4]) equals the local address are our own
				// frames, so they do not raise L_Data_indEvent.
				if ((data[3] != (byte)(_lLocalIndividualAddress >> 8)) || (data[4] != (byte)_lLocalIndividualAddress))
				{
					if (L_Data_indEvent != null)
						L_Data_indEvent();
				}
			}

			if (data.Length < 10)
				return;

			// Accepts only group-addressed frames (bit 7 of data[7]) with an APCI of response
			// (0x40) or write (0x80). The low six bits of data[9] become the first data byte,
			// followed by bytes 10 onward.
			if (((data[7] & 0x80) > 0) &&
				(data[8] == 0x00) &&
				(((data[9] & 0xC0) == 0x40) || (((data[9] & 0xC0) == 0x80))))
			{
				byte[] dataSet = new byte[data.Length - 9];
				dataSet[0] = (byte)(data[9] & 0x3f);
				for (int i = 10; i < data.Length; i++)
					dataSet[i - 9] = data[i];
				EISData d = new EISData(dataSet);
				byte[] grpAddr = new byte[] { data[5], data[6] };
				byte[] src = new byte[] { data[3], data[4] };

				// Hands the value to every pending requestValue waiter for the same group address
				// before subscribers see it.
				lock (valueWaiters)
				{
					foreach (valueWaiter w in valueWaiters)
					{
						if ((w.grpAddr[0] == grpAddr[0]) && (w.grpAddr[1] == grpAddr[1]))
							w.SetData(d);
					}
				}
				SimpleTrace.Info("Received Data From: " +
					(((grpAddr[0] & 0x7f) >> 3).ToString() + "/" + ((grpAddr[0] & 0x07)).ToString() + "/" + grpAddr[1].ToString()));

				string s = GAUtils.GroupAddrToString(grpAddr, true);
				if (this.eisDataEvent != null)
					this.eisDataEvent(src, d, grpAddr, bIntern,
						GetRawIncomingTelegram(data), null);
			}
		}

		private string GetRawIncomingTelegram(byte[] byData)
		{
			string strResult = string.Empty;
			try
			{
				byte[] byDataCopy = new byte[byData.GetLength(0)];
				byData.CopyTo(byDataCopy, 0);
				// Forces the indication message code on a copy, so the caller's buffer is left
				// unchanged.
				byDataCopy[1] = 0x29;
				return EMITelegramConverter.EMI2ToCEMIWithLenghtByte(byDataCopy);
			}
			catch (Exception x)
			{
				Definitions.SimpleTrace.DebugError(x.ToString());
			}

			return strResult;
		}

		public void Stop()
		{
			// Set before the lock so a running reconnect loop exits at its next check.
			_StopEvent.Set();
			lock (this)
			{
				if (_started)
				{
					if (!_useRouting)
					{
						_conGateway.OnDisconnect -= new Eibnet.CEibnetIpConnection.DisconnectHandler(OnGwDisconnect);
						_conGateway.OnReceiveData -= new Eibnet.CEibnetIpConnection.ReceiveDataHandler(OnGwReceiveData);
						_conGateway.Disconnect();
						_conGateway.Log.OnInfoLog -= new Sydefen.CYTEZA.Eibnet.CytezaLogHelper.InfoLogHandler(this.Log_OnInfoLog);
						_conGateway.Log.OnErrorLog -= new Sydefen.CYTEZA.Eibnet.CytezaLogHelper.ErrorLogHandler(this.Log_OnErrorLog);
						_conGateway = null;
					}
					else
					{
						_conRouting.Disable();
						_conRouting.OnRoutingInd -= new Sydefen.CYTEZA.Eibnet.CRoutingConnection.cEmiDataHandler(OnRoutingInd);
						_conRouting = null;
					}
					_started = false;
				}
			}
		}

		public string EISSendData(byte[] grpAddr, EISData data)
		{
			string strTelegram = string.Empty;

			lock (this)
			{
				if (_started)
				{
					byte[] bIA = new byte[] { (byte)(_lLocalIndividualAddress >> 8),
											   (byte)(_lLocalIndividualAddress)};


					EIBEibnetPacket p = new EIBEibnetPacket(false, bIA, grpAddr, data.AsByteArray());
					if (L_Data_reqEvent != null)
						L_Data_reqEvent();

					// Sleeps while holding the lock, so concurrent sends are serialized and spaced
					// at least _TelegramDelay ms apart.
					System.Threading.Thread.Sleep(_TelegramDelay);
					if (!_useRouting)
					{
						_conGateway.Write(p.Buffer);
						strTelegram = this.GetRawTelegramForSending((byte[])p.Buffer.cEmiTel.GetRawTelegram());
					}
					else
					{
						// Routing has no gateway echo, so the frame is sent as an indication and
						// then fed back locally as a confirmation. This marks it as our own
						// telegram for subscribers.
						cEmiTelegram cEmiTel = p.Buffer.cEmiTel;
						cEmiTel.Service = cEmiTelegram.cEmiService.LDataInd;
						_conRouting.Write(cEmiTel);
						cEmiTel.Service = cEmiTelegram.cEmiService.LDataCon;
						ProcessData(cEmiTel);

						strTelegram = this.GetRawTelegramForSending((byte[])cEmiTel.GetRawTelegram());
					}
				}
			}
			return strTelegram;
		}


		private string GetRawTelegramForSending(byte[] data)
		{
			string strResult = string.Empty;
			try
			{
				byte[] byDataCopy = new byte[data.GetLength(0)];
				data.CopyTo(byDataCopy, 0);
				byDataCopy[0] = 0x2E;
				strResult = ByteArrayFunctions.ByteArrayToHexString(byDataCopy);
			}
			catch (Exception x)
			{
				Definitions.SimpleTrace.DebugError(x.ToString());
			}

			return strResult;
		}

		/// <summary>
		/// Only sets the delay and sends; it returns true without waiting for a confirmation, and
		/// srcAddr is ignored.
		/// </summary>
		public bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr,
			EISData data, int nTelegramDelay, ref string RawTelegram)
		{
			// The delay persists for every later EISSendData call, not just this one.
			_TelegramDelay = nTelegramDelay;
			SimpleTrace.Info("EISSendDataAndWaitForEIBConfirmation Send: " +
				(((grpAddr[0] & 0x7f) >> 3).ToString() + "/" + ((grpAddr[0] & 0x07)).ToString() + "/" + grpAddr[1].ToString()));
			RawTelegram = this.EISSendData(grpAddr, data);

			return true;
		}

		/// <summary>
		/// Device memory is not read over KNXnet/IP, as over USB.
		/// </summary>
		public byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length)
		{
			throw new NotSupportedException();
		}

		private int _TelegramDelay = 50;

		/// <summary>
		/// Returns null when not started. All requests share one waiter instance, and the lock on
		/// this keeps them from overlapping.
		/// </summary>
		public EISData requestValue(byte[] grpAddr, ref string RawTelegram)
		{
			lock (this)
			{
				if (_started)
				{
					waiter.ReInitializeWithGrpAddr(grpAddr);
					lock (valueWaiters)
					{
						valueWaiters.Add(waiter);
					}

					byte[] bIA = new byte[] { (byte)(_lLocalIndividualAddress >> 8),
											   (byte)(_lLocalIndividualAddress)};

					// Sends a group read with a single zero data byte.
					EIBEibnetPacket p = new EIBEibnetPacket(true, bIA, grpAddr, new byte[1]);
					SimpleTrace.Info("Eibnet Send: " +
								(((grpAddr[0] & 0x7f) >> 3).ToString() + "/" + ((grpAddr[0] & 0x07)).ToString() + "/" + grpAddr[1].ToString()));

					if (!_useRouting)
					{
						_conGateway.Write(p.Buffer);
					}
					else
					{
						cEmiTelegram cEmiTel = p.Buffer.cEmiTel;
						cEmiTel.Service = cEmiTelegram.cEmiService.LDataInd;
						_conRouting.Write(cEmiTel);
						cEmiTel.Service = cEmiTelegram.cEmiService.LDataCon;
						this.ProcessData(cEmiTel);
					}

					// The argument 0 is passed to WaitForData; its wait behaviour is defined by
					// valueWaiter. The reply arrives through processReceivedData on the receive
					// thread, which never takes the lock on this.
					EISData receivedData = waiter.WaitForData(0);

					lock (valueWaiters)
					{
						valueWaiters.Remove(waiter);
					}

					RawTelegram = this.GetRawTelegramForSending((byte[])p.Buffer.cEmiTel.GetRawTelegram());

					return receivedData;
				}
				else
				{
					return null;
				}
			}
		}
		private ArrayList valueWaiters = new ArrayList();
		private valueWaiter waiter = new valueWaiter();


		private ResetEventInterface timeoutEvent = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
		/// <summary>
		/// Returns true if any frame arrived within timeInMs. The auto-reset event consumes that
		/// signal.
		/// </summary>
		public bool WaitForSilentBus(int timeInMs)
		{
			lock (timeoutEvent)
			{
				return timeoutEvent.Wait(timeInMs);
			}
		}
		protected int _lLocalIndividualAddress = DefaultIA; // 15.15.15
		public int IndividualAddress
		{
			get { return _lLocalIndividualAddress; }
			set { _lLocalIndividualAddress = value; }
		}
		#endregion

		#region CDriver specific properties

		protected int _Port = 0;
		public int Port
		{
			get { return _Port; }
			set { _Port = value; }
		}

		protected System.Net.IPAddress _IpAddress = null;
		public IPAddress IpAddress
		{
			get { return _IpAddress; }
			set { _IpAddress = value; }
		}

		#endregion

		#region Callback functions for CytezaEibnet connection object
		/// <summary>
		/// This event signals that the connection is broken. 
		/// </summary>
		/// <param name="Source">Pointer to the CytezaEibnet object that signalled the event</param>
		/// <param name="ConnState">State of the connection after disconnect</param>
		private void OnGwDisconnect(Eibnet.CEibnetIpConnection Source, Eibnet.CEibnetIpConnection.ConnectionState ConnState)
		{
			_log.LogError("OnGwDisconnect: source = " + Source.ToString() + ", state = " + ConnState.ToString());
			//since we got disconnected, client applications will be informed
			// that the local interface is shut down
			this.SendLifeTimeInfo(false);

			// If the connection broke down because of missing heartbeats or was closed by the server,
			// try to reconnect until this succeeds or the wrapper is stopped.
			if (ConnState == Eibnet.CEibnetIpConnection.ConnectionState.AutoDisconnected ||
				ConnState == Eibnet.CEibnetIpConnection.ConnectionState.ServerDisconnected)
			{
				bool bStop = false;
				while (!bStop)
				{
					if (_StopEvent.WaitOne(0, false))
						break;

					//Reconnect
					try
					{
						_log.LogInfo("Connection broke down because heartbeat failed or sequence counter out of sync, trying to reconnect...");
						Source.Connect();
					}
					catch (Eibnet.EibnetIpConnectException e)
					{
						_log.LogError("Reconnect failed! (errcode=" + e.ErrorCode.ToString() + ")");
					}
					catch (Exception e)
					{
						_log.LogError("Reconnect failed! (unexpected error type: " + e.ToString() + ")");
					}

					if (Source.State == Eibnet.CEibnetIpConnection.ConnectionState.Connected)
					{
						_log.LogInfo("Reconnect succeeded!");
						bStop = true;
					}
					else
					{
						System.Threading.Thread.Sleep(5000);
					}
				}
			}

			// Reports the final state once more; the false state may already have been sent at the
			// start of this method.
			if (Source.State == Eibnet.CEibnetIpConnection.ConnectionState.Connected)
			{
				_log.LogInfo("Informing client of valid connection (calling SendLifeTimeInfo(true))");
				this.SendLifeTimeInfo(true);
			}
			else
			{
				_log.LogInfo("Informing client of broken connection (calling SendLifeTimeInfo(false))");
				this.SendLifeTimeInfo(false);
			}
		}

		private void OnGwReceiveData(Eibnet.CEibnetIpConnection Source, Eibnet.cEmiTelegram Telegram)
		{
			this.ProcessData(Telegram);
		}


		private void ProcessData(Eibnet.cEmiTelegram Telegram)
		{
			try
			{
				byte[] byaIndication = Telegram.GetEmi2Frame();
				// Fixed 36-byte buffer; a longer frame throws here and the catch block drops it.
				byte[] byaAdditionalInformation = new byte[36];

				// first copy FT1.2 frame into our local buffer.
				for (int i = 0; i < byaIndication.Length; i++)
				{
					byaAdditionalInformation[i] = byaIndication[i];
				}


				// Confirmations are treated as own (internal) telegrams.
				bool la_IntTel = (Telegram.Service == cEmiTelegram.cEmiService.LDataCon);
				processReceivedData(byaIndication, la_IntTel);
			}
			catch (Exception e)
			{
				_log.LogError(e.ToString());
			}
		}

		/// <summary>
		/// Callback function for logging of information events
		/// </summary>
		/// <param name="sInfoLog"></param>
		private void Log_OnInfoLog(string sInfoLog)
		{
			_log.LogInfo(sInfoLog);
		}


		/// <summary>
		/// Callback function for logging of error events
		/// </summary>
		/// <param name="sErrorLog"></param>
		private void Log_OnErrorLog(string sErrorLog)
		{
			_log.LogError(sErrorLog);
		}

		#endregion

		private void SendLifeTimeInfo(bool bConnectionOk)
		{
			if (BCUStateChangedEvent != null)
			{
				if (bConnectionOk)
				{
					BCUStateChangedEvent(BCUState.SERVER);
				}
				else
				{
					BCUStateChangedEvent(BCUState.UNITIALIZED);
				}
			}
		}

		private void OnRoutingInd(System.Net.IPEndPoint SourceIPEP, cEmiTelegram Telegram)
		{
			// Individual-addressed frames (AddressType 0) are kept only if the local address is
			// the sender or receiver. Group frames always pass.
			if ((Telegram.Ctrl2.AddressType == 0) &&
				(Telegram.DA != this._lLocalIndividualAddress) &&
				(Telegram.SA != this._lLocalIndividualAddress))
			{
				return;
			}

			this.ProcessData(Telegram);
		}

        /// <summary>
        /// Tries to intiate a new Tunneling connection.
        /// This is used from redirector when the app requests a send
        /// telegram.
        /// Avoid usage in other context, 
        /// because the logic requires that "LThread" (or other) calls "stop" first.
        /// </summary>
        public void CheckConnect()
        {
            try
            {
                if (!_useRouting && _conGateway == null)
                {
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        this.Start(false);
                    });
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }
	}
}
