using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// A port of a GlobalCache gateway: IR codes and serial text are sent to its address
    /// (/api/v1/&lt;Address&gt;/sendir or /sendserial).
    /// </summary>
    [Serializable]
    public class GlobalCacheConnector : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// Address of the port in the gateway's API path.
        /// </summary>
        public string Address { get; set; } = string.Empty;

        /// <summary>
        /// Address of the port's configuration, as the gateway lists it.
        /// </summary>
        public string ConfigAddress { get; set; } = string.Empty;

        public GlobalCacheConnectorTypes ConnectorType { get; set; }

        /// <summary>
        /// The connector is found in its list by its ID, so a rename keeps its shared properties.
        /// </summary>
        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            GlobalCacheConnector other = (GlobalCacheConnector)isc;
            ID = other.ID;
            Name = other.Name;
            Address = other.Address;
            ConfigAddress = other.ConfigAddress;
            ConnectorType = other.ConnectorType;
        }

        /// <summary>
        /// A connector's shared properties only trigger a send: they send nothing.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            GlobalCacheConnector copy = new GlobalCacheConnector();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }
    }
}
