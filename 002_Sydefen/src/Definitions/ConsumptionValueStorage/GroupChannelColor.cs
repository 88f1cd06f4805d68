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
        public System.Windows.Media.Color GroupColor
        {
            get
            {
                return System.Windows.Media.Color.FromArgb((byte)(GroupColorArgb >> 24), (byte)(GroupColorArgb >> 16),
                    (byte)(GroupColorArgb >> 8), (byte)GroupColorArgb);
            }
            set
            {
                GroupColorArgb = ((uint)value.A << 24) | ((uint)value.R << 16) | ((uint)value.G << 8) | value.B;
            }
        }
    }
}
