/*
 * Transaction stop reasons from EmergencyStop (0, the default) to DeAuthorized (10), in
 * declaration order.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum Reason
    {
        EmergencyStop,
        EVDisconnected,
        HardReset,
        Local,
        Other,
        PowerLoss,
        Reboot,
        Remote,
        SoftReset,
        UnlockCommand,
        DeAuthorized
    }
}
