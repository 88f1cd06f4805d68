/*
 * Declares Win32 device-management constants, SetupAPI functions and structures for enumerating
 * device interfaces and handling device-change messages.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace Sydefen.Driver.Usb
{
	public class DeviceManagementDeclarations
	{
		#region Constants
		public const int DBT_CONFIGCHANGECANCELED = 0x0019;
		public const int DBT_CONFIGCHANGED = 0x0018;
		public const int DBT_CUSTOMEVENT = 0x8006;
		public const int DBT_DEVICEARRIVAL = 0x8000;
		public const int DBT_DEVICEQUERYREMOVE = 0x8001;
		public const int DBT_DEVICEQUERYREMOVEFAILED = 0x8002;
		public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		public const int DBT_DEVICEREMOVEPENDING = 0x8003;
		public const int DBT_DEVICETYPESPECIFIC = 0x8005;
		public const int DBT_DEVNODES_CHANGED = 0x0007;
		public const int DBT_QUERYCHANGECONFIG = 0x0017;
		public const int DBT_USERDEFINED = 0xFFFF;
		#endregion
		#region Functions

		/// <summary>
		/// The two overloads differ only in the Enumerator type, so a caller can pass 0 instead of
		/// a string when not filtering by enumerator.
		/// </summary>
		[DllImport(@"setupapi.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid,string Enumerator,int hwndParent,int Flags);

		[DllImport(@"setupapi.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid,int Enumerator,int hwndParent,int Flags);

		/// <summary>
		/// Returns nonzero while MemberIndex names an existing interface, so callers count the
		/// index up from 0 until it returns zero.
		/// </summary>
		[DllImport(@"setupapi.dll")]
		public static extern int SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet,int DeviceInfoData,ref Guid InterfaceClassGuid,int MemberIndex,ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

		/// <summary>
		/// Commonly called twice: first with a null detail buffer to learn RequiredSize, then with
		/// a buffer of that size.
		/// </summary>
		[DllImport(@"setupapi.dll", CharSet=CharSet.Auto)]
		public static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet,ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,IntPtr DeviceInterfaceDetailData,int DeviceInterfaceDetailDataSize,ref int RequiredSize,IntPtr DeviceInfoData);

		#endregion
		#region Structures

		/// <summary>
		/// cbSize has to be set to the structure's marshaled size before the structure is passed to
		/// SetupDiEnumDeviceInterfaces.
		/// </summary>
		public struct SP_DEVICE_INTERFACE_DATA
		{
			public int cbSize;
			public Guid InterfaceClassGuid;
			public int Flags;
			public int Reserved;
		}

		public struct SP_DEVICE_INTERFACE_DETAIL_DATA
		{
			public int cbSize;
			public string devicePath;
		}
		#endregion

		#region Variables

		/// <summary>
		/// Combined with bitwise or to form the Flags argument of SetupDiGetClassDevs.
		/// </summary>
		public static ushort DIGCF_PRESENT = 0x02;
		public static ushort DIGCF_DEVICEINTERFACE=0x10;
		public static int WM_DEVICECHANGE = 0x0219;
		public static int WM_DEVMODECHANGE=0x1b;
		#endregion
	}
}
