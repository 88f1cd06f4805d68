/*
 * Outlet is 0 here but Cable is 0 in Location; convert by name.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum SampledValueLocation
    {
        Outlet,
        Cable,
        EV,
        Inlet,
        Body 
    }
}
