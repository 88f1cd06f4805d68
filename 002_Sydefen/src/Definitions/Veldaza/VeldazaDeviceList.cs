using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// The zones, rooms and devices of a Veldaza component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class VeldazaDeviceList : SharedPropertyCandidateDictionary<VeldazaDevice>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new entry (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            VeldazaDeviceList copy = new VeldazaDeviceList();
            foreach (VeldazaDevice device in Values)
            {
                copy.Add(Convert.ToString(device.GetIdentifier()), (VeldazaDevice)device.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
