using System;
using System.Collections.Generic;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EnOcean
{
    /// <summary>
    /// An EnOcean device of the component, by its ID: the gateway's id and friendly name of the
    /// device, its equipment profile (EEP, e.g. "F6-02-01") and the function groups of the
    /// profile, whose functions become data points. The last value of each function is kept by
    /// function group (not stored): a command sends its whole group.
    /// </summary>
    [Serializable]
    public class EnOceanDevice : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<string, Dictionary<string, string>> _Values;

        public int ID { get; set; }

        public string EnOceanDeviceId { get; set; } = "";

        public string EnOceanDeviceFriendlyId { get; set; } = "";

        public string Eep { get; set; } = "";

        public List<FunctionGroup> FunctionGroups { get; set; } = new List<FunctionGroup>();

        /// <summary>
        /// True when the device's EEP begins with the telegram type (RORG) of the main type.
        /// </summary>
        public bool IsEepOfType(EepMainTypes type)
        {
            string rorg = "";
            switch (type)
            {
                case EepMainTypes.RPS:
                    rorg = "F6";
                    break;
            }
            return !string.IsNullOrEmpty(Eep) && Eep.StartsWith(rorg, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keeps the value of a function of the group.
        /// </summary>
        public void AddOrUpdateKey(string functionGroup, string key, string value)
        {
            // Telegrams of the gateway and commands of the nets come on different threads.
            lock (this)
            {
                if (_Values == null)
                {
                    _Values = new Dictionary<string, Dictionary<string, string>>();
                }
                Dictionary<string, string> group;
                if (!_Values.TryGetValue(functionGroup, out group))
                {
                    group = new Dictionary<string, string>();
                    _Values[functionGroup] = group;
                }
                group[key] = value;
            }
        }

        /// <summary>
        /// The kept values of the group's functions (an empty set for a group without any).
        /// </summary>
        public Dictionary<string, string> GetValues(string functionGroup)
        {
            lock (this)
            {
                Dictionary<string, string> group;
                if (_Values != null && _Values.TryGetValue(functionGroup, out group))
                {
                    return new Dictionary<string, string>(group);
                }
                return new Dictionary<string, string>();
            }
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EnOceanDevice other = (EnOceanDevice)isc;
            ID = other.ID;
            Name = other.Name;
            EnOceanDeviceId = other.EnOceanDeviceId;
            EnOceanDeviceFriendlyId = other.EnOceanDeviceFriendlyId;
            Eep = other.Eep;
            FunctionGroups = new List<FunctionGroup>(other.FunctionGroups);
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
            EnOceanDevice clone = (EnOceanDevice)MemberwiseClone();
            clone.FunctionGroups = new List<FunctionGroup>(FunctionGroups);
            clone._Values = null;
            return clone;
        }

        /// <summary>
        /// The name (the editor sorts its rows by it).
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
