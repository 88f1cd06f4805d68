namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Kinds of entries of a ProCyteza device list: zones and rooms group the devices; each device
    /// kind gets its own data points. The list trimmer names some kinds otherwise (LightDimmable,
    /// Shutter, Thermostat, ContactSensor); the component names the thermostat Thermostate. The
    /// analog and digital sensors get no data points.
    /// </summary>
    public enum ProCytezaDeviceTypes
    {
        Zone = 0,
        Room = 1,
        Light = 2,
        Switch = 3,
        Blind = 4,
        Thermostat = 5,
        Scene = 6,
        AnalogSensor = 7,
        DigitalSensor = 8,

        LightDimmable = Light,
        Shutter = Blind,
        Thermostate = Thermostat,
        ContactSensor = Scene
    }
}
