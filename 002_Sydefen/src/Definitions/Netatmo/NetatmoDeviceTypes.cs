namespace Sydefen.Definitions.Netatmo
{
    /// <summary>
    /// Kinds of Netatmo weather station devices: the main station (indoor, with the base's
    /// measurements) and its modules (outdoor NAModule1, wind NAModule2, rain NAModule3, additional
    /// indoor NAModule4, any other).
    /// </summary>
    public enum NetatmoDeviceTypes
    {
        MainStation,
        ModuleOutdoor,
        ModuleWind,
        ModuleRain,
        ModuleIndoor,
        ModuleOther
    }
}
