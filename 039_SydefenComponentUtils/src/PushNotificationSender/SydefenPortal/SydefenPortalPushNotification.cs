using Sydefen.Definitions.PushNotificationSender;

namespace Sydefen.ComponentUtils.PushNotificationSender.SydefenPortal
{
    /// <summary>
    /// Client of the Sydefen portal's push service for one portal address and login: the
    /// portal's receivers, sending a message, the alive check (the calls of Functions).
    /// </summary>
    public class SydefenPortalPushNotification
    {
        #region Attributes
        private readonly string _Server;
        private readonly string _User;
        private readonly string _Password;
        private readonly int _Timeout;
        #endregion Attributes

        /// <summary>
        /// server: the portal's address (e.g. https://portal.example); timeout in milliseconds.
        /// </summary>
        public SydefenPortalPushNotification(string server, string user, string password, int timeout)
        {
            _Server = server;
            _User = user;
            _Password = password;
            _Timeout = timeout;
        }

        /// <summary>
        /// The receivers the portal knows for the login; false (with the portal's answer or the
        /// error) when none could be read.
        /// </summary>
        public bool GetReceivers(out GetReceiversResponse receivers, out string message)
        {
            return Functions.GetReceivers(_Server, _User, _Password, _Timeout, out receivers, out message);
        }

        /// <summary>
        /// Sends one message to one receiver (its token); true when the portal's answer was read
        /// (response), with its text and the transport's error.
        /// </summary>
        public bool SendMessage(string title, string messageText, string recipient, NotificationPriority priority, string messageId,
            string componentId, string pageId, string attachment, out SendMessageResponse response, out string responseText, out string error)
        {
            return Functions.SendMessage(_Server, _User, _Password, _Timeout, title, messageText, recipient, priority, messageId,
                componentId, pageId, attachment, out response, out responseText, out error);
        }

        /// <summary>
        /// Whether the portal's push service answers and is alive (status), with its answer.
        /// </summary>
        public bool CheckAlive(out bool status, out string info)
        {
            return Functions.CheckAlive(_Server, _User, _Password, _Timeout, out status, out info);
        }
    }
}
