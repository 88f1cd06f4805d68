/*
 * Tells whether a sampled value is raw or signed data.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V16.Core
{    
    public enum ValueFormat
    {
        Raw,

        SignedData
    }
}
