using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The channels of a Modbus slave component, found by their number as text.
    /// </summary>
    [Serializable]
    public class ModbusSlaveChannelList : SharedPropertyCandidateDictionary<ModbusSlaveChannel>, ICloneable
    {
        /// <summary>Names the editor does not give a new channel.</summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The slave's device (unit) ID, which the channel list editor gives the channels it exports.
        /// </summary>
        public byte DeviceId { get; set; } = 1;

        public object Clone()
        {
            ModbusSlaveChannelList copy = new ModbusSlaveChannelList();
            copy.DeviceId = DeviceId;
            foreach (ModbusSlaveChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (ModbusSlaveChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
