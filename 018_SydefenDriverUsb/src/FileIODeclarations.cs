/*
 * Declares kernel32 file, event and wait functions with the constants and structures they take.
 * Handles are typed as int, except the SafeFileHandle that CreateFile returns.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Sydefen.Driver.Usb
{
	public class FileIODeclarations
	{
		#region Constants

		/// <summary>
		/// OpenHandleAndStream passes this to CreateFile, so the handle works with an asynchronous
		/// FileStream.
		/// </summary>
		public static int FILE_FLAG_OVERLAPPED = 0x40000000;
		public static int INVALID_HANDLE_VALUE = -1;
		public static ushort FILE_SHARE_READ = 0x01;
		public static ushort FILE_SHARE_WRITE = 0x02;
		public static uint GENERIC_READ = 0x80000000;
		public static uint GENERIC_WRITE = 0x40000000;
		public static short OPEN_EXISTING = 0x03;
		/// <summary>
		/// WaitForSingleObject returns WAIT_TIMEOUT when the time runs out and WAIT_OBJECT_0 when
		/// the object is signalled.
		/// </summary>
		public static int WAIT_TIMEOUT = 0x102;
		public static short WAIT_OBJECT_0 = 0x0000;

		#endregion
		#region Functions

		/// <summary>
		/// A failed open comes back as a handle whose IsInvalid is true, which OpenHandleAndStream
		/// checks before building its stream.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern SafeFileHandle CreateFile( string lpFileName, uint dwDesiredAccess, int dwShareMode, ref SecurityAttributes lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

		[DllImport("kernel32.dll")]
		public static extern int CloseHandle(int hObject);

		[DllImport("kernel32.dll")]
		public static extern int ReadFile(int hFile, ref byte lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, ref OverlappedStructure lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern int WaitForSingleObject(int hHandle, int dwMilliseconds);

		[DllImport("kernel32.dll")]
		public static extern int CreateEvent(ref SecurityAttributes security_attributes, int bManualReset, int bInitialState, string lpName);

		[DllImport("kernel32.dll")]
		public static extern int CancelIo(int hFile);
		
		[DllImport("kernel32.dll")]
		public static extern int WriteFile(int hFile, ref byte lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, int lpOverlapped);

		#endregion
		#region Structures

		/// <summary>
		/// Mirrors the Win32 OVERLAPPED layout with int fields; hEvent holds the event that is
		/// signalled when an overlapped operation completes.
		/// </summary>
		public struct OverlappedStructure
		{
			public int Internal;
			public int InternalHigh;
			public int Offset;
			public int OffsetHigh;
			public int hEvent;
		}

		/// <summary>
		/// nLength must hold the structure's marshaled size, which OpenHandleAndStream sets with
		/// Marshal.SizeOf.
		/// </summary>
		public struct SecurityAttributes
		{
			public int nLength;
			public int lpSecurityDescriptor;
			public int bInheritHandle;
		}
		#endregion
	}
}
