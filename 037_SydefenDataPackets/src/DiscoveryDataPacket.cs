/*
 * Serializable description of a server for discovery: machine, solution and project names, the
 * communication and download addresses with their binding type strings, the HTTPS switch, the REST
 * port and the server version. ServerVersion starts as an empty string when built with new, while
 * every other string member starts null.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class DiscoveryDataPacket
    {
        [DataMember]
        public string ComputerName { get; set; }

        [DataMember]
        public string SolutionName { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string CommunicationServerAddress { get; set; }

        [DataMember]
        public string DownloadServerAddress { get; set; }

        [DataMember]
        public string CommunicationBindingType { get; set; }

        [DataMember]
        public string DownloadBindingType { get; set; }

        [DataMember]
        public bool HttpSecure { get; set; }

        [DataMember]
        public int RestPort { get; set; }

        [DataMember]
        public string ServerVersion { get; set; } = string.Empty;
    }
}
