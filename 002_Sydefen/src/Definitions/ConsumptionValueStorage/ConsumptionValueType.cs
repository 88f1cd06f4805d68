namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// How the values of a consumption channel are read.
    /// </summary>
    public enum ConsumptionValueType
    {
        /// <summary>
        /// A meter reading that only grows; consumptions are the differences.
        /// </summary>
        Counter
    }
}
