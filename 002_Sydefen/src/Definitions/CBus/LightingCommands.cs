namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// Commands of the C-Bus lighting application, with their command bytes: on, off, terminate
    /// ramp and the ramps to a level over a time (the rate is in the command byte). The serial
    /// interface and the C-Gate connection name them differently; both names stand for one byte.
    /// </summary>
    public enum LightingCommands : byte
    {
        Off = 0x01,
        On = 0x79,
        TerminateRamp = 0x09,
        RampInstant = 0x02,
        Ramp4s = 0x0A,
        Ramp8s = 0x12,
        Ramp12s = 0x1A,
        Ramp20s = 0x22,
        Ramp30s = 0x2A,
        Ramp40s = 0x32,
        Ramp60s = 0x3A,
        Ramp90s = 0x42,
        Ramp120s = 0x4A,
        Ramp180s = 0x52,
        Ramp300s = 0x5A,
        Ramp420s = 0x62,
        Ramp600s = 0x6A,
        Ramp900s = 0x72,
        Ramp1020s = 0x7A,

        LIGHT_OFF = Off,
        LIGHT_ON = On,
        LIGHT_RAMP_OFF_NOW = TerminateRamp,
        LIGHT_RAMP_INSTANT = RampInstant,
        LIGHT_RAMP_4S = Ramp4s,
        LIGHT_RAMP_8S = Ramp8s,
        LIGHT_RAMP_12S = Ramp12s,
        LIGHT_RAMP_20S = Ramp20s,
        LIGHT_RAMP_30S = Ramp30s,
        LIGHT_RAMP_40S = Ramp40s,
        LIGHT_RAMP_60S = Ramp60s,
        LIGHT_RAMP_2MIN = Ramp120s,
        LIGHT_RAMP_3MIN = Ramp180s,
        LIGHT_RAMP_5MIN = Ramp300s,
        LIGHT_RAMP_7MIN = Ramp420s,
        LIGHT_RAMP_10MIN = Ramp600s,
        LIGHT_RAMP_15MIN = Ramp900s,
        LIGHT_RAMP_17MIN = Ramp1020s
    }
}
