using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The users (ID tags) of a charging component by ID. The component hands its stations to the
    /// editor with it (not saved), so the editor can offer them as allowed charge points.
    /// </summary>
    [Serializable]
    public class IdTagChannelList : SharedPropertyCandidateDictionary<IdTagChannel>
    {
        /// <summary>
        /// The stations of the component (a DLMv2 or OCPP channel list), set by the component.
        /// </summary>
        [XmlIgnore]
        public object Stations { get; set; }

        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
