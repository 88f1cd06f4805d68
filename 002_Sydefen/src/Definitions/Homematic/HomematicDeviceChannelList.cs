using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// The devices, channels, datapoints and master values of the Homematic component, by ID. The
    /// component hands the editor its connection, its polling interval and whether master values
    /// are read (not stored with the list).
    /// </summary>
    [Serializable]
    public class HomematicDeviceChannelList : SharedPropertyCandidateDictionary<HomematicDeviceChannel>
    {
        [XmlIgnore]
        public ConnectionConfig Connection;

        [XmlIgnore]
        public int GlobalUpdateIntervall;

        [XmlIgnore]
        public bool ReadMasterValues;

        /// <summary>
        /// Names the editor must not give an entry (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
