using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// The device control commands of a CIM component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class DeviceControlCommandList : SharedPropertyCandidateDictionary<DeviceControlCommand>, ICloneable
    {
        public object Clone()
        {
            DeviceControlCommandList copy = new DeviceControlCommandList();
            foreach (DeviceControlCommand command in Values)
            {
                copy.Add(Convert.ToString(command.GetIdentifier()), (DeviceControlCommand)command.Clone());
            }
            return copy;
        }
    }
}
