using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.PresenceSimulation
{
    /// <summary>
    /// A recorded value of a channel and when it arrived.
    /// </summary>
    [Serializable]
    public class PresenceSimulationEvent
    {
        public PresenceSimulationEvent()
        {
        }

        public PresenceSimulationEvent(DateTime timeStamp, int channelID, DataPointValue value)
        {
            TimeStamp = timeStamp;
            ChannelID = channelID;
            Value = value;
        }

        public DateTime TimeStamp { get; set; }

        public int ChannelID { get; set; }

        public DataPointValue Value { get; set; } = new DataPointValue();
    }
}
