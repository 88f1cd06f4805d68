// Plain stand-in for the IXXAT VCI 3 .NET API: the VCI server, device manager, devices and the bus access layer.
// The VCI server (driver) and its CAN cards are not on this machine: VciServer.GetDeviceManager throws
// VciException, as the real API does when the VCI is not installed, so callers report "no VCI device installed".
using System;
using System.Collections;

namespace Ixxat.Vci3
{
    public class VciException : Exception
    {
        public VciException(string message) : base(message) { }
    }

    public static class VciServer
    {
        /// <summary>Always throws: the VCI server is not installed.</summary>
        public static IVciDeviceManager GetDeviceManager()
        {
            throw new VciException("The IXXAT VCI server is not installed on this machine.");
        }
    }

    public interface IVciDeviceManager : IDisposable
    {
        IVciDeviceList GetDeviceList();
    }

    public interface IVciDeviceList : IEnumerable, IDisposable
    {
    }

    public enum VciBusType { Reserved = 0, Can = 1, Lin = 2, FlexRay = 3 }

    /// <summary>One bus controller of a device.</summary>
    public struct VciCtrlInfo
    {
        public VciCtrlInfo(VciBusType busType, ushort controllerType) : this() { BusType = busType; ControllerType = controllerType; }

        public VciBusType BusType { get; private set; }
        public ushort ControllerType { get; private set; }
    }

    public interface IVciDevice : IDisposable
    {
        string Description { get; }
        /// <summary>A Guid, or a string holding the serial number.</summary>
        object UniqueHardwareId { get; }
        VciCtrlInfo[] Equipment { get; }
        Bal.IBalObject OpenBusAccessLayer();
    }
}

namespace Ixxat.Vci3.Bal
{
    public interface IBalObject : IDisposable
    {
        /// <summary>Opens a socket of the given interface type (ICanChannel, ICanControl, ...) on a bus.</summary>
        object OpenSocket(byte portNumber, Type socketType);
    }
}
