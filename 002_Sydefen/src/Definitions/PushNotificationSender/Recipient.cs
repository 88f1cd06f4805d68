using System;

namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// A recipient of push notifications: its number in the list, its name, its id at the
    /// service (Pushover user key, Prowl API key, redOne target, portal token) and the devices
    /// of that user (comma separated, Pushover).
    /// </summary>
    [Serializable]
    public class Recipient : ICloneable
    {
        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public string ServiceSpecificRecipientId { get; set; } = string.Empty;
        public string Devices { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
