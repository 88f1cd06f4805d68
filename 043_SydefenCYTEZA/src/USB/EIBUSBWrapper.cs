/*
 * Sends and receives bus telegrams through a USB interface device and follows Windows plug and
 * unplug notifications. A hidden form on its own message-loop thread supplies the window handle
 * registered for device notifications, and its WM_DEVICECHANGE messages drive DeviceChangeEvent.
 * Start opens the device and launches two threads: a writer that drains writeQueue, which
 * WriteToUsb fills, and a reader that passes frames to processReceivedData. That parser raises the
 * events, completes pending value requests and signals the reset events that IsEIBBusOnline and
 * WaitForSilentBus block on. Stop ends both workers and closes the device.
 */
using System;
using System.Collections;
using System.Threading;
using System.Resources;

using Sydefen.Resources;

using Sydefen.Definitions;
using Sydefen.Driver.Usb;
using Sydefen.CYTEZA.Configuration;
using Sydefen.Utils;

namespace Sydefen.CYTEZA.USB
{
	/// <summary>
	/// Summary description for USBConnection.
	/// </summary>
	public class EIBUSBWrapper : SimpleEIBWrapperInterface, EIBRequestable
	{
		#region UI-Thread und so. Das ist notwendig, um die Windows-Statusänderungen (Gerät eingestöpselt, etc.) zu erhalten)
		/// <summary>
		/// Its handle FFH is the window that device notifications are registered for. The form is
		/// created on uiThread in normal runs and on the constructing thread in the editor.
		/// </summary>
		public FormForHandle _FormForHandle;
		public IntPtr FFH;
		Thread uiThread;

		void StartUIThread()
		{
			uiThread = new Thread(new ThreadStart(UIThread));
			uiThread.Start();
		}

		/// <summary>
		/// Runs on uiThread and creates the form there, so that thread's Application.Run message
		/// loop pumps the form's messages; the loop has no main form, and Dispose ends it by
		/// aborting the thread.
		/// </summary>
		void UIThread()
		{
			_FormForHandle = new FormForHandle();
			FFH = _FormForHandle.Handle;
			System.Windows.Forms.Application.Run();
		}
		#endregion

		#region ### Variablen

		protected CytezaUSBDevice _UsbDevice;

		/// <summary>
		/// Becomes true once Open and Init succeed in Start. From then on, DeviceChangeEvent
		/// reattaches the existing device on arrival instead of calling Start again.
		/// </summary>
		private bool successfullOpened = false;
		/// <summary>
		/// processReceivedData sets this on every frame of type 0x4e or 0x49. It is auto-reset, so
		/// each Set releases one WaitForSilentBus wait.
		/// </summary>
		ResetEventInterface timeoutEvent = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
		IntPtr deviceEventHandle;

		protected string _UsbDeviceID="";

		/// <summary>
		/// The reader thread writes _BusStatus from status replies. _IsDeviceAvailable follows the
		/// device's connected and closed callbacks and gates sending, reading and requestValue.
		/// </summary>
		protected bool _BusStatus=false;
		protected bool _IsDeviceAvailable=false;

		private CytezaUSBDeviceManager _UsbDevManager = new CytezaUSBDeviceManager();
		protected ResetEventInterface WtfDeviceOpened = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
		/// <summary>
		/// Set by the feature 0x03 reply in processReceivedData and awaited by IsEIBBusOnline.
		/// </summary>
		protected ResetEventInterface WtfBusStatus = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);

		/// <summary>
		/// Milliseconds the writer thread sleeps before each USB write;
		/// EISSendDataAndWaitForEIBConfirmation replaces it on every call.
		/// </summary>
		private int _TelegramDelay = 50;
		#endregion


		#region ### Initialisierung

		/// <summary>
		/// In the editor the form is made on the calling thread. Otherwise it is made on a new
		/// thread, and the 500 ms sleep gives that thread time to assign FFH before
		/// RegisterForDeviceNotification passes it to Windows.
		/// </summary>
		public EIBUSBWrapper()
		{
			if (AppFunctions.IsEditor())
			{
				_FormForHandle = new FormForHandle();
				FFH = _FormForHandle.Handle;
			}
			else
			{
				StartUIThread();
				Thread.Sleep(500);
			}
			RegisterForDeviceNotification();
		}

