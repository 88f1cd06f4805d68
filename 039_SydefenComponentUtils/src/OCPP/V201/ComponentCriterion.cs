namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Component based criterion for monitor.
    /// </summary>
    public enum ComponentCriterion
    {
        /// <summary>
        /// State of a component that a monitoring report filters on.
        /// </summary>
        Active,
        Available,
        Enabled,
        Problem
    }
}
