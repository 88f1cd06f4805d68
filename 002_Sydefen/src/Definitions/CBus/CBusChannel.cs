using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// A group of a C-Bus network: its network (name, number, address, interface and the route of
    /// bridges to it), application and group address, what the component makes of it (GroupType),
    /// the ramp of a dimmed light and the tags (scenes, variable values) of a trigger group or
    /// network variable. The component gives it shared properties by its group type (the name
    /// followed by "#ON/OFF", "#POSITION", ...); LastValue and RampTarget hold the last level seen.
    /// </summary>
    [Serializable]
    public class CBusChannel : SharedPropertyCandidateEntry, ICloneable
    {
        #region Properties
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public string NetworkName { get; set; } = string.Empty;
        public byte NetworkNumber { get; set; }
        public byte NetworkAddress { get; set; }
        /// <summary>Addresses of the networks on the way to the group, the group's network last.</summary>
        public byte[] NetworkRoute { get; set; } = new byte[] { 0 };
        public InterfaceTypes NetworkInterfaceType { get; set; } = InterfaceTypes.UNKNOWN;
        public string NetworkInterfaceAddress { get; set; } = string.Empty;
        public string ApplicationName { get; set; } = string.Empty;
        public byte ApplicationAddress { get; set; } = 0x38;
        public string GroupName { get; set; } = string.Empty;
        public byte GroupAddress { get; set; }
        public GroupTypes GroupType { get; set; } = GroupTypes.Switching;
        public Ramps DimmRamp { get; set; } = Ramps.INSTANTANEOUS;

        /// <summary>Tags of the group by their number (scenes of a trigger group, values of a network variable).</summary>
        [XmlIgnore]
        public Dictionary<byte, string> Tags { get; set; } = new Dictionary<byte, string>();

        /// <summary>The tags as the XML serializer writes them.</summary>
        public SerializableLongStringKeyValuePair[] TagList
        {
            get
            {
                List<SerializableLongStringKeyValuePair> list = new List<SerializableLongStringKeyValuePair>();
                foreach (KeyValuePair<byte, string> tag in Tags)
                {
                    list.Add(new SerializableLongStringKeyValuePair(new KeyValuePair<long, string>(tag.Key, tag.Value)));
                }
                return list.ToArray();
            }
            set
            {
                Tags = new Dictionary<byte, string>();
                if (value != null)
                {
                    foreach (SerializableLongStringKeyValuePair tag in value)
                    {
                        Tags[(byte)tag.Key] = tag.Value;
                    }
                }
            }
        }
        #endregion Properties

        #region Runtime state
        /// <summary>The last level of the group seen on the bus (0..255).</summary>
        [XmlIgnore]
        public byte LastValue { get; set; }
        /// <summary>The level the group ramps to.</summary>
        [XmlIgnore]
        public byte RampTarget { get; set; }
        #endregion Runtime state

        /// <summary>The lighting applications are 0x30..0x5F.</summary>
        public bool IsLightingApplication()
        {
            return ApplicationAddress >= 0x30 && ApplicationAddress <= 0x5F;
        }

        /// <summary>
        /// The network as the channel names show it: name(number|address - interface->interface address);
        /// "Network" for a channel not taken from a project.
        /// </summary>
        public static string GetNetworkString(CBusChannel channel)
        {
            if (channel == null)
                return "Network";
            return channel.NetworkName + "(" + channel.NetworkNumber + "|" + channel.NetworkAddress + " - " + channel.NetworkInterfaceType + "->" + channel.NetworkInterfaceAddress + ")";
        }

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            CBusChannel c = (CBusChannel)isc;
            Name = c.Name;
            ID = c.ID;
            NetworkName = c.NetworkName;
            NetworkNumber = c.NetworkNumber;
            NetworkAddress = c.NetworkAddress;
            NetworkRoute = c.NetworkRoute == null ? null : (byte[])c.NetworkRoute.Clone();
            NetworkInterfaceType = c.NetworkInterfaceType;
            NetworkInterfaceAddress = c.NetworkInterfaceAddress;
            ApplicationName = c.ApplicationName;
            ApplicationAddress = c.ApplicationAddress;
            GroupName = c.GroupName;
            GroupAddress = c.GroupAddress;
            GroupType = c.GroupType;
            DimmRamp = c.DimmRamp;
            Tags = new Dictionary<byte, string>(c.Tags);
        }

        /// <summary>The channel's points are made by the component from its group type.</summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            CBusChannel c = new CBusChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
