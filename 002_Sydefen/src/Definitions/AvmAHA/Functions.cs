namespace Sydefen.Definitions.AvmAHA
{
    /// <summary>
    /// Functions a device of the home automation interface has, as the bit numbers of its
    /// function bitmask. The component, its channel trimmer and the driver name them differently;
    /// the names of one function are one value.
    /// </summary>
    public enum Functions
    {
        Button = 5,
        SwitchButton = Button,
        SWITCH_DEVICE = Button,
        Hkr = 6,
        FunctionAVMHkr = Hkr,
        Powermeter = 7,
        PowerMeter = Powermeter,
        FunctionAVMPowermeter = Powermeter,
        Temperature = 8,
        TemperatureSensor = Temperature,
        FunctionAVMTemperaturesensor = Temperature,
        Switch = 9,
        SwitchableOutlet = Switch,
        FunctionAVMSwitch = Switch,
        Simpleonoff = 15,
        FunctionAVMOnoffPlug = Simpleonoff,
        Levelcontrol = 16,
        LevelControl = Levelcontrol,
        FunctionAVMDimmer = Levelcontrol,
        Colorcontrol = 17,
        ColorLamp = Colorcontrol,
        FunctionAVMColorLight = Colorcontrol,
        Humidity = 20,
        FunctionAVMHumidity = Humidity
    }
}
