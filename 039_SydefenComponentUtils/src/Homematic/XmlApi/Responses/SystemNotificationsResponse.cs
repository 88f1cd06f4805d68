using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.SystemNotificationsResponse
{
    /// <summary>
    /// Answer of systemNotification.cgi: the service messages of the central unit.
    /// </summary>
    [XmlRoot(ElementName = "systemNotification")]
    public class SystemNotifications
    {
        [XmlElement(ElementName = "notification")]
        public List<Notification> Notification { get; set; }
    }

    public class Notification
    {
        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "timestamp")]
        public string Timestamp { get; set; }
    }
}
