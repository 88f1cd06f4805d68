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

        public object Clone()
        {
            ModbusSlaveChannelList copy = new ModbusSlaveChannelList();
            foreach (ModbusSlaveChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (ModbusSlaveChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
