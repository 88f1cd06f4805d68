using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.TTN
{
    /// <summary>
    /// A topic of a The Things Network application (uplinks of a device, downlinks to it): how
    /// its payload is coded, the factor numbers are multiplied by when received, and the LoRaWAN
    /// port of downlinks. Found in its list by ID.
    /// </summary>
    [Serializable]
    public class TTNChannel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public string Topic { get; set; } = string.Empty;

        public CodingTypes CodingType { get; set; } = CodingTypes.String;

        public double Factor { get; set; } = 1.0;

        /// <summary>
        /// LoRaWAN port of the downlinks sent on the channel.
        /// </summary>
        public int TtnLoraPort { get; set; } = 1;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            TTNChannel other = (TTNChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Topic = other.Topic;
            CodingType = other.CodingType;
            Factor = other.Factor;
            TtnLoraPort = other.TtnLoraPort;
        }

        /// <summary>
        /// The type of the channel's value as received.
        /// </summary>
        public override Type GetTypeSending()
        {
            switch (CodingType)
            {
                case CodingTypes.Bool: return typeof(bool);
                case CodingTypes.Int16: return typeof(short);
                case CodingTypes.Int32: return typeof(int);
                case CodingTypes.Int64: return typeof(long);
                case CodingTypes.UInt32: return typeof(uint);
                case CodingTypes.UInt64: return typeof(ulong);
                case CodingTypes.Float: return typeof(float);
                case CodingTypes.Double: return typeof(double);
                default: return typeof(string);
            }
        }

        /// <summary>
        /// The values a downlink of the channel takes: the value's own type or a data point.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return new Type[] { GetTypeSending(), typeof(DataPointValue) };
        }
    }
}
