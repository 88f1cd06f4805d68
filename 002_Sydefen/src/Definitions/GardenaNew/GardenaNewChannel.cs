using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// A garden device of the cloud's second API: its ID, location (site) and its services, each
    /// with the IDs of its instances (a device may hold several valves); the services decide its
    /// data points.
    /// </summary>
    [Serializable]
    public class GardenaNewChannel : RuntimeValueChannelEntry, ICloneable
    {
        public int ID { get; set; }

        public string DeviceId { get; set; } = string.Empty;

        public string LocationName { get; set; } = string.Empty;

        public string LocationId { get; set; } = string.Empty;

        [XmlIgnore]
        public Dictionary<Services, List<string>> Services { get; set; } = new Dictionary<Services, List<string>>();

        /// <summary>
        /// The services as a saved solution holds them.
        /// </summary>
        public GardenaNewService[] ServiceList
        {
            get { return Services.Select(s => new GardenaNewService { Service = s.Key, Ids = new List<string>(s.Value) }).ToArray(); }
            set { Services = (value ?? new GardenaNewService[0]).ToDictionary(s => s.Service, s => new List<string>(s.Ids)); }
        }

        /// <summary>
        /// How many instances of the service the device has when it has more than one (their data
        /// points are numbered), null else.
        /// </summary>
        public int? NumberOfServiceInstances(Services service)
        {
            List<string> ids;
            if (Services.TryGetValue(service, out ids) && ids.Count > 1)
            {
                return ids.Count;
            }
            return null;
        }

        /// <summary>
        /// The services as the editor shows them: "SERVICE:id id;SERVICE:id".
        /// </summary>
        public string GetServicesAsCsv()
        {
            return string.Join(";", Services.Select(s => HelperFunctions.GetServiceName(s.Key) + ":" + string.Join(" ", s.Value)));
        }

        public Dictionary<Services, List<string>> GetServicesListFromCsv(string csv)
        {
            Dictionary<Services, List<string>> services = new Dictionary<Services, List<string>>();
            foreach (string entry in (csv ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                Services service;
                if (Enum.TryParse(parts[0].Trim(), out service))
                {
                    services[service] = parts.Length > 1 ? parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
                }
            }
            return services;
        }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            GardenaNewChannel channel = (GardenaNewChannel)isc;
            Name = channel.Name;
            ID = channel.ID;
            DeviceId = channel.DeviceId;
            LocationName = channel.LocationName;
            LocationId = channel.LocationId;
            Services = channel.Services.ToDictionary(s => s.Key, s => new List<string>(s.Value));
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            GardenaNewChannel clone = new GardenaNewChannel();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }
    }
}
