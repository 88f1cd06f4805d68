using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Netatmo
{
    /// <summary>
    /// The Netatmo devices of the component, by their ID.
    /// </summary>
    [Serializable]
    public class NetatmoDeviceList : SharedPropertyCandidateDictionary<NetatmoDevice>
    {
        /// <summary>
        /// The component's connection, which the editor signs in with to read the account's devices.
        /// </summary>
        public Connection _Connection { get; set; }

        /// <summary>
        /// Names a device may not take (the component's other data points).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
