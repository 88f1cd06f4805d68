using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Husqvarna
{
    /// <summary>
    /// A mower of the cloud: its ID and how many of its calendar's mowing times get data points.
    /// </summary>
    [Serializable]
    public class HusqvarnaChannel : RuntimeValueChannelEntry, ICloneable
    {
        public int ID { get; set; }

        public string DeviceId { get; set; } = string.Empty;

        public int NumberOfCalendarTasks { get; set; } = 4;

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            HusqvarnaChannel channel = (HusqvarnaChannel)isc;
            Name = channel.Name;
            ID = channel.ID;
            DeviceId = channel.DeviceId;
            NumberOfCalendarTasks = channel.NumberOfCalendarTasks;
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            HusqvarnaChannel clone = new HusqvarnaChannel();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }
    }
}
