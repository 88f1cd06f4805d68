/*
 * Scans for KNX bus interfaces reachable over IP and USB and returns them as CYTEZAInterfaceItem
 * entries. The IP discovery callback adds one item per tunneling connection and one per routing
 * endpoint. The scan waits up to ten seconds for it, then closes the list to late callbacks
 * through a lock-guarded flag. Attached USB devices are then listed synchronously. Any exception
 * is logged, and the items gathered so far are still returned.
 */
using Sydefen.Definitions;
using Cyteza.Falcon;
using Cyteza.Falcon.Configuration;
using Cyteza.Falcon.Discovery;
using Cyteza.Falcon.KnxnetIp;
using Cyteza.Falcon.ManufacturerSdk;
using System;
using System.Linq;

namespace Sydefen.CYTEZA.Configuration
{
    public class CytezaFalconHelper
    {
        public static CYTEZAInterfaceItems Scan()
        {
            CYTEZAInterfaceItems CYTEZAInterfaces = new CYTEZAInterfaceItems();
            // sync guards both the list and accepting, because discovery callbacks may run on
            // other threads while Scan continues.
            object sync = new object();
            // accepting turns false once the wait ends, so callbacks arriving later cannot add to
            // a list that has already been handed back.
            bool accepting = true;

            try
            {
                var discovery = new IpDeviceDiscovery();

                var task = discovery.DiscoverAsync().ForEach((IpDeviceDiscoveryResult ip) => {

                    foreach (var connection in ip.GetTunnelingConnections())
                    {
                        // The label is the name and host, plus the individual address in
                        // parentheses when the connection reports one, e.g. "Name Host (Address)".
                        string displayName = connection.IndividualAddress.HasValue
                            ? $"{connection.Name} {connection.HostAddress} ({connection.IndividualAddress.Value})"
                            : $"{connection.Name} {connection.HostAddress}"
                        ;

                        CYTEZAInterfaceItem item = new CYTEZAInterfaceItem(
                            ConnectorType.IpTunneling,
                            displayName,
                            connection.ToConnectionString()
                        );
                        lock (sync)
                        {
                            if (accepting)
                                CYTEZAInterfaces.Add(item);
                        }
                    }

                    if (ip.Supports(ServiceFamily.Routing, (byte)1))
                    {
                        var defaultRoutingParameters = IpRoutingConnectorParameters.FromDiscovery(ip);
                        string displayName = $"{ip.MulticastAddress} on {ip.LocalIPAddress}";
                        CYTEZAInterfaceItem item = new CYTEZAInterfaceItem(
                            ConnectorType.IpRouting,
                            displayName,
                            defaultRoutingParameters.ToConnectionString()
                        );

                        lock (sync)
                        {
                            // Skips a routing entry whose label (multicast group on local address)
                            // is already listed, so an endpoint reported more than once appears
                            // once.
                            bool exists = CYTEZAInterfaces.Any(x => x.DisplayName == displayName);
                            if (!exists && accepting)
                                CYTEZAInterfaces.Add(item);
                        }
                    }
                });

                // Blocks for up to 10000 ms; whatever the callback added by then is kept.
                task.Wait(10000);
                lock (sync)
                {
                    accepting = false;
                }

                foreach (var usbDevice in CytezaBus.GetAttachedUsbDevices())
                {
                    CYTEZAInterfaceItem item = new CYTEZAInterfaceItem(
                        ConnectorType.Usb,
                        usbDevice.DisplayName,
                        usbDevice.ToConnectionString()
                    );

                    try
                    {
                        // Each USB device gets its own 10 s limit for reading its address. On a
                        // timeout or any exception the label ends in "(unknown address)" instead.
                        var info = usbDevice.ReadIndividualAddressAsync();
                        item.DisplayName = info.Wait(10000)
                            ? $"{usbDevice.DisplayName} ({info.Result})"
                            : $"{usbDevice.DisplayName} (unknown address)";
                    }
                    catch
                    {
                        item.DisplayName = $"{usbDevice.DisplayName} (unknown address)";
                    }

                    // USB items are added without the lock; accepting is already false here, so
                    // callbacks no longer add anything.
                    CYTEZAInterfaces.Add(item);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            };

            // Repeats the close-off so it also happens when an exception skipped the first one.
            lock (sync)
            {
                accepting = false;
            }

            return CYTEZAInterfaces;
        }

    }
}
