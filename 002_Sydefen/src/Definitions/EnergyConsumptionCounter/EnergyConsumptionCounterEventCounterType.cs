namespace Sydefen.Definitions.EnergyConsumptionCounter
{
    /// <summary>
    /// The event counters of an energy consumption counter: every switch telegram, every change
    /// of the switch state, every start of a measurement.
    /// </summary>
    public enum EnergyConsumptionCounterEventCounterType
    {
        All,
        StateChange,
        NewMeassurement
    }
}
