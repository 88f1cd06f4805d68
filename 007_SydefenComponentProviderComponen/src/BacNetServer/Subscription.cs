/*
 * Holds one BACnet change-of-value subscription: the requesting client and address, its process
 * identifier, the watched object and property, whether notifications are confirmed, the COV
 * increment, and a lifetime counted from creation.
 */
using System;
using System.IO.BACnet;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public class Subscription
    {
        public BacnetClient reciever;
        public BacnetAddress reciever_address;
        public uint subscriberProcessIdentifier;
        public BacnetObjectId monitoredObjectIdentifier;
        public BacnetPropertyReference monitoredProperty;
        public bool issueConfirmedNotifications;
        /// <summary>
        /// The lifetime is in seconds, counted from start.
        /// </summary>
        public uint lifetime;
        /// <summary>
        /// Set to local time when the subscription is constructed.
        /// </summary>
        public DateTime start;
        public float covIncrement;

        public Subscription(BacnetClient reciever, BacnetAddress reciever_address, uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, BacnetPropertyReference property, bool issueConfirmedNotifications, uint lifetime, float covIncrement)
        {
            this.reciever = reciever;
            this.reciever_address = reciever_address;
            this.subscriberProcessIdentifier = subscriberProcessIdentifier;
            this.monitoredObjectIdentifier = monitoredObjectIdentifier;
            this.monitoredProperty = property;
            this.issueConfirmedNotifications = issueConfirmedNotifications;
            this.lifetime = lifetime;
            this.start = DateTime.Now;
            this.covIncrement = covIncrement;
        }

        /// <summary>
        /// Returns the seconds left. For a lifetime of 300 and a start 120 seconds ago it gives
        /// 180, and it turns negative once the lifetime has passed. A lifetime of 0 always gives 0.
        /// </summary>
        public int GetTimeRemaining()
        {
            if (lifetime == 0)
            {
                return 0;
            }
            return ((int)lifetime - (int)(DateTime.Now - start).TotalSeconds);
        }
    }
}
