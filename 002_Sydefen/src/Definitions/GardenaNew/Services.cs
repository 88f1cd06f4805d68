namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The services of a garden device (the cloud's service types), under all the names the
    /// wrapper, the component, its trimmer and its info creator give them.
    /// </summary>
    public enum Services
    {
        COMMON,
        Device = COMMON,
        DEVICE,
        SENSOR,
        Sensor = SENSOR,
        MOWER,
        Mower = MOWER,
        gardena_smart_system__MOWER = MOWER,
        SMART_MOWER = MOWER,
        POWER_SOCKET,
        PowerSocket = POWER_SOCKET,
        gardena_smart_system__POWER_EQUIPMENT = POWER_SOCKET,
        VALVE,
        Valve = VALVE,
        gardena_smart_system__WATER_CONTROL = VALVE,
        POWER = VALVE,
        VALVE_SET,
        ValveSet = VALVE_SET,
        gardena_smart_system__CONNECT = VALVE_SET,
        LAWN_MOWER = VALVE_SET
    }
}
