namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// How the values of a consumption channel are read. The storage and the monitor name the
    /// kinds differently; the names of one kind are one value.
    /// </summary>
    public enum ConsumptionValueType
    {
        /// <summary>
        /// A meter reading that only grows; consumptions are the differences.
        /// </summary>
        Counter,
        cValueTypeCounter = Counter,

        /// <summary>
        /// Pulses (true values) counted; each interval stores the pulses it got.
        /// </summary>
        Periodical,
        cValueTypeSwitchCounter = Periodical,

        /// <summary>
        /// A value as it is (a power, a temperature), stored at each interval.
        /// </summary>
        Instantaneous,
        cValueTypeValue = Instantaneous,
        Power = Instantaneous,
        /// <summary>
        /// Values taken from an imported file only; such a channel has no budget.
        /// The monitor's view names it ReadOnly (kept out of its group's sum) and Text (shown without costs).
        /// </summary>
        ValueFile,
        ReadOnly = ValueFile,
        Text = ValueFile
    }
}
