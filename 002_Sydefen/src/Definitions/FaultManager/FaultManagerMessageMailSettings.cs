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

        /// <summary>
        /// The display's address lists are edited as one text, the addresses separated by ';'.
        /// </summary>
        public void SetToAddresses(string addresses) => ToAddresses = FaultManagerMisc.SplitList(addresses);

        public void SetCCAddresses(string addresses) => CCAddresses = FaultManagerMisc.SplitList(addresses);

        public void SetBCCAddresses(string addresses) => BCCAddresses = FaultManagerMisc.SplitList(addresses);

        /// <summary>
        /// A copy the mail popup edits (its own address lists).
        /// </summary>
        public object Clone()
        {
            return new FaultManagerMessageMailSettings
            {
                ToAddresses = new List<string>(ToAddresses),
                CCAddresses = new List<string>(CCAddresses),
                BCCAddresses = new List<string>(BCCAddresses),
                Triggers = Triggers
            };
        }
    }
}
