using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// A lamp of the Hue bridge that the component controls: its number at the bridge, its name
    /// and kind there; the entry's Name names its shared properties (Name#Suffix).
    /// </summary>
    [Serializable]
    public class PhillipsHueChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The lamp's number at the bridge.
        /// </summary>
        public int Number { get; set; }

        public string LampName { get; set; } = "";

        public string LampType { get; set; } = "";

        /// <summary>
        /// The bridge's type of the lamp ("Extended color light", "On/Off plug-in unit", ...).
        /// </summary>
        public string Type { get; set; } = "";

        public bool SupportColor { get; set; }

        public int ColorTemperature { get; set; }

        public string ModelId { get; set; } = "";

        public string Manufacturer { get; set; } = "";

        public string UniqueId { get; set; } = "";

        public string SwVersion { get; set; } = "";

        #region Last state reported by the bridge (not stored)

        [System.Xml.Serialization.XmlIgnore]
        public bool Reachable { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string ColorMode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string Alert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string Effect { get; set; }

        #endregion

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PhillipsHueChannel other = isc as PhillipsHueChannel;
            // Only an entry of the same kind gives its settings (a Hue entry and a Zigbee Light
            // Link entry, which derives from it, do not copy each other).
            if (other == null || other.GetType() != GetType())
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            Number = other.Number;
            LampName = other.LampName;
            LampType = other.LampType;
            Type = other.Type;
            SupportColor = other.SupportColor;
            ColorTemperature = other.ColorTemperature;
            ModelId = other.ModelId;
            Manufacturer = other.Manufacturer;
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

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
