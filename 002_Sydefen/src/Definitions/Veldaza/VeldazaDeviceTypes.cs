namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Kinds of entries of a Veldaza device list: zones and rooms group the devices; each device
    /// kind gets its own data points. The capitalised names are the ones the component and the
    /// editor give; the upper-case names (the list trimmer's) name the same kinds.
    /// </summary>
    public enum VeldazaDeviceTypes
    {
        UNKNOWN = 0,
        Zone = 1,
        Room = 2,
        Light = 3,
        Switch = 4,
        Blind = 5,
        Thermostat = 6,
        Scene = 7,
        CURTAIN = 8,

        ROOM = Room,
        LIGHT = Light,
        RGBLIGHT = Light,
        SWITCH = Switch,
        BLIND = Blind,
        THERMOSTAT = Thermostat,
        PUSHBUTTON = Scene
    }
}
