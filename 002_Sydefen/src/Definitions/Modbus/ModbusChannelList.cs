using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The channels of a Modbus master component, found by their number as text.
    /// </summary>
    [Serializable]
    public class ModbusChannelList : SharedPropertyCandidateDictionary<ModbusChannel>, ICloneable
    {
        /// <summary>
        /// Names the channel list editor does not give a new channel (the component's other
        /// shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// A new list with copies of the channels.
        /// </summary>
        public object Clone()
        {
            ModbusChannelList copy = new ModbusChannelList();
            foreach (ModbusChannel channel in Values)
            {
                ModbusChannel c = new ModbusChannel();
                c.CopyFrom(channel);
                c.SPID = channel.SPID;
                copy.Add(Convert.ToString(c.GetIdentifier()), c);
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
