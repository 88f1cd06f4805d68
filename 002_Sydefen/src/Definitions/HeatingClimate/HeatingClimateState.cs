namespace Sydefen.Definitions.HeatingClimate
{
    /// <summary>
    /// Operating mode of a room temperature controller. The lower-case names are those of the
    /// controller profile lists, numbered as their bus values (1 eco ... 4 comfort); the other names
    /// are those of the heating/climate switch and stand for the same modes.
    /// </summary>
    public enum HeatingClimateState
    {
        undefined = 0,
        eco = 1,
        protection = 2,
        timer = 3,
        comfort = 4,

        Undefined = undefined,
        Comfort = comfort,
        Standby = eco,
        NightSetback = timer,
        HeatAndAntiFreezeProtection = protection,

        /// <summary>
        /// The heating/climate view's names (its clicks: comfort, standby, night, frost
        /// protection).
        /// </summary>
        UNKNOWN = undefined,
        COMFORT = comfort,
        HEATINGHEATING = eco,
        NIGHT = timer,
        ANTIFROST = protection,

        /// <summary>
        /// The heating/climate control's names (standby, night set-back, frost protection).
        /// </summary>
        STANDBY = eco,
        NIGHT_SET_BACK = timer,
        HEAT_ANTI_FREEZE = protection
    }
}
