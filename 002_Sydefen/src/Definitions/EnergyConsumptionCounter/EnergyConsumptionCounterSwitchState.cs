namespace Sydefen.Definitions.EnergyConsumptionCounter
{
    /// <summary>
    /// Last switch state an energy consumption counter received; Unknown until the first one.
    /// </summary>
    public enum EnergyConsumptionCounterSwitchState
    {
        Unknown,
        On,
        Off
    }
}
