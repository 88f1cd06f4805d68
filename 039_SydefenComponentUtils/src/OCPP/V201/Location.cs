/*
 * Names a place on the charger or vehicle: body, cable, EV, inlet or outlet.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Location
    {
        Body,
        Cable,
        EV,
        Inlet,
        Outlet
    }
}
