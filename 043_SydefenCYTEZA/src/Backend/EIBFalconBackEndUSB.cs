/*
 * USB backend: each constructor creates a USB wrapper, with or without a group address structure.
 * A device manager shared by all instances lists the attached devices. A closed device is passed
 * on as the base class's disconnect event.
 */
using System.Collections;

using OwnMessages;



using Sydefen.Driver.Usb;
using Sydefen.CYTEZA.USB;

namespace Sydefen.CYTEZA.Backend
{
	public class EIBFalconBackEndUSB: EIBComponentBackendGeneric
	{
		public EIBFalconBackEndUSB()
		{
			this._EIBWrapper = new Sydefen.CYTEZA.USB.EIBFalconUSBWrapper();
		}
		public EIBFalconBackEndUSB( ETSImport.ETSDef.GroupAddressStructure grpAdrStructure )
		{
			this._EIBWrapper = new Sydefen.CYTEZA.USB.EIBFalconUSBWrapper(grpAdrStructure);
		}

		private string _UsbDeviceName= "";

		public string[] Strings()
		{
			System.Collections.ArrayList strings = new ArrayList();
			foreach (CytezaUSBDevice device in _DeviceManager.ListOfDevices)
			{
				strings.Add(device.FullDeviceName);
			}
			// The typed ToArray makes a real string[], so the cast holds; with no devices the
			// result is an empty array.
			return (string[])strings.ToArray( typeof(string) );
		}
		#region ---------------------------------------------
		/// <summary>
		/// Static, so every backend instance sees the same list of devices.
		/// </summary>
		protected static CytezaUSBDeviceManager _DeviceManager = new CytezaUSBDeviceManager();
		#endregion

		#region device added /removed
		private void device_OnDeviceClosed(CytezaUSBDevice device)
		{
			ExecuteOnEIBDeviceDisconnected();
		}
		#endregion

	}
}
