namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// The actions the appliance cloud offers, under all the names the component and the editor use
    /// for them.
    /// </summary>
    public enum Actions
    {
        DeviceName,
        SetDeviceName = DeviceName,
        Power,
        PowerOnOff = Power,
        Light,
        Ventilation,
        VentilationStep = Ventilation,
        Process,
        ProcessAction = Process,
        Processaction = Process,
        ProgramID,
        ProgramId = ProgramID,
        TargetTemperature,
        StartTime,
        Duration = StartTime,
        ProgramStart = StartTime
    }
}
