using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Source of the charging limit.\r\nValues defined in Appendix as ChargingLimitSourceEnumType
    /// </summary>    
    public enum ChargingLimitSource
    {
        /// <summary>
        /// Only this fixed set of names may be sent as a charging limit source.
        /// </summary>
        EMS,

        Other,
         
        SO,
        
        CSO
    }
}
