namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// Kinds of sensor of the Hue bridge, under the bridge's type names. The component's versions
    /// and the editor name some kinds differently; those names stand for the same value.
    /// </summary>
    public enum SensorTypes
    {
        Unknown,
        ZGPSwitch,
        ZLLSwitch,
        ZHASwitch,
        ZLLPresence,
        ZLLTemperature,
        ZLLLightLevel,
        ZGPLightLevel,
        Daylight,
        Geofence,
        CLIPOpenClose,
        CLIPPresence,
        CLIPTemperature,
        CLIPHumidity,
        CLIPLightlevel,
        CLIPGenericFlag,
        CLIPGenericStatus,
        /// <summary>
        /// A CLIP sensor of no kind above.
        /// </summary>
        GenericCLIP,
        /// <summary>
        /// Every kind (the editor's filter).
        /// </summary>
        All,

        Undertermined = Unknown,
        PhilipsTap = ZGPSwitch,
        TapSwitch = ZGPSwitch,
        DimmSwitch = ZLLSwitch,
        ZLLDimmer = ZLLSwitch,
        ZLLDaylight = Daylight,
        CLIPLightLevel = CLIPLightlevel,
        CLIPHuntudity = CLIPHumidity
    }
}
