using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// A message the user of the fault manager display prints or mails.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayPrintMailData
    {
        [DataMember]
        public FaultManagerMessage message { get; set; }

        [DataMember]
        public FaultmanagerProtocolType protocolType { get; set; }
    }
}
