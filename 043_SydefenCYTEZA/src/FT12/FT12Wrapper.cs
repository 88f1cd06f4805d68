using System;
using System.Threading;
using System.Collections;


using Sydefen.CYTEZA.Configuration;

namespace Sydefen.CYTEZA.FT12
{
	/// <summary>
	/// Summary description for EIBWrapper.
	/// </summary>
	public class FT12Wrapper: SimpleEIBWrapperInterface, EIBRequestable
	{
		#region"MemberVariables"
		private LayerNetwork networkLayer;
		private LayerSerialInterface serial;
		private ILayerFT12 ft12;
		private LayerBCU2 bcu2;
		private LayerApplication applLayer;
		private LayerEIS eisLayer;

		private int _Port=-1;
		private bool _Started;

		/// <summary>
		/// This value may be used to deactivate that device. 
		/// That is useful for serilal port testing where only the outgoing telegrams are to be supervised
		/// </summary>
		private bool activated=true;

		/// <summary>
		/// A ValueWaiter that temporarily stores incoming values that we
		/// are waiting for (a.e. for a user defined period)
		/// </summary>
		protected valueWaiter waiter = new valueWaiter();

		/// <summary>
		/// A list of all waiting values (normally it contains only one value
		/// but maybe we might need it later). If a value arrives that belongs
		/// to a group address that is currently waited for, it will be placed
		/// in the ValueWaiter of that group address
		/// </summary>
		private ArrayList valueWaiters = new ArrayList();

		/// <summary>
		/// This event waits from the last telegram for some
		/// amount of time
		/// </summary>
		private ResetEventInterface timeoutEvent = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);

		#region"confirmation"
		/// <summary>
		/// Queue that stores group addresses to which confirmations are waited for
		/// </summary>
		private Queue waitingForConfirmationObjects = new Queue();

		/// <summary>
		/// This is the thread that is used to send group addresses to which
		/// a confirmation was expected but not got.
		/// </summary>
		private Thread _ConfirmationWorkerThread;
		#endregion

		#region"confirmation Variables"
		private bool terminated;
		#endregion
		#endregion

		#region"EIB-Search-Events"
		/// <summary>
		/// Used for the line learning mode events
		/// </summary>
		/// <param name="lo"></param>
		/// <param name="mask"></param>
		public delegate void searchLineDeviceDetectedHandler(byte lo, byte[] mask);

		/// <summary>
		/// Used for the line learning mode events
		/// </summary>
		/// <param name="lo"></param>
		public delegate void searchLineNowTestingHandler(byte lo);

		/// <summary>
		/// Used for the line learning mode events
		/// </summary>
		public delegate void searchLineSearchCompletedHandler();
		#endregion

		#region"Public Events"
		public event searchLineNowTestingHandler searchLineNowTestingEvent;
		public event searchLineDeviceDetectedHandler searchLineDeviceDetectedEvent;
		public event searchLineSearchCompletedHandler searchLineSearchCompletedEvent;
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

		#region"Properties"
		public int Port
		{
			get
			{
				return _Port;
			}

			set
			{
				this._Port = value;
			}
		}
		
		public CYTEZAInterfaceConfigurationData ConfigurationData
		{
			set
			{
				if(value is FT12ConfigurationData)
				{
					_Port=((FT12ConfigurationData)value).Port;
				}
			}
		}
		#endregion

		#region"Constructors"
		public FT12Wrapper()
		{
		}

		public FT12Wrapper(bool activated)
		{
			this.activated=activated;
		}
		#endregion 

		#region"Destructor"
		public void Dispose()
		{
			if(applLayer!=null)
			{
				applLayer.Dispose();
			}
		}
		#endregion

