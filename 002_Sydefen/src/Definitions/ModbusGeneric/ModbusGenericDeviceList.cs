using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ModbusGeneric
{
    /// <summary>
    /// The devices of a generic Modbus component, found by their name.
    /// </summary>
    [Serializable]
    public class ModbusGenericDeviceList : SharedPropertyCandidateDictionary<ModbusGenericDevice>
    {
    }
}
