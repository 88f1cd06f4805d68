/*
 * Lists protocol versions in ascending order, so integer comparisons follow version order.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum OCPPVersion
    {
        OCPP12,
        OCPP15,
        OCPP16,
        OCPP20
    }
}