		#region"Startup/Shutdown etc."
		/// <summary>
		/// Use this in order to start the connection. First, define the COM-Port
		/// number.
		/// </summary>
		public void Start(bool bReconnect = false)
		{
			// -1 is the unset marker; Port or ConfigurationData must supply a real port number
			// before starting.
			if(this._Port==-1)
			{
				throw new Exception("Please define the used port first");
			}

			// The layers must be built bottom-up because each constructor takes the layer below
			// it.
			this.serial = PlatformAbstractionFactory.CreateNewLayerSerial();
			this.ft12 = new LayerFT12(this.serial);
			// deactivation is a debugging feature in which we don't want our FT12-Layer to react
			if(activated==false)
			{
				this.ft12.Deactivate();
			}
			this.bcu2 = new LayerBCU2(this.ft12);
			this.networkLayer = new LayerNetwork(this.bcu2);
			this.applLayer = new LayerApplication(this.networkLayer);
			this.eisLayer = new LayerEIS (this.networkLayer);

			this.bcu2.BCUStateChangedEvent+=new BCUStateChangedHandler(bcu2_BCUStateChangedEvent);
			this.networkLayer.BusmonPacketEvent+=new BusmonPacketHandler(networkLayer_BusmonPacketEvent);
			this.eisLayer.eisDataEvent+=new LayerEIS.eisDataHandler(eisLayer_eisDataEvent);
			this.eisLayer.eisConfirmationEvent+=new LayerEIS.eisConfirmationHandler(eisLayer_eisConfirmationEvent);

			this.networkLayer.L_Data_conEvent+=new L_Data_Handler(networkLayer_L_Data_conEvent);
			this.networkLayer.L_Data_indEvent+=new L_Data_Handler(networkLayer_L_Data_indEvent);
			this.networkLayer.L_Data_reqEvent+=new L_Data_Handler(networkLayer_L_Data_reqEvent);
				
			this.ft12.FT12ByteRejectedEvent += new genericEvent(ft12_FT12ByteRejectedEvent);
			this.ft12.FT12FrameReceivedEvent += new genericEvent(ft12_FT12FrameReceivedEvent);

			// The port number is set after all handlers are attached and before applLayer.Start,
			// so no incoming frame is missed.
			this.serial.PortNumber=this._Port;

			applLayer.Start();
			_Started=true;

			// start the confirmation-thread
			this._ConfirmationWorkerThread=new Thread(new ThreadStart(this.ConfirmationWorker));
			this._ConfirmationWorkerThread.Name="EIBWrapper";
			// The confirmation thread only runs while terminated is false; Stop sets it, and Start
			// resets it.
			this.terminated=false;
			this._ConfirmationWorkerThread.Start();
		}

		public void Stop()
		{
			if(applLayer!=null)
			{
				applLayer.Stop();
			}

			if(_Started==true)
			{
				// Unsubscribing with a new delegate works because delegates to the same method and
				// target compare equal.
				this.networkLayer.L_Data_conEvent-=new L_Data_Handler(networkLayer_L_Data_conEvent);
				this.networkLayer.L_Data_indEvent-=new L_Data_Handler(networkLayer_L_Data_indEvent);
				this.networkLayer.L_Data_reqEvent-=new L_Data_Handler(networkLayer_L_Data_reqEvent);
			}
				
			_Started=false;
			this.terminated=true;
				
			// Actually the next lines are not too important, since the 
			// garbage collector will clean up everything eventually.
			// So we may only ensure that the serial port will work again.
			this.serial=null;
			this.ft12=null;
			this.bcu2=null;
			this.networkLayer=null;
			this.applLayer=null;
			this.eisLayer=null;
		}
		#endregion

		#region"Busmonitor"
		public void BusmonitorStart()
		{
			SwitchBCUToBusmonitorMode();
		}

		public void BusmonitorStop()
		{
			SwitchBCUToServerMode();
		}
		#endregion

		#region"EIB Routines"
		public void WriteGroupPackage(byte[] grpAddr, byte[] data)
		{
			if(_Started)
			{
				this.applLayer.writeGroupPackage(grpAddr,data);
			}
		}

		public void WriteGroupPackageWithDelay(byte[] grpAddr, byte[] data, int nTelegramDelay)
		{
			if(_Started)
			{
				this.applLayer.WriteGroupPackageWithDelay(grpAddr, data, nTelegramDelay);
			}
		}
		
		#region EISDataHandling
		public string EISSendData(byte[] grpAddr, EISData data)
		{
			string retVal=string.Empty;

			// this call emulates the EIB bus behaviour, because we don't receive our own outgoing
			// telegrams.
			BusmonitorMessage msg = new BusmonitorMessage();
			msg.destination =grpAddr;
			msg.dataBytes.Add(data.AsByteArray());
			if(BusmonPacketEvent!=null)
			{
				BusmonPacketEvent(msg);
			}

			WriteGroupPackage(grpAddr,data.AsByteArray());	

			// add a "virtual" confirmation object that is waiting for
			// the EIBConfirmation from the BIs - let it timeout after 
			// 400ms and don't propagate any values,.
			ConfirmationWaiterObject cwo = new ConfirmationWaiterObject(grpAddr);
			// Closed immediately so that a later confirmation or timeout for this fire-and-forget
			// send has no waiting caller; the entry only keeps the queue order aligned with the
			// bus.
			cwo.Close();
			lock(waitingForConfirmationObjects.SyncRoot)
			{
				this.waitingForConfirmationObjects.Enqueue(cwo);				
			}

			return retVal;
		}

