using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// A Z-Wave device of the gateway: its id there, name, room, parent and hierarchical name
    /// (which names its data points), its command classes, the gateway's actions (name and number
    /// of arguments) and properties, and the number of buttons of a scene controller.
    /// </summary>
    [Serializable]
    public class ZWaveDevice : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        public int ParentId { get; set; } = -1;

        public string HierarchicalName { get; set; } = "";

        public int ZWaveDeviceId { get; set; }

        public int ZWaveAssociatedRoomId { get; set; }

        public int NumberOfSubChannels { get; set; }

        public List<CommandClasses> CommandClassList { get; set; } = new List<CommandClasses>();

        /// <summary>
        /// The gateway's interfaces of the device (e.g. "zwave", "battery", "power").
        /// </summary>
        public List<string> FibaroInterfaces { get; set; } = new List<string>();

        /// <summary>
        /// The gateway's actions of the device by name, with their number of arguments.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, int> FibaroActions { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// FibaroActions as the XML stores them ("name=count").
        /// </summary>
        [XmlArray("FibaroActions")]
        public string[] FibaroActionsText
        {
            get { return FibaroActions.Select(a => a.Key + "=" + a.Value).ToArray(); }
            set
            {
                FibaroActions = new Dictionary<string, int>();
                foreach (string entry in value ?? new string[0])
                {
                    int at = entry.LastIndexOf('=');
                    int count;
                    if (at > 0 && int.TryParse(entry.Substring(at + 1), out count))
                    {
                        FibaroActions[entry.Substring(0, at)] = count;
                    }
                }
            }
        }

        public List<string> FibaroProperties { get; set; } = new List<string>();

        public string GetActionsAsCsv()
        {
            return string.Join(";", FibaroActions.Select(a => a.Key + "=" + a.Value));
        }

        public string GetInterfacesAsCsv()
        {
            return string.Join(";", CommandClassList.Select(c => ((int)c).ToString()).Concat(FibaroProperties));
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ZWaveDevice other = isc as ZWaveDevice;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            ParentId = other.ParentId;
            HierarchicalName = other.HierarchicalName;
            ZWaveDeviceId = other.ZWaveDeviceId;
            ZWaveAssociatedRoomId = other.ZWaveAssociatedRoomId;
            NumberOfSubChannels = other.NumberOfSubChannels;
            CommandClassList = new List<CommandClasses>(other.CommandClassList);
            FibaroInterfaces = new List<string>(other.FibaroInterfaces);
            FibaroActions = new Dictionary<string, int>(other.FibaroActions);
            FibaroProperties = new List<string>(other.FibaroProperties);
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            ZWaveDevice clone = (ZWaveDevice)MemberwiseClone();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
