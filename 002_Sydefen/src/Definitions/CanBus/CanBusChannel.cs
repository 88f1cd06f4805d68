using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// A CAN message of the component: its identifier, direction, how its data bytes hold the
    /// value, how many values (or bytes) it carries and whether each bit gets a point. LastValue
    /// holds the last decoded value, or the bytes (byte?[]) of a multi-byte channel.
    /// </summary>
    [Serializable]
    public class CanBusChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public uint Identifier { get; set; }
        public CanBusDirections Direction { get; set; } = CanBusDirections.Read;
        public CanBusValueTypes DataType { get; set; } = CanBusValueTypes.Byte;
        public byte Count { get; set; } = 1;
        public bool BitAccess { get; set; }

        [XmlIgnore]
        public object LastValue { get; set; }

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            CanBusChannel c = (CanBusChannel)isc;
            Name = c.Name;
            ID = c.ID;
            Identifier = c.Identifier;
            Direction = c.Direction;
            DataType = c.DataType;
            Count = c.Count;
            BitAccess = c.BitAccess;
        }

        /// <summary>The channel's points are made by the component from its direction, count and bit access.</summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            CanBusChannel c = new CanBusChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
