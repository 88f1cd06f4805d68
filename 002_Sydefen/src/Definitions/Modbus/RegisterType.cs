namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The register table of the Modbus slave that a channel serves: coils, discrete inputs,
    /// input registers or holding registers. Coils and DiscreteInputs are other names of the same
    /// tables.
    /// </summary>
    public enum RegisterType
    {
        Coil = 0,
        DiscreteInput = 1,
        InputRegister = 2,
        HoldingRegister = 3,
        Coils = Coil,
        DiscreteInputs = DiscreteInput
    }
}
