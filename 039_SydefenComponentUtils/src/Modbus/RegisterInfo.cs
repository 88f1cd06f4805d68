/*
 * Pairs a register number with its ModbusChannel, both set once in the constructor.
 */
using Sydefen.Definitions.Modbus;

namespace Sydefen.ComponentUtils.Modbus
{
    class RegisterInfo
    {
        public int Register;
        public ModbusChannel Channel;
        public RegisterInfo(int register, ModbusChannel channel)
        {
            Register = register;
            Channel = channel;
        }
    }
}
