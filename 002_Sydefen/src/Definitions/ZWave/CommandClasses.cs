using System;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// Z-Wave command classes of a device that decide which data points it gets, by their
    /// standard Z-Wave numbers. The trimmer and the info creator name them differently (the
    /// info creator's CLASS_ names pair with the trimmer's by the data points they guard).
    /// SensorAlarmArmControl and MeterEnergy are the Home Center's own kinds (arming, energy
    /// meter), which have no Z-Wave number; they take numbers above the byte range.
    /// </summary>
    [Serializable]
    public enum CommandClasses
    {
        Meter = 0x32,
        BasicWindowCovering = 0x50,
        CentralScene = 0x5B,

        /// <summary>
        /// The editor's name of the scene controller's class (its buttons).
        /// </summary>
        SceneActivation = CentralScene,
        Alarm = 0x71,
        Battery = 0x80,
        WakeUp = 0x84,
        Version = 0x86,
        SensorAlarm = 0x9C,
        SensorAlarmArmControl = 0x1001,
        MeterEnergy = 0x1002,

        CLASS_FIBARO_BINARY_SENSOR = SensorAlarm,
        CLASS_FIBARO_ARM_DISARM = SensorAlarmArmControl,
        CLASS_VERSION = Version,
        CLASS_BATTERY = Battery,
        CLASS_FIBARO_TAMPER_SENSOR = Alarm,
        CLASS_WAKE_UP = WakeUp,
        CLASS_POWERLEVEL = Meter,
        CLASS_METER = MeterEnergy,
        CLASS_SCENE_ACTIVATION = CentralScene,
    }
}
