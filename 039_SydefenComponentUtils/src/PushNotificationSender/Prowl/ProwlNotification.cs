using Sydefen.Definitions.PushNotificationSender;

namespace Sydefen.ComponentUtils.PushNotificationSender.Prowl
{
    /// <summary>
    /// A Prowl notification: its event (the subject), description (the text) and priority.
    /// </summary>
    public class ProwlNotification
    {
        public string Event { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public NotificationPriority Priority { get; set; } = NotificationPriority.normal;
    }
}
