using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// A Home Connect appliance: its ID (haId) and what the cloud tells of it (name, type, brand,
    /// model, E-number), its programs, and at run time the selected and active program with their
    /// options and the options each program offers. Which states, settings, events, commands and
    /// options it has follows from its type: a key of a kind of appliance ("Dishcare.Dishwasher.",
    /// "Refrigeration.", ...) belongs to appliances of that kind, a common key ("BSH.Common.",
    /// "State.Common.") to all; the battery, charging and camera states to cleaning robots.
    /// </summary>
    [Serializable]
    public class HomeConnectChannel : RuntimeValueChannelEntry, ICloneable
    {
        #region Attributes
        private static readonly string[] RobotOnlyStates = { "BatteryLevel", "BatteryChargingState", "ChargingConnection", "CameraState" };

        [NonSerialized]
        private Dictionary<string, object> _Options;
        [NonSerialized]
        private Dictionary<string, List<string>> _AvailableOptions;
        #endregion Attributes

        #region Properties
        public int ID { get; set; }

        public string DeviceId { get; set; } = string.Empty;

        public string DeviceName { get; set; } = string.Empty;

        /// <summary>
        /// The appliance type of the cloud: Oven, Dishwasher, Washer, Dryer, WasherDryer,
        /// FridgeFreezer, Refrigerator, Freezer, WineCooler, CoffeeMaker, Hood, Hob, CleaningRobot, ...
        /// </summary>
        public string DeviceType { get; set; } = string.Empty;

        public string Brand { get; set; } = string.Empty;

        public string Vib { get; set; } = string.Empty;

        public string ENumber { get; set; } = string.Empty;

        public HomeConnectProgramList Programms { get; set; } = new HomeConnectProgramList();

        [XmlIgnore]
        public string SelectedProgram { get; set; } = string.Empty;

        [XmlIgnore]
        public string ActiveProgram { get; set; } = string.Empty;

        [XmlIgnore]
        public bool ProgramIsActive { get; set; }

        /// <summary>
        /// The availability of the programs has been read once.
        /// </summary>
        [XmlIgnore]
        public bool ProgramAvailabilitiesReadDone { get; set; }

        private Dictionary<string, object> Options
        {
            get { return _Options ?? (_Options = new Dictionary<string, object>()); }
        }

        private Dictionary<string, List<string>> AvailableOptions
        {
            get { return _AvailableOptions ?? (_AvailableOptions = new Dictionary<string, List<string>>()); }
        }
        #endregion Properties

        #region What the appliance supports
        public bool SupportsState(string key)
        {
            return Supports(key);
        }

        public bool SupportsSetting(string key)
        {
            return Supports(key);
        }

        public bool SupportsEvents(string key)
        {
            return Supports(key);
        }

        public bool SupportsCommand(string key)
        {
            return Supports(key);
        }

        /// <summary>
        /// An option ("option" or "option#value") the appliance's programs can have.
        /// </summary>
        public bool SupportsProgramOption(string key)
        {
            return Supports(key.Split('#')[0]);
        }

        private bool Supports(string key)
        {
            string type = DeviceType ?? string.Empty;
            string k = key.StartsWith("SpNameSuffix.") ? key.Substring("SpNameSuffix.".Length) : key;
            if (RobotOnlyStates.Any(s => k.EndsWith("Common." + s)))
            {
                return type == "CleaningRobot";
            }
            if (k.StartsWith("BSH.") || k.StartsWith("State.Common.") || k.StartsWith("SpNameSuffix_"))
            {
                return true;
            }
            if (k.Contains("Refrigeration."))
            {
                return type == "FridgeFreezer" || type == "Refrigerator" || type == "Freezer" || type == "WineCooler";
            }
            if (k.Contains("CleaningRobot."))
            {
                return type == "CleaningRobot";
            }
            if (k.Contains("CoffeeMaker."))
            {
                return type == "CoffeeMaker";
            }
            if (k.Contains("Dishwasher."))
            {
                return type == "Dishwasher";
            }
            if (k.Contains("Washer."))
            {
                return type == "Washer" || type == "WasherDryer";
            }
            if (k.Contains("Dryer."))
            {
                return type == "Dryer" || type == "WasherDryer";
            }
            if (k.Contains("Oven."))
            {
                return type == "Oven";
            }
            if (k.Contains("Cooking.Common.") || k.Contains("Cooking.Hood."))
            {
                return type == "Hood" || type == "Oven" || type == "Hob";
            }
            return false;
        }
        #endregion What the appliance supports

        #region Options
        /// <summary>
        /// Keeps the value of an option (of the selected or active program; the program is not
        /// told apart).
        /// </summary>
        public void SetOption(string key, object value, string programKey = null)
        {
            lock (Options)
            {
                Options[key] = value;
            }
        }

        /// <summary>
        /// The kept options the program offers (all kept options when its offer is not known).
        /// </summary>
        public Dictionary<string, object> GetOptions(string programKey)
        {
            List<string> available = GetAvailableOptionsForSelectedProgram(programKey);
            lock (Options)
            {
                return Options.Where(o => available == null || available.Contains(o.Key)).ToDictionary(o => o.Key, o => o.Value);
            }
        }

        /// <summary>
        /// The options sent with the start of the program: those it offers that have a value.
        /// </summary>
        public Dictionary<string, object> GetOptionsAvailableForStart(string programKey)
        {
            return GetOptions(programKey).Where(o => o.Value != null).ToDictionary(o => o.Key, o => o.Value);
        }

        public void SetAvailableOptionsForActiveProgram(string programKey, List<string> options)
        {
            lock (AvailableOptions)
            {
                AvailableOptions[programKey ?? string.Empty] = new List<string>(options);
            }
        }

        /// <summary>
        /// The options the program offers, null when not known yet.
        /// </summary>
        public List<string> GetAvailableOptionsForSelectedProgram(string programKey)
        {
            lock (AvailableOptions)
            {
                List<string> options;
                return AvailableOptions.TryGetValue(programKey ?? string.Empty, out options) ? new List<string>(options) : null;
            }
        }

        public List<string> GetAvailableOptionsForActiveProgram(string programKey)
        {
            return GetAvailableOptionsForSelectedProgram(programKey);
        }
        #endregion Options

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            HomeConnectChannel other = (HomeConnectChannel)isc;
            ID = other.ID;
            Name = other.Name;
            DeviceId = other.DeviceId;
            DeviceName = other.DeviceName;
            DeviceType = other.DeviceType;
            Brand = other.Brand;
            Vib = other.Vib;
            ENumber = other.ENumber;
            Programms = other.Programms;
        }

        public object Clone()
        {
            HomeConnectChannel clone = (HomeConnectChannel)MemberwiseClone();
            clone._Options = null;
            clone._AvailableOptions = null;
            return clone;
        }

        /// <summary>
        /// An appliance has data points of its own (states, settings, programs), not one of its name.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }
        #endregion ISharedPropertyCandidate
    }
}
