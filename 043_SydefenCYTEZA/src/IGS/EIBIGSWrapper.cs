using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Sydefen.Definitions;
using Sydefen.CYTEZA.Configuration;

namespace Sydefen.CYTEZA.IGS
{
	/// <summary>
	/// Summary description for EIBWrapper.
	/// </summary>
	public class EIBIGSWrapper : SimpleEIBWrapperInterface, EIBRequestable
	{
		#region"MemberVars"
		protected int _ProjectID;

		private ConfigurableUdpClient udpClient_server;
		private UdpClient udpClient_client;
		private IPAddress multicastaddress_server;
		private IPAddress multicastaddress_client;
		private IPEndPoint remote_server;
		private IPEndPoint remote_client;

		byte[] PA_ADDRESS=new byte[2]{0xff,0x0f};

		private int _TelegramDelay=50;

		private Thread listeningThread;
		private bool _started;
		private bool listeningThreadTerminate;

		private ArrayList valueWaiters = new ArrayList();
		valueWaiter waiter = new valueWaiter();

		/// <summary>
		/// This event waits from the last telegram for some
		/// amount of time
		/// </summary>
		private ResetEventInterface timeoutEvent = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
		#endregion

		#region"Events"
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

		#region"interface"
		public CYTEZAInterfaceConfigurationData ConfigurationData
		{
			set
			{
				if(value.ConfigType==Definitions.CYTEZA.CYTEZAConfigType.Configuration_EIB_IGS)
				{
					// the given base port is 51000, add the value of the project id
					_ProjectID=value.IGSProjectID;
				}
			}
		}
		#endregion

		#region"Startup/Shutdown etc."
		public void Dispose()
		{
			Stop ();
		}

		public void Start(bool bReconnect = false)
		{
			// base port
			int port = 51000;
			// The UDP port is the base 51000 plus the project id, so project 3 uses port 51003;
			// every participant of one project must share the same id to see each other's
			// telegrams.
			port+=this._ProjectID;

			string igs_multicast_address="239.192.39.238";

			// create the udpClient object and prepare it for later send operations
			udpClient_server = new ConfigurableUdpClient ();
			// A multicast TTL of 64 lets the telegrams cross routers; the default of 1 would keep
			// them on the local subnet.
			udpClient_server.SetSocketOption (SocketOptionLevel.IP,SocketOptionName.MulticastTimeToLive, 64); 
			multicastaddress_server = IPAddress.Parse(igs_multicast_address); 
			remote_server = new IPEndPoint(multicastaddress_server, port);

			// create the udpClient object that is used to listen to the multicast messages
			udpClient_client = new UdpClient (port);
			multicastaddress_client = IPAddress.Parse(igs_multicast_address); 
			udpClient_client.JoinMulticastGroup (multicastaddress_client);

			// start the listening thread
			listeningThreadTerminate=false;
			this.listeningThread = new Thread(new ThreadStart(listeningThreadWorker));
			this.listeningThread.Start();

			_started=true;

			if(BCUStateChangedEvent!=null)
			{
				BCUStateChangedEvent(BCUState.SERVER);
			}
		}

		/// <summary>
		/// Runs until Stop sets the terminate flag and closes the receiving client; closing makes
		/// the blocking Receive throw, which lets the loop re-check the flag.
		/// </summary>
		private void listeningThreadWorker()
		{
			try
			{
				while(!listeningThreadTerminate)
				{
					try
					{
						// Receive blocks until a datagram arrives and fills remote_client with the
						// sender's endpoint.
						byte[] buff = udpClient_client.Receive(ref remote_client);
						processReceivedData(buff);
						buff=null;
					}
						// of course we'll eat most of the exceptions up, but let the thread AND
						// our application run!!!
					catch(Exception o)
					{
						SimpleTrace.Warning(o.ToString());
					}
				}
			}
			catch(System.Threading.ThreadAbortException)
			{
				System.Threading.Thread.ResetAbort();
			}
		}