		/// <summary>
		/// This command will change a value at the EIB bus and it will wait until a confirmation 
		/// was received. If no confirmation is received, this method will retrun FALSE.
		/// 
		/// If a confirmation was received, The method returns true and an eisDataEvent is propagated.
		/// 
		/// </summary>
		/// <param name="grpAddr"></param>
		/// <param name="data"></param>
		/// <returns>t=confirmed, f=not confirmed</returns>
		public bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram)
		{
			// first, we'll have to add a confirmationobject to our queue...
			ConfirmationWaiterObject cwo=new ConfirmationWaiterObject (grpAddr);
			lock(waitingForConfirmationObjects.SyncRoot)
			{
				waitingForConfirmationObjects.Enqueue(cwo);
			}
			
			WriteGroupPackageWithDelay(grpAddr, data.AsByteArray(),nTelegramDelay);

			// The caller waits up to 800 ms, while the worker marks entries not confirmed after
			// 400 ms, so the result is normally decided by whichever happens first.
			cwo.WaitForConfirmation(800);
			bool retVal=cwo.IsConfirmed;

			// now we may dispose our ConfirmationWaiterObject
			cwo.Close();

			return retVal;
		}
		#endregion
		#region DEVICE MEMORY ACCESS
		public byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length)
		{
			return this.readMemory(physAddr, memoryPos, length);
		}

		#endregion

		/// <summary>
		/// Switch a Switch Actuator
		/// </summary>
		/// <param name="grpAddr"></param>
		/// <param name="on"></param>
		public void EISSwitchGroup(byte[] grpAddr, bool on)
		{
			this.WriteGroupPackage(grpAddr, (on==true)?new byte[1]{0x01}:new byte[1]);
		}

		/// <summary>
		/// Read the data of the BAU that is directly attached to the IF module
		/// </summary>
		/// <returns>The first value of the EIB was written twice!!!</returns>
		public byte[] getLocalBCUData()
		{
			return this.networkLayer.getLocalBAUInformation();
		}

		/// <summary>
		/// Start the line learning process
		/// </summary>
		/// <param name="highAddr"></param>
		/// <param name="startIndex"></param>
		/// <param name="stopIndex"></param>
		public void startSearchLine(byte highAddr, byte startIndex, byte stopIndex)
		{
			this.cs = new LayerApplicationConnectionSearcher (applLayer, highAddr, startIndex, stopIndex);
			this.cs.connectionFoundEvent+=new LayerApplicationConnectionSearcher.connectionFoundHandler(cs_connectionFoundEvent);
			this.cs.connectionNotFoundEvent+=new LayerApplicationConnectionSearcher.connectionNotFoundHandler(cs_connectionNotFoundEvent);
			this.cs.searchCompletedEvent+=new LayerApplicationConnectionSearcher.searchCompletedHandler(cs_searchCompletedEvent);
			System.Threading.Thread t = new Thread(new ThreadStart(cs.searchForConnections));
			t.Start();
		}

		/// <summary>
		/// Call this function to stop the device search
		/// </summary>
		public void stopSearchLine()
		{
			// Throws if startSearchLine was never called, because cs is still null.
			this.cs.terminate=true;
		}

		private LayerApplicationConnectionSearcher cs;

		/// <summary>
		/// Switch on a Device LED (!not for TP, but for EIB10!)
		/// </summary>
		/// <param name="addr"></param>
		public void switchLEDOn(byte[] addr)
		{
			this.applLayer.blinkLEDon(addr);
		}

		public void switchLEDOff(byte[] addr)
		{
			this.applLayer.blinkLEDoff(addr);
		}

		/// <summary>
		/// Blink the LED of the attached device for 4 times
		/// </summary>
		/// <param name="addr"></param>
		public void blinkLED(byte[] addr)
		{
			this.applLayer.blinkLED(addr, 4);
		}

		/// <summary>
		/// Determine if the LED of the specified device is on
		/// </summary>
		/// <param name="addr"></param>
		/// <returns>-1 if error, 0 if off, 1 if on</returns>
		public int isLEDOn(byte[] addr)
		{
			// Memory position 0x0060 is read as one byte; a low nibble of 0x0F counts as LED on.
			byte[] retVal = this.applLayer.readMemory(addr, new byte[2]{0x00,0x60},1);

			if(retVal == null)
			{
				return -1;
			}

			if((byte)(retVal[0]&0x0f)==0x0f)
			{
				return 1;
			}

			return 0;
		}


		/// <summary>
		/// Write a new physical address to every device that is privoded by the host start
		/// </summary>
		/// <param name="newAddr"></param>
		public void writePhysicalAddress(byte[] newAddr)
		{
			this.applLayer.writePhysicalAddress (newAddr);
		}

		/// <summary>
		/// Return a list of "pressed" devices 
		/// </summary>
		/// <returns></returns>
		public System.Collections.ArrayList getPressedKeys()
		{
			ArrayList retVal = new ArrayList();

			ArrayList addrs=this.applLayer.getPressedButtonDevices();
			foreach(byte[] a in addrs)
			{
				byte[] addr=new byte[2];
				// Each returned entry carries the device address in bytes 2 and 3; shorter entries
				// would throw.
				addr[0]=a[2];
				addr[1]=a[3];

				retVal.Add (addr);
			}

			return retVal; 
		}

		/// <summary>
		/// Read a device memory position from the bus
		/// </summary>
		/// <param name="addr"></param>
		/// <param name="memAddr"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public byte[] readMemory(byte[] addr, byte[] memAddr, byte length)
		{
			return this.applLayer.readMemory(addr, memAddr, length);
		}


		public bool writeMemory(byte[] addr, byte[] memAddr, byte val)
		{
			return this.applLayer.writeMemory(addr, memAddr, val);
		}
		
		#endregion


		#region BCU Server or Busmonitor mode switching
		private void SwitchBCUToServerMode()
		{
			// use the primarily selected way to output eib telegrams
			// (FT 1.2 or EMI2);

			this.bcu2.outputActivateTempLayer();
		}

		private void SwitchBCUToBusmonitorMode()
		{

			this.bcu2.outputActivateBusmonitor();
			
		}
		#endregion

		#region EventHandlers
		private void cs_connectionFoundEvent(byte hi, byte lo, byte[] mask)
		{
			if(this.searchLineDeviceDetectedEvent!=null)
			{
				this.searchLineDeviceDetectedEvent(lo, mask);
			}
		}

		private void cs_connectionNotFoundEvent(byte hi, byte lo)
		{
			if(this.searchLineNowTestingEvent!=null)
			{
				this.searchLineNowTestingEvent(lo);
			}
		}

		private void cs_searchCompletedEvent()
		{
			if(this.searchLineSearchCompletedEvent!=null)
			{
				this.searchLineSearchCompletedEvent();
			}
		}

		private void bcu2_BCUStateChangedEvent(BCUState state)
		{
			if(BCUStateChangedEvent!=null)
			{
				BCUStateChangedEvent(state);
			}
		}
		
		private void networkLayer_L_Data_conEvent()
		{
			if(this.L_Data_conEvent!=null)
			{
				this.L_Data_conEvent();
			}
		}

		private void networkLayer_L_Data_indEvent()
		{
			if(this.L_Data_indEvent!=null)
			{
				this.L_Data_indEvent();
			}
		}

		private void networkLayer_L_Data_reqEvent()
		{
			if(this.L_Data_reqEvent!=null)
			{
				this.L_Data_reqEvent();
			}
		}

		private void ft12_FT12ByteRejectedEvent()
		{
			if(this.FT12ByteRejectedEvent!=null)
			{
				this.FT12ByteRejectedEvent();
			}
		}
		private void ft12_FT12FrameReceivedEvent()
		{
			// we received some data from the bus, so we know it is no longer "silent"
			timeoutEvent.Set();

			if(this.FT12FrameReceivedEvent!=null)
			{
				this.FT12FrameReceivedEvent();
			}
		}

		private void networkLayer_BusmonPacketEvent(BusmonitorMessage msg)
		{
			if(this.BusmonPacketEvent!=null)
			{
				this.BusmonPacketEvent(msg);
			}
		}

		private void eisLayer_eisDataEvent(byte[] pa, EISData data, byte[] destGroupAddr, string RawTelegram )
		{
			eibDataChanged(pa, data, destGroupAddr, false, RawTelegram);
		}

		private void eibDataChanged(byte[] pa, EISData data, byte[] destGroupAddr, bool bIntern, string RawTelegram)
		{
			// this is the result of an explicit request.
			lock(this.valueWaiters)
			{
				foreach(valueWaiter v in valueWaiters)
				{
					// Every waiter for the same group address receives the value, whether it came
					// from a response or a confirmed own write.
					if( (v.grpAddr[0]==destGroupAddr[0]) && (v.grpAddr[1]==destGroupAddr[1]))
					{
						v.SetData(data);
					}
				}
			}

			if(eisDataEvent!=null)
			{
				eisDataEvent(pa, data, destGroupAddr, bIntern, RawTelegram, null);
			}
		}
		#endregion 

		#region EIB API extension
		/// <summary>
		/// Send a request-telegram to an implicit address and wait one second for an answer
		/// </summary>
		/// <param name="grpAddr"></param>
		/// <returns></returns>
		public EISData requestValue(byte[] grpAddr, ref string RawTelegram)
		{
			lock(this)
			{
				{
					// All requests share one waiter, so the instance lock serialises them;
					// overlapping requests would overwrite its group address.
					this.waiter.ReInitializeWithGrpAddr(grpAddr);

					lock(this.valueWaiters)
					{
						valueWaiters.Add(waiter);
					}

					// The confirmation entry keeps queue order matching the request telegram on
					// the bus, but must not re-publish a value.
					var confWaiter=new ConfirmationWaiterObject (grpAddr)
					{
						PropagateValue = false,
					};
					lock(waitingForConfirmationObjects.SyncRoot)
					{
						waitingForConfirmationObjects.Enqueue(confWaiter);
					}

					{
						BusmonitorMessage msg = new BusmonitorMessage();
						msg.destination=grpAddr;
						// Raised only when a busmonitor handler is subscribed.
						if(this.BusmonPacketEvent!=null)
						{
							this.BusmonPacketEvent(msg);
						}
					}

					this.applLayer.requestValue(grpAddr);

					// Waits one second for the response; null is returned on timeout.
					EISData retVal = this.waiter.WaitForData(1000);

					lock(this.valueWaiters)
					{
						valueWaiters.Remove(waiter);
					}

					confWaiter.Close ();

					return retVal;
				}
			}
		}

		/// <summary>
		/// Waits for a number of milliseconds until the bus is considered to be "silent"(no telegrams are received)
		/// </summary>
		/// <param name="timeInMs"></param>
		/// <returns></returns>
		public bool WaitForSilentBus(int timeInMs)
		{
			lock(this.timeoutEvent)
			{
				return timeoutEvent.Wait(timeInMs);
			}
		}
		#endregion


		#region Confirmation Management
		/// <summary>
		/// This is the worker method that is repeatingly called by the
		/// confirmation thread in order to check for timed out objects
		/// </summary>
		private void ConfirmationWorker()
		{
			while(!this.terminated)
			{
				lock (this.waitingForConfirmationObjects.SyncRoot)
				{
					while(waitingForConfirmationObjects.Count>0)
					{
						ConfirmationWaiterObject cwo = (ConfirmationWaiterObject)waitingForConfirmationObjects.Peek ();

						DateTime ts = cwo.Timestamp;

						// Entries younger than 400 ms stop the scan; since the queue is in send
						// order, all entries behind are younger too.
						if( (ts+new TimeSpan(0,0,0,0,400))>=DateTime.Now)
						{
							// no more inspection necessary
							break;
						}

						// if we are here, the confirmation was not sent in time, so mark the confirmation
						// as notconfirmed and remove it...
						waitingForConfirmationObjects.Dequeue ();

						cwo.NotConfirmed ();
						
						this.notConfirmed (cwo.GrpAddr);
					}
				}

				// sleep for 250ms to avoid a lock on the limited CPU resources available
				Thread.Sleep(250);
			}

		}

		private void notConfirmed(byte[] grpAddr)
		{
			if(this.EIBValueNotConfirmedEvent!=null)
			{
				this.EIBValueNotConfirmedEvent(grpAddr);
			}
		}
		#endregion

		private void eisLayer_eisConfirmationEvent(byte[] pa, EISData data, byte[] destGroupAddr, string RawTelegram)
		{
			lock (waitingForConfirmationObjects.SyncRoot)
			{
				// Confirmations are assumed to arrive in send order: every older entry with a
				// different group address is dequeued and reported as not confirmed until a match
				// is found.
				while(waitingForConfirmationObjects.Count>0)
				{
					ConfirmationWaiterObject cwo = (ConfirmationWaiterObject)waitingForConfirmationObjects.Dequeue ();

					if( (cwo.GrpAddr[0]==destGroupAddr[0]) && (cwo.GrpAddr[1]==destGroupAddr[1]))
					{
						cwo.Confirmed ();
						if(EIBValueConfirmedEvent  != null)
						{
							EIBValueConfirmedEvent(destGroupAddr, data);
						}

						if(cwo.PropagateValue==true)
						{
							this.eibDataChanged(pa, data, destGroupAddr, true, RawTelegram);
						}
	
						break;
					}
					else
					{
						cwo.NotConfirmed ();
						notConfirmed (cwo.GrpAddr);
					}
				}
			}
		}
	}
}
