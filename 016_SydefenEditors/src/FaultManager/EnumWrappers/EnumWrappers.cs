/*
 * Wraps raw integer codes for triggers, message states, log users and priorities, so that anything
 * showing an object through ToString gets localized text from EnumLocalization. Each wrapper
 * stores the int in a settable property and maps it with a switch over the matching enum members
 * cast to int. An int that matches no member does not throw; it falls back to a fixed default
 * text.
 */
using Sydefen.Resources;

namespace Sydefen.Editors.FaultManager.EnumWrappers
{
    /// <summary>
    /// Holds a trigger code as an int, so it can come straight from stored data without an enum
    /// cast.
    /// </summary>
    public class TriggerEnumWrapper
    {
        public TriggerEnumWrapper(int trigger)
        {
            this.Trigger = trigger;
        }

        /// <summary>
        /// The property can be set, and ToString reads it on every call, so changing Trigger
        /// changes the displayed text.
        /// </summary>
        public int Trigger { get; set; }

        public override string ToString()
        {
            switch (Trigger)
            {
                case (int)Sydefen.Definitions.eTrigger.Na:
                    return EnumLocalization.FAULTMANAGER_TRIGGER_NA;
                case (int)Sydefen.Definitions.eTrigger.Triggered:
                    return EnumLocalization.FAULTMANAGER_TRIGGER_TRIGGERED;
                case (int)Sydefen.Definitions.eTrigger.Ended:
                    return EnumLocalization.FAULTMANAGER_TRIGGER_ENDED;
                case (int)Sydefen.Definitions.eTrigger.Parked:
                    return EnumLocalization.FAULTMANAGER_TRIGGER_PARKED;
                case (int)Sydefen.Definitions.eTrigger.Confirmed:
                    return EnumLocalization.FAULTMANAGER_TRIGGER_CONFIRMED;
                // Any other int, for example a negative code, displays the same text as Na.
                default:
                    return EnumLocalization.FAULTMANAGER_TRIGGER_NA;
            }
        }
    }

    /// <summary>
    /// Message-state wrapper; it maps three eMessageState members, fewer than the trigger wrapper's
    /// five.
    /// </summary>
    public class MessageStateEnumWrapper
    {
        public MessageStateEnumWrapper(int state)
        {
            this.State = state;
        }

        public int State { get; set; }

        public override string ToString()
        {
            switch (State)
            {
                case (int)Sydefen.Definitions.eMessageState.Na:
                    return EnumLocalization.FAULTMANAGER_MESSAGESTATE_NA;
                case (int)Sydefen.Definitions.eMessageState.Triggered:
                    return EnumLocalization.FAULTMANAGER_MESSAGESTATE_TRIGGERED;
                case (int)Sydefen.Definitions.eMessageState.Ended:
                    return EnumLocalization.FAULTMANAGER_MESSAGESTATE_ENDED;
                // Unmatched states display as Na.
                default:
                    return EnumLocalization.FAULTMANAGER_MESSAGESTATE_NA;
            }
        }
    }

    /// <summary>
    /// Maps the two eMalfunctionMessageLogUser members to the logged-user or requested-user label.
    /// </summary>
    public class MalfunctionMessageLogUserEnumWrapper
    {
        public MalfunctionMessageLogUserEnumWrapper(int user)
        {
            this.User = user;
        }

        public int User { get; set; }

        public override string ToString()
        {
            switch (User)
            {
                case (int)Sydefen.Definitions.FaultManager.eMalfunctionMessageLogUser.LoggedUser:
                    return EnumLocalization.FAULTMANAGER_LOGGED_USER;
                case (int)Sydefen.Definitions.FaultManager.eMalfunctionMessageLogUser.RequestedUser:
                    return EnumLocalization.FAULTMANAGER_REQUEST_USER_NAME;
                // Unknown user codes display as the logged-user label.
                default:
                    return EnumLocalization.FAULTMANAGER_LOGGED_USER;
            }
        }
    }

    /// <summary>
    /// Priority wrapper over four ePriority members.
    /// </summary>
    public class PriorityEnumWrapper
    {
        public PriorityEnumWrapper(int prio)
        {
            this.Prio = prio;
        }

        public int Prio { get; set; }

        public override string ToString()
        {
            switch (Prio)
            {
                case (int)Sydefen.Definitions.ePriority.High:
                    return EnumLocalization.PRIORITY_HIGH;
                case (int)Sydefen.Definitions.ePriority.Mid:
                    return EnumLocalization.PRIORITY_MID;
                case (int)Sydefen.Definitions.ePriority.Low:
                    return EnumLocalization.PRIORITY_LOW;
                case (int)Sydefen.Definitions.ePriority.Neutral:
                    return EnumLocalization.PRIORITY_NEUTRAL;
                // The fallback here is High, not Neutral, so an unmatched int displays as the
                // highest priority.
                default:
                    return EnumLocalization.PRIORITY_HIGH;
            }
        }
    }
}
