using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// A channel of the Modbus slave component: Count values of one value kind from Address on in
    /// one register table, which the master reads, writes or both; with BitAccess a point for
    /// each bit of its registers. Its last values are kept as a master channel's are.
    /// </summary>
    [Serializable]
    public class ModbusSlaveChannel : ModbusChannel
    {
        public RegisterType RegisterType { get; set; } = RegisterType.HoldingRegister;
        public AccessType AccessType { get; set; } = AccessType.ReadWrite;
        public bool BitAccess { get; set; }

        public override bool IsBitAccess()
        {
            return BitAccess;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            base.CopyFrom(isc);
            ModbusSlaveChannel other = isc as ModbusSlaveChannel;
            if (other != null)
            {
                RegisterType = other.RegisterType;
                AccessType = other.AccessType;
                BitAccess = other.BitAccess;
            }
        }
    }
}
