// Stand-in for ManagedUPnP: a device and its services and child devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OpenSource.UPnP;

namespace ManagedUPnP
{
    public class Device
    {
        private readonly UPnPDevice _device;

        internal Device(UPnPDevice device)
        {
            _device = device;
            Services = new Services(device.Services.Select(s => new Service(s)));
            Children = new Devices(device.EmbeddedDevices.Select(d => new Device(d)));
        }

        /// <summary>"uuid:" and the device's UUID.</summary>
        public string UniqueDeviceName { get { return "uuid:" + _device.UniqueDeviceName; } }
        public string FriendlyName { get { return _device.FriendlyName; } }
        public string Type { get { return _device.DeviceURN; } }
        public string ManufacturerName { get { return _device.Manufacturer; } }
        public string ModelName { get { return _device.ModelName; } }
        public string SerialNumber { get { return _device.SerialNumber; } }
        /// <summary>URL of the description document.</summary>
        public string DocumentURL { get { return _device.LocationURL; } }
        public string PresentationURL { get { return _device.PresentationURL; } }
        public Services Services { get; private set; }
        public Devices Children { get; private set; }

        public override string ToString() { return FriendlyName; }
    }

    public class Devices : IEnumerable<Device>
    {
        private readonly List<Device> _items;
        internal Devices(IEnumerable<Device> items) { _items = items.ToList(); }
        public int Count { get { return _items.Count; } }
        public Device this[int index] { get { return _items[index]; } }
        public IEnumerator<Device> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Services : IEnumerable<Service>
    {
        private readonly List<Service> _items;
        internal Services(IEnumerable<Service> items) { _items = items.ToList(); }
        public int Count { get { return _items.Count; } }
        public Service this[int index] { get { return _items[index]; } }
        /// <summary>The service with this id, null if none.</summary>
        public Service this[string id] { get { return _items.FirstOrDefault(s => s.Id == id); } }
        public IEnumerator<Service> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
