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

        /// <summary>
        /// The id of the device's parent device on the Home Center.
        /// </summary>
        public int ZWaveParentId { get; set; }

        public int ZWaveAssociatedRoomId { get; set; }

        public int NumberOfSubChannels { get; set; }

        public List<CommandClasses> CommandClassList { get; set; } = new List<CommandClasses>();

        /// <summary>
        /// The gateway's interfaces of the device (e.g. "zwave", "battery", "power").
        /// </summary>
        public List<string> FibaroInterfaceList { get; set; } = new List<string>();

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

        // The editor shows the lists as text, entries separated by ';' (action names hold commas).
        public string GetActionsAsCsv()
        {
            return string.Join(";", FibaroActions.Select(a => a.Key + "=" + a.Value));
        }

        public string GetInterfacesAsCsv()
        {
            return string.Join(";", FibaroInterfaceList);
        }

        public string GetPropertiesAsCsv()
        {
            return string.Join(";", FibaroProperties);
        }

        public string GetCommandClassesAsCsv()
        {
            return string.Join(";", CommandClassList.Select(c => ((int)c).ToString()));
        }

        public Dictionary<string, int> GetActionsFromCsv(string csv)
        {
            Dictionary<string, int> actions = new Dictionary<string, int>();
            foreach (string entry in Split(csv))
            {
                int at = entry.LastIndexOf('=');
                int count;
                if (at > 0 && int.TryParse(entry.Substring(at + 1), out count))
                {
                    actions[entry.Substring(0, at)] = count;
                }
            }
            return actions;
        }

        public List<string> GetInterfaceListFromCsv(string csv)
        {
            return Split(csv);
        }

        public List<string> GetPropertiesFromCsv(string csv)
        {
            return Split(csv);
        }

        public List<CommandClasses> GetCommandClassesFromCsv(string csv)
        {
            List<CommandClasses> classes = new List<CommandClasses>();
            foreach (string entry in Split(csv))
            {
                int number;
                if (int.TryParse(entry, out number))
                {
                    classes.Add((CommandClasses)number);
                }
            }
            return classes;
        }

        /// <summary>
        /// The command classes the Home Center's interfaces of the device stand for (no file lists
        /// them; these are the interface names the Home Center reports): any Z-Wave device has
        /// its version, "battery", "zwaveWakeup", "power", "energy", "zwaveAlarm" (alarm sensor),
        /// "fibaroAlarmArm" (arming), "fibaroBreached", "tamper", and "zwaveSceneActivation" or
        /// "zwaveCentralScene" (scene controller buttons).
        /// </summary>
        public List<CommandClasses> GetCommandClassesFromFibaroInterfaces()
        {
            List<CommandClasses> classes = new List<CommandClasses>();
            foreach (string face in FibaroInterfaceList)
            {
                CommandClasses? found = null;
                switch (face)
                {
                    case "zwave": found = CommandClasses.Version; break;
                    case "battery": found = CommandClasses.Battery; break;
                    case "zwaveWakeup": found = CommandClasses.WakeUp; break;
                    case "power": found = CommandClasses.Meter; break;
                    case "energy": found = CommandClasses.MeterEnergy; break;
                    case "zwaveAlarm": found = CommandClasses.SensorAlarm; break;
                    case "fibaroAlarmArm": found = CommandClasses.SensorAlarmArmControl; break;
                    case "fibaroBreached": found = CommandClasses.BasicWindowCovering; break;
                    case "tamper": found = CommandClasses.Alarm; break;
                    case "zwaveSceneActivation":
                    case "zwaveCentralScene": found = CommandClasses.CentralScene; break;
                }
                if (found.HasValue && !classes.Contains(found.Value))
                {
                    classes.Add(found.Value);
                }
            }
            return classes;
        }

        private static List<string> Split(string csv)
        {
            return (csv ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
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
            ZWaveParentId = other.ZWaveParentId;
            ZWaveAssociatedRoomId = other.ZWaveAssociatedRoomId;
            NumberOfSubChannels = other.NumberOfSubChannels;
            CommandClassList = new List<CommandClasses>(other.CommandClassList);
            FibaroInterfaceList = new List<string>(other.FibaroInterfaceList);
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
