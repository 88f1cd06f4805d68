using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Chirp
{
    /// <summary>
    /// A LoRaWAN gateway of the ChirpStack server whose data and statistics the Chirp component
    /// shows: its ID and its name on the server.
    /// </summary>
    [Serializable]
    public class ChirpGateway : SharedPropertyCandidateEntry, ICloneable
    {
        #region Properties
        public int ID { get; set; }

        public string GatewayId { get; set; } = string.Empty;

        public string GatewayName { get; set; } = string.Empty;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ChirpGateway other = (ChirpGateway)isc;
            ID = other.ID;
            Name = other.Name;
            GatewayId = other.GatewayId;
            GatewayName = other.GatewayName;
        }

        /// <summary>
        /// A gateway has data points of its own (location, statistics), not one of its name.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
        #endregion ISharedPropertyCandidate
    }
}
