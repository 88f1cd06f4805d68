using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PanasonicTv
{
    /// <summary>
    /// An HbbTV page the component shows on the television: the page file (a template with
    /// ###DYNAMIC_SYDEFEN_DATA[n]### places) and the number of values it shows; each value comes
    /// from a shared property of its own (Count above 1: one per value and a trigger).
    /// </summary>
    [Serializable]
    public class PanasonicHbbtvChannel : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<int, string> _Data = new Dictionary<int, string>();

        public string Filename { get; set; } = string.Empty;

        /// <summary>
        /// Number of values the page shows.
        /// </summary>
        public int Count { get; set; } = 1;

        /// <summary>
        /// The values received so far, by their number (run time only).
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, string> Data
        {
            get { return _Data ?? (_Data = new Dictionary<int, string>()); }
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PanasonicHbbtvChannel other = (PanasonicHbbtvChannel)isc;
            Name = other.Name;
            Filename = other.Filename;
            Count = other.Count;
        }

        /// <summary>
        /// A copy of the page's settings (the values received are not copied).
        /// </summary>
        public object Clone()
        {
            PanasonicHbbtvChannel copy = new PanasonicHbbtvChannel();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
