/*
 * Keeps a list of HID-class USB devices found through the Windows SetupDi API and rebuilds it on
 * demand. InitializeListOfDevices gets the device path of every present HID interface from
 * FindDeviceFromGuid and drops paths remembered in _IgnorePaths. It test-opens each remaining path
 * with CreateFile and adds a device object for each one that opens and whose attributes can be
 * read. The HID class GUID is fetched once and shared by all instances through a static field.
 * DeviceChangeEvent repeats the full scan, and UninitializeListOfDevices closes and drops every
 * listed device.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

namespace Sydefen.Driver.Usb
{
	public class CytezaUSBDeviceManager
	{
		/// <summary>
		/// Static, so the first constructed manager fills it and every later instance reuses that
		/// value.
		/// </summary>
		protected static Guid _HidGuid = Guid.Empty;
		
		private CytezaUSBDeviceList _ListOfDevices = new CytezaUSBDeviceList();
		/// <summary>
		/// Paths that failed to open; this is never cleared, so such a path stays excluded from
		/// every later scan by this instance.
		/// </summary>
		protected Hashtable  _IgnorePaths = new Hashtable();
		
		public CytezaUSBDeviceManager()
		{
			if (_HidGuid == Guid.Empty)
			{
				_HidGuid = GetHidGuid();
			}
		}
		public Guid HidGuid
		{
			get
			{
				return _HidGuid;
			}
		}
		/// <summary>
		/// Linear scan using string ==, which is an ordinal, case-sensitive match on
		/// FullDeviceName.
		/// </summary>
		public bool IsDeviceKnown(string deviceName)
		{
			foreach(CytezaUSBDevice item in _ListOfDevices)
			{
				if (item.FullDeviceName == deviceName)
				{
					return true;
				}
			}
			return false;
		}
		
		public CytezaUSBDeviceList ListOfDevices
		{
			get
			{
				return _ListOfDevices;
			}
		}
		
		
		public void InitializeListOfDevices()
		{
			_ListOfDevices.Clear();
			
			FileIODeclarations.SecurityAttributes securityAttributes;
			securityAttributes = new FileIODeclarations.SecurityAttributes();
			// FindDeviceFromGuid writes the path of interface i at index i, so the slots after the
			// last present interface stay null.
			string[] pathsOfDevices = new string[127];
			bool assigned = this.FindDeviceFromGuid(ref pathsOfDevices);
			if (assigned)
			{
				Hashtable devices = new Hashtable();    
				// Null entries are the unused slots; each non-null path is used as a key, so the
				// order of this loop has no effect.
				for (int i = (pathsOfDevices.Length - 1); i >= 0; i--)
				{
					string st = pathsOfDevices[i];
					if (null != st)
					{
						// Skips paths that could not be opened in an earlier scan, so they are not
						// retried.
						if (false == _IgnorePaths.ContainsKey(st))
						{
							devices.Add(st, new object());
						}
					}
				}
				foreach (CytezaUSBDevice listOfDevice in _ListOfDevices)
				{
					if (devices.ContainsKey(listOfDevice.PathName))
					{
						//user has removeed and reinserted Device
						devices.Remove(listOfDevice.PathName);
						listOfDevice.AttachDevice();
					}
					else
					{
						listOfDevice.DetachDevice();
					}
				}

				foreach(String s in devices.Keys)
				{
					SafeFileHandle handle = null;
					try
					{
						// The path is opened only to test that it can be opened for shared read
						// and write. The handle is closed right away, and only whether it is
						// invalid is used after that.
						handle =
							FileIODeclarations.CreateFile(s, // file to open
						                              	  FileIODeclarations.GENERIC_READ | FileIODeclarations.GENERIC_WRITE,
						                              	  FileIODeclarations.FILE_SHARE_READ | FileIODeclarations.FILE_SHARE_WRITE,
						                              	  ref securityAttributes,
						                              	  FileIODeclarations.OPEN_EXISTING, // open existing
						                              	  0, // no flags
						                              	  0);

						if (null != handle)
						{
							handle.Close();
						}
						if (!handle.IsInvalid)
						{
							try
							{
								// A device joins the list only when ReadAttributes returns true.
								// An exception is logged and the path is left out for this pass,
								// but it is not added to _IgnorePaths.
								CytezaUSBDevice _Device = CytezaUSBDevice.Create(s);
								if (_Device.ReadAttributes())
								{
									_ListOfDevices.Add(_Device);
								}
							}
							catch (Exception ex)
							{
								Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                            }
						}
						else
						{
							//Deteiled not Read
							_IgnorePaths.Add(s, new object());
						}
					}
					finally
					{
						// Runs even if CreateFile throws, in which case handle is still null and
						// nothing is closed.
						if (null != handle)
						{
							handle.Close();
							handle.Dispose();
							handle = null;
						}
					}
				}
			} // no device
			else
			{
				foreach (CytezaUSBDevice listOfDevice in _ListOfDevices)
				{
					listOfDevice.DetachDevice();
				}
			}
		}
		/// <summary>
		/// Each Close is wrapped so that one failing device is logged and does not stop the others
		/// from being closed before the list is emptied.
		/// </summary>
		public void UninitializeListOfDevices()
		{
			foreach (CytezaUSBDevice listOfDevice in _ListOfDevices)
			{
				try
				{
					listOfDevice.Close(); // close open connections
				}
				catch (Exception ex)
				{
					Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                }
            }
			_ListOfDevices.Clear();
		}
		
		/// <summary>
		/// Walks the present interfaces of the HID class in index order and returns true at the
		/// first one whose device path matches the argument exactly. It returns false once the
		/// enumeration runs out.
		/// </summary>
		public bool FindDevice(string devicePathName)
		{
			Guid hidGuid = HidGuid;
			// DIGCF_PRESENT limits the set to devices attached now, and DIGCF_DEVICEINTERFACE
			// makes the GUID an interface class.
			IntPtr deviceInfoSet = DeviceManagementDeclarations.SetupDiGetClassDevs(ref hidGuid, 0, 0,
			                                                           DeviceManagementDeclarations.DIGCF_PRESENT |
			                                                           DeviceManagementDeclarations.DIGCF_DEVICEINTERFACE);
			bool endOfDevices = false;
			bool deviceFound = false;
			int memberIndex = 0;
			DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DATA deviceInterfaceData;
			deviceInterfaceData = new DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DATA();
			while (!endOfDevices)
            {
                // cbSize has to be set before every enumeration call so the API accepts the
                // structure.
                deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);
                // Returns 0 once memberIndex passes the last interface, which ends the loop.
                int success = DeviceManagementDeclarations.SetupDiEnumDeviceInterfaces(deviceInfoSet, 0, ref hidGuid,
				                                                           memberIndex, ref deviceInterfaceData);
				if (0 != success)
				{
					int DeviceInterfaceDetailDataSize = 0;
					// The first call passes no buffer only to learn the required size; its boolean
					// result is not used.
					bool ResultBool = DeviceManagementDeclarations.SetupDiGetDeviceInterfaceDetail(
						DeviceInfoSet: deviceInfoSet,
						DeviceInterfaceData: ref deviceInterfaceData,
						DeviceInterfaceDetailData: IntPtr.Zero,
						DeviceInterfaceDetailDataSize: 0,
						RequiredSize: ref DeviceInterfaceDetailDataSize,
						DeviceInfoData: IntPtr.Zero);
					DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData;
					deviceInterfaceDetailData = new DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DETAIL_DATA();
					deviceInterfaceDetailData.cbSize = Marshal.SizeOf(deviceInterfaceDetailData);
					IntPtr cdSizePtr = Marshal.AllocHGlobal(DeviceInterfaceDetailDataSize);
					// The detail structure's cbSize must hold the size of its fixed header, a
					// 4-byte DWORD plus one character, not the whole buffer. With Unicode this is
					// 4 + 2 = 6 in a 32-bit process and 8, with padding, in a 64-bit one.
					Marshal.WriteInt32(cdSizePtr, IntPtr.Size == 8 ? 8 : 4 + Marshal.SystemDefaultCharSize);
					ResultBool = DeviceManagementDeclarations.SetupDiGetDeviceInterfaceDetail(
						DeviceInfoSet: deviceInfoSet,
						DeviceInterfaceData: ref deviceInterfaceData,
						DeviceInterfaceDetailData: cdSizePtr,
						DeviceInterfaceDetailDataSize: DeviceInterfaceDetailDataSize,
						RequiredSize: ref DeviceInterfaceDetailDataSize,
						DeviceInfoData: IntPtr.Zero
						);
					// The device path starts right after the 4-byte cbSize field at the start of
					// the detail buffer.
					IntPtr pDevicePathName = new IntPtr(cdSizePtr.ToInt64() + 4);
					// Reads a null-terminated string in the platform's default character set; it
					// becomes a managed string before the buffer is freed below.
					string devicePathNameXX = Marshal.PtrToStringAuto(pDevicePathName);
					Marshal.FreeHGlobal(cdSizePtr);
					if (devicePathNameXX == devicePathName)
					{
						deviceFound = true;
						break;
					}
					memberIndex++;
				}
				else
				{
					endOfDevices = true;
				}
			}
			return deviceFound;
		}
		/// <summary>
		/// Same enumeration as FindDevice, but it stores every path at its member index. For
		/// example, three interfaces fill slots 0 to 2 and the method returns true. With none, it
		/// returns false and leaves the array untouched.
		/// </summary>
		protected bool FindDeviceFromGuid(ref string[] devicePathName)
		{
			Guid hidGuid = HidGuid;
			IntPtr deviceInfoSet = DeviceManagementDeclarations.SetupDiGetClassDevs(ref hidGuid, 0, 0,
			                                                                        DeviceManagementDeclarations.DIGCF_PRESENT |
			                                                                        DeviceManagementDeclarations.DIGCF_DEVICEINTERFACE);
			bool endOfDevices = false;
			bool deviceFound = false;
			int memberIndex = 0;
			DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DATA deviceInterfaceData;
			deviceInterfaceData = new DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DATA();
			while (!endOfDevices)
            {
                deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);
                int success = DeviceManagementDeclarations.SetupDiEnumDeviceInterfaces(deviceInfoSet, 0, ref hidGuid,
				                                                           memberIndex, ref deviceInterfaceData);
				if (0 != success)
				{
					int DeviceInterfaceDetailDataSize = 0;
					bool ResultBool = DeviceManagementDeclarations.SetupDiGetDeviceInterfaceDetail(
						DeviceInfoSet: deviceInfoSet,
						DeviceInterfaceData: ref deviceInterfaceData,
						DeviceInterfaceDetailData: IntPtr.Zero,
						DeviceInterfaceDetailDataSize: 0,
						RequiredSize: ref DeviceInterfaceDetailDataSize,
						DeviceInfoData: IntPtr.Zero);
					DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData;
					deviceInterfaceDetailData = new DeviceManagementDeclarations.SP_DEVICE_INTERFACE_DETAIL_DATA();
					deviceInterfaceDetailData.cbSize = Marshal.SizeOf(deviceInterfaceDetailData);
					IntPtr cdSizePtr = Marshal.AllocHGlobal(DeviceInterfaceDetailDataSize);
					// Writes the fixed header size into cbSize, exactly as in FindDevice.
					Marshal.WriteInt32(cdSizePtr, IntPtr.Size == 8 ? 8 : 4 + Marshal.SystemDefaultCharSize);
					ResultBool = DeviceManagementDeclarations.SetupDiGetDeviceInterfaceDetail(
						DeviceInfoSet: deviceInfoSet,
						DeviceInterfaceData: ref deviceInterfaceData,
						DeviceInterfaceDetailData: cdSizePtr,
						DeviceInterfaceDetailDataSize: DeviceInterfaceDetailDataSize,
						RequiredSize: ref DeviceInterfaceDetailDataSize,
						DeviceInfoData: IntPtr.Zero
						);
					IntPtr pDevicePathName = new IntPtr(cdSizePtr.ToInt64() + 4);
					string XXdevicePathName = Marshal.PtrToStringAuto(pDevicePathName);
					devicePathName[memberIndex] = XXdevicePathName;
					Marshal.FreeHGlobal(cdSizePtr);
					deviceFound = true;
					memberIndex++;
				}
				else
				{
					endOfDevices = true;
				}
			}
			return deviceFound;
		}
		/// <summary>
		/// HidD_GetHidGuid fills in the interface class GUID that Windows uses for HID devices.
		/// </summary>
		protected static Guid GetHidGuid()
		{
			Guid hidGuid = Guid.Empty;
			HidDeclarations.HidD_GetHidGuid(ref hidGuid);
			return hidGuid;
		}
		
		/// <summary>
		/// The message contents are ignored; any device change leads to a full rescan.
		/// </summary>
		protected void DeviceChangeEvent(Message m)
		{
			this.InitializeListOfDevices();
		}
	}
}
