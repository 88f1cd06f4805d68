/*
 * Names four VPN protocols: IKEv2, IPSec, L2TP and PPTP.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum VPNType
    {
        IKEv2,
        IPSec,
        L2TP,
        PPTP
    }
}
