using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Tesla
{
    /// <summary>
    /// The cars of the Tesla component, by their ID; the editor reads the account's cars through
    /// the component's connection.
    /// </summary>
    [Serializable]
    public class TeslaVehicleList : SharedPropertyCandidateDictionary<TeslaVehicle>
    {
        [XmlIgnore]
        public TeslaConnection Connection { get; set; } = new TeslaConnection();
    }
}
