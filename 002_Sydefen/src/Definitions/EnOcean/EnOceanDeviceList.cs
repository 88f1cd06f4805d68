using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EnOcean
{
    /// <summary>
    /// The EnOcean component's devices, by ID; the component hands the editor its connection
    /// (not stored), with which the editor imports the gateway's devices.
    /// </summary>
    [Serializable]
    public class EnOceanDeviceList : SharedPropertyCandidateDictionary<EnOceanDevice>
    {
        [XmlIgnore]
        public ConnectionConfig Connection { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
