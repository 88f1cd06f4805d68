/*
 * Bridges the serial code to the native comm API on two platforms: each function is imported
 * twice, from coredll for Windows CE and from kernel32 for desktop Windows, and a same-named
 * wrapper picks one by checking the Platform property. Platform is detected lazily by probing a
 * CE-only import and is cached in m_platform. Wrappers turn the native nonzero-means-success
 * result into a bool and leave error details to GetLastError. The constants and the DCB and
 * COMMTIMEOUTS structs mirror native definitions, and EV_ALL stays zero until SetEV_ALL has run.
 */
using System;
using System.Runtime.InteropServices;

namespace SerialNET
{
	///<summary>
	///Provides a wrapper around the Win32 API functions for Windows CE/Mobile and desktop platforms.
	///</summary>
	internal class Win32
	{
		#region ---Win32 wrapper constants---

		/// <summary>
		/// These values exceed int.MaxValue, so unchecked casts keep the native DWORD bit pattern
		/// as a negative int: 0x80000000 becomes -2147483648 and MAXDWORD becomes -1.
		/// </summary>
		internal const int GENERIC_READ                   = unchecked((int)0x80000000);
		internal const int MAXDWORD                       = unchecked((int)0xFFFFFFFF);
		internal const int GENERIC_WRITE                  = unchecked((int)0x40000000);
		internal const int OPEN_EXISTING                  = 3;
		internal const int FILE_ATTRIBUTE_NORMAL          = 0x00000080;
		
		//Win32 error constants
		internal const int ERROR_BROKEN_PIPE              = 109;
		internal const int ERROR_NO_DATA                  = 232;
		internal const int ERROR_HANDLE_EOF               = 38;
		internal const int ERROR_IO_PENDING               = 997;
		internal const int ERROR_FILE_NOT_FOUND           = 2;
		internal const int ERROR_PATH_NOT_FOUND           = 3;
		internal const int ERROR_ACCESS_DENIED            = 5;
		internal const int ERROR_INVALID_HANDLE           = 6;
		internal const int ERROR_SHARING_VIOLATION        = 32;
		internal const int ERROR_FILE_EXISTS              = 80;
		internal const int ERROR_INVALID_PARAMETER        = 87;
		internal const int ERROR_FILENAME_EXCED_RANGE     = 206;
		internal const int ERROR_DEV_NOT_EXIST            = 55;

		//DCB.flags possible values
		//fDtrControl field
		internal const int DTR_CONTROL_DISABLE            = 0;
		/// <summary>
		/// Values of the two-bit fDtrControl field of DCB.Flags; shifted left by four they give
		/// DTCflags fDtrControlEnable (1 &lt;&lt; 4 = 16) and fDtrControlHandshake (2 &lt;&lt; 4 =
		/// 32).
		/// </summary>
		internal const int DTR_CONTROL_ENABLE             = 1;
		internal const int DTR_CONTROL_HANDSHAKE          = 2;
		//fRTSControl field
		internal const int RTS_CONTROL_DISABLE            = 0;
		/// <summary>
		/// Values of the two-bit fRtsControl field at bit 12: 1 &lt;&lt; 12 = 4096, 2 &lt;&lt; 12 =
		/// 8192 and 3 &lt;&lt; 12 = 12288 match the three fRtsControl DTCflags.
		/// </summary>
		internal const int RTS_CONTROL_ENABLE             = 1;
		internal const int RTS_CONTROL_HANDSHAKE          = 2;
		internal const int RTS_CONTROL_TOGGLE             = 3;
		
		//Modem status (MDEM_STAT) possible values
		internal const int MS_CTS_ON                      = 0x0010;
		/// <summary>
		/// Bits reported by GetCommModemStatus; a status of 0x0030 means CTS (0x0010) and DSR
		/// (0x0020) are on while RING and RLSD are off.
		/// </summary>
		internal const int MS_DSR_ON                      = 0x0020;
		internal const int MS_RING_ON                     = 0x0040;
		internal const int MS_RLSD_ON                     = 0x0080;

