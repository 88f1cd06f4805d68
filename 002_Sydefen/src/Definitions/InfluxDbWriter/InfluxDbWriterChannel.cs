using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.InfluxDbWriter
{
    /// <summary>
    /// A channel of the InfluxDB writer: an input (shared property of the same name) whose values
    /// are written as a point of the measurement with the channel's tags ("key=value;..."), in its
    /// field, numbers multiplied by the factor.
    /// </summary>
    [Serializable]
    public class InfluxDbWriterChannel : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string Measurement { get; set; } = string.Empty;

        public string TagList { get; set; } = string.Empty;

        public string FieldName { get; set; } = "Value";

        public double Factor { get; set; } = 1.0;

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            InfluxDbWriterChannel c = (InfluxDbWriterChannel)isc;
            Name = c.Name;
            ID = c.ID;
            Measurement = c.Measurement;
            TagList = c.TagList;
            FieldName = c.FieldName;
            Factor = c.Factor;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            InfluxDbWriterChannel copy = new InfluxDbWriterChannel();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
