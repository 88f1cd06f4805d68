namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// Function IDs of free@home channels (what a channel does), as the System Access Point gives
    /// them in its configuration (hexadecimal): the common sensors and actuators. Values are the
    /// free@home protocol's; a function ID not named here is shown by its number.
    /// </summary>
    public enum FunctionCodes
    {
        FID_SWITCH_SENSOR = 0x0000,
        FID_DIMMING_SENSOR = 0x0001,
        FID_BLIND_SENSOR = 0x0003,
        FID_SWITCH_ACTUATOR = 0x0007,
        FID_SHUTTER_ACTUATOR = 0x0009,
        FID_WINDOW_DOOR_SENSOR = 0x000F,
        FID_MOVEMENT_DETECTOR = 0x0011,
        FID_DIMMING_ACTUATOR = 0x0012
    }
}
