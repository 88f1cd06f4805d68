namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// Where a channel of the WAGO PFC controller lies: the physical inputs and outputs, the
    /// controller program's inputs and outputs, or the flag (merker) area, each as whole registers
    /// or as single bits. The channel list editor names them in their short form.
    /// </summary>
    public enum ObjectType
    {
        PhysicalInputRegister,
        PhysicalOutputRegister,
        PfcInputRegister,
        PfcOutputRegister,
        MerkerFlagRegister,
        PhysicalInputBit,
        PhysicalOutputBit,
        PfcInputBit,
        PfcOutputBit,
        MerkerFlagBit,
        PhysicalIn = PhysicalInputRegister,
        PhysicalOut = PhysicalOutputRegister,
        PfcIn = PfcInputRegister,
        PfcOut = PfcOutputRegister,
        Flag = MerkerFlagRegister,
        PhysicalInBit = PhysicalInputBit,
        PhysicalOutBit = PhysicalOutputBit,
        PfcInBit = PfcInputBit,
        PfcOutBit = PfcOutputBit,
        FlagBit = MerkerFlagBit
    }
}
