/*
 * Names what a cost figure measures: emissions, relative price or renewable share.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum CostKind
    {
        CarbonDioxideEmission,
        RelativePricePercentage,
        RenewableGenerationPercentage
    }
}
