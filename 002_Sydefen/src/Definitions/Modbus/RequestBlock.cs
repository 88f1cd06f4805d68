using System.Collections.Generic;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Channels of one device and read function whose addresses follow one another, read with
    /// one request: from StartAddress (-1 while the block is empty), Count registers or bits.
    /// </summary>
    public class RequestBlock
    {
        public int StartAddress { get; set; } = -1;
        public int Count { get; set; }
        public ModbusFunction Function { get; set; }
        public List<ModbusChannel> ChannelList { get; set; } = new List<ModbusChannel>();
    }
}
