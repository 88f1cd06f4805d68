/*
 * Discovers UPnP devices on the network and keeps a list of them. StartScan clears the list,
 * starts a fresh smart control point and runs an immediate rescan. Each device the control point
 * reports is added once, identified by its unique device name, and NewDeviceFound is raised after
 * each report.
 */
using OpenSource.UPnP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace Sydefen.Utils.Upnp
{
    public class UpnpDiscovery
    {
        IList<UpnpDevice> devices = new List<UpnpDevice>();

        public IList<UpnpDevice> Devices { get { return devices; } set { devices = value; } }
        /// <summary>
        /// Public so that code enumerating Devices can take the same lock that StartScan and
        /// OnDeviceAdded use when they change the list.
        /// </summary>
        public object DevicesLock = new object();

        public System.Collections.Generic.Dictionary<string, string> ApplicationUrls = new System.Collections.Generic.Dictionary<string, string>();

        private Timer stateChangedTimer;

        private UPnPSmartControlPoint ControlPoint { get; set; }

        public virtual void StartScan()
        {
            lock (DevicesLock)
            {
                try
                {
                    Devices.Clear();
                }
                catch
                {

                }
            }
            ControlPoint = new UPnPSmartControlPoint(OnDeviceAdded);
            ControlPoint.Rescan();
        }

        public event System.Action NewDeviceFound;

        private void OnDeviceAdded(UPnPSmartControlPoint cp, UPnPDevice device)
        {
            string type = device.LocationURL;

            Sydefen.Definitions.SimpleTrace.DebugError("found player " + device?.ToString());
            // A device reported again with a UUID already in the list is not added twice; the
            // stored entry keeps the data from the first report.
            var existitingDevice = devices.FirstOrDefault(p => p.UUID == device.UniqueDeviceName);

            if (existitingDevice == null)
            {
                existitingDevice = new UpnpDevice
                {
                    DeviceData = device,
                    Name = device.FriendlyName,
                    DeviceType = device.DeviceURN,
                    UUID = device.UniqueDeviceName,
                    IP = device.RemoteEndPoint.Address.ToString()
                };
                lock (DevicesLock)
                {
                    try
                    {
                        Devices.Add(existitingDevice);
                    }
                    catch
                    {

                    }
                }
            }

            // Raised for every reported device, including ones already in the list, so handlers
            // should read Devices again instead of assuming a new entry.
            if (NewDeviceFound != null)
                NewDeviceFound();

        }
    }

    /// <summary>
    /// Snapshot of a discovered device; DeviceData keeps the library's device object alongside the
    /// copied name, type, UUID and IP.
    /// </summary>
    public class UpnpDevice
    {
        public UPnPDevice DeviceData;

        public string Name
        {
            get;
            set;
        }

        public string DeviceType
        {
            get;
            set;
        }

        public string UUID
        {
            get;
            set;
        }

        public string IP
        {
            get;
            set;
        }

        public string MAC
        {
            get;
            set;
        }
    }
}
