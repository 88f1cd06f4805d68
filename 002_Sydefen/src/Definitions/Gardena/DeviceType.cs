namespace Sydefen.Definitions.Gardena
{
    /// <summary>
    /// The kinds of garden devices, by the cloud's category (the mower also under the names the
    /// component and its trimmer give it).
    /// </summary>
    public enum DeviceType
    {
        Other,
        Gateway,
        MowingMachine,
        MOWER = MowingMachine,
        SILENO_City = MowingMachine,
        Sensor,
        WaterControl,
        Pump
    }
}