		//EscapeCommFunction defines
		internal const int SETXOFF                        = 1;
		internal const int SETXON                         = 2;
		internal const int SETRTS                         = 3;
		internal const int CLRRTS                         = 4;
		internal const int SETDTR                         = 5;
		internal const int CLRDTR                         = 6;
		internal const int RESETDEV                       = 7;
		internal const int SETBREAK                       = 8;
		internal const int CLRBREAK                       = 9;

		//Purge defines
		internal const int PURGE_TXCLEAR                  = 0x0004;
		/// <summary>
		/// PurgeComm flags can be ORed: PURGE_TXCLEAR | PURGE_RXCLEAR is 0x000C and empties both
		/// the output and input buffers.
		/// </summary>
		internal const int PURGE_RXCLEAR                  = 0x0008;

		//Constants for the events and events mask
		internal const int EV_RXCHAR                      = 0x0001; //Any Character received
		internal const int EV_RXFLAG                      = 0x0002; //Received certain character
		internal const int EV_TXEMPTY                     = 0x0004; //Transmitt Queue Empty
		internal const int EV_CTS                         = 0x0008; //CTS changed state
		internal const int EV_DSR                         = 0x0010; //DSR changed state
		internal const int EV_RLSD                        = 0x0020; //RLSD changed state
		internal const int EV_BREAK                       = 0x0040; //BREAK received
		internal const int EV_ERR                         = 0x0080; //Line status error occurred
		internal const int EV_RING                        = 0x0100; //Ring signal detected
		internal const int EV_PERR                        = 0x0200; //Printer error occured
		internal const int EV_RX80FULL                    = 0x0400; //Receive buffer is 80 percent full
		internal const int EV_EVENT1                      = 0x0800; //Provider specific event 1
		internal const int EV_EVENT2                      = 0x1000; //Provider specific event 2

		//Power management event
		internal const int EV_POWER                       = unchecked((int)0x2000);
		
		#endregion
		
		/// <summary>
		/// Value CreateFile returns on failure; converting the int -1 to IntPtr sign-extends, so
		/// the handle is all ones in both 32-bit and 64-bit processes.
		/// </summary>
		internal static readonly System.IntPtr INVALID_HANDLE_VALUE = (System.IntPtr) unchecked((int)0xFFFFFFFF);
		/// <summary>
		/// Event mask written by SetEV_ALL; zero until that method runs.
		/// </summary>
		internal static int EV_ALL;