		/// <summary>
		/// Byte 14 carries the command bits in its top two bits, bytes 8-9 the source and 10-11
		/// the destination (group) address.
		/// </summary>
		private void processReceivedData(byte[] data)
		{
			// we received some data from the bus, so we know it is no longer "silent"
			timeoutEvent.Set();

			// Debug stuff
			if( (data[14]&0xc0) == 0)
			{
				if(L_Data_reqEvent!=null) L_Data_reqEvent();
			}
			else if( (data[14]&0xc0) == 0x40)
			{
				if(L_Data_conEvent!=null) L_Data_conEvent();
			}
			else if( ((data[14]&0xc0) == 0x80) &&
				(data[8]!=0xff) && (data[9]!=0x0f) )
			{
				if(L_Data_indEvent!=null) L_Data_indEvent();
			}

			// hey, we have data!
			if(data.Length>=15)
			{
				// don't evaluate data which the telegram sender doesn't want us to evaluate
				if((data[12] & 0x80)>0)
				{
					// no error with layer 4 group addresses
					if(data[13]==0)
					{
						// no value update -> request
						// NULL telegrams
						if(
							((data[14]&0xC0)==0x40) || // confirmation
							((data[14]&0xC0)==0x80)    // value
							)
						{
							// evaluate inner length
							byte[] eis_data=new byte[data.Length-14];
							eis_data[0]=(byte)(data[14] & 0x3f);

							for(int i=15; i<data.Length; i++)
							{
								eis_data[i-14]=data[i];
							}

							// create new EISData object with the data from the telegram
							EISData e = new EISData(eis_data);
							byte[] srcAddr = new byte[] {data[8],data[9]};
							byte[] grpAddr = new byte[] {data[10],data[11]};

							lock(valueWaiters)
							{
								foreach(valueWaiter v in valueWaiters)
								{
									// Waiters are matched against the group bytes 10-11, which
									// the event below also reports as the group address.
									if( (v.grpAddr[0]==grpAddr[0]) && (v.grpAddr[1]==grpAddr[1]))
									{
										v.SetData(e);
									}
								}
							}

							// A source equal to PA_ADDRESS marks the telegram as one sent by
							// this driver itself.
							bool eIntern = ((data[8] == PA_ADDRESS[0]) && (data[9] == PA_ADDRESS[1]));

							if(eisDataEvent!=null) eisDataEvent(srcAddr, e, grpAddr, eIntern, GetRawIncomingTelegram(data), null);
						}
					}
				}
			}		
		}

		private string GetRawIncomingTelegram(byte[] data)
		{
			string retVal=String.Empty;

			try
			{
				// Drops the first six header bytes and overwrites the new first byte with 0x29
				// before converting to the cEMI form.
				byte[] buffer=Sydefen.Utils.ByteArrayFunctions.GetByteArray(data, 6, data.GetLength(0)-6);
				buffer[0]=0x29;
				return EMITelegramConverter.EMI2ToCEMI(buffer);
			}
			catch(Exception o)
			{
				SimpleTrace.Error(o.ToString());
			}

			// On any conversion error the empty string is returned instead of throwing.
			return retVal;
		}

		public void Stop()
		{
			if(_started==true)
			{
				// Holding the instance lock keeps EISSendData and requestValue from using the
				// server client while it is closed and cleared.
				lock(this)
				{
					this._started=false;
					this.udpClient_server.Close();
					this.udpClient_server=null;
					this.multicastaddress_server=null;
					this.remote_server=null;

					this.listeningThreadTerminate=true;
					this.udpClient_client.Close();
					// Waits at most 3 seconds for the listener to finish; if it is still blocked
					// the method returns anyway.
					this.listeningThread.Join(3000);
				}
			}
		}
		#endregion

