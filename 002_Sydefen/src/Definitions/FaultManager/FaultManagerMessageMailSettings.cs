using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Whom a fault message is mailed to, and on which of its changes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerMessageMailSettings
    {
        [DataMember]
        public List<string> ToAddresses { get; set; } = new List<string>();

        [DataMember]
        public List<string> CCAddresses { get; set; } = new List<string>();

        [DataMember]
        public List<string> BCCAddresses { get; set; } = new List<string>();

        [DataMember]
        public MalfunctionMessageAutoTrigger Triggers { get; set; }
    }
}
