/*
 * Cable is 0 here but Outlet is 0 in SampledValueLocation.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum Location
    {
        Cable,
        EV,
        Inlet,
        Outlet,
        Body 
    }
}
