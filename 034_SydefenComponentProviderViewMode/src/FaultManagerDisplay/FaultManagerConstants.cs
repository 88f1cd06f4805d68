/*
 * Declares the priority levels for fault messages, including an ended state, and the states a
 * fault manager message moves through.
 */
using Sydefen.Components.Resources;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public enum ExtendedMalfunctionMessagePriority
    {
        PRIORITY_HIGH,
        PRIORITY_MID,
        PRIORITY_LOW,
        PRIORITY_NEUTRAL,
        STATE_ENDED
    }

    public enum FaultManagerMessageState
    {
        Triggered,
        Confirmed,
        Parked,
        Ended
    }
}
