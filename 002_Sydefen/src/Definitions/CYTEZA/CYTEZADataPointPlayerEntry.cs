using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// A step of the data point player: its number (the order it is played in), the group address
    /// it goes to (text, and as the bus's bytes once the player resolved it), a write of the value
    /// DPT or a read request, and a description.
    /// </summary>
    [Serializable]
    public class CYTEZADataPointPlayerEntry
    {
        public int ID { get; set; }
        public string GroupAddress { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public bool IsWriteRequest { get; set; }
        public DataPointValue DPT { get; set; }

        [NonSerialized]
        private byte[] _GA;

        /// <summary>The group address as the bus sends it (set by the player from GroupAddress).</summary>
        public byte[] GA
        {
            get { return _GA; }
            set { _GA = value; }
        }
    }
}
