using System;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SimplePieChart
{
    /// <summary>
    /// One segment of the pie chart: an input named Name whose values, times Factor, give the
    /// segment's size, drawn in ChannelColor.
    /// </summary>
    [Serializable]
    public class SimplePieChartChannel : SharedPropertyCandidateEntry
    {
        public double Factor { get; set; } = 1.0;

        /// <summary>
        /// The segment's colour, kept as ARGB so that the channel loads where WPF is missing (the
        /// server under Mono).
        /// </summary>
        private uint _ChannelColorArgb = 0xFF4682B4;

        public System.Windows.Media.Color ChannelColor
        {
            get
            {
                return System.Windows.Media.Color.FromArgb((byte)(_ChannelColorArgb >> 24), (byte)(_ChannelColorArgb >> 16),
                    (byte)(_ChannelColorArgb >> 8), (byte)_ChannelColorArgb);
            }
            set
            {
                _ChannelColorArgb = ((uint)value.A << 24) | ((uint)value.R << 16) | ((uint)value.G << 8) | value.B;
            }
        }

        /// <summary>
        /// The last value received, times Factor (run time only).
        /// </summary>
        [XmlIgnore]
        public double CurrentValue { get; set; }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            SimplePieChartChannel other = (SimplePieChartChannel)isc;
            Name = other.Name;
            Factor = other.Factor;
            _ChannelColorArgb = other._ChannelColorArgb;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(double), typeof(DataPointValue) };
        }
    }
}
