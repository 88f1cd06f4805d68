using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.PresenceSimulation
{
    /// <summary>
    /// A value a channel of the presence simulation recorded at a time, to be played back later.
    /// </summary>
    [Serializable]
    public class PresenceSimulationEvent
    {
        public PresenceSimulationEvent()
        {
        }

        public PresenceSimulationEvent(DateTime TimeStamp, int ChannelID, DataPointValue Value)
        {
            this.TimeStamp = TimeStamp;
            this.ChannelID = ChannelID;
            this.Value = Value;
        }

        public DateTime TimeStamp { get; set; }

        public int ChannelID { get; set; }

        /// <summary>
        /// The recorded value in its bus form.
        /// </summary>
        public DataPointValue Value { get; set; } = new DataPointValue();
    }
}
