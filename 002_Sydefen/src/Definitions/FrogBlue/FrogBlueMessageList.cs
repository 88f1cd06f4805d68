using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// The FrogBlue component's messages, by ID; the component hands the editor its connection
    /// (not stored), with which the editor asks the stick.
    /// </summary>
    [Serializable]
    public class FrogBlueMessageList : SharedPropertyCandidateDictionary<FrogBlueMessage>
    {
        [XmlIgnore]
        public ConnectionConfig Connection { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
