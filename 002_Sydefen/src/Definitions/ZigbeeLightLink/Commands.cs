namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// Commands the component queues for the gateway: a lamp's or group's state, effect or alert,
    /// a scene recalled. The
    /// older handlers queue them under the TURN_... names: each stands for the same value.
    /// </summary>
    public enum Commands
    {
        SetLamp,
        SetGroup,
        SetLampEffect,
        SetGroupEffect,
        SetLampAlert,
        SetGroupAlert,
        CallScene,

        TURN_ON_OFF = SetLamp,
        TURN_GROUP_ON_OFF = SetGroup,
        TURN_ON_OFF_EFFECT = SetLampEffect,
        TURN_COLOR_LOOP = SetGroupEffect,
        TURN_LAMP_ALERT = SetLampAlert,
        TURN_GROUP_ALERT = SetGroupAlert
    }
}
