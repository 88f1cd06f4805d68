using System;
using System.Collections.Generic;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// A notification a component asks another to send (the fault manager to the push
    /// notification sender or the SMS component): the addresses, the text and its priority.
    /// </summary>
    [Serializable]
    public class NotificationRequestNetPacket
    {
        /// <summary>
        /// The priority of the notification. The senders name the levels in two ways; each pair of
        /// names is one value.
        /// </summary>
        public enum Priorities
        {
            PRIO_NONE = 0,
            PRIO_LOW = 1,
            PRIO_MEDIUM = 2,
            PRIO_HIGH = 3,
            Emergency = 4,

            Low = PRIO_LOW,
            Normal = PRIO_MEDIUM,
            High = PRIO_HIGH
        }

        /// <summary>
        /// AutoIncrementID of the component that asks.
        /// </summary>
        public uint AutoIdSender { get; set; }

        /// <summary>
        /// The recipients; each sender takes the addresses of its kind (e.g. "...@local", "...sms").
        /// </summary>
        public List<string> Adresses { get; set; } = new List<string>();

        public string Title { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        public Priorities Priority { get; set; } = Priorities.PRIO_MEDIUM;
    }
}
