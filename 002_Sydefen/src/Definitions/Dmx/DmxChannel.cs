using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Dmx
{
    /// <summary>
    /// A channel of a DMX universe: its number (1 to 512; the component names its data point
    /// "Channel" and the number in three digits) and whether its value goes out to the DMX line
    /// (Output: the data point receives the value) or comes in from it (Input: the data point sends
    /// it). A DMX value is one byte.
    /// </summary>
    [Serializable]
    public class DmxChannel : SharedPropertyCandidateEntry
    {
        public int Number { get; set; }

        public DmxConnectionDef.DmxDirection Direction { get; set; }

        public override object GetIdentifier()
        {
            return Number;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DmxChannel other = (DmxChannel)isc;
            Name = other.Name;
            Number = other.Number;
            Direction = other.Direction;
        }

        public override Type GetTypeSending()
        {
            return Direction == DmxConnectionDef.DmxDirection.Input ? typeof(byte) : null;
        }

        public override Type[] GetTypeReceiving()
        {
            return Direction == DmxConnectionDef.DmxDirection.Output ? new[] { typeof(byte), typeof(int) } : null;
        }
    }
}
