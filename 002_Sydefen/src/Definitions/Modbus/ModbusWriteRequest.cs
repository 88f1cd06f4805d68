using System;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// A value queued for writing to a channel: the register within the channel, for bit access
    /// the bit and the masks of a mask write.
    /// </summary>
    public class ModbusWriteRequest
    {
        public ModbusChannel channel;
        public object value;
        public int registerNumber;
        public int bitNumber;
        public UInt16 bitAccessAndMask;
        public UInt16 bitAccessOrMask;
        /// <summary>The LOGO! register written (the LOGO! component's requests name no channel).</summary>
        public SiemensLogo.RegisterInfo registerInfo;
    }
}
