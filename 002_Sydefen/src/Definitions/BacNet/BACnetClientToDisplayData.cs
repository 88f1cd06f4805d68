using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// What the BACnet client component and its display exchange: who sent it, for which client,
    /// and the text shown.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BACnetClientToDisplayData
    {
        [DataMember]
        public int ClientID { get; set; }

        [DataMember]
        public BACnetClientDataSender Sender { get; set; }

        [DataMember]
        public string TestText { get; set; }
    }
}
