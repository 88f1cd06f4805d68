using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// REQ.P-START: Starts a process (a call): its reference, how to signal and call back, the priority, the detail level of the process information, the attempts and their delay, and the call's data (the empty ones are left out).
    /// </summary>
    public class ProcessStartRequestChild : CommonChild
    {
        [XmlElement("P-REF")]
        public string ProcessReference { get; set; }

        [XmlElement("P-PRIO")]
        public string Priority { get; set; }

        [XmlElement("P-SIGNAL")]
        public string Signal { get; set; }

        [XmlElement("P-CALLBACK")]
        public string Callback { get; set; }

        [XmlElement("P-PIDL")]
        public string ProcessInformationDetailLEvel { get; set; }

        [XmlElement("P-ATTEMPTS")]
        public int Attempts { get; set; }

        [XmlElement("P-DELAY")]
        public int Delay { get; set; }

        [XmlElement("P-GROUPID")]
        public string GroupId { get; set; }

        [XmlElement("P-PHONENO")]
        public string PhoneNumber { get; set; }

        [XmlElement("P-TEXT")]
        public string TextMessage { get; set; }

        [XmlElement("P-STATION")]
        public string StationNumber { get; set; }

        [XmlElement("P-BED")]
        public string BedNumber { get; set; }

        [XmlElement("P-CALLINGNAME")]
        public string CallingName { get; set; }

        [XmlElement("P-CALLINGNO")]
        public string CallingNumber { get; set; }

        [XmlElement("P-CBNO")]
        public string CallbackNumber { get; set; }

        [XmlElement("P-CBIFACE")]
        public string CallBackInterfaceIdentifier { get; set; }

        [XmlElement("P-EVENT")]
        public string EventDescription { get; set; }
    }
}
