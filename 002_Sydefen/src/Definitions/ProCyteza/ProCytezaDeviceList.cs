using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// The zones, rooms and devices of a ProCyteza component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class ProCytezaDeviceList : SharedPropertyCandidateDictionary<ProCytezaDevice>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new entry (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            ProCytezaDeviceList copy = new ProCytezaDeviceList();
            foreach (ProCytezaDevice device in Values)
            {
                copy.Add(Convert.ToString(device.GetIdentifier()), (ProCytezaDevice)device.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
