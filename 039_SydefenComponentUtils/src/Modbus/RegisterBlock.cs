/*
 * Describes one register range by function, start address and count, and collects its channels in
 * a list that starts empty rather than null.
 */
using System.Collections.Generic;
using Sydefen.Definitions.Modbus;

namespace Sydefen.ComponentUtils.Modbus
{
    public class RegisterBlock
    {
        public ModbusFunction Function;
        public int StartAddress;
        public int Count;
        public List<ModbusChannel> Channels = new List<ModbusChannel>();
    }
}
