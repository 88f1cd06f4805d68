/*
 * XML data model for an audit trail read reply: RequestResponse holds the request name and Params,
 * whose SaltoDBAuditTrail element wraps a flat run of event elements, each describing one event on
 * a door by a subject.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBAuditTrailReadResponse
{
    [XmlRoot(ElementName = "SaltoDBAuditTrailEvent")]
    public class SaltoDBAuditTrailEvent
    {

        /// <summary>
        /// EventID, Operation, IsExit and SubjectType are ints, so deserialization fails if any of
        /// these elements holds non-numeric text; the date-time and both IDs stay strings.
        /// </summary>
        [XmlElement(ElementName = "EventID")]
        public int EventID { get; set; }

        [XmlElement(ElementName = "EventDateTime")]
        public string EventDateTime { get; set; }

        [XmlElement(ElementName = "Operation")]
        public int Operation { get; set; }

        [XmlElement(ElementName = "IsExit")]
        public int IsExit { get; set; }

        [XmlElement(ElementName = "DoorID")]
        public string DoorID { get; set; }

        [XmlElement(ElementName = "SubjectType")]
        public int SubjectType { get; set; }

        [XmlElement(ElementName = "SubjectID")]
        public string SubjectID { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBAuditTrail")]
    public class SaltoDBAuditTrail
    {

        /// <summary>
        /// XmlElement on the list maps the repeated event elements directly under
        /// SaltoDBAuditTrail, with no extra wrapper, and keeps them in document order.
        /// </summary>
        [XmlElement(ElementName = "SaltoDBAuditTrailEvent")]
        public List<SaltoDBAuditTrailEvent> SaltoDBAuditTrailEvent { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBAuditTrail")]
        public SaltoDBAuditTrail SaltoDBAuditTrail { get; set; }
    }

    [XmlRoot(ElementName = "RequestResponse")]
    public class RequestResponse
    {

        [XmlElement(ElementName = "RequestName")]
        public string RequestName { get; set; }

        [XmlElement(ElementName = "Params")]
        public Params Params { get; set; }

    }
}
