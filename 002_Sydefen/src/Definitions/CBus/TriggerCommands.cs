namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// Commands of the C-Bus trigger control application, with their command bytes: trigger min
    /// (0x01) and max (0x79), indicator kill (0x09) and the trigger event that carries an action
    /// (0x02). The serial interface and the C-Gate connection name them differently.
    /// </summary>
    public enum TriggerCommands : byte
    {
        ButtonSkipRepeat = 0x01,
        Trigger = 0x79,
        LabelOn = 0x09,
        DelayedTrigger = 0x02,

        TRIGGER_EVENT_OFF = ButtonSkipRepeat,
        TRIGGER_EVENT_ON = Trigger,
        TRIGGER_IND_KILL = LabelOn,
        TRIGGER_SCENE = DelayedTrigger
    }
}
