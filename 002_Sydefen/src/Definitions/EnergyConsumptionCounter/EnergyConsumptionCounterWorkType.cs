namespace Sydefen.Definitions.EnergyConsumptionCounter
{
    /// <summary>
    /// Kind of consumer an energy consumption counter measures.
    /// </summary>
    public enum EnergyConsumptionCounterWorkType
    {
        ElectricEnergyPower,
        LiquidFlowRate
    }
}