		#region"EIB Routines"
		public string EISSendData(byte[] grpAddr, EISData data)
		{
			string retVal=string.Empty;

			lock(this)
			{
				if(_started && data!=null)
				{
					byte[] rawdata=data.AsByteArray();

					EIBIGSPacket packet = new EIBIGSPacket(false,PA_ADDRESS,grpAddr, rawdata);
					byte[] buffer = packet.Buffer ;

					// L_Data.req event
					if(L_Data_reqEvent!=null)
					{
						L_Data_reqEvent();
					}

					// The delay is applied before every send, so back-to-back calls are spaced at
					// least _TelegramDelay ms apart while holding the lock.
					Thread.Sleep(this._TelegramDelay);
					udpClient_server.Send(buffer, buffer.Length, remote_server);
					{
						byte[] EMI2Telegram=packet.GetEmi2Telegram();
						// change Npdu first byte to 0x2e for busmonitoring objects
						EMI2Telegram[0]=(byte)0x2e;
						// no response telegram for IGS..
						retVal=EMITelegramConverter.EMI2ToCEMI(EMI2Telegram);
					}
				}
			}

			return retVal;
		}
		
		/// <summary>
		/// The delay is stored in the field, so it also applies to all later EISSendData calls, not
		/// only this one.
		/// </summary>
		public bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram)
		{
			// set this value
			this._TelegramDelay=nTelegramDelay;

			// send the raw EIS-telegram against the bus
			RawTelegram=EISSendData(grpAddr, data);

			// there is no confirmation in the IGS protocol (everything missed) so return always true
			return true;
		}

		/// <summary>
		/// Device memory is not read over IGS, as over USB.
		/// </summary>
		public byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length)
		{
			throw new NotSupportedException();
		}
	
		public EISData requestValue(byte[] grpAddr, ref string RawTelegram)
		{
			lock(this)
			{
				if(_started)
				{
					// The single shared waiter is reused for every request; the instance lock
					// keeps two requests from reinitialising it at once.
					waiter.ReInitializeWithGrpAddr(grpAddr);

					lock(valueWaiters)
					{
						valueWaiters.Add(waiter);
					}

					EIBIGSPacket packet = new EIBIGSPacket(true,PA_ADDRESS,grpAddr, new byte[1]);
					byte[] buffer = packet.Buffer ;

					BusmonitorMessageIGS requestPacket = new BusmonitorMessageIGS(packet.Buffer);
					// Raised only if a busmonitor handler is subscribed.
					if(BusmonPacketEvent!=null)
					{
						BusmonPacketEvent(requestPacket);
					}

					SimpleTrace.Info("IGS Send: " + (int)((grpAddr[0] & 0x7f)/8) + "." + (int)(grpAddr[0] & 0x07) + "." + ((int)grpAddr[1]));
					udpClient_server.Send(buffer, buffer.Length, remote_server);
					
					// Blocks on the shared waiter with a timeout argument of 0, unlike the one
					// second used by the FT12 driver.
					EISData retVal = waiter.WaitForData(0);

					lock(valueWaiters)
					{
						valueWaiters.Remove(waiter);
					}
					
					{
						byte[] EMI2Telegram=packet.GetEmi2Telegram();
						// change Npdu first byte to 0x2e for busmonitoring objects
						EMI2Telegram[0]=(byte)0x2e;
						// no response telegram for IGS..
						RawTelegram=EMITelegramConverter.EMI2ToCEMI(EMI2Telegram);
					}

					return retVal;
				}

				return null;
			}
		}
		#endregion

		/// <summary>
		/// Waits for a number of milliseconds until the bus is considered to be "silent"(no telegrams are received)
		/// </summary>
		/// <param name="timeInMs"></param>
		/// <returns></returns>
		public bool WaitForSilentBus(int timeInMs)
		{
			// The auto-reset event is set by every received telegram; Wait returns true if one
			// arrived within timeInMs, i.e. the bus was not silent.
			lock(this.timeoutEvent)
			{
				return timeoutEvent.Wait(timeInMs);
			}
		}

		public int ProjectID
		{
			set
			{
				this._ProjectID=value;
			}
		}
	}
}
