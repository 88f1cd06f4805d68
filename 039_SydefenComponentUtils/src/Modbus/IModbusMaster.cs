/*
 * Contract of a Modbus master: open, close and reconnect checks, port listing, and reads and
 * writes of coils, discrete inputs and registers by unit id and start address. Every read or write
 * returns a Result; the multiple writes and all reads have a twin taking an extra offset, and
 * reads take the destination array from the caller.
 */
using System;

namespace Sydefen.ComponentUtils.Modbus
{
    internal interface IModbusMaster
    {
        event ConnectionEventReceivedDelegate OnConnection;
        bool Open(out string resultString);
        void Close(Guid? subscriberGuid);
        bool IsConnected();
        bool CheckAndReenableConnection();

        string[] GetPortNames();
        string GetLastErrorString();

        Result WriteSingleCoil(byte unitId, ushort address, bool coil);
        /// <summary>
        /// Registers are signed short here, so a raw value such as 40000 must be cast unchecked to
        /// short, giving -25536.
        /// </summary>
        Result WriteSingleRegister(byte unitId, ushort address, short register);
        Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset);
        Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils);
        Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset);
        Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, short[] registers);
        /// <summary>
        /// Modbus mask write sets the register to (current AND andMask) OR (orMask AND NOT
        /// andMask); with current 0x00FF, andMask 0x00F0 and orMask 0x0003 the result is 0x00F3.
        /// </summary>
        Result MaskWriteRegister(byte unitId, ushort address, ushort andMask, ushort orMask);

        Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] discreteInputs);
        Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] discreteInputs, int offset);
        Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset);
        Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils);
        Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset);
        Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, short[] registers);
        Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset);
        Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, short[] registers);
    }
}
