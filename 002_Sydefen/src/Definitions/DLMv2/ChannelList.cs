using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// The channels of the load management by ID (a renamed channel stays one).
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>
    {
        /// <summary>
        /// Names a new channel may not take (the component's other data points), set by the
        /// component for the editor.
        /// </summary>
        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
