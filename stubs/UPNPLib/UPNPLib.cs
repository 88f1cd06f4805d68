// Stand-in for the UPNPLib interop (Windows UPnP control point): the called members only, on the
// ManagedUPnP stand-in's control point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UPNPLib
{
    /// <summary>Finds a UPnP device on the network.</summary>
    public interface UPnPDeviceFinder
    {
        /// <summary>The device with this unique device name ("uuid:..."); null when none answers.</summary>
        UPnPDevice FindByUDN(string bstrUDN);
    }

    public interface UPnPDevice
    {
        UPnPServices Services { get; }
    }

    public interface UPnPServices : IEnumerable
    {
    }

    public interface UPnPService
    {
        string ServiceTypeIdentifier { get; }

        /// <summary>
        /// Calls an action with its in arguments (an object[] in order); the out arguments come back in
        /// pOutActionArgs as an object[], the action's return value as the result (null here).
        /// </summary>
        object InvokeAction(string bstrActionName, object vInActionArgs, ref object pOutActionArgs);
    }

    /// <summary>The device finder's class (what the interop creates for UPnPDeviceFinder).</summary>
    public class UPnPDeviceFinderClass : UPnPDeviceFinder
    {
        public UPnPDevice FindByUDN(string bstrUDN)
        {
            ManagedUPnP.Device device = ManagedUPnP.Discovery.FindDeviceByUDN(bstrUDN, ManagedUPnP.AddressFamilyFlags.IPvBoth);
            return device == null ? null : new DeviceAdapter(device);
        }

        private sealed class DeviceAdapter : UPnPDevice
        {
            private readonly ManagedUPnP.Device _Device;

            public DeviceAdapter(ManagedUPnP.Device device)
            {
                _Device = device;
            }

            public UPnPServices Services
            {
                get { return new ServicesAdapter(_Device.Services.Select(s => (UPnPService)new ServiceAdapter(s)).ToList()); }
            }
        }

        private sealed class ServicesAdapter : UPnPServices
        {
            private readonly List<UPnPService> _Services;

            public ServicesAdapter(List<UPnPService> services)
            {
                _Services = services;
            }

            public IEnumerator GetEnumerator()
            {
                return _Services.GetEnumerator();
            }
        }

        private sealed class ServiceAdapter : UPnPService
        {
            private readonly ManagedUPnP.Service _Service;

            public ServiceAdapter(ManagedUPnP.Service service)
            {
                _Service = service;
            }

            public string ServiceTypeIdentifier
            {
                get { return _Service.ServiceTypeIdentifier; }
            }

            public object InvokeAction(string bstrActionName, object vInActionArgs, ref object pOutActionArgs)
            {
                object[] inArgs = vInActionArgs as object[] ?? (vInActionArgs == null ? new object[0] : new object[] { vInActionArgs });
                pOutActionArgs = _Service.InvokeAction(bstrActionName, inArgs);
                return null;
            }
        }
    }
}
