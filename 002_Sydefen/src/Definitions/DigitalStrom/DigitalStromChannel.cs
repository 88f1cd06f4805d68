using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// One channel of the digitalSTROM component: a device of the dSS (its dSUID, its zone, its
    /// groups, its sensor inputs and output channels), or the sensor value of a zone and group.
    /// The editor fills it from the dSS; the component's shared properties are named after it.
    /// </summary>
    [Serializable]
    public class DigitalStromChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// The entry's key in the channel list.
        /// </summary>
        public int ID { get; set; }

        public ChannelTypes ChannelType { get; set; } = ChannelTypes.UnspecifiedDevice;

        public string DeviceName { get; set; } = "";

        public string DeviceID { get; set; } = "";

        public string DeviceDSUID { get; set; } = "";

        public int ZoneId { get; set; }

        public string ZoneName { get; set; } = "";

        /// <summary>
        /// The device's groups: group number and name.
        /// </summary>
        [XmlIgnore]
        public Dictionary<long, string> Groups { get; set; } = new Dictionary<long, string>();

        /// <summary>
        /// The groups as a saved project holds them, "number;name" each (the XmlSerializer writes
        /// no dictionary).
        /// </summary>
        [XmlArray("Groups")]
        public string[] GroupEntries
        {
            get { return Groups.Select(g => g.Key + ";" + g.Value).ToArray(); }
            set
            {
                Groups = new Dictionary<long, string>();
                foreach (string entry in value ?? new string[0])
                {
                    long number;
                    int index = entry.IndexOf(';');
                    if (index > 0 && long.TryParse(entry.Substring(0, index), out number))
                    {
                        Groups[number] = entry.Substring(index + 1);
                    }
                }
            }
        }

        public int NoOfSensors { get; set; }

        /// <summary>
        /// The sensor type (DeviceSensorTypes) of each sensor input, by its index.
        /// </summary>
        public List<byte> SensorTypes { get; set; } = new List<byte>();

        public bool PollSensors { get; set; }

        public List<string> OutputChannels { get; set; } = new List<string>();

        /// <summary>
        /// What the dSS last said of the device (not kept in the configuration).
        /// </summary>
        [XmlIgnore]
        public bool Present;

        [XmlIgnore]
        public DateTime LastDiscovered;

        [XmlIgnore]
        public DateTime InactiveSince;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DigitalStromChannel other = (DigitalStromChannel)isc;
            Name = other.Name;
            ID = other.ID;
            ChannelType = other.ChannelType;
            DeviceName = other.DeviceName;
            DeviceID = other.DeviceID;
            DeviceDSUID = other.DeviceDSUID;
            ZoneId = other.ZoneId;
            ZoneName = other.ZoneName;
            Groups = new Dictionary<long, string>(other.Groups);
            NoOfSensors = other.NoOfSensors;
            SensorTypes = new List<byte>(other.SensorTypes);
            PollSensors = other.PollSensors;
            OutputChannels = new List<string>(other.OutputChannels);
            Present = other.Present;
            LastDiscovered = other.LastDiscovered;
            InactiveSince = other.InactiveSince;
        }

        public object Clone()
        {
            DigitalStromChannel copy = new DigitalStromChannel();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
