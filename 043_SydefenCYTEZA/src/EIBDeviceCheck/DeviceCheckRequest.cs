/*
 * Describes a device check request, exposing only the target's physical address.
 */
namespace Sydefen.CYTEZA.EIBDeviceCheck
{
    public interface DeviceCheckRequest
    {
        byte[] PhysAddr
        {
            get;
        }
    }
}