		/// <summary>
		/// Start subscribes this handler; every message other than WM_DEVICECHANGE is ignored.
		/// </summary>
		protected void _FormForHandle_WndProcEvent(ref System.Windows.Forms.Message m)
		{
			// Weiterleiten der WndProcEvent-Information an das aktuelle Objekt
			if (m.Msg == DeviceManagementDeclarations.WM_DEVICECHANGE)
			{
				DeviceChangeEvent(ref m);
			}
		}

		/// <summary>
		/// Does nothing until Start has created _UsbDevice. For arrival and complete removal,
		/// lParam points to a DEV_BROADCAST_DEVICEINTERFACE whose dbcc_name is compared
		/// case-insensitively with the configured device path, so notifications for other devices
		/// are ignored. The remaining codes are only traced or skipped.
		/// </summary>
		protected void DeviceChangeEvent(ref System.Windows.Forms.Message m)
		{
			if (_UsbDevice != null)
			{
				int wParam = (int)m.WParam;

				switch(wParam)
				{
					case DeviceManagementDeclarations.DBT_CONFIGCHANGECANCELED:
						SimpleTrace.Info("DBT_CONFIGCHANGECANCELED");
						break;
					case DeviceManagementDeclarations.DBT_CONFIGCHANGED:
						SimpleTrace.Info("DBT_CONFIGCHANGED");
						break;
					case DeviceManagementDeclarations.DBT_DEVICEARRIVAL:
						HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface;

						// Get the device path name.

						devBroadcastDeviceInterface = (HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE)
							System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE));

						// A device that was opened before only needs AttachDevice. If no open has
						// succeeded yet, a full Start opens the device and launches the workers.
						if (devBroadcastDeviceInterface.dbcc_name.ToLower() == this._UsbDeviceID.ToLower())
						{
							SimpleTrace.Verbose("_UsbDevice.AttachDevice();");
							if (successfullOpened)
							{
								_UsbDevice.AttachDevice();
							}
							else
							{
								Start();
							}
						}

						break;
					case DeviceManagementDeclarations.DBT_DEVICEREMOVECOMPLETE:
					{
						HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface2;

						// Get the device path name.

						devBroadcastDeviceInterface2 = (HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE)
							System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE));

