using System;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// When a fault message is mailed or printed by itself. The editor and the display name the
    /// four events differently; each pair of names is one value (the numbers are eTrigger's).
    /// The print settings of the display choose priorities instead.
    /// </summary>
    [Flags]
    public enum MalfunctionMessageAutoTrigger
    {
        NONE = 0,
        None = NONE,
        NotApplicable = NONE,

        AlarmTriggered = 1,
        AlarmEnded = 2,
        AlarmParked = 4,
        AlarmConfirmed = 8,

        CreateNew = AlarmTriggered,
        NoCommunication = AlarmEnded,
        ConfirmationLost = AlarmParked,
        ChangedFromLimitUnknown = AlarmConfirmed,

        PRIO_HIGH = 16,
        PRIO_MEDIUM = 32,
        PRIO_LOW = 64,
        PRIO_NEUTRAL = 128
    }
}
