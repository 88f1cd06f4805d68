using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// A group (room, zone) of the Hue bridge: its number there, its name and lamps.
    /// </summary>
    [Serializable]
    public class PhillipsHueGroup : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// The group's number at the bridge; 0 is the group of all lamps.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// The group's name at the bridge (the entry's Name is "GroupsName(Number)").
        /// </summary>
        public string GroupsName { get; set; } = "";

        /// <summary>
        /// Numbers of the group's lamps.
        /// </summary>
        public List<int> Lamps { get; set; } = new List<int>();

        public int ColorTemperature { get; set; }

        #region Last state reported by the bridge (not stored)

        [System.Xml.Serialization.XmlIgnore]
        public string GroupType { get; set; }

        /// <summary>
        /// The group's lamps as the bridge lists them (comma separated numbers).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Lights { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string ColorMode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string Alert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string Effect { get; set; }

        #endregion

        /// <summary>
        /// The group's lamp numbers as the editor shows them ("1,2,5").
        /// </summary>
        public string GetLampsAsCsv()
        {
            return string.Join(",", Lamps ?? new List<int>());
        }

        /// <summary>
        /// The lamp numbers of a comma separated list ("1,2,5"); parts that are no number are
        /// skipped.
        /// </summary>
        public List<int> GetLampListFromCsv(string csv)
        {
            List<int> lamps = new List<int>();
            if (string.IsNullOrEmpty(csv))
            {
                return lamps;
            }
            foreach (string part in csv.Split(','))
            {
                int number;
                if (int.TryParse(part.Trim(), out number))
                {
                    lamps.Add(number);
                }
            }
            return lamps;
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PhillipsHueGroup other = isc as PhillipsHueGroup;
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
            GroupsName = other.GroupsName;
            Lamps = new List<int>(other.Lamps ?? new List<int>());
            ColorTemperature = other.ColorTemperature;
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
