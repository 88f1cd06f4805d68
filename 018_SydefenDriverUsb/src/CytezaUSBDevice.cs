/*
 * Drives one USB device that exchanges fixed 64-byte reports through an overlapped FileStream
 * opened on its device path. Write puts outgoing reports in a locked queue, and a writer thread
 * sends them. A reader thread reads incoming reports only while _StartReadingEvent is set, and
 * ProcessReceivedData turns them into fields, flags and events that the request methods check or
 * wait on. Open, AttachDevice and the reconnect path go through RealityOpen, which starts both
 * threads, marks the device open and, unless called for the wrapper, runs Init. Close and
 * DetachDevice go through RealityClose, which stops the threads before releasing the stream and
 * handle.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Sydefen.Definitions;
using System.Text;

namespace Sydefen.Driver.Usb
{
	/// <summary>
	/// Driver for one CYTEZA USB interface, identified by its device path. Opening the device starts a
	/// writer thread and a reader thread. Init then probes for EMI1 and configures the device.
	/// Replies are matched in ProcessReceivedData, which sets the flags and events that the request
	/// methods wait on.
	/// </summary>
	public class CytezaUSBDevice
	{

		#region Property-Deklarationen
		
		#endregion

		#region Variablen-Deklarationen

		protected string _PathName = null;

		protected bool _IsOpen = false;
		public bool IsOpen
		{
			get { return _IsOpen; }
		}

		/// <summary>
		/// Records whether the caller wants the device connected, separately from _IsOpen.
		/// RealityOpen does nothing unless it is true, Close clears it, and DetachDevice leaves it
		/// set so AttachDevice can reopen.
		/// </summary>
		protected bool _WantOpen = false;

		/// <summary>
		/// Set by the reader thread in ProcessReceivedData when a supported-EMI reply arrives.
		/// GetSupportedEMITypes clears it before asking and checks it after a fixed wait.
		/// </summary>
		private bool WtfSupportedEmiTypes = false;
		protected Byte[] _SupportedEmiTypes = null;

		/// <summary>
		/// Signalled once a mask-type reply has filled _MaskType; GetMaskType waits on it for up to
		/// 800 ms.
		/// </summary>
		protected AutoResetEvent WtfMaskType = new AutoResetEvent( false );
		protected Byte[] _MaskType = null;

		private SafeFileHandle _SafeFileHandle = null;
		protected Thread _WriteThread = null;
		protected Thread _ReadThread = null;

		/// <summary>
		/// WriteWorker sets this as its first step, so RealityOpen knows the writer thread is
		/// running before it starts the reader.
		/// </summary>
		protected AutoResetEvent _StreamOpened = new AutoResetEvent( false );
		protected FileStream _Stream = null;

		protected bool _ReadyForOverlappedTransfer = false;
		protected FileIODeclarations.OverlappedStructure _OverlappedStructure = new FileIODeclarations.OverlappedStructure();
		protected int _EventObject = 0;

		/// <summary>
		/// The value -1 marks the attributes as not yet read; ReadAttributes queries the device
		/// only while VendorID still holds it.
		/// </summary>
		public short VendorID = -1;
		public short ProductID = -1;
		public short VersionNumber = -1;
		public string ManufacturerString = null;
		public string ProductString = null;
		public string SerialNumberString = null;

		/// <summary>
		/// Auto-reset, so several Write calls before the writer wakes leave a single signal. That
		/// is enough because WriteWorker drains the whole queue on each wake.
		/// </summary>
		protected AutoResetEvent _PacketInWriteQueue = new AutoResetEvent( false );
		/// <summary>
		/// Manual-reset gate for ReadWorker. It stays set until the reader has finished one Read
		/// and resets it, so each Set yields one packet read. In this code only
		/// GetSupportedEMITypes sets it.
		/// </summary>
		protected ManualResetEvent _StartReadingEvent = new ManualResetEvent( false );

		/// <summary>
		/// Holds 64-byte arrays waiting to be sent. Write and WriteWorker both access it only
		/// inside lock on the queue itself.
		/// </summary>
		protected Queue _WriteQueue = new Queue();

		/// <summary>
		/// Polled by both worker loops and by the read path. RealityClose sets it, and RealityOpen
		/// clears it before starting new threads.
		/// </summary>
		protected bool _TerminateWorkerThreads = false;

		#endregion
					
		#region Konstruktoren
		
		public CytezaUSBDevice(string pathName) : base()
		{
			_PathName = pathName;
		}
		#endregion
		#region Events

		public delegate void DeviceStateChangedHandler( CytezaUSBDevice device );
		public event DeviceStateChangedHandler OnDeviceClosed = null;
		public event DeviceStateChangedHandler OnDeviceConnected = null;

		#endregion

		#region Methoden-Deklarationen

		public static CytezaUSBDevice Create(string pathName)
		{
			CytezaUSBDevice cytezaUSBDevice = new CytezaUSBDevice( pathName );
			return cytezaUSBDevice;
		}

		public string PathName
		{
            get { return _PathName; }
		}

		/// <summary>
		/// Before ReadAttributes fills the strings they are null, which concatenation treats as
		/// empty, giving " -  - ".
		/// </summary>
		public string FullDeviceName
		{
			get
			{
				return ManufacturerString + " - "+ProductString+" - "+SerialNumberString;
			}
		}

		/// <summary>
		/// Records the wish to be open before trying, so a later AttachDevice or reconnect can
		/// reopen. With FromWrapper false the result is that of Init, so the call blocks for
		/// several seconds.
		/// </summary>
		public bool Open( bool FromWrapper )
		{
			_WantOpen = true;
			return RealityOpen( FromWrapper );
		}

		/// <summary>
		/// Every step here goes through Write, so the device must already be open. When EMI1 is
		/// found, fixed sleeps add up to 5200 ms (1000 and 2000 in GetSupportedEMITypes, 2000 and
		/// 200 here), plus up to 800 ms waiting for the mask type. The result depends only on the
		/// EMI check.
		/// </summary>
		public bool Init()
		{
			bool initOk = false;
			Byte[] supportedEMITypes = GetSupportedEMITypes();
			if (supportedEMITypes != null) 
			{
				// Tests the lowest bit of the second supported-types byte, which
				// ProcessReceivedData copied from data[13] of the reply; for example 0x03 passes
				// and 0x02 does not.
				if ((supportedEMITypes[1]&0x01)!=0) // had bit 1
				{
					//Dieses Gerät unterstützt EMI 1
					SetActiveEMIType( 0x01 );
					// Ups erstmal 2 Sekunden warten..., denn das ist ein Microcontroller und der ist nunmal langsam :-)
					System.Threading.Thread.Sleep( 2000 );
					Byte[] maskType = GetMaskType();
					// Write returns once a packet is queued, so the writer thread sends these
					// three requests later, in this order.
					SetPEIType( 0x01 );
					SetSystemState( 0x12 );
					SetUSREEPROM16( 0x00 );
					System.Threading.Thread.Sleep( 200 );
					initOk = true;
				}
				else
				{
					SimpleTrace.Warning( "Device doesnt support EMI1." );
				}
			}
			else
			{
				SimpleTrace.Warning( "Device doesnt support any EMI types." );
			}
			
			return initOk;

		}

		/// <summary>
		/// Relies on fixed sleeps rather than an event. The reply is recognised on the reader
		/// thread by ProcessReceivedData, which stores two bytes and sets WtfSupportedEmiTypes.
		/// Returns null if no such reply was processed within about 2 s of queuing the request.
		/// </summary>
		protected Byte[] GetSupportedEMITypes()
		{
			EIBUSBPacket packet = new EIBUSBPacketFeatureGet( 0x01 );

			WtfSupportedEmiTypes = false;
			System.Threading.Thread.Sleep( 1000 );
			// Opens the reader gate before queuing the request, so ReadWorker is already reading
			// when the reply comes back.
			_StartReadingEvent.Set();
			Write( packet.Bytes ); 

			System.Threading.Thread.Sleep( 2000 );

			if ( WtfSupportedEmiTypes )
			{
				return _SupportedEmiTypes;
			}
			else
			{
				SimpleTrace.Info( "EmiTypes not supported: "+DateTime.Now.ToString( "HH:mm:ss:fffffff" ) );
				return null;
			}

		}

		protected void SetActiveEMIType( Byte type )
		{
			EIBUSBPacket activeEMITypepacket = new EIBUSBPacketFeatureSet( 0x05, type );
			Write( activeEMITypepacket.Bytes ); 
			
		}

		protected void SetSystemState( Byte state )
		{
			EIBUSBPacket packet = new EIBUSBPacketSetSystemState( state );
			Write( packet.Bytes );			
		}

		protected void SetPEIType( Byte type )
		{
			EIBUSBPacket packet = new EIBUSBPacketSetPEIType( type );
			Write( packet.Bytes );			
		}

		protected void SetUSREEPROM16( Byte val )
		{
			EIBUSBPacket packet = new EIBUSBPacketSetUSREEPROM16( val );
			Write( packet.Bytes );			
		}

		protected void ErrorOnUSBCommunication()
		{
			throw new Exception( "Konnte keine Daten auf das USB-Gerät übertragen!" );
		}

		/// <summary>
		/// Sends a tunneling request, then waits for a reply whose bytes 12 to 14 equal the last
		/// three bytes of this body; ProcessReceivedData stores that reply's bytes 15 and 16.
		/// Returns null after an 800 ms timeout.
		/// </summary>
		protected Byte[] GetMaskType()
		{
			byte[] body = new byte[4]{0x4c,0x02,0x00,0x4e};

			EIBUSBPacket packet = new EIBUSBPacketEISTunneling( body );
			
			Write( packet.Bytes );

			if ( !WtfMaskType.WaitOne( 800, true ) )
			{
				return null;
			}
			else
			{
				return _MaskType;
			}
		}


		/// <summary>
		/// Closes the device
		/// </summary>
		public void Close()
		{
			_WantOpen = false;
			RealityClose();
		}

		/// <summary>
		/// Opens the device path for reading and writing, with shared access and overlapped I/O,
		/// then wraps the handle in an asynchronous FileStream. Returns false on an invalid handle
		/// or on any exception, which is logged.
		/// </summary>
		protected bool OpenHandleAndStream()
		{
			bool succeeded = false;

			// Declare the necessary connection objects
			// create an instance of the security attributes structure
			FileIODeclarations.SecurityAttributes myHIDSecurityAttributes = new FileIODeclarations.SecurityAttributes();

			// set the bInheritHandle property of the SECURITY_ATTRIBUTES structure to TRUE,
			myHIDSecurityAttributes.lpSecurityDescriptor = 0;
			myHIDSecurityAttributes.bInheritHandle = Convert.ToInt32( true );
			
			// assign the security attribute's nLength property to the structure's length
			myHIDSecurityAttributes.nLength = Marshal.SizeOf( myHIDSecurityAttributes );

			try
			{
				_SafeFileHandle = FileIODeclarations.CreateFile( _PathName, FileIODeclarations.GENERIC_READ | FileIODeclarations.GENERIC_WRITE, FileIODeclarations.FILE_SHARE_READ | FileIODeclarations.FILE_SHARE_WRITE, ref myHIDSecurityAttributes, FileIODeclarations.OPEN_EXISTING, FileIODeclarations.FILE_FLAG_OVERLAPPED, 0 );
				
				if ( !_SafeFileHandle.IsInvalid ) 
				{
					// isAsync true matches the FILE_FLAG_OVERLAPPED handle, and the 64-byte buffer
					// equals one report.
					_Stream = new FileStream( _SafeFileHandle, FileAccess.ReadWrite, 64, true);
					succeeded = (_Stream!=null);
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Warning(e.ToString());
			}

			return succeeded;
		}

		/// <summary>
		/// Stream and handle are closed in separate try blocks, so a failure on one still lets the
		/// other be released.
		/// </summary>
		private void CloseHandleAndStream()
		{
			try
			{
				try
				{
					if ( _Stream !=null)
					{
						_Stream.Flush();
						_Stream.Close();
						_Stream = null;
					}
				}	
				catch (Exception e)
				{
					SimpleTrace.Warning(e.ToString());
				}

				try
				{
					if ( _SafeFileHandle!=null)
					{
						_SafeFileHandle.Close();
						_SafeFileHandle.Dispose();
						_SafeFileHandle = null;
					}
				}
				catch (Exception e)
				{
					SimpleTrace.Warning(e.ToString());
				}
			}
			finally
			{
				// Runs in finally, so _IsOpen is cleared and OnDeviceClosed is raised even if
				// closing threw.
				_IsOpen = false;
				if( OnDeviceClosed != null)
				{
					OnDeviceClosed( this );
				}
			}
	
		}

		/// <summary>
		/// Returns false without acting when the device is already open or no open is wanted.
		/// Exceptions, including any thrown from Init, are logged and give false.
		/// </summary>
		private bool RealityOpen( bool FromWrapper )
		{
			bool connectSuccess = false;
			
			if (!_IsOpen && _WantOpen)
			{
				try
				{
					if (OpenHandleAndStream())
					{
						// Cleared before the threads start; a flag left set by an earlier
						// RealityClose would make both loops exit at once.
						_TerminateWorkerThreads = false;

						_WriteThread = new Thread( new ThreadStart(this.WriteWorker) );
						_WriteThread.Start( );

						// Waits up to 10 s for WriteWorker to signal that it is running; on
						// timeout the open continues anyway.
						_StreamOpened.WaitOne( 10000, true );

						_ReadThread = new Thread( new ThreadStart(this.ReadWorker) );
						_ReadThread.Start( );

						// Must be true before Init runs, because Write throws when the device is
						// not open.
						_IsOpen = true;
						if( OnDeviceConnected != null)
						{
							OnDeviceConnected( this );
						}
						// The wrapper path skips Init and reports success as soon as the threads
						// are running.
						if (!FromWrapper)
						{
							connectSuccess = Init();
						}
						else
						{
							connectSuccess = true;
						}
					}
				}
				catch (Exception e)
				{
					SimpleTrace.Error(e.ToString());
				}
			}
			return connectSuccess;
		}

		/// <summary>
		/// Acts only while the device is open. Both worker loops wake at least every 200 ms to
		/// check the terminate flag, so the 3 s joins normally return well before their limit. The
		/// stream is closed only after the joins.
		/// </summary>
		private void RealityClose()
		{
			if (_IsOpen)
			{
				_TerminateWorkerThreads = true;
				if( _WriteThread != null)
				{
					_WriteThread.Join(3000);
					_WriteThread = null;
				}
				if( _ReadThread != null)
				{
					_ReadThread.Join(3000);
					_ReadThread = null;
				}
				CloseHandleAndStream();
			}
		}

		/// <summary>
		/// Queues one report for WriteWorker and returns true without waiting for it to be sent.
		/// Throws when the device is not open or the array is not exactly 64 bytes long; the Bytes
		/// of any EIBUSBPacket have that length.
		/// </summary>
		public bool Write( Byte[] bytes )
		{
			if (_IsOpen) 
			{
				if (bytes.Length==64)
				{
					try 
					{
						// Enqueue comes before Set, so when the writer wakes the packet is already
						// in the queue.
						lock( _WriteQueue )
						{
							_WriteQueue.Enqueue( bytes );
							_PacketInWriteQueue.Set();
						}
						return true;
					}
					catch (Exception e)
					{
						SimpleTrace.Error(e.ToString());
					}
				}
				else
				{
					throw new Exception( "CYTEZA-USB-Geräte können pro Burst nur 64 Bytes verkraften!" );
				}
			}
			else
			{
				throw new Exception( "Das Gerät muss geöffnet sein um schreiben zu können" );
			}
			return false;
		}

		/// <summary>
		///  The ReadWorker Thread
		/// </summary>
		private void ReadWorker()
		{
			try
			{
				while (!_TerminateWorkerThreads)
				{
					// The 200 ms timeout keeps the terminate flag checked even when no read is
					// wanted. Read itself passes the bytes to ProcessReceivedData, so the returned
					// array needs no further handling here.
					if (_StartReadingEvent.WaitOne( 200, true))
					{	
						// Now we have a received packet, which we'll read here...
						Byte[] bytes = Read( 400 );
						// Finished Reading.. wait for next command....
						_StartReadingEvent.Reset();
					}
				}
			}
			catch( ThreadAbortException e )
			{
				Thread.ResetAbort();
			}

		}

		/// <summary>
		/// The Read-Method tries to read a packet from the USB-Device
		/// </summary>
		/// <param name="timeoutInMs"> timeout in miliseconds </param>
		/// <returns> Bytes that were read, or null if nothing could be read within timeoutInMs.
		/// </returns>
		public Byte[] Read( int timeoutInMs )
		{
			try
			{
				if (!_TerminateWorkerThreads)
				{
					int bufferSize = 64;
					bool myDeviceDetected = true;
					bool success = false;
					Byte[] readBuffer = new Byte[bufferSize];
					// Fills one 64-byte buffer. The result is false when the stream is missing or
					// a read throws.
					success = ReadProtected(_Stream, ref myDeviceDetected, ref readBuffer, ref success, timeoutInMs);

					// ReadProtected also reports success when termination cut its loop short, so
					// the terminate flag is checked again before parsing a possibly partial
					// buffer. The buffer is returned either way.
					if (success)
					{
						// we can use the data here.
						if ( !_TerminateWorkerThreads )
						{
							if ( readBuffer != null )
							{
								ProcessReceivedData( readBuffer );
							}
						}
						return readBuffer;
					}
				}
			}
			catch( ThreadAbortException e )
			{
				Thread.ResetAbort();
			}
			catch (Exception e)
			{
			}
			return null;
		}
		
		/// <summary>
		/// The ProcessReceivedData-Method interpretes the received data 
		/// </summary>
		/// <param name="data"></param>
		private void ProcessReceivedData( Byte[] data )
		{
			// This should not happen...
			if (data.Length==0)
			{
				return;
			}
			// Every report built by EIBUSBPacket starts with 0x01, and anything else is ignored.
			// The offsets below follow that layout: byte 7 is the protocol, byte 8 the EMI id and
			// byte 11 the first body byte.
			if (data[0] != (byte)0x01)
			{
				return;
			}

			// A feature reply has protocol 0x0f and id 0x02, and body byte 11 names the feature
			// that was asked for. Only feature 0x01 is stored, as the two bytes at offsets 12 and
			// 13.
			if ((data[7]==0x0f)&&(data[8]==0x02)) // answer to supported EMI vars
			{
				if (data[11]==0x3)
				{
					//Current configured EMI.
				}
				else if (data[11]==0x05)
				{
					//Active EMI.
				}
				else if (data[11]==0x01)
				{
					// Supported EMI
					_SupportedEmiTypes = new byte[] { data[12], data[13] }; 
					// Set after the array is assigned, so the flag only reports data that is
					// already stored.
					WtfSupportedEmiTypes=true;
				}
			}
			else if ((data[7]==0x0f)&&(data[8]==0x04)) // PlugAndPlay-Event
			{
				// A device event for feature 0x03 with a nonzero byte 12 starts a reconnect on a
				// new thread. It cannot run here, because RealityClose joins the read thread,
				// which is the thread running this method.
				if (data[11]==0x03)
				{
					// Configured EMI has changed
					// should generally not happen, our code will notice the change and tell the wrapper to act on it.
					bool unplugged = ( data[12]>0 );
					if (unplugged)
					{
						SimpleTrace.Info( "Received reconnect" );
						// Unplug-Event received
						new Thread( new ThreadStart(this.ReconnectWorker) ).Start( );
					}
				}
			}
			else if (data[11]==0x4b) // TunnelingConfigAccessPacket
			{
				// Get MaskType
				if ((data[12]==0x2)&&(data[13]==0x00)&&(data[14]==0x4e))
				{
					// Matches the reply to GetMaskType, whose request body ends with 0x02, 0x00,
					// 0x4e. This branch is reached only when bytes 7 and 8 did not match either
					// feature branch.
					_MaskType = new byte[] {data[15], data[16]};
					WtfMaskType.Set();
				}				
			}
		}

		/// <summary>
		/// Full close, then reopen with Init. _WantOpen is forced true because RealityOpen does
		/// nothing without it, even if Close was called in the meantime.
		/// </summary>
		private void ReconnectWorker()
		{
			RealityClose();

			_WantOpen = true;
			RealityOpen( false );
		}

		/// <summary>
		/// Writes each byte as two lowercase hex digits followed by a space; for example, operation
		/// "Out" with {0x01, 0x13} gives "Out: 01 13 ".
		/// </summary>
		private void LogTelegram(string sOperation, byte[] data)
		{
			StringBuilder sbTrace = new StringBuilder();
			sbTrace.Append(sOperation + ": ");
			for (int firstIndex = 0; firstIndex < data.Length; firstIndex ++)
			{				
				sbTrace.Append(string.Format("{0:x2} ", data[firstIndex]));
			}
			SimpleTrace.Verbose(sbTrace.ToString());
		}

		/// <summary>
		/// Loops BeginRead and EndRead until 64 bytes have arrived, each read asking only for the
		/// space left; after a 40-byte read, the next one asks for 24. EndRead blocks until that
		/// read completes. Returns false for a null stream or any exception, and true otherwise,
		/// including when termination stopped the loop early.
		/// </summary>
		public bool ReadProtected(FileStream stream, ref bool myDeviceDetected, ref Byte[] readBuffer, ref bool success, int timeoutInMs)
		{
			if (stream != null)
			{
				int bytesRead = 0;
				try
				{
					if ( !_TerminateWorkerThreads )
					{
						while(bytesRead < 64 && !_TerminateWorkerThreads)
						{
							IAsyncResult r;
							r = stream.BeginRead( readBuffer, bytesRead, readBuffer.Length-bytesRead, new AsyncCallback( ReadFinished ), new object() );
							if ( !_TerminateWorkerThreads )
							{
								bytesRead += stream.EndRead( r );
							}
						}
					}
				}
				catch (Exception e)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Cancels pending I/O on the first handle, then closes each handle that is nonzero.
		/// </summary>
		protected void CancelTransfer(int readHandle, int hidHandle)
		{
			int nBytes = 0;

			// Cancel any pending transactions
			nBytes = FileIODeclarations.CancelIo(readHandle);

			// Close the event and file handles.
			if (hidHandle != 0)
			{
				FileIODeclarations.CloseHandle(hidHandle);
			}
				
			if (readHandle != 0)
			{
				FileIODeclarations.CloseHandle(readHandle);
			}
		}

		/// <summary>
		/// Opens with Init, reads the HID vendor, product and version and the three strings, then
		/// always closes in finally. Returns false when the open fails, when the attributes call
		/// returns zero, or when VendorID was already read, so a second call gives false without
		/// querying again.
		/// </summary>
		public bool ReadAttributes()
		{
			bool succeeded = false;
			try
			{
				succeeded = Open( false );
				if (succeeded)
				{
					if (VendorID==-1)
					{
						try
						{
							HidDeclarations.HiddAttributes attrib = new HidDeclarations.HiddAttributes();
							int rslt = HidDeclarations.HidD_GetAttributes(_SafeFileHandle, ref attrib);
							if (rslt!=0)
							{
								VendorID = attrib.VendorID;
								ProductID = attrib.ProductID;
								VersionNumber = attrib.VersionNumber;
								this.ManufacturerString = GetManufacturerString();
								this.ProductString = GetProductString();
								this.SerialNumberString = GetSerialNumberString();
								succeeded = true;
							}
							else
							{
								succeeded = false;
							}
						}
						catch (Exception e)
						{
							succeeded=false;
							SimpleTrace.Error(e.ToString());
						}
					}
					else
					{
						succeeded=false;
					}
				}
				else
				{
					SimpleTrace.Error( "Das USB-Gerät muss geöffnet sein um die Capabilities auslesen zu können" );
				}
			}
			finally
			{
				Close();
			}
			return succeeded;	
		}

		/// <summary>
		/// Uses a 128-character buffer and returns an empty string when the call fails; the product
		/// and serial getters follow the same pattern.
		/// </summary>
		protected String GetManufacturerString()
		{
			StringBuilder manufacturerBuffer = new StringBuilder(128);
	
			bool result = HidDeclarations.HidD_GetManufacturerString(_SafeFileHandle, manufacturerBuffer, manufacturerBuffer.Capacity);

			if (result)
			{
				return manufacturerBuffer.ToString();
			}
			return "";
		}

		protected String GetProductString()
		{
			StringBuilder productBuffer = new StringBuilder(128);

			bool result = HidDeclarations.HidD_GetProductString(_SafeFileHandle, productBuffer, productBuffer.Capacity);

			if (result)
			{
				return productBuffer.ToString();
			}
			return "";
		}

		protected String GetSerialNumberString()
		{
			StringBuilder productBuffer = new StringBuilder(128);

			bool result = HidDeclarations.HidD_GetSerialNumberString(_SafeFileHandle, productBuffer, productBuffer.Capacity);

			if (result)
			{
				return productBuffer.ToString();
			}
			return "";
		}

		private void ReadFinished( IAsyncResult ar )
		{
			// wait for finish...
		}

		/// <summary>
		/// Reopens with Init but leaves _WantOpen unchanged, so it only acts after Open was called
		/// and not since undone by Close.
		/// </summary>
		public void AttachDevice()
		{
			RealityOpen( false );
		}

		/// <summary>
		/// Stops the threads and releases the handle but, unlike Close, keeps _WantOpen set.
		/// </summary>
		public void DetachDevice()
		{
			RealityClose();
		}

		/// <summary>
		/// The WriteWorker Thread
		/// </summary>
		private void WriteWorker()
		{
			try
			{
				// Signalled first, so RealityOpen can go on to start the reader thread.
				_StreamOpened.Set();
				while (!_TerminateWorkerThreads)
				{
					// Wakes at least every 200 ms to recheck the terminate flag.
					if (_PacketInWriteQueue.WaitOne( 200, true))
					{
						Queue localCopyQueue = new Queue();
						try
						{
							// Moves every queued packet to a local queue under the lock, then
							// writes them after releasing it, so Write callers do not wait on the
							// stream writes.
							lock( _WriteQueue )
							{
								while (_WriteQueue.Count > 0)
								{
									localCopyQueue.Enqueue( _WriteQueue.Dequeue() );
								}
							}
							while( localCopyQueue.Count > 0 )
							{
								byte[] bytes = (byte[])localCopyQueue.Dequeue();
								_Stream.Write( bytes, 0, bytes.Length );
							}
						}
						catch (Exception e)
						{
							// A write error is logged, and the loop goes back to waiting for the
							// next signal.
							SimpleTrace.Error(e.Message);
						}
					}
				}
			}
			catch( ThreadAbortException e )
			{
				Thread.ResetAbort();
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.Message);
			}
		}

		#endregion

		/// <summary>
		/// Uses " : " separators and the version number, so it differs from FullDeviceName.
		/// VersionNumber is -1 until ReadAttributes has run.
		/// </summary>
		public override string ToString()
		{
			return ManufacturerString+" : "+ProductString+" : "+VersionNumber.ToString();
		}
		
		public static object WaitObject = new object[0];
	}
}
