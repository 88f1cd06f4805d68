/*
 * Carries the mail settings of a fault message definition: three address lists for To, CC and BCC
 * recipients and the automatic triggers that apply to them.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.PPC;
using Sydefen.Definitions.TrendChannel;
using Sydefen.Definitions.FaultManager;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract]
    public class FaultManagerMessageMailSettingsPacket
    {
        [DataMember]
        public List<String> ToAddresses { get; set; }

        [DataMember]
        public List<String> CCAddresses { get; set; }

        [DataMember]
        public List<String> BCCAddresses { get; set; }

        [DataMember]
        public MalfunctionMessageAutoTrigger Triggers { get; set; }
    }
}
