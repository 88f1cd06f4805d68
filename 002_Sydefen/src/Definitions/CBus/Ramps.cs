namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// The ramp of a dimmed lighting group: its value is the C-Bus lighting command byte of a ramp
    /// over that time (see LightingCommands).
    /// </summary>
    public enum Ramps : byte
    {
        INSTANTANEOUS = 0x02,
        _4S = 0x0A,
        _8S = 0x12,
        _12S = 0x1A,
        _20S = 0x22,
        _30S = 0x2A,
        _40S = 0x32,
        _60S = 0x3A,
        _90S = 0x42,
        _120S = 0x4A,
        _180S = 0x52,
        _5M = 0x5A,
        _7M = 0x62,
        _10M = 0x6A,
        _15M = 0x72,
        _17M = 0x7A
    }
}
