/*
 * Carries one plotted value: PlotterPoint pairs a time with a double, and PlotterRecordPacket tags
 * such a point with its channel's GUID and name.
 */
using System;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class PlotterPoint
    {
        [DataMember]
        public DateTime Time;

        [DataMember]
        public double Value;

        public PlotterPoint(DateTime dt, double Value)
        {
            Time = dt;
            this.Value = Value;
        }

        public PlotterPoint(long TimeStamp, double Value)
        {
            // TimeStamp is read as DateTime ticks of local kind, and ticks outside DateTime's
            // range throw ArgumentOutOfRangeException. Example: 0 gives midnight on 1 January of
            // year 1.
            Time = new DateTime(TimeStamp, DateTimeKind.Local);
            this.Value = Value;
        }
    }

    [DataContract]
    public class PlotterRecordPacket : SydefenDataPacket
    {
        [DataMember]
        public Guid ChannelID { get; set; }

        [DataMember]
        public string ChannelName { get; set; }

        [DataMember]
        public PlotterPoint PlottPoint { get; set; }

        public PlotterRecordPacket() : base()
        {
        }

        public PlotterRecordPacket(PPCID eisid) : base(eisid)
        {
        }

        /// <summary>
        /// This constructor takes no PPCID and runs the parameterless base constructor.
        /// </summary>
        public PlotterRecordPacket(Guid ChannelID, string ChannelName, long TimeStamp, double Value)
        {
            this.ChannelID = ChannelID;
            this.ChannelName = ChannelName;
            PlottPoint = new PlotterPoint(TimeStamp, Value);
        }
    }
}
