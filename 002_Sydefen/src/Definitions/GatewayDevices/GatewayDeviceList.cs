using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GatewayDevices
{
    /// <summary>
    /// The zones, rooms and devices of a REST gateway component (ProCyteza, Veldaza), found by their
    /// ID as text.
    /// </summary>
    [Serializable]
    public abstract class GatewayDeviceList<TList, TDevice> : SharedPropertyCandidateDictionary<TDevice>, ICloneable
        where TList : GatewayDeviceList<TList, TDevice>, new()
        where TDevice : class, ISharedPropertyCandidate, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new entry (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            TList copy = new TList();
            foreach (TDevice device in Values)
            {
                copy.Add(Convert.ToString(device.GetIdentifier()), (TDevice)device.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
