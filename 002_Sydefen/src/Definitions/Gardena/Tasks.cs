namespace Sydefen.Definitions.Gardena
{
    /// <summary>
    /// The commands of the garden devices, under the names of the wrapper and of the component.
    /// </summary>
    public enum Tasks
    {
        ON,
        WaterOutlet_Command_Override = ON,
        OFF,
        WaterOutlet_Command_CancelOverride = OFF,
        MOWER_START_DURATION,
        RoboticMower_Command_StartOverrideTimer = MOWER_START_DURATION,
        MOWER_PARK_UNTIL_FURTHER_NOTICE,
        RoboticMower_Command_ParkUntilNextNotice = MOWER_PARK_UNTIL_FURTHER_NOTICE,
        MOWER_PARK_UNTIL_NEXT_TIMER,
        RoboticMower_Command_ParkUntilNextTimer = MOWER_PARK_UNTIL_NEXT_TIMER,
        MOWER_START_RESUME_SCHEDULE,
        RoboticMower_Command_ResumeSchedule = MOWER_START_RESUME_SCHEDULE,
        SENSOR_AMBIENT_TEMPERATURE,
        Command_MeassureAmbientTemperature = SENSOR_AMBIENT_TEMPERATURE,
        SENSOR_LIGHT,
        Command_MeassureLight = SENSOR_LIGHT,
        SENSOR_SOIL_HUMIDITY,
        Command_MeassureSoilHumidity = SENSOR_SOIL_HUMIDITY,
        SENSOR_SOIL_TEMPERATURE,
        Command_MeassureSoilTemperature = SENSOR_SOIL_TEMPERATURE
    }
}
