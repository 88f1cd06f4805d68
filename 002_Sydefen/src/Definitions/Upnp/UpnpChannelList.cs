using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Upnp
{
    /// <summary>
    /// The channels of a UPnP component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class UpnpChannelList : SharedPropertyCandidateDictionary<UpnpChannel>
    {
        /// <summary>
        /// Names the editor does not give a new channel.
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
