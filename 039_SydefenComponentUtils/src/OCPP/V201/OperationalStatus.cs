/*
 * Says whether a unit is operative; Inoperative is 0, so it is the default value.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum OperationalStatus
    {
        Inoperative,
        Operative
    }
}
