using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// An external OCPP backend to which the local controller forwards the messages of a charge
    /// point (as a proxy): its url (the station id is appended), the credentials (or the station
    /// id as user), the certificates and how the proxy treats the backend's settings. Its three
    /// switches (backend required, transparent, local authorization) are shared properties of the
    /// component, named after the backend's Name.
    /// </summary>
    [Serializable]
    public class OCPPProxyConfig : SharedPropertyCandidateEntry, ICloneable
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// The number a charge point refers to the backend by (OCPPChannel.ProxyBackendId).
        /// </summary>
        public int ID { get; set; }

        public string Url { get; set; } = "";

        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        /// <summary>
        /// The station id is sent as user name instead of User.
        /// </summary>
        public bool UseIdAsUser { get; set; } = false;

        public string BackendCertificateFile { get; set; } = "";

        public string ClientCertificateFile { get; set; } = "";

        /// <summary>
        /// The backend's certificate loaded from BackendCertificateFile at connection time.
        /// </summary>
        [XmlIgnore]
        public X509Certificate2 ServerCert { get; set; }

        /// <summary>
        /// Without a backend connection the charge point is disconnected too.
        /// </summary>
        public bool BackendRequired { get; set; } = false;

        /// <summary>
        /// Shortest time in seconds between two periodic meter values forwarded to the backend.
        /// </summary>
        public int MeterUpdateInterval { get; set; } = 0;

        /// <summary>
        /// A heartbeat interval the backend sets is taken even when it is longer than the local one.
        /// </summary>
        public bool UseBackendDefinedHeartbeat { get; set; } = false;

        /// <summary>
        /// Transactions of the stations on this backend are authorized here.
        /// </summary>
        public bool LocalAuthorization { get; set; } = false;

        /// <summary>
        /// Every message of this backend goes to the stations unchanged.
        /// </summary>
        public bool FullTransparentProxy { get; set; } = false;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(bool) };
        }

        /// <summary>
        /// Takes the other backend's settings; its shared property ID stays.
        /// </summary>
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            OCPPProxyConfig c = (OCPPProxyConfig)isc;
            Id = c.Id;
            ID = c.ID;
            Name = c.Name;
            Url = c.Url;
            User = c.User;
            Password = c.Password;
            UseIdAsUser = c.UseIdAsUser;
            BackendCertificateFile = c.BackendCertificateFile;
            ClientCertificateFile = c.ClientCertificateFile;
            BackendRequired = c.BackendRequired;
            MeterUpdateInterval = c.MeterUpdateInterval;
            UseBackendDefinedHeartbeat = c.UseBackendDefinedHeartbeat;
            LocalAuthorization = c.LocalAuthorization;
            FullTransparentProxy = c.FullTransparentProxy;
        }

        public object Clone()
        {
            OCPPProxyConfig clone = (OCPPProxyConfig)MemberwiseClone();
            clone.ServerCert = null;
            return clone;
        }
    }
}
