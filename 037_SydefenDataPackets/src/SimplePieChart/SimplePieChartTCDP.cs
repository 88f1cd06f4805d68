/*
 * Defines a serializable pie chart data packet that maps a string key to a double value for each
 * channel.
 */
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.SimplePieChart
{
    [DataContractAttribute()]
    public class SimplePieChartTCDP : SydefenDataPacket
    {
        /// <summary>
        /// Starts empty on objects built with the constructor. The setter accepts any dictionary,
        /// including null.
        /// </summary>
        private Dictionary<string, double> _ChannelStates = new Dictionary<string, double>();
        [DataMemberAttribute()]
        public Dictionary<string, double> ChannelStates
        {
            get { return _ChannelStates; }
            set { _ChannelStates = value; }
        }


        public SimplePieChartTCDP(PPCID ID) : base(ID) { }
    }
}
