using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// A sensor of the Hue bridge (switch, motion, temperature, light level, CLIP sensor, ...): its
    /// number and kind at the bridge; the entry's Name names its shared properties.
    /// </summary>
    [Serializable]
    public class PhillipsHueSensor : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// The sensor's number at the bridge.
        /// </summary>
        public int Number { get; set; }

        public string SensorName { get; set; } = "";

        public SensorTypes SensorType { get; set; }

        public string ManufacturerName { get; set; } = "";

        public string modelId { get; set; } = "";

        public string UniqueId { get; set; } = "";

        public string SwVersion { get; set; } = "";

        #region Last state reported by the bridge (not stored)

        /// <summary>
        /// When the bridge last reported a change of the sensor.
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
            PhillipsHueSensor other = isc as PhillipsHueSensor;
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
            return MemberwiseClone();
        }
    }
}
