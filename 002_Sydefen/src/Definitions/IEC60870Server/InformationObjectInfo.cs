using System;

namespace Sydefen.Definitions.IEC60870Server
{
    /// <summary>
    /// What the slave wrapper needs to encode one information object: its address and type, the
    /// value with its time and quality, and the flags of the ASDU it answers. Taken from a channel,
    /// the counter sequence number is the channel's own, so each encoding advances it there.
    /// </summary>
    public class InformationObjectInfo
    {
        private int _seqNr;
        internal Channel Channel;

        public int ioa;
        public TypeID typeId;
        public object value;
        public DateTime timeStamp = DateTime.Now;
        /// <summary>The quality descriptor bits (overflow 0x01, blocked 0x10, substituted 0x20, not topical 0x40, invalid 0x80).</summary>
        public byte qualityValue;
        public bool isTest;
        public bool isNegative;
        /// <summary>Originator address.</summary>
        public byte oa;

        /// <summary>Sequence number of a counter reading (0..31).</summary>
        public int seqNr
        {
            get { return Channel != null ? Channel.SequenceNummer : _seqNr; }
            set
            {
                if (Channel != null)
                    Channel.SequenceNummer = (ushort)(value & 0x1F);
                else
                    _seqNr = value & 0x1F;
            }
        }
    }
}
