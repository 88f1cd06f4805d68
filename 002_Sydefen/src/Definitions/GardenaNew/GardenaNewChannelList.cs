using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The garden devices of a GardenaNew component, by channel ID, with the connection the editor
    /// signs in with to import them and the names other channels already use.
    /// </summary>
    [Serializable]
    public class GardenaNewChannelList : SharedPropertyCandidateDictionary<GardenaNewChannel>, ICloneable
    {
        [XmlIgnore]
        public GardenaNewConnectionConfig ConnectionConfig { get; set; }

        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            GardenaNewChannelList clone = new GardenaNewChannelList();
            foreach (string key in Keys)
            {
                clone.Add(key, (GardenaNewChannel)this[key].Clone());
            }
            clone.ConnectionConfig = ConnectionConfig;
            clone.UnallowedNames = new StringList();
            clone.UnallowedNames.AddRange(UnallowedNames);
            return clone;
        }
    }
}
