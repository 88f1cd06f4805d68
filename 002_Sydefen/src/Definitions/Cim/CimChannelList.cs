using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// The CIM server's tree entries, found by their ID as text, with the device control commands
    /// their capabilities name (the trimmer reads them from the new list).
    /// </summary>
    [Serializable]
    public class CimChannelList : SharedPropertyCandidateDictionary<CimChannel>, ICloneable
    {
        public DeviceControlCommandList DeviceControlCommands { get; set; } = new DeviceControlCommandList();

        /// <summary>
        /// Names the editor must not give to an entry (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            CimChannelList copy = new CimChannelList();
            foreach (CimChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (CimChannel)channel.Clone());
            }
            copy.DeviceControlCommands = (DeviceControlCommandList)DeviceControlCommands.Clone();
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
