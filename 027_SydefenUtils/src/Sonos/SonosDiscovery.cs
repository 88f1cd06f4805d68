using System;
using System.Collections.Generic;
using Sydefen.Utils.Upnp;

namespace Sydefen.Utils.Sonos
{
    /// <summary>
    /// Searches the network for Sonos players: UPnP devices (027's UpnpDiscovery) of the device
    /// type "ZonePlayer". TopologyChanged is raised, on the discovery's thread, each time a player
    /// joins the list.
    /// </summary>
    public class SonosDiscovery
    {
        #region Attributes
        private readonly UpnpDiscovery _Discovery = new UpnpDiscovery();
        private readonly List<SonosPlayer> _Players = new List<SonosPlayer>();
        #endregion Attributes

        public event Action TopologyChanged;

        public SonosDiscovery()
        {
            _Discovery.NewDeviceFound += OnNewDeviceFound;
        }

        /// <summary>
        /// The players found so far (a copy).
        /// </summary>
        public IList<SonosPlayer> Players
        {
            get
            {
                lock (_Players)
                {
                    return new List<SonosPlayer>(_Players);
                }
            }
        }

        public void StartScan()
        {
            lock (_Players)
            {
                _Players.Clear();
            }
            _Discovery.StartScan();
        }

        private void OnNewDeviceFound()
        {
            bool changed = false;
            lock (_Discovery.DevicesLock)
            {
                lock (_Players)
                {
                    foreach (UpnpDevice device in _Discovery.Devices)
                    {
                        if (device.DeviceType != null && device.DeviceType.Contains("ZonePlayer") && !_Players.Exists(p => p.UUID == device.UUID))
                        {
                            _Players.Add(new SonosPlayer { Name = device.Name, UUID = device.UUID });
                            changed = true;
                        }
                    }
                }
            }
            if (changed)
            {
                TopologyChanged?.Invoke();
            }
        }
    }
}
