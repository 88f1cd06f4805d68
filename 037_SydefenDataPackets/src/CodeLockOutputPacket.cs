/*
 * Serializable settings for one code-lock output: its name, the data-point values for the locked
 * and unlocked states, an integer auto-lock delay and the code string.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.Codelock;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class CodeLockOutputPacket
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DataPointValue LockedValue { get; set; }

        [DataMember]
        public DataPointValue UnlockedValue { get; set; }

	    [DataMember]
	    public int AutoLockDelay { get; set; }

	    [DataMember]
	    public string Code { get; set; }

	}
}
