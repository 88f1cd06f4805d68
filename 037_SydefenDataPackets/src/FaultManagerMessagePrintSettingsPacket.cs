/*
 * Carries the print settings of a fault message definition: a list of printers and the automatic
 * triggers for printing, in the same form as the mail settings packet.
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
    public class FaultManagerMessagePrintSettingsPacket
    {
        [DataMember]
        public List<String> Printers { get; set; }

        [DataMember]
        public MalfunctionMessageAutoTrigger Triggers { get; set; }
    }
}
