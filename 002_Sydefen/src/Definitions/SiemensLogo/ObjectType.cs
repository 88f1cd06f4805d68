namespace Sydefen.Definitions.SiemensLogo
{
    /// <summary>
    /// The areas of a LOGO! controller read over Modbus: analog inputs, flags (Merker) and outputs,
    /// digital inputs, flags and outputs, variable memory bits and words. The Slm_ names are the
    /// connection info's names of the same areas.
    /// </summary>
    public enum ObjectType
    {
        AnalogInput,
        AnalogMerker,
        AnalogOutput,
        DigitalInput,
        DigitalMerker,
        DigitalOutput,
        VariableBit,
        VariableWord,
        Slm_AnalogInput = AnalogInput,
        Slm_AnalogMerker = AnalogMerker,
        Slm_AnalogOutput = AnalogOutput,
        Slm_DigitalInput = DigitalInput,
        Slm_DigitalMerker = DigitalMerker,
        Slm_DigitalOutput = DigitalOutput,
        Slm_VariableBit = VariableBit,
        Slm_VariableWord = VariableWord
    }
}
