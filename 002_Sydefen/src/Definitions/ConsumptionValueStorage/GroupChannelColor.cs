using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// Colour of a group of consumption channels in the charts.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GroupChannelColor
    {
        /// <summary>
        /// The group's path in the channel tree ("group#subgroup").
        /// </summary>
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The colour, kept as ARGB so the entry loads without WPF.
        /// </summary>
        [DataMember]
        public uint GroupColorArgb { get; set; } = 0xFF808080;

        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public Sydefen.Definitions.Colors.ArgbColor GroupColor
        {
            get { return new Sydefen.Definitions.Colors.ArgbColor(GroupColorArgb); }
            set { GroupColorArgb = value.Argb; }
        }
    }
}
