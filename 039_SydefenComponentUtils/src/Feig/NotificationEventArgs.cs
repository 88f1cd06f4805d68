/*
 * Event payload that wraps a single Notification object for subscribers.
 */
using System;
namespace Sydefen.ComponentUtils.Feig
{


    public class NotificationEventArgs : EventArgs
    {
        public Notification Notification;
    }
}
