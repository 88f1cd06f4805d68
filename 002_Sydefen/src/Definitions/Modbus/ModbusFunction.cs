namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The Modbus function a channel uses. Versions of the channel model name the same function
    /// differently (ReadCoils and COILS_READ, ...): such names are extra names of one value.
    /// </summary>
    public enum ModbusFunction
    {
        ReadCoils = 1,
        COILS_READ = ReadCoils,
        ReadDiscreteInputs = 2,
        DISCRETE_INPUT = ReadDiscreteInputs,
        ReadHoldingRegisters = 3,
        REGISTERS_OUTPUT_READ = ReadHoldingRegisters,
        ReadInputRegisters = 4,
        REGISTER_INPUT_READ = ReadInputRegisters,
        WriteSingleCoil = 5,
        COIL_WRITE = WriteSingleCoil,
        WriteSingleRegister = 6,
        REGISTER_OUTPUT_WRITE = WriteSingleRegister,
        WriteMultipleCoils = 15,
        COILS_WRITE = WriteMultipleCoils,
        WriteMultipleRegisters = 16,
        WriteMultipleRegister = WriteMultipleRegisters,
        REGISTERS_OUTPUT_WRITE = WriteMultipleRegisters,
        /// <summary>Bits of a holding register, written by mask (0x16).</summary>
        WriteHoldingRegisterBits = 22,
        BIT_ACCESS_IO_WRITE = WriteHoldingRegisterBits,
        /// <summary>Bits of an input register, read only.</summary>
        BIT_ACCESS_INPUT_READ = 100,
        SINGLE_BIT_ACCESS_INPUT_WRITE,
        READ_SERIAL_NUMBER,
        /// <summary>Read and written: single and multiple coils and registers.</summary>
        COIL_IO_WRITE,
        COILS_IO_WRITE,
        REGISTER_IO_WRITE,
        REGISTERS_IO_WRITE,
        InvertedReadInputRegisters,
        InvertedWriteSingleCoil,
        InvertedWriteMulitpleCoils,
        TcpComposer,
        TcpComposerInput,
        TcpComposerOk,
        TcpComposerStrict,

        // The generic Modbus device component's names: the standard functions and the written
        // functions that are also read back (preset, force, masking) are the values above.
        ReadCoilStatus = ReadCoils,
        ReadDiscreteInput = ReadDiscreteInputs,
        ForceSingleCoil = WriteSingleCoil,
        PresetSingleRegister = WriteSingleRegister,
        ForceMultipleCoils = WriteMultipleCoils,
        PresetMultipleRegisters = WriteMultipleRegisters,
        ForceSingleCoilUsingForce = COIL_IO_WRITE,
        ForceMultipleCoilsUsingForce = COILS_IO_WRITE,
        PresetSingleRegisterUsingPreset = REGISTER_IO_WRITE,
        PresetMultipleRegistersUsingPreset = REGISTERS_IO_WRITE,
        Masking = BIT_ACCESS_IO_WRITE,
        // read as input registers, read as holding registers, nothing to read
        ReadEventObject = 200,
        ReadDeviceIdentification,
        ResourceOperations,

        // The Modbus TCP/UDP and WAGO components' names: reads of discrete inputs, coils, input
        // registers (HOLD_READ) and holding registers (HOLD); writes of single and multiple coils
        // and registers, and the same read back ("with prefix"); bits of a holding register
        // (SINGLE_BIT_ACCESS); input registers read and a register written by mask (MASK_...).
        INPUT = ReadDiscreteInputs,
        COIL = ReadCoils,
        HOLD_READ = ReadInputRegisters,
        HOLD = ReadHoldingRegisters,
        SINGLE_COIL = WriteSingleCoil,
        MULTI_COIL = WriteMultipleCoils,
        SINGLE_REGISTER = WriteSingleRegister,
        MULTI_REGISTER = WriteMultipleRegisters,
        SINGLE_COIL_WITH_PREFIX = COIL_IO_WRITE,
        MULTI_COIL_WITH_PREFIX = COILS_IO_WRITE,
        SINGLE_REGISTER_WITH_PREFIX = REGISTER_IO_WRITE,
        MULTI_REGISTER_WITH_PREFIX = REGISTERS_IO_WRITE,
        SINGLE_BIT_ACCESS = BIT_ACCESS_IO_WRITE,
        MASK_READ_WITH_PREFIX = 300,
        MASK_WRITE_WITH_PREFIX,

        // The Modbus UDP component's names of the same functions.
        WriteSingleCoilModified = COIL_IO_WRITE,
        WriteMultipleCoilsModified = COILS_IO_WRITE,
        WriteSingleRegisterModified = REGISTER_IO_WRITE,
        WriteMultipleRegistersModified = REGISTERS_IO_WRITE,
        MaskWriteRegister = SINGLE_BIT_ACCESS,
        ReadInputRegistersModified = MASK_READ_WITH_PREFIX,
        WriteSingleBitInRegisterModified = MASK_WRITE_WITH_PREFIX,

        // The channel list editor's names: coils and holding registers written and read back,
        // bits of holding registers read and written, bits of input registers read; bits of
        // holding registers only read, or only written one register at a time.
        Special_SingleCoilReadWrite = COIL_IO_WRITE,
        Special_MultipleCoilsReadWrite = COILS_IO_WRITE,
        Special_SingleHoldingRegisterReadWrite = REGISTER_IO_WRITE,
        Special_MultipleHoldingRegistersReadWrite = REGISTERS_IO_WRITE,
        Special_HoldingRegistersBitReadWrite = BIT_ACCESS_IO_WRITE,
        Special_InputRegistersBitReadOnly = BIT_ACCESS_INPUT_READ,
        Special_ReadOnlyHoldingRegistersBitAccess = 400,
        Special_WriteOnlySingleHoldingRegisterBitAccess,

        // The WAGO PFC component's names: the standard functions; a coil or holding register
        // written and read back ("as single", the IO_WRITE functions), a bit of an input or a
        // holding register read ("as single": one bit), and a FIFO written.
        Read_Coils = ReadCoils,
        Read_Discrete_Inputs = ReadDiscreteInputs,
        Read_Holding_Registers = ReadHoldingRegisters,
        Read_Input_Registers = ReadInputRegisters,
        Write_Single_Coil = WriteSingleCoil,
        Write_Single_Register = WriteSingleRegister,
        Write_Multi_Coil = WriteMultipleCoils,
        Write_Multi_Register = WriteMultipleRegisters,
        WriteCoilAsSingle = COIL_IO_WRITE,
        WriteCoilsAsSingle = COILS_IO_WRITE,
        WriteHoldingRegistersAsSingle = REGISTER_IO_WRITE,
        WriteHoldingRegistersAsSingleMask = REGISTERS_IO_WRITE,
        ReadInputRegistersAsSingle = BIT_ACCESS_INPUT_READ,
        ReadHoldingRegistersAsSingle = Special_ReadOnlyHoldingRegistersBitAccess,
        WriteFIFO = 500,

        // The WAGO PFC channel list editor's names of the same functions.
        READ_COILS = ReadCoils,
        READ_DISCRETE_INPUTS = ReadDiscreteInputs,
        READ_HOLDING_REGISTERS = ReadHoldingRegisters,
        READ_INPUT_REGISTERS = ReadInputRegisters,
        WRITE_SINGLE_COIL = WriteSingleCoil,
        WRITE_SINGLE_REGISTER = WriteSingleRegister,
        WRITE_MULTIPLE_COILS = WriteMultipleCoils,
        WRITE_MULTIPLE_REGISTERS = WriteMultipleRegisters,
        READ_WRITE_SINGLE_COIL = COIL_IO_WRITE,
        READ_WRITE_MULTIPLE_COILS = COILS_IO_WRITE,
        READ_WRITE_SINGLE_HOLDING_REGISTER = REGISTER_IO_WRITE,
        READ_WRITE_MULTIPLE_HOLDING_REGISTERS = REGISTERS_IO_WRITE,
        READ_WRITE_SINGLE_BIT = BIT_ACCESS_IO_WRITE,
        READ_ONLY_SINGLE_BIT = BIT_ACCESS_INPUT_READ,
        READ_ONLY_SINGLE_HOLDING_BIT = Special_ReadOnlyHoldingRegistersBitAccess,
        WRITE_ONLY_SINGLE_BIT = SINGLE_BIT_ACCESS_INPUT_WRITE,

        // The Modbus slave's channel list editor's names of the functions a master uses for a
        // channel it reads and writes (its export to a master's channel list): written and read back.
        ReadCoils_WriteSingleCoil = COIL_IO_WRITE,
        ReadCoils_WriteMultipleCoils = COILS_IO_WRITE,
        ReadHoldingRegisters_WriteSingleRegister = REGISTER_IO_WRITE,
        ReadHoldingRegisters_WriteMultipleRegister = REGISTERS_IO_WRITE,

        // The OCPP client's channel list editor's names of the special functions.
        SPECIAL_SINGLE_COIL_RW_ACCESS = COIL_IO_WRITE,
        SPECIAL_MULTIPLE_COILS_RW_ACCESS = COILS_IO_WRITE,
        SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS = REGISTER_IO_WRITE,
        SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS = REGISTERS_IO_WRITE,
        SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS = BIT_ACCESS_IO_WRITE,
        SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS = BIT_ACCESS_INPUT_READ,
        SPECIAL_SINGLE_WO_BIT_ACCESS = Special_WriteOnlySingleHoldingRegisterBitAccess,
        SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS = Special_ReadOnlyHoldingRegistersBitAccess,

        // The BACnet server's channel list editor's names (its Modbus import): the standard reads,
        // the Modbus TCP writes read back, the mask write and the read/write of registers (0x17).
        ReadDiscreteInputStatus = ReadDiscreteInputs,
        ReadInputRegister = ReadInputRegisters,
        ReadHoldingRegister = ReadHoldingRegisters,
        ModbusTCPforceSingleCoil = COIL_IO_WRITE,
        ModbusTCPforceMultipleCoils = COILS_IO_WRITE,
        ModbusTCPpresetSingleRegister = REGISTER_IO_WRITE,
        ModbusTCPpresetMultipleRegisters = REGISTERS_IO_WRITE,
        ModbusTCPmaskWriteRegister = BIT_ACCESS_IO_WRITE,
        ModbusTCPreadWriteMultipleRegisters = 23
    }
}
