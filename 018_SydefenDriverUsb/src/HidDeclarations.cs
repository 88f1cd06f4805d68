/*
 * Declares HID and device-notification interop: a broadcast structure and flags for registering
 * device-interface notifications, the attribute structure, and hid.dll functions that
 * CytezaUSBDevice uses to read vendor, product, version and descriptor strings through a
 * SafeFileHandle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;

namespace Sydefen.Driver.Usb
{
	public class HidDeclarations
	{
		#region Constants
		public const int DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
		/// <summary>
		/// Serves as the filter for RegisterDeviceNotification: dbcc_devicetype takes
		/// DBT_DEVTYP_DEVICEINTERFACE and dbcc_size the marshaled size. dbcc_name is a fixed
		/// 255-character field stored inside the structure.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct DEV_BROADCAST_DEVICEINTERFACE
		{
			public int dbcc_size;
			public int dbcc_devicetype;
			public int dbcc_reserved;
			public System.Guid dbcc_classguid;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
			public string dbcc_name;
		}
		#endregion

		#region "API declarations"

		public struct HiddAttributes
		{
			public int Size;
			public short VendorID;
			public short ProductID;
			public short VersionNumber;
		}
		
		[Flags]
		public enum DEVICE_NOTIFY : uint
		{
			DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000,
			DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001,
			DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x00000004
		}

		public static Guid GUID_DEVCLASS_HIDCLASS = new Guid("{745a17a0-74d3-11d0-b6fe-00a0c90f57da}");

		/// <summary>
		/// Takes the filter as a raw pointer, so the structure must first be marshaled to unmanaged
		/// memory. With DEVICE_NOTIFY_WINDOW_HANDLE, hRecipient is a window handle such as
		/// FormForHandle's.
		/// </summary>
		[DllImport(@"user32.dll",SetLastError=true)]
		public static extern IntPtr RegisterDeviceNotification( IntPtr hRecipient, IntPtr NotificationFilter, int Flags);
		
		/// <summary>
		/// Returns nonzero on success, which ReadAttributes tests before copying the fields.
		/// </summary>
		[DllImport(@"hid.dll")]
		public static extern int HidD_GetAttributes(SafeFileHandle sfhDeviceObject, ref HiddAttributes Attributes);

		[DllImport(@"hid.dll")]
		public static extern bool HidD_FlushQueue(SafeFileHandle sfhDeviceObject);

		[DllImport(@"hid.dll", SetLastError = true)]
		public static extern void HidD_GetHidGuid(ref Guid lpHidGuid);

		/// <summary>
		/// Fills the caller's StringBuilder and returns false on failure, in which case
		/// CytezaUSBDevice falls back to an empty string.
		/// </summary>
		[DllImport(@"hid.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern bool HidD_GetManufacturerString(SafeFileHandle HidDeviceObject, StringBuilder Buffer, int BufferLength);

		[DllImport(@"hid.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern bool HidD_GetSerialNumberString(SafeFileHandle HidDeviceObject, StringBuilder Buffer, int BufferLength);

		 [DllImport(@"hid.dll", SetLastError=true, CharSet = CharSet.Auto)]
		public static extern bool HidD_GetProductString( SafeFileHandle HidDeviceObject, StringBuilder Buffer, int BufferLength);
 
		#endregion
	}
}
