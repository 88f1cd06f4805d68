using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.LightwareModular
{
    /// <summary>
    /// The devices of the Lightware modular component, by serial number.
    /// </summary>
    [Serializable]
    public class LightwareModularDeviceList : SharedPropertyCandidateDictionary<LightwareModularDevice>, ICloneable
    {
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// A copy of the list with copies of its devices.
        /// </summary>
        public object Clone()
        {
            LightwareModularDeviceList clone = new LightwareModularDeviceList();
            foreach (LightwareModularDevice device in Values)
            {
                clone.AddCandidate((LightwareModularDevice)device.Clone());
            }
            clone.UnallowedNames.AddRange(UnallowedNames);
            return clone;
        }
    }
}
