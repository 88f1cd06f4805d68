using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.TTN
{
    /// <summary>
    /// The topics of the TTN component, by ID as text, with the component's connection (the
    /// editor lists the application's devices through it).
    /// </summary>
    [Serializable]
    public class TTNChannelList : SharedPropertyCandidateDictionary<TTNChannel>
    {
        [XmlIgnore]
        public TTNConnectionConfig Connection { get; set; }

        /// <summary>
        /// Names the editor must not give to a channel (kept by the editor's channel form).
        /// </summary>
        [XmlIgnore]
        public Sydefen.Definitions.Common.StringList UnallowedNames { get; set; } = new Sydefen.Definitions.Common.StringList();
    }
}
