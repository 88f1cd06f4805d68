/*
 * Lists the units a sampled meter value may carry; Wh is 0 and Percent is 16.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum SampledValueUnit
    {
        Wh,
        KWh,
        Varh,
        Kvarh,
        W,
        KW,
        VA,
        KVA,
        Var,
        Kvar,
        A,
        V,
        K,
        Celcius,
        Celsius,
        Fahrenheit,
        Percent
    }
}
