/*
 * Handles the BACnet server side of the component's communication: it serves trend-log ReadRange
 * requests, creates, renews and cancels change-of-value subscriptions, and turns stored
 * present-value changes into COV notifications. Storage change events enter through
 * m_storage_ChangeOfValue and reach HandleProperty either through _covQueue and CovThreadFunction
 * or through the thread pool. WriteRequestThreadFunction drains queued read, write and subscribe
 * requests under m_lockObject, the same lock HandleProperty takes, so request handling and COV
 * processing do not overlap. HandleProperty can also wait until the request queue is empty. Other
 * worker loops forward queued packets onward and apply values arriving from the net, each running
 * until _StopRequested is set.
 */
using System;
using System.Diagnostics;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.Threading;
using System.Net.Sockets;
using System.Collections;
using Sydefen.DataPackets;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Component;
using Sydefen.Definitions.Security;
using Sydefen.ComponentUtils;
using Sydefen.Definitions.NotificationServer;
using System.Collections.Generic;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Utils;
using Sydefen.Component.Communication.Facade;
using Sydefen.DataPackets.Facade;
using Sydefen.Definitions.BacNet;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.IO.BACnet.Serialize;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : SydefenComponent
    {
        #region Comm

        #region Sender
        /// <summary>
        /// Appends a new property holding the value's ToString text to the object's property array,
        /// without checking for an existing entry with the same id. For the present value of a
        /// datetime-value object the text is stored twice in a two-element array. Every other case
        /// stores a single-element array.
        /// </summary>
        private void AddPropertyToObjectAsObject(System.IO.BACnet.Storage.Object obj, BacnetPropertyIds bacnetPropertyId, BacnetApplicationTags bacnetApplicationTag, object o)
        {
            // Array.Resize below replaces this local with a new, longer array, so the result only
            // reaches the object through the assignment at the end.
            Property[] properties = obj.Properties;

            if ((obj.Type == BacnetObjectTypes.OBJECT_DATETIME_VALUE) && (bacnetPropertyId == BacnetPropertyIds.PROP_PRESENT_VALUE))
            {
                string[] strValue = new string[] { o.ToString(), o.ToString() };
                BacnetValue oValue = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID, strValue);
                IList<BacnetValue> result = new BacnetValue[] { oValue };
                result[0] = oValue;

                Property property = new Property();
                property.Id = bacnetPropertyId;
                property.Tag = bacnetApplicationTag;
                property.Value = strValue;

                // Grows the array by one and puts the new property in the last slot; for example,
                // 4 existing properties become 5, with the new one at index 4.
                Array.Resize(ref properties, properties.Length + 1);
                properties[properties.Length - 1] = property;
            }
            else
            {
                string[] strValue = new string[] { o.ToString() };
                BacnetValue oValue = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID, strValue);
                IList<BacnetValue> result = new BacnetValue[] { oValue };
                result[0] = oValue;

                Property property = new Property();
                property.Id = bacnetPropertyId;
                property.Tag = bacnetApplicationTag;
                property.Value = strValue;

                Array.Resize(ref properties, properties.Length + 1);
                properties[properties.Length - 1] = property;
            }
            // Required, because without writing the resized array back, obj would keep its
            // original array and the added property would be lost.
            obj.Properties = properties;
        }

        /// <summary>
        /// Adds a single-string property unless its id is already listed in addedProperties, which
        /// the caller passes in so each property id is added to the object once. Failures are
        /// logged and not rethrown.
        /// </summary>
        private void AddPropertyToObject(System.IO.BACnet.Storage.Object obj, BacnetPropertyIds bacnetPropertyId, BacnetApplicationTags bacnetApplicationTag, string value, List<BacnetPropertyIds> addedProperties)
        {
            if (!addedProperties.Contains(bacnetPropertyId))
            {
                try
                {
                    // The id is recorded before the property is built, so if anything below
                    // throws, the id still counts as added and a later call for it is skipped.
                    addedProperties.Add(bacnetPropertyId);

                    Property[] properties = obj.Properties;
                    Property property = new Property();

                    property.Id = bacnetPropertyId;
                    property.Tag = bacnetApplicationTag;
                    string[] strValue = new string[] { value };
                    property.Value = strValue;

                    Array.Resize(ref properties, properties.Length + 1);
                    properties[properties.Length - 1] = property;
                    // Writes the enlarged copy back; otherwise obj.Properties would still point to
                    // the old array that Array.Resize left behind.
                    obj.Properties = properties;
                }
                catch (Exception e)
                {
                    PrintRuntimeDebugMessage(string.Format("AddPropertyToObject({0}, {1}, {2} ) Exception {3}", bacnetPropertyId, bacnetApplicationTag, value, e.Message), false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Handle an IAM response - just moves along.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="adr"></param>
        /// <param name="device_id"></param>
        /// <param name="max_apdu"></param>
        /// <param name="segmentation"></param>
        /// <param name="vendor_id"></param>
        private void OnIam(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, UInt16 vendor_id)
        {
        }
        /// <summary>
        /// Answers a ReadRange request only for trend-log objects. It maps the object instance to a
        /// channel through its channel-specific string and encodes that channel's trend entries as
        /// log records. Other object types get an optional-functionality-not-supported error. When
        /// no channel is mapped, the method returns without sending anything, and exceptions are
        /// only logged.
        /// </summary>
        private void OnReadRange(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetObjectId objectId, BacnetPropertyReference property, BacnetReadRangeRequestTypes requestType, uint position, DateTime time, int count, BacnetMaxSegments max_segments)
        {
            // Requests that arrive while the driver is inactive are ignored without any reply.
            if (!_DriverActivated) return;
            try
            {
                if (objectId.type == BacnetObjectTypes.OBJECT_TRENDLOG)
                {
                    string channelSpecificString = GetChannelSpecificString(BacnetObjectTypes.OBJECT_TRENDLOG, objectId.instance);
                    if (channelMapTypeIdToChannel.ContainsKey(channelSpecificString))
                    {
                        BacNetServerChannel ch = channelMapTypeIdToChannel[channelSpecificString];

                        // Conversion of the trends to the response format
                        var trendLogRecordArray = new BacnetLogRecord[((List<KeyValuePair<DateTime, object>>)ch.TrendLog).Count];
                        int index = 0;
                        // The trend log is cast to a list of timestamp/value pairs, and each pair
                        // becomes one record in list order, using the channel's trend type and a
                        // zero status.
                        foreach (var entry in (List<KeyValuePair<DateTime, object>>)ch.TrendLog)
                        {
                            trendLogRecordArray[index++] = new BacnetLogRecord(ch.GetTrendLogType(), entry.Value, entry.Key, 0);
                        }

                        // Encode the records
                        BacnetResultFlags firstLast;
                        // Clamps count when the requested window starts inside the data but runs
                        // past its end. Example: with 10 records, position 8 and count 5 give
                        // 8-1+5 = 12 > 10, so count becomes 10-7 = 3.
                        if (position >= 1 && position <= trendLogRecordArray.Length && position - 1 + count > trendLogRecordArray.Length)
                        {
                            count = trendLogRecordArray.Length - (int)(position - 1);
                        }
                        // A null result means the window was out of range; the response is still
                        // sent, with the flags and count as they stand.
                        byte[] appData = GetEncodedTrends(trendLogRecordArray, position, count, out firstLast);

                        // Send the response
                        sender.ReadRangeResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), objectId, property,
                        firstLast, (uint)count, appData, requestType, position);
                    }
                }
                else
                {
                    // Objects other than trend logs are rejected with a device-class error
                    // response.
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_RANGE, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED);
                    PrintRuntimeDebugMessage(string.Format("Unsupported ReadRange() request for object <{0}> (property=<{1}>, requestType=<{2}>, pos=<{3}>, count=<{4}>)", objectId, property, requestType, position, count), true);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("BacNetServer - OnReadRange() Exception: " + e.Message);
                PrintRuntimeDebugMessage("OnReadRange() Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// Encodes samples[start-1] through samples[start-1+count-1] into a BACnet byte buffer.
        /// Status reports whether the window includes the first item and whether it reaches the
        /// last item or leaves more items after it. Returns null, with status NONE, when the window
        /// does not fit inside samples.
        /// </summary>
        private byte[] GetEncodedTrends(BacnetLogRecord[] samples, uint start, int count, out BacnetResultFlags status)
        {
            status = BacnetResultFlags.NONE;

            // We have the first (BACnet is 1-indexed, so we need to subtract 1)
            start--;
            // Example: with 10 samples, start 7 and count 3 pass, since 7+3 = 10; count 4 would
            // fail and yield null.
            if (start >= samples.Length || start + count > samples.Length)
            {
                // The response is null so we send the status with no response
                return null;
            }
            if (start == 0)
            {
                status |= BacnetResultFlags.FIRST_ITEM;
            }
            // With start 7 and count 3 on 10 samples, 7+3 >= 10 sets LAST_ITEM; with count 2 it
            // would set MORE_ITEMS instead.
            if (start + count >= samples.Length)
            {
                // This is the last of our data
                status |= BacnetResultFlags.LAST_ITEM;
            }
            else
            {
                // There are more items, so we set this flag
                status |= BacnetResultFlags.MORE_ITEMS;
            }

            // Encode the response
            EncodeBuffer buffer = new EncodeBuffer();
            // Records are appended in order, so the byte array holds exactly count encoded log
            // records.
            for (uint i = start; i < start + count; i++)
            {
                Services.EncodeLogRecord(buffer, samples[i]);
            }

            // And we're done
            return buffer.ToArray();
        }

        /// <summary>
        /// Finds the subscription that matches the client address, monitored object and property
        /// id, then cancels, creates or renews it. Returns the created or renewed subscription. A
        /// cancellation returns null, whether or not it finds a subscription, and so does an
        /// exception.
        /// </summary>
        private Subscription HandleSubscriptionRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, uint property_id, bool cancellationRequest, bool issueConfirmedNotifications, uint lifetime, float covIncrement)
        {
            Subscription subscription = null;
            try
            {
                // Purging expired subscriptions first keeps them from being matched and renewed.
                RemoveOldSubscriptions();
                List<Subscription> subscriptions = null;
                // Check if this is a new subscription
                if (m_subscriptions.ContainsKey(monitoredObjectIdentifier))
                {
                    subscriptions = m_subscriptions[monitoredObjectIdentifier];
                    foreach (Subscription s in subscriptions)
                    {
                        bool isEqual_reciever_adress = ((object)s.reciever_address).Equals((object)adr);
                        bool isEqual_subscriberProcessIdentifier = s.subscriberProcessIdentifier.Equals(subscriberProcessIdentifier);
                        bool isEqual_monitoredObjectIdentifier = s.monitoredObjectIdentifier.Equals(monitoredObjectIdentifier);
                        bool isEqual_monitoredPropertyIdentifier = s.monitoredProperty.propertyIdentifier.Equals(property_id);

                        // All three must match. The process identifier then matters only when
                        // _Property_AllowOnlyOneSubscriptionProcessPerClientAndObject is off. With
                        // it on, a request from the same client for the same object and property
                        // reuses the existing entry even under a different process id, which the
                        // update branch then overwrites.
                        if (isEqual_reciever_adress && isEqual_monitoredObjectIdentifier && isEqual_monitoredPropertyIdentifier)
                        {
                            if (isEqual_subscriberProcessIdentifier || _Property_AllowOnlyOneSubscriptionProcessPerClientAndObject)
                            {
                                subscription = s;
                                break;
                            }
                        }
                    }
                }

                // A cancellation that finds nothing sends no acknowledgement here and falls
                // through to return null.
                if (cancellationRequest)
                {
                    // Found an existing subscription - remove it
                    if (subscription != null)
                    {
                        PrintRuntimeDebugMessage($"Remove subscription for object <{monitoredObjectIdentifier}> (Client={adr.ToString()})", true);

                        // Removing the last subscription also removes the object's key, so
                        // cancellations never leave empty lists in m_subscriptions.
                        subscriptions.Remove(subscription);
                        if (subscriptions.Count == 0)
                        {
                            m_subscriptions.Remove(subscription.monitoredObjectIdentifier);
                        }

                        // Only a successful cancellation is acknowledged here, and it returns
                        // before the subscription count is published again.
                        sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, invoke_id);
                        return null;
                    }
                    else
                    {
                        PrintRuntimeDebugMessage($"Remove subscription for object <{monitoredObjectIdentifier}> (Client={adr.ToString()}) failed - subscription not found.", true);
                    }
                }
                else // new subscription
                {
                    if (subscription == null)
                    {
                        // Create new subscription
                        covStats_subscriptionsPerSecond++;
                        PrintRuntimeDebugMessage($"Create subscription for object <{monitoredObjectIdentifier}> (Client={adr.ToString()})", true);

                        // A negative increment means none was supplied. The channel's
                        // DefaultCovIncrement is used when the object maps to a channel; otherwise
                        // the negative value is stored as given.
                        if (covIncrement < 0)
                        {
                            string channelSpecificString = GetChannelSpecificString(monitoredObjectIdentifier.type, monitoredObjectIdentifier.instance);
                            if (channelMapTypeIdToChannel.ContainsKey(channelSpecificString))
                            {
                                BacNetServerChannel ch = channelMapTypeIdToChannel[channelSpecificString];
                                covIncrement = ch.DefaultCovIncrement;
                            }
                        }
                        // After construction, issueConfirmedNotifications and lifetime are set
                        // explicitly, and the start time is set to now.
                        subscription = new Subscription(sender, adr, subscriberProcessIdentifier, monitoredObjectIdentifier, new BacnetPropertyReference(8, UInt32.MaxValue), issueConfirmedNotifications, lifetime, covIncrement);
                        subscription.issueConfirmedNotifications = issueConfirmedNotifications;
                        subscription.lifetime = lifetime;
                        subscription.start = DateTime.Now;
                        // The per-object list is created and registered on first use, so each
                        // object id maps to one list that later subscriptions are added to.
                        if (subscriptions == null)
                        {
                            subscriptions = new List<Subscription>();
                            m_subscriptions.Add(subscription.monitoredObjectIdentifier, subscriptions);
                        }
                        subscriptions.Add(subscription);
                    }
                    else
                    {
                        // Renewing resets the start time to now, so the lifetime counts again from
                        // this request. The stored increment is kept when the request does not
                        // supply a non-negative one.
                        covStats_subscriptionUpdatesPerSecond++;
                        // Update existing subscription
                        PrintRuntimeDebugMessage($"Update subscription for object <{monitoredObjectIdentifier}> (Client={adr.ToString()})", true);

                        subscription.subscriberProcessIdentifier = subscriberProcessIdentifier;
                        subscription.issueConfirmedNotifications = issueConfirmedNotifications;
                        subscription.lifetime = lifetime;
                        subscription.start = DateTime.Now;
                        if (covIncrement >= 0)
                        {
                            subscription.covIncrement = covIncrement;
                        }
                    }
                }
                // Publishes the total again after new and renewed subscriptions and after a
                // cancellation that found nothing.
                CountSubscriptions();
            }
            catch (Exception e)
            {
                SimpleTrace.Error("BacNetServer - HandleSubscriptionRequest() Exception: " + e.Message);
                PrintRuntimeDebugMessage("HandleSubscriptionRequest() Exception: " + e.Message, false);
            }
            return subscription;
        }

        /// <summary>
        /// Sums the subscriptions across all monitored objects and publishes the total on the
        /// statistics output when that output is connected.
        /// </summary>
        private void CountSubscriptions()
        {
            int totallCountedSubscriptions = 0;
            foreach (KeyValuePair<BacnetObjectId, List<Subscription>> kvp in m_subscriptions)
            {
                totallCountedSubscriptions += kvp.Value.Count;
            }
#pragma warning disable CS1587 // XML-Kommentar ist nicht für ein gültiges Sprachelement platziert.

            /// <summary>
            /// Number of subscriptions
            /// </summary>
            _spOutCovStatsSubscriptionsTotal?.SendValue(totallCountedSubscriptions);
#pragma warning restore CS1587 // XML-Kommentar ist nicht für ein gültiges Sprachelement platziert.
        }

        /// <summary>
        /// Writes to the trace only when _DebugMessagesEnabled is set; HandleProperty uses it to
        /// report notification failures.
        /// </summary>
        private void PrintDevelopmentDebugMessage(string message)
        {
            if (_DebugMessagesEnabled)
            {
                SimpleTrace.Info(message);
            }
        }
        /// <summary>
        /// Sends a message to the debug output, prefixed with the component name and id. Messages
        /// marked verboseOnly are dropped unless _DebugVerbose is set.
        /// </summary>
        private void PrintRuntimeDebugMessage(string message, bool verboseOnly = false)
        {
            if (verboseOnly && !_DebugVerbose) return;

            string debugString = $"{compName} ({compId}) Debug$%&{message}";
            _spOutDebug.SendValue(debugString);
        }

        /// <summary>
        /// Rebuilds a string from chars that each hold one UTF-8 byte: each char is cut to its low
        /// byte, and the bytes are decoded as UTF-8. Example: the two chars 0xC3 and 0xA4 become
        /// the single character ä. Chars above 0xFF lose their high byte, and invalid sequences
        /// decode to the replacement character.
        /// </summary>
        private static string GetStringFromCharArray(char[] chars)
        {
            byte[] extendedAsciiEncoded = new byte[chars.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                extendedAsciiEncoded[i] = (byte)chars[i];
            }
            byte[] utf16 = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Unicode, extendedAsciiEncoded);
            return System.Text.Encoding.Unicode.GetString(utf16);
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 by converting them to UTF-16 and reading that back as a
        /// string.
        /// </summary>
        private static string GetStringFromByteArray(byte[] bytes)
        {
            byte[] converted = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Unicode, bytes);
            return System.Text.Encoding.Unicode.GetString(converted);
        }

        #region ChangeOfValue Storage-Handling
        /// <summary>
        /// Handles storage change events. Events are dropped while the driver is inactive or
        /// stopping. Otherwise the change goes to HandleProperty either through _covQueue, which
        /// CovThreadFunction processes in arrival order, or as a separate thread-pool item with no
        /// ordering guarantee.
        /// </summary>
        private void m_storage_ChangeOfValue(DeviceStorage sender, BacnetObjectId object_id, BacnetPropertyIds property_id, uint array_index, IList<BacnetValue> value)
        {
            if (!_DriverActivated || _StopRequested) return;

            if (_Property_SingleThreadCovHandling)
            {
                // The null-conditional skips queuing when _covQueue has not been created.
                _covQueue?.Enqueue(new CovData(sender, object_id, property_id, array_index, value));
            }
            else
            {
                // Each thread-pool item still waits for m_lockObject inside HandleProperty, so
                // changes are processed one at a time.
                ThreadPool.QueueUserWorkItem(o => HandleProperty(object_id, property_id, array_index, value));
            }
        }
        #endregion
        #endregion

        #region Thread functions

        /// <summary>
        /// Worker loop that drains _handlePropertyRequestsQueue under m_lockObject and dispatches
        /// each request, by its exact runtime type, to the matching handler.
        /// _WriteRequestThreadWorking is true while the loop runs and false once _StopRequested
        /// ends it.
        /// </summary>
        public void WriteRequestThreadFunction()
        {
            _WriteRequestThreadWorking = true;
            while (!_StopRequested)
            {
                try
                {
                    if (!_handlePropertyRequestsQueue.IsEmpty)
                    {
                        // Holding the lock for the whole drain keeps HandleProperty from running
                        // between queued requests.
                        lock (m_lockObject)
                        {
                            try
                            {
                                while (!_handlePropertyRequestsQueue.IsEmpty)
                                {
                                    object request;
                                    if (_handlePropertyRequestsQueue.TryDequeue(out request))
                                    {
                                        try
                                        {
                                            // Because the type comparison is exact, a derived type
                                            // or any other object is dequeued and discarded
                                            // without being handled.
                                            if (request.GetType() == typeof(HandleWritePropertyRequestData))
                                            {
                                                HandleWritePropertyRequestData wr = (HandleWritePropertyRequestData)request;
                                                HandleWritePropertyRequest(wr.Sender, wr.Adr, wr.Invoke_id, wr.Object_id, wr.Value, wr.Max_segments);
                                            }
                                            else if (request.GetType() == typeof(HandleWritePropertyMultipleRequestData))
                                            {
                                                HandleWritePropertyMultipleRequestData wpm = (HandleWritePropertyMultipleRequestData)request;
                                                HandleWritePropertyMultipleRequest(wpm.Sender, wpm.Adr, wpm.Invoke_id, wpm.Properties, wpm.Max_segments);
                                            }
                                            else if (request.GetType() == typeof(HandleReadPropertyRequestData))
                                            {
                                                HandleReadPropertyRequestData rr = (HandleReadPropertyRequestData)request;
                                                HandleReadPropertyRequest(rr.Sender, rr.Adr, rr.Invoke_id, rr.Object_id, rr.Property, rr.Max_segments);
                                            }
                                            else if (request.GetType() == typeof(HandleReadPropertyMultipleRequestData))
                                            {
                                                HandleReadPropertyMultipleRequestData rpm = (HandleReadPropertyMultipleRequestData)request;
                                                HandleReadPropertyMultipleRequest(rpm.Sender, rpm.Adr, rpm.Invoke_id, rpm.Properties, rpm.Max_segments);
                                            }
                                            else if (request.GetType() == typeof(HandleSubscribeCovRequestData))
                                            {
                                                HandleSubscribeCovRequestData sub = (HandleSubscribeCovRequestData)request;
                                                HandleSubscribeCov(sub.Sender, sub.Adr, sub.Invoke_id, sub.subscriberProcessIdentifier, sub.monitoredObjectIdentifier, sub.cancellationRequest, sub.issueConfirmedNotifications, sub.lifetime, sub.max_segments);
                                            }
                                            else if (request.GetType() == typeof(HandleSubscribeCovPropertyRequestData))
                                            {
                                                HandleSubscribeCovPropertyRequestData sub = (HandleSubscribeCovPropertyRequestData)request;
                                                HandleSubscripeCovProperty(sub.Sender, sub.Adr, sub.Invoke_id, sub.subscriberProcessIdentifier, sub.monitoredObjectIdentifier, sub.monitoredProperty, sub.cancellationRequest, sub.issueConfirmedNotifications, sub.lifetime, sub.covIncrement, sub.max_segments);
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // A failing request is logged, and the loop moves on
                                            // to the next one.
                                            PrintRuntimeDebugMessage("Exception during write queue element processing: " + e.Message, false);
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                PrintRuntimeDebugMessage("Exception during write queue processing: " + e.Message, false);
                            }
                        }
                    }
                    // Polls every 5 ms when the queue is empty. Exceptions from the loop are
                    // swallowed, so the thread keeps running until a stop is requested.
                    Thread.Sleep(5);
                }
                catch (Exception)
                {
                }
            }
            _WriteRequestThreadWorking = false;
        }

        /// <summary>
        /// Worker loop that drains _cytezaQueue and sends each entry that has a packet through
        /// SendObjectToCyteza; entries without a packet are dropped. It polls every 20 ms and keeps
        /// _CytezaQueueThreadWorking set while it runs.
        /// </summary>
        public void CytezaQueueThreadFunction()
        {
            _CytezaQueueThreadWorking = true;
            while (!_StopRequested)
            {
                try
                {
                    while (_cytezaQueue.Count > 0)
                    {
                        CytezaQueueObject obj = null;
                        if (_cytezaQueue.TryDequeue(out obj))
                        {
                            if (obj != null && obj.packet != null)
                            {
                                SendObjectToCyteza(obj);
                            }
                        }
                    }
                    Thread.Sleep(20);
                }
                catch (Exception)
                {
                }
            }
            _CytezaQueueThreadWorking = false;
        }
        /// <summary>
        /// Stamps the channel's CytezaValue timestamp and sends the packet on the output if that
        /// output is connected. It then sleeps _Property_CytezaDelay milliseconds when that is
        /// positive, which spaces out sends from the queue loop. Example: a delay of 50 limits the
        /// loop to about 20 packets per second.
        /// </summary>
        private void SendObjectToCyteza(CytezaQueueObject queueObj)
        {
            if (queueObj != null)
            {
                DriverConnectNetPacket packet = null;
                if (queueObj.channel != null)
                {
                    queueObj.channel.SetTimeStamp("CytezaValue");
                }
                packet = queueObj.packet;
                // The queue loop only passes entries whose packet is non-null, and this line
                // relies on that.
                PrintRuntimeDebugMessage($"Send queued object to cyteza. {packet.Name} -> {packet.Value}", true);

                _spDriverConnectCYTEZA?.SendValue(packet);
                if (_Property_CytezaDelay > 0)
                {
                    Thread.Sleep(_Property_CytezaDelay);
                }
            }
        }
        /// <summary>
        /// Worker loop that applies values from _handleValuesFromNetQueue to their channels through
        /// HandleValue, passing null as the third argument. It polls again after 5 ms until a stop
        /// is requested.
        /// </summary>
        public void ValuesChangedBySpThreadFunction()
        {
            _ValueschangedBySpThreadWorking = true;
            while (!_StopRequested)
            {
                try
                {
                    while (true)
                    {
                        HandleValueFromNetData data = null;
                        if (!_handleValuesFromNetQueue.IsEmpty && _handleValuesFromNetQueue.TryDequeue(out data))
                        {
                            HandleValue(data.Channel, data.Value, null);
                        }
                        else
                        {
                            break;
                        }
                    }
                    Thread.Sleep(5);
                }
                catch (Exception)
                {
                }
            }
            _ValueschangedBySpThreadWorking = false;
        }

        /// <summary>
        /// Consumer for _covQueue when single-thread COV handling is on: each queued change goes to
        /// HandleProperty in arrival order, one at a time. An exception ends the current drain; the
        /// loop then sleeps 20 ms and resumes.
        /// </summary>
        public void CovThreadFunction()
        {
            _CovThreadWorking = true;
            List<CovData> copyList = new List<CovData>();
            while (!_StopRequested)
            {
                try
                {
                    while (true)
                    {
                        CovData data = null;
                        if ((!_covQueue.IsEmpty) && (_covQueue.TryDequeue(out data)))
                        {
                            HandleProperty(data.Object_id, data.Property_id, data.Array_index, data.Value);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }

                Thread.Sleep(20);
            }
            _CovThreadWorking = false;

        }
        /// <summary>
        /// Runs HandleProperty for all items concurrently, but each call still takes m_lockObject,
        /// so the notification work itself runs one change at a time.
        /// </summary>
        private void ProcessList(List<CovData> parallelItems)
        {
            Parallel.ForEach(parallelItems, (item) =>
            {
                HandleProperty(item.Object_id, item.Property_id, item.Array_index, item.Value);
            });
        }

        #region handle storage

        /// <summary>
        /// Processes one stored property change; only present-value changes are acted on. Under
        /// m_lockObject it updates the channel through HandlePropertyChangedSydefenStuff. With COV
        /// support on, it then notifies each subscriber of the object whose monitored property is
        /// either all properties or this one.
        /// </summary>
        private void HandleProperty(BacnetObjectId object_id, BacnetPropertyIds property_id, uint array_index, IList<BacnetValue> value)
        {
            if (property_id != BacnetPropertyIds.PROP_PRESENT_VALUE)
            {
                PrintRuntimeDebugMessage($"Do not perform SP handling for object {object_id.ToString()} (property = {property_id})", true);
            }
            else
            {
                // Null or empty values are ignored before any waiting or locking.
                if (value == null || value.Count == 0 || value[0].Value == null) return;

                // When remote requests are prioritized, waits in 10 ms steps until the request
                // queue is empty, so queued reads and writes run before this change.
                while (_Property_PriorizeRemotePropertyRequests && !_handlePropertyRequestsQueue.IsEmpty)
                {
                    Thread.Sleep(10);
                }

                lock (m_lockObject)
                {
                    try
                    {
                        // The stopwatch and the per-second counter feed the COV statistics.
                        stopwatch_processing_HandleCov?.Restart();
                        covStats_eventCountPerSecond++;

                        var channel = HandlePropertyChangedSydefenStuff(value, object_id);
                        // Exit if value was not changed enough
                        if (channel == null)
                        {
                            // Returning here also skips the timing accumulation at the end.
                            return;
                        }

                        if (_Property_COVSupport)
                        {
                            // Expired subscriptions are purged before notifying, so none of them
                            // receives a notification.
                            RemoveOldSubscriptions();
                            if (m_subscriptions.ContainsKey(object_id))
                            {
                                List<Subscription> subscriptions = m_subscriptions[object_id];
                                // One property-value list, holding the changed property and index,
                                // is used by every notification for this change.
                                List<BacnetPropertyValue> lstPropertyValues = new List<BacnetPropertyValue> { new BacnetPropertyValue { property = new BacnetPropertyReference((uint)property_id, array_index), value = value } };

                                foreach (Subscription subscriprion in subscriptions)
                                {
                                    try
                                    {
                                        if ((subscriprion.monitoredProperty.propertyIdentifier == (uint)BacnetPropertyIds.PROP_ALL) || (subscriprion.monitoredProperty.propertyIdentifier == (uint)property_id))
                                        {
                                            // Check if we need to send the notification
                                            bool doSend = true;

                                            object decodedValue = channel.GetValue("DecodedValue");
                                            // For analog input, analog value and large analog
                                            // value objects whose decoded value is a float or
                                            // double, the channel decides, per receiver address,
                                            // whether the change reaches the subscription's
                                            // increment. In all other cases the notification is
                                            // sent.
                                            if ((channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT) ||
                                                (channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE) ||
                                                (channel.ObjectType == BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE))
                                            {
                                                if (decodedValue != null)
                                                {
                                                    if ((decodedValue.GetType() == typeof(float)) || (decodedValue.GetType() == typeof(double)))
                                                    {
                                                        doSend = channel.ValueChangedEnough(subscriprion.reciever_address.ToString(), Convert.ToDouble(decodedValue), subscriprion.covIncrement);
                                                    }
                                                }
                                            }

                                            if (doSend)
                                            {
                                                covStats_messagesCountPerSecond++;
                                                covStats_messagesCount++;
                                                string inner_exception;
                                                // The notification carries the remaining lifetime
                                                // and is confirmed or unconfirmed as the subscriber
                                                // asked. A failure is traced only when development
                                                // messages are enabled.
                                                if (!subscriprion.reciever.Notify(subscriprion.reciever_address, subscriprion.subscriberProcessIdentifier, m_storage.DeviceId, subscriprion.monitoredObjectIdentifier, (uint)subscriprion.GetTimeRemaining(), subscriprion.issueConfirmedNotifications, lstPropertyValues, out inner_exception))
                                                {
                                                    PrintDevelopmentDebugMessage("Couldn't send notify. Inner Exception: " + inner_exception);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e1)
                                    {
                                        // A failing subscriber is logged, and the remaining
                                        // subscribers are still notified.
                                        PrintRuntimeDebugMessage("Exception - m_storage_ChangeOfValue: Couldn't send notify." + e1.Message, false);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("BacNetServerComponent Change of Value Exception:" + e.Message);
                    }
                    // The elapsed ticks are added to covStats_processingTimeTicks, and the
                    // stopwatch is reset for the next change.
                    stopwatch_processing_HandleCov.Stop();
                    covStats_processingTimeTicks += stopwatch_processing_HandleCov.Elapsed.Ticks;
                    stopwatch_processing_HandleCov.Reset();
                }
            }
        }
        #endregion
        #endregion
    }
}
