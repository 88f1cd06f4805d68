using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Which printers print a fault message, and on which of its changes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerMessagePrintSettings
    {
        [DataMember]
        public List<string> Printers { get; set; } = new List<string>();

        [DataMember]
        public MalfunctionMessageAutoTrigger Triggers { get; set; }

        /// <summary>
        /// The printers as one text, separated by ';'.
        /// </summary>
        public void SetPrinters(string printers) => Printers = FaultManagerMisc.SplitList(printers);
    }
}
