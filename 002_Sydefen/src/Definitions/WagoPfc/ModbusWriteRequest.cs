using System;

namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// A value the WAGO PFC (first version) component writes to a channel of the controller,
    /// queued until its write thread sends it.
    /// </summary>
    public class ModbusWriteRequest
    {
        public WagoPfcChannel channel;
        public object value;
        public int registerNumber;
    }
}
