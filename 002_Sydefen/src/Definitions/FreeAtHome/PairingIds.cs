namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// Pairing IDs of free@home datapoints (what a datapoint carries), as the System Access Point
    /// gives them in its configuration: the common ones of switches, dimmers and blinds. Values
    /// are the free@home protocol's; a pairing ID not named here is shown by its number.
    /// </summary>
    public enum PairingIds
    {
        AL_SWITCH_ON_OFF = 0x0001,
        AL_RELATIVE_SET_VALUE_CONTROL = 0x0010,
        AL_ABSOLUTE_SET_VALUE_CONTROL = 0x0011,
        AL_MOVE_UP_DOWN = 0x0020,
        AL_STOP_STEP_UP_DOWN = 0x0021,
        AL_SET_ABSOLUTE_POSITION_BLINDS_PERCENTAGE = 0x0023,
        AL_INFO_ON_OFF = 0x0100,
        AL_INFO_ACTUAL_DIMMING_VALUE = 0x0110,
        AL_INFO_MOVE_UP_DOWN = 0x0120,
        AL_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE = 0x0121
    }
}
