using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// An infrared code sent through a GlobalCache IR port: carrier frequency (kHz), the code, its
    /// preamble and how often it is repeated.
    /// </summary>
    [Serializable]
    public class GlobalCacheIRCode : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public int Frequency { get; set; }

        public string Code { get; set; } = string.Empty;

        public string Preamble { get; set; } = string.Empty;

        public int Repeat { get; set; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            GlobalCacheIRCode other = (GlobalCacheIRCode)isc;
            ID = other.ID;
            Name = other.Name;
            Frequency = other.Frequency;
            Code = other.Code;
            Preamble = other.Preamble;
            Repeat = other.Repeat;
        }

        /// <summary>
        /// A code is no shared property of its own: the IR connectors get one for each code.
        /// </summary>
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
            GlobalCacheIRCode copy = new GlobalCacheIRCode();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }
    }
}