		/// <summary>
		/// Reading Platform here triggers detection if it has not yet happened. 0x0139 ORs
		/// EV_RXCHAR, EV_CTS, EV_DSR, EV_RLSD and EV_RING (0x1 + 0x8 + 0x10 + 0x20 + 0x100); on
		/// Windows CE EV_POWER (0x2000) is added to give 0x2139.
		/// </summary>
		internal static void SetEV_ALL()
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				EV_ALL  = 0x2139; //Default mask to pass to the driver
			}
			else
			{
				EV_ALL  = 0x0139; //Default mask to pass to the driver
			}
		}
		/// <summary>
		/// GetTickCountCE is imported from coredll, which desktop Windows lacks, so the probe
		/// throws there and any exception yields WinXP; if the call succeeds the result is WinCE.
		/// The tick value itself is discarded.
		/// </summary>
		internal static Platform Platform
		{
			get
			{
				// m_platform starts as None, the default of an uninitialised static enum, so the
				// probe runs only until a result is stored; later reads return the cached value.
				if (m_platform == Platform.None)
				{
					try
					{
						GetTickCountCE();
					}
					catch (System.Exception)
					{
						// Platform is probably WinXP
						m_platform = Platform.WinXP;
						return m_platform;
					}
					m_platform = Platform.WinCE;
				}
				return m_platform;
			}
		}

		#region Native Win32 CE/XP function imports
			
		#region CreateFile
		/// <summary>
		/// The CE import uses CharSet.Unicode because Windows CE exposes only the wide entry point;
		/// the desktop import uses CharSet.Auto, which resolves to the wide version on Unicode
		/// systems.
		/// </summary>
		[DllImport("coredll", EntryPoint="CreateFile", CharSet=CharSet.Unicode, SetLastError=true)]
		private static extern System.IntPtr CreateFileCE(
		    string lpFileName,
		    int    dwDesiredAccess,
		    int    dwShareMode,
		    System.IntPtr securityAttrs,
		    int    dwCreationDisposition,
		    int    dwFlagsAndAttributes,
		    System.IntPtr hTemplateFile
		    );

		[DllImport("kernel32", EntryPoint="CreateFile", CharSet=CharSet.Auto, SetLastError=true)]
		private static extern System.IntPtr CreateFileXP(
		    string lpFileName,
		    int    dwDesiredAccess,
		    int    dwShareMode,
		    System.IntPtr securityAttrs,
		    int    dwCreationDisposition,
		    int    dwFlagsAndAttributes,
		    System.IntPtr hTemplateFile
		    );
		#endregion
		
		#region CloseHandle
		[DllImport("coredll", EntryPoint="CloseHandle", SetLastError=true)]
		private static extern int CloseHandleCE(System.IntPtr handle);
		
		[DllImport("kernel32", EntryPoint="CloseHandle", SetLastError=true)]
		private static extern int CloseHandleXP(System.IntPtr handle);
		#endregion
		
		#region GetCommState
		/// <summary>
		/// DCB and COMMTIMEOUTS go to the API as raw pointers, so these imports and their wrappers
		/// are unsafe and the struct must stay in fixed or stack memory during the call.
		/// </summary>
		[DllImport("coredll", EntryPoint="GetCommState", SetLastError=true)]
		private static extern unsafe int GetCommStateCE(System.IntPtr handle, DCB* dcb);

		[DllImport("kernel32", EntryPoint="GetCommState", SetLastError=true)]
		private static extern unsafe int GetCommStateXP(System.IntPtr handle, DCB* dcb);
		#endregion

		#region SetCommState
		[DllImport("coredll", EntryPoint="SetCommState", SetLastError=true)]
		private static extern unsafe int SetCommStateCE(System.IntPtr handle, DCB* dcb);

		[DllImport("kernel32", EntryPoint="SetCommState", SetLastError=true)]
		private static extern unsafe int SetCommStateXP(System.IntPtr handle, DCB* dcb);
		#endregion

		#region GetCommTimeouts
		[DllImport("coredll", EntryPoint="GetCommTimeouts", SetLastError=true)]
		private static extern unsafe int GetCommTimeoutsCE(System.IntPtr handle, COMMTIMEOUTS* c);

		[DllImport("kernel32", EntryPoint="GetCommTimeouts", SetLastError=true)]
		private static extern unsafe int GetCommTimeoutsXP(System.IntPtr handle, COMMTIMEOUTS* c);
		#endregion
			
		#region SetCommTimeouts
		[DllImport("coredll", EntryPoint="SetCommTimeouts", SetLastError=true)]
		private static extern unsafe int SetCommTimeoutsCE(System.IntPtr handle, COMMTIMEOUTS* c);

		[DllImport("kernel32", EntryPoint="SetCommTimeouts", SetLastError=true)]
		private static extern unsafe int SetCommTimeoutsXP(System.IntPtr handle, COMMTIMEOUTS* c);	
		#endregion
		
		#region GetCommModemStatus
		[DllImport("coredll", EntryPoint="GetCommModemStatus", SetLastError=true)]
		private static extern int GetCommModemStatusCE(System.IntPtr handle, ref int status);
		
		[DllImport("kernel32", EntryPoint="GetCommModemStatus", SetLastError=true)]
		private static extern int GetCommModemStatusXP(System.IntPtr handle, ref int status);
		#endregion

		#region EscapeCommFunction
		[DllImport("coredll", EntryPoint="EscapeCommFunction", SetLastError=true)]
		private static extern int EscapeCommFunctionCE(System.IntPtr handle, int status);

		[DllImport("kernel32", EntryPoint="EscapeCommFunction", SetLastError=true)]
		private static extern int EscapeCommFunctionXP(System.IntPtr handle, int status);
		#endregion

		#region ReadFile
		[DllImport("coredll", EntryPoint="ReadFile", SetLastError=true)]
		private static extern unsafe int ReadFileCE(System.IntPtr handle, byte* bytes, int numBytesToRead, ref int numBytesRead, int overlapped);
		
		[DllImport("kernel32", EntryPoint="ReadFile", SetLastError=true)]
		private static extern unsafe int ReadFileXP(System.IntPtr handle, byte* bytes, int numBytesToRead, ref int numBytesRead, int overlapped);
		#endregion
		
		#region WriteFile
		[DllImport("coredll", EntryPoint="WriteFile", SetLastError=true)]
		private static extern unsafe int WriteFileCE(System.IntPtr handle, byte* bytes, int numBytesToRead, ref int numBytesWritten, int overlapped);

		[DllImport("kernel32", EntryPoint="WriteFile", SetLastError=true)]
		private static extern unsafe int WriteFileXP(System.IntPtr handle, byte* bytes, int numBytesToWrite, ref int numBytesWritten, int overlapped);
		#endregion

		#region PurgeComm
		[DllImport("coredll", EntryPoint="PurgeComm", SetLastError=true)]
		private static extern int PurgeCommCE(System.IntPtr handle, int flags);
		
		[DllImport("kernel32", EntryPoint="PurgeComm", SetLastError=true)]
		private static extern int PurgeCommXP(System.IntPtr handle, int flags);
		#endregion
		
		#region SetCommMask
		[DllImport("coredll", EntryPoint="SetCommMask", SetLastError=true)]
		private static extern int SetCommMaskCE(System.IntPtr handle, int dwEvtMask);

		[DllImport("kernel32", EntryPoint="SetCommMask", SetLastError=true)]
		private static extern int SetCommMaskXP(System.IntPtr handle, int dwEvtMask);
		#endregion

		#region WaitCommEvent
		[DllImport("coredll", EntryPoint="WaitCommEvent", SetLastError=true)]
		private static extern int WaitCommEventCE(System.IntPtr handle, ref int lpEvtMask, int lpOverlapped);

		[DllImport("kernel32", EntryPoint="WaitCommEvent", SetLastError=true)]
		private static extern int WaitCommEventXP(System.IntPtr handle, ref int lpEvtMask, int lpOverlapped);
		#endregion

		#region GetTickCount - for platform detection purposes
		/// <summary>
		/// Imported without SetLastError because it serves only as the platform probe.
		/// </summary>
		[DllImport("coredll", EntryPoint="GetTickCount")]
		private static extern int GetTickCountCE();
		#endregion

		#region DTCBflags
		/// <summary>
		/// Enums for the Flags field of the DCB structure
		/// </summary>
		[Flags]
		internal enum DTCflags
		{
			/// <summary>
			/// Bit values for DCB.Flags in the native bit-field order; for example fBinary |
			/// fOutxCtsFlow | fRtsControlHandshake gives 1 + 4 + 8192 = 8197.
			/// </summary>
			fBinary              = 1,
			fParity              = 2,
			fOutxCtsFlow         = 4,
			fOutxDsrFlow         = 8,
			fDtrControlEnable    = 16,
			fDtrControlHandshake = 32,
			fDsrSensitivity      = 64,
			fTXContinueOnXoff    = 128,
			fOutX                = 256,
			fInX                 = 512,
			fErrorChar           = 1024,
			fNull                = 2048,
			fRtsControlEnable    = 4096,
			fRtsControlHandshake = 8192,
			/// <summary>
			/// fRtsControlToggle is both RTS bits together, so a flag test for fRtsControlEnable or
			/// fRtsControlHandshake alone also matches it; masking Flags with 12288 and comparing
			/// the result tells the three modes apart.
			/// </summary>
			fRtsControlToggle    = 12288,
			fAbortOnError        = 16384,
		}
		#endregion

		#endregion

		#region Native Win32 CE/XP function wrappers
		
		/// <summary>
		/// Each wrapper except GetLastError consults Platform and forwards the same arguments to
		/// the CE or desktop import; BOOL results are mapped nonzero to true, while CreateFile
		/// returns the raw handle, INVALID_HANDLE_VALUE on failure.
		/// </summary>
		internal static System.IntPtr CreateFile(string lpFileName, int dwDesiredAccess,
			int dwShareMode, System.IntPtr securityAttrs, int dwCreationDisposition, 
			int dwFlagsAndAttributes, System.IntPtr hTemplateFile)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return CreateFileCE(lpFileName, dwDesiredAccess, dwShareMode, securityAttrs,
					dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile);
			}
			else
			{
				return CreateFileXP(lpFileName, dwDesiredAccess, dwShareMode, securityAttrs,
					dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile);
			}
		}
	
		internal static bool CloseHandle(System.IntPtr handle)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((CloseHandleCE(handle) == 0) ? false : true);
			}
			else
			{
				return ((CloseHandleXP(handle) == 0) ? false : true);
			}
		}

		/// <summary>
		/// Calling GetCommState before changing fields and calling SetCommState keeps every field
		/// not being changed at the port's current value.
		/// </summary>
		internal static unsafe bool GetCommState(System.IntPtr handle, DCB* dcb)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((GetCommStateCE(handle, dcb) == 0) ? false : true);
			}
			else
			{
				return ((GetCommStateXP(handle, dcb) == 0) ? false : true);
			}
		}

		internal static unsafe bool SetCommState(System.IntPtr handle, DCB* dcb)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((SetCommStateCE(handle, dcb) == 0) ? false : true);
			}
			else
			{
				return ((SetCommStateXP(handle, dcb) == 0) ? false : true);
			}
		}

		internal static unsafe bool GetCommTimeouts(System.IntPtr handle, COMMTIMEOUTS* cto)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((GetCommTimeoutsCE(handle, cto) == 0) ? false : true);
			}
			else
			{
				return ((GetCommTimeoutsXP(handle, cto) == 0) ? false : true);
			}
		}

		internal static unsafe bool SetCommTimeouts(System.IntPtr handle, COMMTIMEOUTS* cto)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((SetCommTimeoutsCE(handle, cto) == 0) ? false : true);
			}
			else
			{
				return ((SetCommTimeoutsXP(handle, cto) == 0) ? false : true);
			}
		}

		internal static bool GetCommModemStatus(System.IntPtr handle, ref int status)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((GetCommModemStatusCE(handle, ref status) == 0) ? false : true);
			}
			else
			{
				return ((GetCommModemStatusXP(handle, ref status) == 0) ? false : true);
			}
		}

		internal static bool EscapeCommFunction(System.IntPtr handle, int status)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((EscapeCommFunctionCE(handle, status) == 0) ? false : true);
			}
			else
			{
				return ((EscapeCommFunctionXP(handle, status) == 0) ? false : true);
			}
		}

		/// <summary>
		/// Pins the array so its address stays fixed while the native call fills it; an empty array
		/// makes bytes[0] throw IndexOutOfRangeException before any native call, and numBytesToRead
		/// must not exceed the array length.
		/// </summary>
		internal static unsafe bool ReadFile(System.IntPtr handle, byte[] bytes, int numBytesToRead, ref int numBytesRead, int overlapped)
		{
			fixed (byte* p = &(bytes[0]))
			{
				if (Platform == SerialNET.Platform.WinCE)
				{
					int res = GetLastError();
					return ((ReadFileCE(handle, p, numBytesToRead, ref numBytesRead, overlapped) == 0) ? false : true);
				}
				else
				{
					return ((ReadFileXP(handle, p, numBytesToRead, ref numBytesRead, overlapped) == 0) ? false : true);
				}
			}
		}
		
		/// <summary>
		/// Same pinning and empty-array rule as ReadFile; numBytesWritten reports how many bytes
		/// the driver accepted, which can be fewer than requested when a write timeout expires.
		/// </summary>
		internal static unsafe bool WriteFile(System.IntPtr handle, byte[] bytes, int numBytesToWrite, ref int numBytesWritten, int overlapped)
		{
			fixed (byte* p = &(bytes[0]))
			{
				if (Platform == SerialNET.Platform.WinCE)
				{
					int res = GetLastError();
					return ((WriteFileCE(handle, p, numBytesToWrite, ref numBytesWritten, overlapped) == 0) ? false : true);
				}
				else
				{
					return ((WriteFileXP(handle, p, numBytesToWrite, ref numBytesWritten, overlapped) == 0) ? false : true);
				}
			}
		}

		internal static bool PurgeComm(System.IntPtr handle, int status)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((PurgeCommCE(handle, status) == 0) ? false : true);
			}
			else
			{
				return ((PurgeCommXP(handle, status) == 0) ? false : true);
			}
		}

		/// <summary>
		/// Replaces the whole event mask, so every wanted event, such as those in EV_ALL, must be
		/// passed together.
		/// </summary>
		internal static bool SetCommMask(System.IntPtr handle, int mask)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((SetCommMaskCE(handle, mask) == 0) ? false : true);
			}
			else
			{
				return ((SetCommMaskXP(handle, mask) == 0) ? false : true);
			}
		}

		/// <summary>
		/// Called synchronously, WaitCommEvent blocks until an event in the mask set by SetCommMask
		/// occurs and writes the bits that fired into mask.
		/// </summary>
		internal static bool WaitCommEvent(System.IntPtr handle, ref int mask, int overlapped)
		{
			if (Platform == SerialNET.Platform.WinCE)
			{
				return ((WaitCommEventCE(handle, ref mask, overlapped) == 0) ? false : true);
			}
			else
			{
				return ((WaitCommEventXP(handle, ref mask, overlapped) == 0) ? false : true);
			}
		}

		/// <summary>
		/// Returns the error the runtime saved after the last import marked SetLastError=true; read
		/// it straight after the failing wrapper, before another such call overwrites it.
		/// </summary>
		internal static int GetLastError()
		{
			return Marshal.GetLastWin32Error();			
		}

		#endregion

		#region Class Fields
		
		//DCB structure
		internal struct DCB
		{
			/// <summary>
			/// Field order and sizes mirror the native DCB, whose pointer goes straight to the API:
			/// 4 + 4 + 4 + 2 + 2 + 2 + 3 + 5 + 2 = 28 bytes, the value DCBlength must hold.
			/// </summary>
			public uint DCBlength;       // sizeof(DCB)
			public uint BaudRate;        // current baud rate
			//As previous fields where bit fields, this field below
			//is a collection of the individual flags passed as
			//a bitmask of the individual e.g. (1|2|4|64)
			public uint Flags;

			public ushort wReserved;     // must be zero
			
			//Handshaking (x-on x-off) implementation variables
			public ushort XonLim;        // transmit XON threshold
			public ushort XoffLim;       // transmit XOFF threshold
			
			public byte ByteSize;        // number of bits/byte, 4-8
			/// <summary>
			/// These byte values line up with the Parity enum (No = 0 to Space = 4), and StopBits
			/// below with the StopBits enum (One = 0, OneAndOneHalf = 1, Two = 2), so the enums
			/// convert by a plain cast.
			/// </summary>
			public byte Parity;          // 0-4=no,odd,even,mark,space
			public byte StopBits;        // 0,1,2 = 1, 1.5, 2
			
			public byte XonChar;         // Tx and Rx XON character
			public byte XoffChar;        // Tx and Rx XOFF character
			public byte ErrorChar;       // error replacement character
			public byte EofChar;         // end of input character
			public byte EvtChar;         // received event character
			public ushort wReserved1;    // reserved; do not use
		}
		
		//COMMTIMEOUTS structure
		internal struct COMMTIMEOUTS
		{
			/// <summary>
			/// The five ints map in order to the native DWORD fields; a read's total timeout is
			/// multiplier × bytes requested + constant, so 10 and 100 give 10 × 50 + 100 = 600 ms
			/// for 50 bytes.
			/// </summary>
			public int ReadIntervalTimeout; // Maximum time between read chars
			public int ReadTotalTimeoutMultiplier; // Multiplier of characters
			public int ReadTotalTimeoutConstant; // Constant in milliseconds
			/// <summary>
			/// Writes use the same formula: multiplier 5 and constant 50 allow 5 × 20 + 50 = 150 ms
			/// for 20 bytes.
			/// </summary>
			public int WriteTotalTimeoutMultiplier; // Multiplier of characters
			public int WriteTotalTimeoutConstant; // Constant in milliseconds
		}

		/// <summary>
		/// Cache behind the Platform property; None until the first detection.
		/// </summary>
		private static Platform m_platform;
		#endregion
	}

}
