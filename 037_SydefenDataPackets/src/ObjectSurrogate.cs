/*
 * Data contract holding a type name and a value as two strings; Clone returns a MemberwiseClone,
 * which copies both string references.
 */
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ObjectSurrogate
    {
        [DataMember]
        public string Type
        {
            get; set;
        }

        [DataMember]
        public string Value
        {
            get;set;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
