/*
 * Modbus data areas; the plural aliases share values with the singular members, so ToString may
 * return either name.
 */
namespace Sydefen.ComponentUtils.Modbus
{
    public enum FunctionTarget
    {
        Coil,
        DiscreteInput,
        InputRegister,
        HoldingRegister,
        // The Modbus slave component's names.
        Coils = Coil,
        DiscreteInputs = DiscreteInput,
        HoldingRegisters = HoldingRegister
    }
}