						SimpleTrace.Verbose("DBT_DEVICEREMOVECOMPLETE: " + devBroadcastDeviceInterface2.dbcc_name + " " + this._UsbDeviceID);
						if (devBroadcastDeviceInterface2.dbcc_name.ToLower() == this._UsbDeviceID.ToLower())
						{
							SimpleTrace.Verbose("_UsbDevice.DetachDevice();");
							_UsbDevice.DetachDevice();
						}
					}
						break;
					case DeviceManagementDeclarations.DBT_DEVICEQUERYREMOVE:
						break;
					case DeviceManagementDeclarations.DBT_DEVICEQUERYREMOVEFAILED:
						break;
					case DeviceManagementDeclarations.DBT_DEVICEREMOVEPENDING:
						break;
					case DeviceManagementDeclarations.DBT_DEVICETYPESPECIFIC:
						break;
					case DeviceManagementDeclarations.DBT_CUSTOMEVENT:
						SimpleTrace.Info("DBT_CUSTOMEVENT");
						break;
				}
			}
		}
		#endregion ### Initialisierung

		public event BusmonPacketHandler BusmonPacketEvent;
		private void OnBusmonPacketEvent(BusmonitorMessage msg)
		{
			if (BusmonPacketEvent != null)
				BusmonPacketEvent(msg);
		}

		public event BCUStateChangedHandler BCUStateChangedEvent;
		private void OnBCUStateChangedEvent(Sydefen.CYTEZA.BCUState state)
		{
			if (BCUStateChangedEvent != null)
				BCUStateChangedEvent(state);
		}

		public event eisDataHandler  eisDataEvent;
		private void OnEisDataEvent(byte[] pa, EISData data, byte[] destGroupAddr, bool bIntern, string RawTelegram)
		{
			if (eisDataEvent != null)
				eisDataEvent(pa, data, destGroupAddr, bIntern, RawTelegram, null);
		}

		public event EIBRequestValueExecutedHandler RequestValueExecutedEvent;

		public event EIBValueConfirmedHandler EIBValueConfirmedEvent;
		public event EIBValueNotConfirmedHandler EIBValueNotConfirmedEvent;

		public event L_Data_Handler L_Data_reqEvent;
		private void On_L_Data_reqEvent()
		{
			if (L_Data_reqEvent != null)
				L_Data_reqEvent();
		}

		public event L_Data_Handler L_Data_conEvent;
		private void On_L_Data_conEvent()
		{
			if (L_Data_conEvent != null)
				L_Data_conEvent();
		}

		public event L_Data_Handler L_Data_indEvent;
		private void On_L_Data_indEvent()
		{
			if (L_Data_indEvent != null)
				L_Data_indEvent();
		}

		public event ft12Event FT12ByteRejectedEvent;
		public event ft12Event FT12FrameReceivedEvent;

		public event EIBDebugMessageHandler OnDebugMessage;


		#region ### Eigenschaften

		/// <summary>
		/// Write-only. Non-USB configurations leave the previously set device path unchanged.
		/// </summary>
		public CYTEZAInterfaceConfigurationData ConfigurationData
		{
			set
			{
				if (value.ConfigType == Definitions.CYTEZA.CYTEZAConfigType.USB)
					_UsbDeviceID = value.USBUSBDevice;
			}
		}

		#endregion ### Eigenschaften


		#region ### EIB Connection


		int refCount = 0;

		/// <summary>
		/// Stop runs first so the workers finish and the device closes before the thread that pumps
		/// device notifications is aborted.
		/// </summary>
		public void Dispose()
		{
			Stop();		
			if (uiThread != null)
			{
				uiThread.Abort();
			}
		}

		/// <summary>
		/// Throws if CytezaUSBDevice.Create returns null for _UsbDeviceID. Up to three Open
		/// attempts are made, and the first success starts the reader and writer threads, calls
		/// Init and sets successfullOpened. Any exception is rethrown wrapped in the German
		/// message, and if no attempt succeeded the finally block calls Stop to join the threads
		/// and close the device.
		/// </summary>
		public void Start(bool bReconnect=false)
		{
			_UsbDevice = CytezaUSBDevice.Create(_UsbDeviceID);
			if (_UsbDevice != null)
			{
				try
				{
					// Removing the handler before adding it keeps a single subscription when Start
					// runs again, for instance from DeviceChangeEvent on device arrival.
					_FormForHandle.WndProcEvent -= new FormForHandle.WndProcEventHandle(_FormForHandle_WndProcEvent);
					_FormForHandle.WndProcEvent += new FormForHandle.WndProcEventHandle(_FormForHandle_WndProcEvent);
		
					_UsbDevice.OnDeviceClosed += new CytezaUSBDevice.DeviceStateChangedHandler(_UsbDevice_OnDeviceClosed);
					_UsbDevice.OnDeviceConnected += new CytezaUSBDevice.DeviceStateChangedHandler(_UsbDevice_OnDeviceConnected);
					for(int count = 0; count < 3; count++)
					{
						if (_UsbDevice.Open(true))
						{
							// ##############################
							#region ### LAUFEN Reader und Writer ###

							listeningThreadTerminate = false;
							// The terminate flags are cleared before each thread starts, because
							// Stop leaves them true.
							listeningThread = new Thread(new ThreadStart(listeningThreadWorker));
							listeningThread.Start();

							writingThreadTerminate = false;
							writingThread = new Thread(new ThreadStart(writingThreadWorker));
							writingThread.Start();

							_UsbDevice.Init();
							successfullOpened = true;
						}
						if(successfullOpened)
						{
							break;
						}
						// ##############################
						#endregion ### LAUFEN Reader und Writer ###

					}
				}
				catch(Exception ex)
				{
					throw new Exception("Das Gerät konnte nicht geöffnet werden! " + ex.ToString());
				}
				finally
				{
					if (!successfullOpened)
					{
						Stop();
					}
				}
			}
			else
			{
				throw new Exception("Sie müssen ein vorhandenes USB-Gerät auswählen!");
			}
		}

		/// <summary>
		/// Builds the filter structure for the HID device interface class, copies it into unmanaged
		/// memory sized by Marshal.SizeOf and registers window FFH for notifications. The returned
		/// handle is kept in deviceEventHandle, where IntPtr.Zero means registration failed.
		/// </summary>
		private void RegisterForDeviceNotification()
		{
			// Request to receive messages when a device is attached
			// or removed.

			// First initialize the necessary structure.

			HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new HidDeclarations.DEV_BROADCAST_DEVICEINTERFACE();

			devBroadcastDeviceInterface.dbcc_size = System.Runtime.InteropServices.Marshal.SizeOf(devBroadcastDeviceInterface);
			devBroadcastDeviceInterface.dbcc_devicetype = HidDeclarations.DBT_DEVTYP_DEVICEINTERFACE;
			devBroadcastDeviceInterface.dbcc_classguid = HidDeclarations.GUID_DEVCLASS_HIDCLASS;

			// Next allocate a block of memory
			// to hold the devBroadcastDeviceInterface structure.
			// The memory must remain allocated until we are ready to shut down
			// receipt of device notification events.

			IntPtr devBroadcastDeviceInterfaceBuffer = new IntPtr();
			devBroadcastDeviceInterfaceBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(devBroadcastDeviceInterface.dbcc_size);

			// Copy the devBroadcastDeviceInterface structure to the buffer.
			// Set fdeleteOld True to delete any previous buffer contents before copying.
			// Set False to avoid losing device notifications when this method is called
			// multiple times.

			System.Runtime.InteropServices.Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

			// Request receipt of notifications.

			deviceEventHandle = HidDeclarations.RegisterDeviceNotification(FFH, devBroadcastDeviceInterfaceBuffer, Convert.ToInt32(HidDeclarations.DEVICE_NOTIFY.DEVICE_NOTIFY_ALL_INTERFACE_CLASSES));

			bool deviceNotificationRegistered = (deviceEventHandle != IntPtr.Zero);

			if (!deviceNotificationRegistered)
			{
				// The RegisterDeviceNotification failed.
				// You can call GetLastWin32Error to get extended error information.
				int LastError = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
			}

			// Conserve memory by deallocating the buffer.
			System.Runtime.InteropServices.Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);

		}


		/// <summary>
		/// Does nothing until a device object exists. Each worker sees its terminate flag after one
		/// pass of its loop, and Join allows up to 3 s before continuing without it. The device
		/// handlers are removed before Close.
		/// </summary>
		public void Stop()
		{
			if (_UsbDevice != null)
			{
				if (listeningThread != null)
				{
					listeningThreadTerminate = true;
					listeningThread.Join(3000);
				}
				if (writingThread != null)
				{
					writingThreadTerminate = true;
					writingThread.Join(3000);
				}
				if (_UsbDevice != null)
				{
					_UsbDevice.OnDeviceClosed -= new CytezaUSBDevice.DeviceStateChangedHandler(_UsbDevice_OnDeviceClosed);
					_UsbDevice.OnDeviceConnected -= new CytezaUSBDevice.DeviceStateChangedHandler(_UsbDevice_OnDeviceConnected);
					_UsbDevice.Close();
				}
			}
		}
		#endregion ### EIB Connection


		#region ### EIB Datenaustausch ###
		/// <summary>
		/// Returns an empty string without sending when no device is connected. The frame is 8
		/// header bytes plus the data. For 3 data bytes the array is 11 bytes, the control byte is
		/// 0xe0|3 = 0xe3, bytes[8] = 0x80|data[0], and data[1..2] go to bytes[9..10]. For 1 data
		/// byte the array is 9 bytes and the loop copies nothing.
		/// </summary>
		public string EISSendData(Byte[] grpAddr, EISData data)
		{
			string RawTelegram = string.Empty;
			if (_IsDeviceAvailable)
			{
				byte[] bytes = new byte[9+data.AsByteArray().Length-1];
				bytes[0] = 0x11;
				bytes[1] = 0x0c;
				bytes[2] = 0;
				bytes[3] = 0;
				bytes[4] = grpAddr[0];					// destination address
				bytes[5] = grpAddr[1];					// destination address
				bytes[6] = (byte) (0xe0 | data.AsByteArray().Length );			// control
				bytes[7] = 0;					// source address
				bytes[8] = (byte) (0x80 | data.AsByteArray()[0] );			// command and data
				for (int count = 1; count < data.AsByteArray().Length; count++)
				{
					bytes[8+count] = data.AsByteArray()[count];	// data
				}

				EIBUSBPacket packet = new EIBUSBPacket(0x01, 0x01, bytes);

				
				On_L_Data_reqEvent();
				// The group address is traced in three parts. With grpAddr {0x0A, 0x05}:
				// (0x0A&0x7F)>>3 = 1 and 0x0A&7 = 2, giving "1.2.5".
				Sydefen.Definitions.SimpleTrace.Info("USB Send: " + (((grpAddr[0]&0x7F) >> 3)).ToString() + "." + ((grpAddr[0]&7)).ToString() + "." + grpAddr[1].ToString());
				// This only queues the packet; the writer thread sends it later, after
				// _TelegramDelay.
				WriteToUsb(packet.Bytes);

				bytes[0] = 0x2e;
				RawTelegram = EMITelegramConverter.EMI2ToCEMI(bytes);					
			}
			return RawTelegram;
		}

		/// <summary>
		/// Sends a feature-get request for feature 0x03 and waits up to 800 ms for
		/// processReceivedData to set WtfBusStatus from the reply. A timeout yields false;
		/// otherwise the reply's status byte decides.
		/// </summary>
		protected bool IsEIBBusOnline()
		{
			EIBUSBPacket packet = new EIBUSBPacketFeatureGet(0x03);
			WriteToUsb(packet.Bytes);
			if (!WtfBusStatus.Wait(800))
				return false;
			
			return _BusStatus;
		}

		/// <summary>
		/// Stores nTelegramDelay for the writer thread and queues the telegram through EISSendData.
		/// It returns true as soon as EISSendData returns.
		/// </summary>
		public bool EISSendDataAndWaitForEIBConfirmation(Byte[] srcAddr, Byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram)
		{
			_TelegramDelay = nTelegramDelay;
			RawTelegram = EISSendData(grpAddr, data);

			return true;
		}


		public byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Pending value requests. The reader thread completes every entry whose group address
		/// equals that of an incoming value telegram, and requestValue reuses the single waiter
		/// instance.
		/// </summary>
		private ArrayList valueWaiters = new ArrayList();
		valueWaiter waiter = new valueWaiter();

		/// <summary>
		/// lock(this) lets only one request run at a time, which the shared waiter requires. The
		/// read frame has control byte 0xe1 and a zero command byte, and it is shown to busmonitor
		/// listeners before being queued. The result of WaitForData(0) is returned, and the waiter
		/// is removed from the list afterwards. Returns null when no device is connected.
		/// </summary>
		public EISData requestValue(byte[] grpAddr, ref string RawTelegram)
		{
			lock(this)
			{
				if (_IsDeviceAvailable)
				{
					waiter.ReInitializeWithGrpAddr(grpAddr);
					lock(valueWaiters)
						valueWaiters.Add(waiter);

					byte[] bytes = new byte[9];
					bytes[0] = 0x11;
					bytes[1] = 0x0c;
					bytes[2] = 0;
					bytes[3] = 0;
					bytes[4] = grpAddr[0];		// destination address
					bytes[5] = grpAddr[1];		// destination address
					bytes[6] = 0xe1;					// control
					bytes[7] = 0;					// source address
					bytes[8] = 0;					// command and data

					EIBUSBPacket packet = new EIBUSBPacket(0x01, 0x01, bytes);

					BusmonitorMessageUSB msg = new BusmonitorMessageUSB(packet.Bytes);
					this.OnBusmonPacketEvent(msg);

					Sydefen.Definitions.SimpleTrace.Info("USB Send: " + (((grpAddr[0]&0x7F) >> 3)).ToString() + "." + ((grpAddr[0]&7)).ToString() + "." + grpAddr[1].ToString());
					WriteToUsb(packet.Bytes);

					EISData data = waiter.WaitForData(0);
					lock(valueWaiters)
						valueWaiters.Remove(waiter);

					bytes[0] = 0x2e;
					RawTelegram = EMITelegramConverter.EMI2ToCEMI(bytes);

					return data;				
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Shared between callers and the writer thread. Access is under writeQueue.SyncRoot, and
		/// each Enqueue is followed by Set so a waiting writer wakes.
		/// </summary>
		protected ResetEventInterface WtfPacketsToWrite = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
		protected Queue writeQueue = new Queue();

		protected void WriteToUsb(byte[] bytes)
		{
			lock (writeQueue.SyncRoot)
			{
				writeQueue.Enqueue(bytes);
				WtfPacketsToWrite.Set();
			}
		}

		/// <summary>
		/// Device callbacks switch _IsDeviceAvailable, which gates sending and reading, and report
		/// the matching BCU state.
		/// </summary>
		private void _UsbDevice_OnDeviceClosed(CytezaUSBDevice device)
		{
			OnBCUStateChangedEvent(Sydefen.CYTEZA.BCUState.UNITIALIZED);
			_IsDeviceAvailable = false;
		}

		private void _UsbDevice_OnDeviceConnected(CytezaUSBDevice device)
		{
			OnBCUStateChangedEvent(Sydefen.CYTEZA.BCUState.SERVER);
			_IsDeviceAvailable = true;
		}
		#endregion ### EIB Datenaustausch ###

		/// <summary>
		/// Closes and reopens the same device object; the worker threads keep running.
		/// </summary>
		private void Reconnect()
		{
			_UsbDevice.Close();
			_UsbDevice.Open(true);
		}

		#region ### Reader und Writer
		/// <summary>
		/// Writes all the USB data which is to be sent in the packet
		/// queue to the target device
		/// </summary>
		private void writingThreadWorker ()
		{
			try
			{
				// Packets are moved under the lock into this local queue and written outside the
				// lock, so WriteToUsb callers never wait for a USB write. The 1000 ms wait timeout
				// lets the loop check writingThreadTerminate even when nothing is queued, and
				// write exceptions are traced while the loop continues.
				Queue data = new Queue();
				while(!writingThreadTerminate)
				{
					try
					{
						if(WtfPacketsToWrite.Wait(1000))
						{
							lock(writeQueue.SyncRoot)
							{
								while(writeQueue.Count > 0)
								{
									object o = writeQueue.Dequeue();
									data.Enqueue(o);
								}
							}
							
							while(data.Count > 0)
							{
								byte[] o = (byte[])data.Dequeue();

								// The delay comes before every packet, so n queued packets take at
								// least n × _TelegramDelay ms; for example, 4 × 50 = 200 ms.
								Thread.Sleep(this._TelegramDelay);
								_UsbDevice.Write(o);
							}
						}
					}
					catch (Exception ex)
					{
						SimpleTrace.Error(ex.ToString());
					}
				}
			}
			catch (ThreadAbortException )
			{
				// An abort of this thread is cancelled, so the method returns normally.
				Thread.ResetAbort();
			}
		}

		bool listeningThreadTerminate = false;
		Thread listeningThread;
		protected bool writingThreadTerminate = false;
		protected Thread writingThread;
		/// <summary>
		/// Reads incoming packets from the EIB-bus-Interface
		/// </summary>
		private void listeningThreadWorker ()
		{
			try
			{
				while(!listeningThreadTerminate)
				{
					// While no device is connected, each pass only sleeps 200 ms, so
					// listeningThreadTerminate is still checked regularly.
					if (_IsDeviceAvailable)
					{
						try
						{
							// This call will block until an incoming packet is detected
							// or untill it times out (in about 200 milliseconds).
							byte[] inData = _UsbDevice.Read(200);

							if (inData != null)
							{
								// s.th. received, let's process it
								processReceivedData(inData);
							}
						}
						catch (Exception ex)
						{
							SimpleTrace.Error(ex.ToString());
						}

					}
					else
					{
						Thread.Sleep(200);
					}
				}
			}
			catch (ThreadAbortException )
			{
				Thread.ResetAbort();
			}
		}
		#endregion ### Reader und Writer

		/// <summary>
		/// Dispatches on fixed offsets: bytes 7 and 8 select feature replies, and byte 11 selects
		/// the frame type (0x4e, 0x49 or 0x11). Empty frames and frames whose first byte is not
		/// 0x01 are dropped.
		/// </summary>
		private void processReceivedData (byte[] data)
		{
			// ignore empty packets...
			if (data.Length == 0)
				return;

			// ignore packets of unnkown type
			if (data[0] != 0x01)
				return;

			// Feature reply 0x02 is accepted and ignored.
			if ((data[7] == 0x0f) && (data[8] == 0x02))
			{
			}
			else if ((data[7] == 0x0f) && (data[8] == 0x04))
			{
				if (data[11] == 0x03)
				{
					// A feature 0x03 reply gives the bus status and sets WtfBusStatus either way,
					// so IsEIBBusOnline returns it at once.
					_BusStatus = (data[12] > 0);
					if (_BusStatus)
						OnBCUStateChangedEvent(Sydefen.CYTEZA.BCUState.SERVER);
					else
					{
						OnBCUStateChangedEvent(Sydefen.CYTEZA.BCUState.UNITIALIZED);
					}
					WtfBusStatus.Set();
				}
			}
			else if ((data[7] == 0x01) && (data[11] == 0xa0))
			{
				_BusStatus = true;
				if (_BusStatus)
					OnBCUStateChangedEvent(Sydefen.CYTEZA.BCUState.SERVER);
			}
			else if (data[11] == 0x4e)
			{
				// Frame type 0x4e signals timeoutEvent and raises req or ind according to the top
				// two bits of byte 19. Value telegrams are reported with bIntern true, and nothing
				// goes to the busmonitor.
				timeoutEvent.Set();
				if ((data[19] & 0xc0) == 0x00)
				{
					On_L_Data_reqEvent();
				}
				else if ((data[19] & 0xc0) == 0x40)
				{
					On_L_Data_indEvent();
				}

				// A value telegram needs bit 7 of byte 17 set, byte 18 zero, and the top bits of
				// byte 19 equal to 01 or 10.
				if ((data.Length >= 15)
					&& ((data[17] & 0x80) >0)    // Vier niederwertige Bits von data[17] enthalten
					&& ((data[18] == 0x00))      // Länge der Nutzdaten ... USB-Frame hat immer max. 2
					&& (((data[19] & 0xc0) == 0x40) || (((data[19] & 0xc0) == 0x80)))    // (A_GroupValue_Write.req  oder A_GroupValueRead.ind ) und nicht Repeat !
					)
				{
					// The low nibble of byte 17 is the payload length including the command byte.
					// For data[17] = 0x83 the length is 3: eisData[0] = data[19] & 0x3f, then
					// data[20] and data[21] fill eisData[1..2]. The raw telegram is then 20 + 2 −
					// 11 = 11 bytes taken from data[11].
					int nLengthOfPacket = (data[17] & 0x0f);
					byte[] eisData = new byte[nLengthOfPacket];
					eisData[0] = (byte) (data[19] & 0x3f);	// nur letzte 6 bit sind von interesse

					nLengthOfPacket--;	// Weil Command schon gesondert genommen wird
					for (int count = 20; count < 20 + nLengthOfPacket; count++)
					{	// start copying at eisdata[1]
						eisData[count - 20 + 1] = data[count];
					}
				
					EISData eisData2 = new EISData(eisData);
					
					// Bytes 15–16 are the destination group address, and bytes 13–14 are the
					// sender's physical address.
					byte[] grpAddr = new byte[2];
					grpAddr[0] = data[15];
					grpAddr[1] = data[16];

					byte[] physAddr = new byte[2];
					physAddr[0] = data[13];
					physAddr[1] = data[14];

					// Every waiter for this group address receives the value, whichever of the two
					// telegram types arrived.
					lock(valueWaiters)
					{
						foreach(valueWaiter waiter in valueWaiters)
						{
							if ((waiter.grpAddr[0] == grpAddr[0])
								&& (waiter.grpAddr[1] == grpAddr[1]))
							{
								waiter.SetData(eisData2);
							}
						}
					}
					int nLengthOfEMI2Tel = 20 + nLengthOfPacket - 11;  
					OnEisDataEvent(physAddr, eisData2, grpAddr, true, GetRawIncomingTelegram(data, nLengthOfEMI2Tel));
				}
			}
			else if (data[11] == 0x49)
			{
				// Frame type 0x49 is decoded like 0x4e but reported with bIntern false. Top bits
				// 00, 01 and 10 of byte 19 raise req, con and ind.
				timeoutEvent.Set();
				if ((data[19] & 0xc0) == 0x00)
				{
					On_L_Data_reqEvent();
				}
				else if ((data[19] & 0xc0) == 0x40)
				{
					On_L_Data_conEvent();
				}
				else if ((data[19] & 0xc0) == 0x80)
				{
					On_L_Data_indEvent();
				}

				if ((data.Length >= 15)
					&& ((data[17] & 0x80) > 0)    // Vier niederwertige Bits von data[17] enthalten
					&& (data[18] == 0x00))      // Länge der Nutzdaten ... USB-Frame hat immer max. 2
				{
					if ((data[19] & 0xc0) == 0x40 ||  (data[19] & 0xc0) == 0x80)
					{
						int nLengthOfPacket = (data[17] & 0x0f);
						byte[] eisData = new byte[nLengthOfPacket];
						eisData[0] = (byte) (data[19] & 0x3f);	// nur letzte 6 bit sind von interesse

						nLengthOfPacket--;	// Weil Command schon gesondert genommen wird

						for (int count = 20; count < 20 + nLengthOfPacket; count++)
						{	// start copying at eisdata[1]
							eisData[count - 20 + 1] = data[count];
						}
				
						EISData eisData2 = new EISData(eisData);
						
						byte[] grpAddr = new byte[2];
						grpAddr[0] = data[15];
						grpAddr[1] = data[16];

						byte[] physAddr = new byte[2];
						physAddr[0] = data[13];
						physAddr[1] = data[14];

						lock(valueWaiters)
						{
							foreach(valueWaiter waiter in valueWaiters)
							{
								if ((waiter.grpAddr[0] == grpAddr[0])
									&& (waiter.grpAddr[1] == grpAddr[1]))
								{
									waiter.SetData(eisData2);
								}
							}
						}
						int nLengthOfEMI2Tel = 20 + nLengthOfPacket - 11;  

						OnEisDataEvent(physAddr, eisData2, grpAddr, false, GetRawIncomingTelegram(data, nLengthOfEMI2Tel));
						// Decoded value telegrams end here; any other 0x49 frame falls through to
						// the busmonitor listeners below.
						return;
					}
				}

				BusmonitorMessageUSB msg = new BusmonitorMessageUSB(data);
				OnBusmonPacketEvent(msg);
			}
			else if (data[11] == 0x11)
			{
				On_L_Data_reqEvent();
			}
		}

		/// <summary>
		/// Copies nLengthOfEMI2Telegram bytes from offset 11, sets the first byte to 0x29 and
		/// converts the result. On any exception the error is traced and an empty string is
		/// returned.
		/// </summary>
		private string GetRawIncomingTelegram(byte[] data, int nLengthOfEMI2Telegram)
		{
			string RawTelegram = string.Empty;
			try
			{
				byte[] t = ByteArrayFunctions.GetByteArray(data, 11, nLengthOfEMI2Telegram);
				t[0] = 0x29;    // Setzen des CEMI-Typs: L_Data_ind

				return EMITelegramConverter.EMI2ToCEMI(t);
			}
			catch(Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Error(e.ToString());
			}
			return RawTelegram;
		}
		/// <summary>
		/// Waits on timeoutEvent, which incoming 0x4e and 0x49 frames set, and returns true if one
		/// arrived within timeInMs. A frame that arrived while nobody was waiting leaves the event
		/// set, so the next call returns true at once. The lock makes concurrent callers wait in
		/// turn.
		/// </summary>
		public bool WaitForSilentBus(int timeInMs)
		{
			lock(timeoutEvent)
				return timeoutEvent.Wait(timeInMs);
		}
		
		public string GetUsbDeviceName()
		{
			return _UsbDeviceID;
		}
	}
}
