using System;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// State of a fault message (triggered or ended), and as flags its confirmations: which
    /// states are confirmed (a message's ConfirmationState) or have to be (a definition's
    /// MessageConfirmation). The files name them in several ways; each set of names is one value.
    /// </summary>
    [Flags]
    public enum MalfunctionMessageState
    {
        NONE = 0,
        TriggerMessage = 1,
        EndMessage = 2,

        UNDEFINED = NONE,
        TRIGGERED = TriggerMessage,
        Active = TriggerMessage,
        ALARM_END = EndMessage,
        FINISHED = EndMessage,

        /// <summary>
        /// The display's confirmation choices: the trigger, the end, and both.
        /// </summary>
        INACTIVE = TriggerMessage,
        CONFIRMED = EndMessage,
        Confirmed = CONFIRMED,
        ACTIVE = TriggerMessage | EndMessage,
        /// <summary>
        /// Trigger and end are confirmed by the user (the editor's default for a new message).
        /// </summary>
        CanBeSignaled = TriggerMessage | EndMessage,

        /// <summary>
        /// A message the fault manager gave up (its definition was removed).
        /// </summary>
        MMS_CANCELED = 4
    }
}
