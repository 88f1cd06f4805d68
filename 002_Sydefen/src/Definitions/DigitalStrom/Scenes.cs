namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// digitalSTROM scene numbers the component calls: in the heating group the control modes
    /// 0 to 7 (off, comfort, economy, not used, night, holiday, cooling, cooling off), and the
    /// decrement and increment scenes (11, 12) a dimming step calls. The GroupScene_ names are the
    /// same heating scenes.
    /// </summary>
    public enum Scenes
    {
        Off = 0,
        Comfort = 1,
        Economy = 2,
        NotUsed = 3,
        Night = 4,
        Holiday = 5,
        Cooling = 6,
        CoolingOff = 7,
        DecreaseValue = 11,
        IncreaseValue = 12,

        GroupScene_Heating_ControlModeOff = Off,
        GroupScene_Heating_ControlModeComfort = Comfort,
        GroupScene_Heating_ControlModeEconomy = Economy,
        GroupScene_Heating_ControlModeNotUsed = NotUsed,
        GroupScene_Heating_ControlModeNight = Night,
        GroupScene_Heating_ControlModeHoliday = Holiday,
        GroupScene_Heating_ControlModeCooling = Cooling,
        GroupScene_Heating_ControlModeCoolingOff = CoolingOff
    }
}
