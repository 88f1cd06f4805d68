using System;
using System.Resources;

using Sydefen.Definitions;

namespace Sydefen.CYTEZA.FT12
{
	/// <summary>
	/// Summary description for SerialPort.
	/// </summary>
	public class LayerSerialDesktop : LayerSerialInterface
	{
        #region FIELDS ***************************************************************

		private static string ELT_LayerSerialDesktop_LayerSerialDesktop_198_0_fk_dotnet;
		private static string ELT_LayerSerialDesktop_LayerSerialDesktop_71_0_com;
		private static string ELT_LayerSerialDesktop_LayerSerialDesktop_71_1_;
		private static string ELT_LayerSerialDesktop_LayerSerialDesktop_85_0_port_is_not_open;
		private static string ELT_LayerSerialDesktop_LayerSerialDesktop_56_0_port_already_opened;

		private int _PortNumber=-1;

		private SerialPorts.SerialPort p;
		/// <summary>
		/// The lock object is an interned-style string loaded from resources; any other code
		/// locking an equal interned string would share this lock.
		/// </summary>
		private string SerialStateLocker=ELT_LayerSerialDesktop_LayerSerialDesktop_198_0_fk_dotnet;
		private SerialState serialstate=SerialState.CLOSED;

		private LayerSerialTimeoutThread ResponseTimeoutThread;

		public long tickCount;

        #endregion FIELDS ************************************************************

		static LayerSerialDesktop()
		{
			ELT_LayerSerialDesktop_LayerSerialDesktop_198_0_fk_dotnet = "dotnet";
			ELT_LayerSerialDesktop_LayerSerialDesktop_71_0_com = "COM";
			ELT_LayerSerialDesktop_LayerSerialDesktop_71_1_ = ":";
			ELT_LayerSerialDesktop_LayerSerialDesktop_85_0_port_is_not_open = "Port is not open!";
			ELT_LayerSerialDesktop_LayerSerialDesktop_56_0_port_already_opened = "Port already opened";
			InitStaticStrings();
		}

