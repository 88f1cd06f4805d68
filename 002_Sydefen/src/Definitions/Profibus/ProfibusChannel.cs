using System;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// A Profibus channel: objects of one data type from a start address in a memory area (and
    /// data block) of the station, read and/or written, with one point a bit when asked.
    /// LastValues holds the last value of each object; only changes are sent.
    /// </summary>
    [Serializable]
    public class ProfibusChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public ObjectTypes Type { get; set; } = ObjectTypes.Merker;
        /// <summary>Number of the data block (for ObjectTypes.DataBlock).</summary>
        public ushort DatenBaustein { get; set; }
        /// <summary>Byte address of the first object.</summary>
        public ushort RegisterAddress { get; set; }
        public Directions Direction { get; set; } = Directions.In;
        public ValueTypes DataType { get; set; } = ValueTypes.Byte;
        public ushort Count { get; set; } = 1;
        public bool BitAccess { get; set; }

        [XmlIgnore]
        public object[] LastValues { get; set; }

        /// <summary>
        /// True when the value of object index differs from the last one kept (or none is kept);
        /// the new value is kept then.
        /// </summary>
        public bool IsUpdateRequired(int index, object value)
        {
            if (LastValues == null || LastValues.Length != Count)
            {
                LastValues = new object[Count];
            }
            if (index < 0 || index >= LastValues.Length)
            {
                return false;
            }
            if (LastValues[index] != null && LastValues[index].Equals(value))
            {
                return false;
            }
            LastValues[index] = value;
            return true;
        }

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ProfibusChannel c = (ProfibusChannel)isc;
            Name = c.Name;
            ID = c.ID;
            Type = c.Type;
            DatenBaustein = c.DatenBaustein;
            RegisterAddress = c.RegisterAddress;
            Direction = c.Direction;
            DataType = c.DataType;
            Count = c.Count;
            BitAccess = c.BitAccess;
        }

        /// <summary>The data point type of one object's value, as the component sends it.</summary>
        public Type GetDataPointType()
        {
            switch (DataType)
            {
                case ValueTypes.Word: return typeof(DataPoint2OctetUnsignedValue);
                case ValueTypes.SWord: return typeof(DataPoint2OctetSignedValue);
                case ValueTypes.DWord: return typeof(DataPoint4OctetUnsignedValue);
                case ValueTypes.SDWord: return typeof(DataPoint4OctetSignedValue);
                case ValueTypes.Float: return typeof(DataPoint2OctetFloatValue);
                default: return typeof(DataPoint8BitUnsignedValue);
            }
        }

        /// <summary>A channel read from the slave sends its objects' values.</summary>
        public override Type GetTypeSending()
        {
            return Direction == Directions.Out ? null : GetDataPointType();
        }

        /// <summary>A channel written to the slave takes its data point type or a plain number.</summary>
        public override Type[] GetTypeReceiving()
        {
            return Direction == Directions.In ? null : new[] { GetDataPointType(), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(float), typeof(double) };
        }
        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            ProfibusChannel c = new ProfibusChannel();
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
