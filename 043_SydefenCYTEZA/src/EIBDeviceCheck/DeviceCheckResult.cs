/*
 * Device check result: answer received, device status and physical address, on top of
 * DeviceCheckMessage.
 */
namespace Sydefen.CYTEZA.EIBDeviceCheck
{
    public interface DeviceCheckResult : DeviceCheckMessage
    {
        bool AnswerReceived
        {
            get;
        }

        bool IsDeviceOk
        {
            get;
        }

        byte[] PhysAddr
        {
            get;
        }
    }
}
