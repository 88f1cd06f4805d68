namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// How a program of an appliance can be run from outside: not at all, only selected, only
    /// started, or selected and started.
    /// </summary>
    public enum ExecutionTypes
    {
        EXECUTION_NONE,
        EXECUTION_SELECTONLY,
        EXECUTION_STARTONLY,
        EXECUTION_SELECTANDSTART
    }
}
