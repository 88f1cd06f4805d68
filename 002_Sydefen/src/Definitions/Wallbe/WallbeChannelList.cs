using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Wallbe
{
    /// <summary>
    /// The charging stations of the Wallbe component, by name, with the account they are read
    /// with.
    /// </summary>
    [Serializable]
    public class WallbeChannelList : SharedPropertyCandidateDictionary<WallbeChannel>
    {
        /// <summary>
        /// The component's connection, set by the component (not stored with the list).
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public WallbeConnectionConfig _connection;
    }
}
