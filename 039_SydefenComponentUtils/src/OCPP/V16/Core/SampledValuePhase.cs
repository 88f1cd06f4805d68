using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.Core
{    
    /// <summary>
    /// Wire names such as "L1-N" hold a hyphen that a C# identifier cannot, so the EnumMember
    /// attributes carry the exact text while the member names drop it.
    /// </summary>
    public enum SampledValuePhase
    {
        
        [JsonProperty("L1")]
        L1,
        
        [JsonProperty("L2")]
        L2,
        
        [JsonProperty("L3")]
        L3,
        
        [JsonProperty("N")]
        N,
        
        [EnumMember(Value = "L1-N")]
        L1N,
        
        [EnumMember(Value = "L2-N")]
        L2N,
        
        [EnumMember(Value = "L3-N")]
        L3N,
        
        [EnumMember(Value = "L1-L2")]
        L1L2,
        
        [EnumMember(Value = "L2-L3")]
        L2L3,
        
        [EnumMember(Value = "L3-L1")]
        L3L1,
        
        /// <summary>
        /// Overall has no naming attribute, unlike every other member here.
        /// </summary>
        Overall
    }
}
