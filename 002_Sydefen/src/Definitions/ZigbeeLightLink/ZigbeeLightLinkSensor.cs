using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// A sensor of the gateway (switch, motion, temperature, light level, CLIP sensor, ...): its
    /// number and kind at the gateway; the entry's Name names its shared properties.
    /// </summary>
    [Serializable]
    public class ZigbeeLightLinkSensor : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// The sensor's number at the gateway.
        /// </summary>
        public int Number { get; set; }

        public string SensorName { get; set; } = "";

        public SensorTypes SensorType { get; set; }

        public string ManufacturerName { get; set; } = "";

        public string modelId { get; set; } = "";

        public string UniqueId { get; set; } = "";

        public string SwVersion { get; set; } = "";

        /// <summary>
        /// Buttons of a switch, and the points (switches) of each button, that get data points.
        /// </summary>
        public int NumberOfButtons { get; set; }

        public int NumberOfSwitchesPerButton { get; set; }

        #region Last state reported by the gateway (not stored)

        /// <summary>
        /// When the gateway last reported a change of the sensor.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime LastChange { get; set; } = DateTime.MinValue;

        /// <summary>
        /// The last button event of a switch.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int? LastState { get; set; }

        /// <summary>
        /// The last values of the sensor's state (light level, dark, daylight, presence, ...) and
        /// configuration (sensitivity, its maximum).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public object LastValue { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public object LastValue2 { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public object LastValue3 { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public object LastConfigValue1 { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public object LastConfigValue2 { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public sbyte Battery { get; set; } = -1;

        #endregion

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ZigbeeLightLinkSensor other = isc as ZigbeeLightLinkSensor;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            Number = other.Number;
            SensorName = other.SensorName;
            SensorType = other.SensorType;
            ManufacturerName = other.ManufacturerName;
            modelId = other.modelId;
            UniqueId = other.UniqueId;
            SwVersion = other.SwVersion;
            NumberOfButtons = other.NumberOfButtons;
            NumberOfSwitchesPerButton = other.NumberOfSwitchesPerButton;
        }

        /// <summary>
        /// Flips the toggle state of a switch's button and point (not stored) and returns the new
        /// state; the first press gives true.
        /// </summary>
        public bool ChangeToggleState(int button, int channel)
        {
            string key = button + "_" + channel;
            bool state;
            _ToggleStates.TryGetValue(key, out state);
            _ToggleStates[key] = !state;
            return !state;
        }

        [NonSerialized]
        private Dictionary<string, bool> _ToggleStates = new Dictionary<string, bool>();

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
            ZigbeeLightLinkSensor clone = (ZigbeeLightLinkSensor)MemberwiseClone();
            clone._ToggleStates = new Dictionary<string, bool>(_ToggleStates);
            return clone;
        }
    }
}
