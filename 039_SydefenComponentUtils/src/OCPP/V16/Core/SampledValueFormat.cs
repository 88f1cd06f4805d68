/*
 * How a sampled value is encoded; Raw is 0 and the default.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum SampledValueFormat
    {
        Raw,
        SignedData 
    }
}
