// Stand-in for ManagedUPnP: finding a device on the network by its unique device name (SSDP search for "uuid:..."),
// done by the OpenSource.UPnP stand-in's control point.
using System;
using System.Threading;
using OpenSource.UPnP;

namespace ManagedUPnP
{
    [Flags]
    public enum AddressFamilyFlags { IPv4 = 1, IPv6 = 2, IPvBoth = 3 }

    public static class Discovery
    {
        /// <summary>Milliseconds a lookup waits for the device to answer.</summary>
        public static int SearchTimeout { get; set; } = 6000;

        /// <summary>The device with this UDN ("uuid:..."), null if it does not answer in time.</summary>
        public static Device FindDeviceByUDN(string udn, AddressFamilyFlags addressFamily)
        {
            if (string.IsNullOrEmpty(udn)) throw new ArgumentException("No UDN.", "udn");
            string st = udn.StartsWith("uuid:", StringComparison.OrdinalIgnoreCase) ? udn : "uuid:" + udn;
            UPnPDevice found = null;
            using (var done = new ManualResetEvent(false))
            {
                var cp = new UPnPSmartControlPoint((sender, device) => { found = device; done.Set(); }, null, st);
                DateTime end = DateTime.UtcNow.AddMilliseconds(SearchTimeout);
                while (!done.WaitOne(Math.Min(2000, Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds))) && DateTime.UtcNow < end)
                    cp.Rescan();
            }
            return found == null ? null : new Device(found);
        }
    }
}
