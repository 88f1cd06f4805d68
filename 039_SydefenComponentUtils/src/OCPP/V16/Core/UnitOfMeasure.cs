/*
 * Holds the same seventeen units in the same order as SampledValueUnit, so each unit has the same
 * integer value in both enums, from Wh at 0 to Percent at 16.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum UnitOfMeasure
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
