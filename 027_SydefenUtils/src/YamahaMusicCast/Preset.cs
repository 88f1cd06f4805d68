/*
 * Data contract holding one preset number, read from JSON key num.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.YamahaMusicCast
{
    [DataContract]
    public class Preset
    {
        [DataMember]
        public int num { get; set; }
    }
}