		private static void InitStaticStrings()
		{
			ResourceManager rm = new ResourceManager("Sydefen.Resources.DriverEIBDesktop", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString(rm, "ELT_LayerSerialDesktop_LayerSerialDesktop_198_0_fk_dotnet", ref ELT_LayerSerialDesktop_LayerSerialDesktop_198_0_fk_dotnet);
			ResXHelper.GetString(rm, "ELT_LayerSerialDesktop_LayerSerialDesktop_71_0_com", ref ELT_LayerSerialDesktop_LayerSerialDesktop_71_0_com);
			ResXHelper.GetString(rm, "ELT_LayerSerialDesktop_LayerSerialDesktop_71_1_", ref ELT_LayerSerialDesktop_LayerSerialDesktop_71_1_);
			ResXHelper.GetString(rm, "ELT_LayerSerialDesktop_LayerSerialDesktop_85_0_port_is_not_open", ref ELT_LayerSerialDesktop_LayerSerialDesktop_85_0_port_is_not_open);
			ResXHelper.GetString(rm, "ELT_LayerSerialDesktop_LayerSerialDesktop_56_0_port_already_opened", ref ELT_LayerSerialDesktop_LayerSerialDesktop_56_0_port_already_opened);
		}

        #region EVENTS ***************************************************************

		/// <summary>
		/// This is used to inform the instance managing object that a DataReceived event arrived
		/// </summary>
		public event DataReceivedHandler DataReceivedEvent;

		/// <summary>
		/// This is used to indicate that the ResponseTimeout occured and that the layer
		/// is no longer waiting for data to come in...
		/// </summary>
		public event ResponseTimeoutHandler ResponseTimeoutEvent;

		public event SerialConnectionBrokenHandler SerialConnectionBrokenEvent;

        #endregion EVENTS ************************************************************

        #region PROPERTIES ***********************************************************

		/// <summary>
		/// Set the port number to attach to (1-9 possible)
		/// The number 1 results in COM1:; 
		/// Number 2 in COM2:; 
		/// and so on.
		/// </summary>
		public int PortNumber
		{
			get
			{
				return _PortNumber;
			}
			set
			{
				this._PortNumber = value;
			}
		}

        #endregion PROPERTIES ********************************************************

        #region METHODS **************************************************************

		/// <summary>
		/// Destructor, careful clean up
		/// </summary>
		public void Dispose()
		{
			if(this.serialstate == SerialState.OPEN)
				this.Stop();
		}

		public void RxReceived(byte[] b)
		{
			this.Port_OnRead(b);
		}

		public void ByteReceived(byte[] b, int length)
		{
				
		}

		/// <summary>
		/// Start the port, implements the base class abstract function
		/// </summary>
		public void Start()
		{
			{
				// check if port is already opened
				if(this.serialstate == SerialState.OPEN)
				{
					throw new Exception(ELT_LayerSerialDesktop_LayerSerialDesktop_56_0_port_already_opened);
				}

                SerialPorts.WithEvents w = default(SerialPorts.WithEvents);
                w.RxChar = this.RxReceived;
                p = new SerialPorts.SerialPort(w);
				
				// set serial port parameters for CYTEZA/EIB S-Mode
				SerialPorts.SerialCnfg ap = p.Cnfg;
				
				// 19200 baud, 8 data bits and even parity (value 2) are the FT1.2 line settings;
				// the stop-bit value 0 means one stop bit.
				ap.BaudRate = (SerialPorts.LineSpeed)19200;
				ap.DataBits = (SerialPorts.ByteSize)8;
				ap.DtrControl = (SerialPorts.PinState)1;
				ap.RtsControl = (SerialPorts.PinState)0;
				ap.FlowCtrl = (SerialPorts.Handshake)0; 
				ap.StopBits = (SerialPorts.StopBits)0;
				ap.Parity = (SerialPorts.Parity)2;
				ap.RxQueLen=0; 
				ap.TxQueLen=0; 
				ap.PortName=ELT_LayerSerialDesktop_LayerSerialDesktop_71_0_com + this._PortNumber.ToString() + ELT_LayerSerialDesktop_LayerSerialDesktop_71_1_;
				
				ap.ReceiveMode = true;
				ap.TxTmoMulti=0;
				ap.TxTmoConst=0;

				// The state is set to OPEN only after Open succeeds, so a failed open leaves the
				// port CLOSED and Start may be retried.
				p.Open((int)this._PortNumber);

				// set the new state as this will be the end of the bad Thread Exceptions, hopefully
				this.serialstate = SerialState.OPEN;

			}
		}
		/// <summary>
		/// Kill the port, implements the base class abstract function
		/// </summary>
		public void Stop()
		{
			// Stopping a closed port throws; Dispose only stops an open port.
			if(this.serialstate == SerialState.CLOSED)
			{
				throw new Exception(ELT_LayerSerialDesktop_LayerSerialDesktop_85_0_port_is_not_open);
			}

			// port is closed now...
			this.serialstate=SerialState.CLOSED;
			this.p.Close ();
			this.p = null;
		}

		/// <summary>
		/// Write some data to the serial port, implements the base class abstract function
		/// </summary>
		public void Write (byte[] bytes)
		{
			lock(this.SerialStateLocker)
			{
				if(this.serialstate == SerialState.OPEN)
				{
					if(this.ResponseTimeoutThread!=null)
					{
						// Any pending response timeout is cancelled before each new send.
						this.ResponseTimeoutThread.stopWaiting();
					}

					((SerialPorts.SerialComm)p).Send (bytes);
				}
			}
		}

		private void Port_OnRead(byte[] bytes)
		{
			// an error occured, the size is -1
			if(bytes!=null)
			{
				// The arrival time is captured once per received chunk, before the bytes are
				// handed on one by one.
				SerialPorts.Win32Com.QueryPerformanceCounter(ref tickCount);

				foreach(byte b in bytes)
				{
					// Raised without a null check; the FT12 layer must subscribe before data
					// arrives.
					DataReceivedEvent(b);
				}
			}
		}

		private void Port_OnForceClose(int ErrorCode)
		{
			// propagate the event to the wrapper superclasses
			if(this.SerialConnectionBrokenEvent!=null)
			{
				this.SerialConnectionBrokenEvent();
			}
		}


		/// <summary>
		/// Let of the rest of the CYTEZA-API know that a general timeout has occured
		/// </summary>
		public void ResponseTimeoutHappened()
		{
			if(this.ResponseTimeoutEvent!=null)
			{
				this.ResponseTimeoutEvent();
			}
		}

		/// <summary>
		/// Let the rest of the CYTEZA-API know that an incoming handshake has failed (or better: timed out)
		/// </summary>
		public void IncomingTimeoutHappened()
		{
			if(this.ResponseTimeoutEvent!=null)
			{
				this.ResponseTimeoutEvent();
			}
		}

		public delegate void GenericTimeoutHandler();
		public delegate void IncomingTimeoutHandler();

        #endregion METHODS ***********************************************************

        #region LOCAL *** ENUMS ******************************************************
		private enum SerialState
		{
			OPEN					= 0,
			CLOSED					= 1,
		}

        #endregion LOCAL *** ENUMS ***************************************************

	}
}
