/*
 * Serves the BACnet side of the component: it answers SubscribeCOV, SubscribeCOVProperty,
 * ReadProperty, ReadPropertyMultiple, WriteProperty and WritePropertyMultiple requests from a
 * BacnetClient, and it builds and filters outgoing event notifications. Object data is read and
 * written through m_storage. The write checks and the schedule encoding look up the configured
 * channel for an object in channelMapTypeIdToChannel, using the key from GetChannelSpecificString,
 * so an object without a channel skips those checks. Replies go back through the sender with the
 * request's invoke_id, as an ack, a typed response or an ErrorResponse. The initial COV
 * notifications and the event sends are queued on the thread pool, and the two read handlers share
 * one stopwatch and add their elapsed ticks to readPropertyStats_processingTimeTicks.
 */
using System;
using System.Collections.Generic;

using Sydefen.Utils;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.DeviceServer;
using Sydefen.Definitions;
using System.Linq;
using Sydefen.Definitions.Chart;
using Sydefen.Definitions.Projectconfiguration;
using Sydefen.Definitions.Weather;
using Sydefen.Definitions.GUIDrawControlConfig;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.IO.BACnet.Serialize;
using System.Threading;
using Sydefen.Definitions.BacNet;

using System.Windows.Forms;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
    {
        #region Events

        /// <summary>
        /// Builds one event notification from the given object, states, type and text. It sends the
        /// notification unconfirmed to DevReportRecipient only if the current local time, the
        /// weekday and the target state all pass that recipient's filters. The notification class
        /// is the device instance id and the initiating object is this device's own object, so
        /// SenderObject appears as the event object. Nothing is returned, and a filtered-out event
        /// is dropped without any trace.
        /// </summary>
        public void SendIntrinsectEvent(
            BacnetObjectId SenderObject,
            BacnetEventNotificationData.BacnetNotifyTypes notifyType,
            BacnetEventNotificationData.BacnetEventTypes evenType,
            BacnetEventNotificationData.BacnetEventStates fromstate,
            BacnetEventNotificationData.BacnetEventStates tostate,
            String text
            )
        {

            BacnetEventNotificationData bacnetEvent = new BacnetEventNotificationData();
            bacnetEvent.notificationClass = _Property_DeviceInstanceId;
            bacnetEvent.initiatingObjectIdentifier = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, _Property_DeviceInstanceId);
            bacnetEvent.eventObjectIdentifier = SenderObject;
            bacnetEvent.toState = tostate;
            bacnetEvent.fromState = fromstate;
            bacnetEvent.notifyType = notifyType;
            bacnetEvent.eventType = evenType;
            bacnetEvent.messageText = text;
            // The time stamp is a date-time tag holding local time from DateTime.Now, taken when
            // the notification is built rather than when it is sent.
            BacnetGenericTime timeStamp = new BacnetGenericTime();
            timeStamp.Tag = BacnetTimestampTags.TIME_STAMP_DATETIME;
            timeStamp.Time = System.DateTime.Now;
            bacnetEvent.timeStamp = timeStamp;
            bacnetEvent.priority = 127; // Normaler Eventte

            // Each filter below can only clear this flag and none returns early, so the event is
            // sent only if it passes every check. The time window compares times of day and is
            // inclusive at both ends: with fromTime 08:00 and toTime 17:00, 07:59 fails the first
            // check, 17:00 passes both and 17:01 fails the second. The window is not wrapped past
            // midnight, so with fromTime later than toTime no time of day passes.
            bool useevent = true;

            // check time
            if (TimeSpan.Compare(DateTime.Now.TimeOfDay, DevReportRecipient.fromTime.TimeOfDay) == -1)
            {
                useevent = false;   // now < fromTime
            }
            if (TimeSpan.Compare(DevReportRecipient.toTime.TimeOfDay, DateTime.Now.TimeOfDay) == -1)
            {
                useevent = false;   // toTime < now
            }
            // Maps DayOfWeek, which counts Sunday as 0, onto Monday = 0 through Sunday = 6: Sunday
            // becomes 7 and then 6, and Wednesday (3) becomes 2.
            int dow = (int)DateTime.Now.DayOfWeek;
            if (dow == 0) dow = 7;
            dow = dow - 1;
            // The weekday must have its bit set in the first element of WeekofDay, with Monday at
            // bit 0. For Wednesday the mask is 1 << 2 = 4, so 0x1F (Monday to Friday) lets the
            // event through and 0x60 (Saturday and Sunday) drops it.
            if ((DevReportRecipient.WeekofDay.value[0] & (1 << dow)) == 0)
            {
                useevent = false;
            }
            // // Zustand stimmt nicht überein
            if ((tostate == BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_OFFNORMAL) && ((DevReportRecipient.evenType.value[0] & (1 << 0)) != (1 << 0))) // 0 Alarm
            {
                useevent = false;
            }
            // The target state is matched against the first element of evenType: bit 0 must be set
            // for OFFNORMAL, bit 2 for NORMAL and bit 1 for FAULT. Any other target state is not
            // filtered by these checks.
            if ((tostate == BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_NORMAL) && ((DevReportRecipient.evenType.value[0] & (1 << 2)) != (1 << 2)))
            {
                useevent = false;
            }
            if ((tostate == BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_FAULT) && ((DevReportRecipient.evenType.value[0] & (1 << 1)) != (1 << 1)))
            {
                useevent = false;
            }

            if (useevent)
            {
                // The notification object is finished on the calling thread. The work item only
                // copies in the recipient's processIdentifier, read at the moment it runs, and
                // then sends. The caller does not wait for the send and learns nothing of its
                // outcome.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    // Senden 
                    bacnetEvent.processIdentifier = DevReportRecipient.processIdentifier;
                    m_ip_server.SendUnconfirmedEventNotification(DevReportRecipient.adr, bacnetEvent);
                });
            }
        }
        /// <summary>
        /// Handles a SubscribeCOV request for a whole object. With COV support off it refuses at
        /// once. Otherwise the request goes to HandleSubscriptionRequest. A non-null result is
        /// acknowledged and, unless the request was a cancellation, it is followed by one
        /// notification that carries all current values of the object. A null result is answered
        /// with COV_SUBSCRIPTION_FAILED only for a non-cancellation request; a cancellation that
        /// yields null gets no reply from this method.
        /// </summary>
        private void HandleSubscribeCov(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, bool cancellationRequest, bool issueConfirmedNotifications, uint lifetime, BacnetMaxSegments max_segments)
        {
            // Change of Value Request
            try
            {
                // When _Property_COVSupport is false, the request never reaches
                // HandleSubscriptionRequest, so no subscription state is touched and the client
                // gets SERVICES / COV_SUBSCRIPTION_FAILED.
                if (!this._Property_COVSupport)
                {
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, invoke_id, BacnetErrorClasses.ERROR_CLASS_SERVICES, BacnetErrorCodes.ERROR_CODE_COV_SUBSCRIPTION_FAILED);
                    return;
                }

                // HandleSubscriptionRequest gets PROP_ALL as the property and -1f as the
                // increment. Only its null or non-null result decides the reply below.
                Subscription sub = HandleSubscriptionRequest(sender, adr, invoke_id, subscriberProcessIdentifier, monitoredObjectIdentifier, (uint)BacnetPropertyIds.PROP_ALL, cancellationRequest, issueConfirmedNotifications, lifetime, -1f);

                if (sub != null)
                {
                    // SimpleAckResponse is called before the initial notification is queued, so
                    // the client is acknowledged ahead of any values.
                    sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, invoke_id);

                    if (!cancellationRequest)
                    {
                        // The first notification runs on the thread pool, so the handler returns
                        // without waiting for the storage read or the send. The work item reads
                        // its subscriber process id, object and remaining lifetime from sub as
                        // stored in the subscription.
                        ThreadPool.QueueUserWorkItem(o =>
                        {
                            try
                            {
                                IList<BacnetPropertyValue> values;
                                // If ReadPropertyAll returns false, nothing is sent to the
                                // subscriber and only a runtime debug message records it.
                                if (m_storage.ReadPropertyAll(sub.monitoredObjectIdentifier, out values))
                                {
                                    try
                                    {
                                        string exMessage;
                                        // Notify can fail in two ways here: a false return with
                                        // its reason in exMessage, or an exception caught below.
                                        // Both are only logged and the client is not told. The
                                        // remaining lifetime is cast unchecked, so if it is a
                                        // signed value, a negative one wraps to a large uint
                                        // instead of throwing.
                                        if (!sender.Notify(
                                            adr,
                                            sub.subscriberProcessIdentifier,                                //Subscriber process identifier ("Prozessidentifizierer des Abonnenten")
                                            this.m_storage.DeviceId,                                        //Initiating device identifier ("Initialisierendes Geräteobjekt“)
                                            sub.monitoredObjectIdentifier,                                  //Monitored Bacnet object identitfier ("Überwachtes Bacnet-Objekt")
                                            unchecked((uint)sub.GetTimeRemaining()),                        //Time Remaining
                                            sub.issueConfirmedNotifications,                                //Confirmed notifications
                                            values,                                                       //Values
                                            out exMessage)
                                        )
                                        {
                                            this.PrintRuntimeDebugMessage(String.Format("Error - HandleSubscribeCov: Couldn't perform sender.Notify() on the subscribing client. Sender={0} / BacnetAddress={1} / Object={2}:{3}. Inner exception: {4}",
                                                sender.ToString(),
                                                adr.ToString(),
                                                monitoredObjectIdentifier.type,
                                                monitoredObjectIdentifier.instance,
                                                exMessage
                                                ), false);
                                        }
                                        else
                                        {
                                            // covStats_messagesCount counts only the notifications
                                            // that Notify reported as sent, and this increment
                                            // runs on a thread-pool thread.
                                            this.covStats_messagesCount++;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        this.PrintRuntimeDebugMessage(String.Format("Exception - HandleSubscribeCov: Couldn't perform sender.Notify() on the subscribing client. Sender={0} / BacnetAddress={1} /  Object={2}:{3}. Exception: {4}",
                                            sender.ToString(),
                                            adr.ToString(),
                                            monitoredObjectIdentifier.type,
                                            monitoredObjectIdentifier.instance,
                                            ex.Message), false);
                                    }
                                }
                                else
                                {
                                    this.PrintRuntimeDebugMessage(String.Format("Error - HandleSubscribeCov: Couldn't perform m_storage.ReadPropertyAll(). Sender ={0} / BacnetAddress ={1} /  Object={2}:{3}",
                                            sender.ToString(),
                                            adr.ToString(),
                                            monitoredObjectIdentifier.type,
                                            monitoredObjectIdentifier.instance
                                            ), false);
                                }
                            }
                            catch (Exception ex)
                            {
                                // This outer catch covers the storage read and everything else in
                                // the work item outside the inner Notify try.
                                this.PrintRuntimeDebugMessage(String.Format("Exception - HandleSubscribeCov: Couldn't perform m_storage.ReadPropertyAll(). Sender={0} / BacnetAddress={1} /  Object={2}:{3}: {4}",
                                            sender.ToString(),
                                            adr.ToString(),
                                            monitoredObjectIdentifier.type,
                                            monitoredObjectIdentifier.instance,
                                            ex.Message), false);
                            }
                        });
                    }
                }
                else
                {
                    // Only a non-cancellation request is answered with an error here; when a
                    // cancellation yields no subscription, this method sends nothing.
                    if (!cancellationRequest)
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, invoke_id,
                            BacnetErrorClasses.ERROR_CLASS_SERVICES, BacnetErrorCodes.ERROR_CODE_COV_SUBSCRIPTION_FAILED);
                        SimpleTrace.Info("BacNetServer - HandleSubscribeCov() Cancel Error - subscription not found.");
                        this.PrintRuntimeDebugMessage("HandleSubscribeCov() Cancel Error - subscription not found.", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the synchronous part, including one thrown by the ack or
                // error send, lands here. The client then gets DEVICE / OTHER.
                SimpleTrace.Error("BacNetServer - HandleSubscribeCov() Exception: " + ex.Message);
                this.PrintRuntimeDebugMessage("HandleSubscribeCov() Exception: " + ex.Message, false);

                // The error reply has its own try, so a failure while sending it is only logged
                // and does not leave the handler.
                try
                {
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, invoke_id,
                        BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                }
                catch (Exception ex2)
                {
                    this.PrintRuntimeDebugMessage("HandleSubscribeCov() sender.ErrorResponse() Exception: " + ex2.Message, false);
                }
            }
        }

        /// <summary>
        /// Handles SubscribeCOVProperty, the per-property form. It follows the same flow as
        /// HandleSubscribeCov, with three differences: the requested property identifier and
        /// covIncrement are passed to HandleSubscriptionRequest, the ack uses
        /// SUBSCRIBE_COV_PROPERTY, and the initial notification carries a single value, that of the
        /// monitored property.
        /// </summary>
        private void HandleSubscripeCovProperty(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, BacnetPropertyReference monitoredProperty, bool cancellationRequest, bool issueConfirmedNotifications, uint lifetime, float covIncrement, BacnetMaxSegments max_segments)
        {
            // Change of Value Property Request
            try
            {
                // With COV support off, the request is refused before any subscription state is
                // touched.
                if (!this._Property_COVSupport)
                {
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, invoke_id, BacnetErrorClasses.ERROR_CLASS_SERVICES, BacnetErrorCodes.ERROR_CODE_COV_SUBSCRIPTION_FAILED);
                    return;
                }

                // As in HandleSubscribeCov, only the null or non-null result decides the reply.
                Subscription sub = HandleSubscriptionRequest(sender, adr, invoke_id, subscriberProcessIdentifier, monitoredObjectIdentifier,
                    monitoredProperty.propertyIdentifier, cancellationRequest, issueConfirmedNotifications, lifetime, covIncrement);
                if (sub != null)
                {
                    // The subscription is created for all properties; it keeps the requested one.
                    sub.monitoredProperty = monitoredProperty;
                    // monitoredProperty is stored on sub before the ack is sent and before the
                    // work item is queued, so the work item reads the requested property and array
                    // index from it.
                    sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV_PROPERTY, invoke_id);

                    if (!cancellationRequest)
                    {
                        ThreadPool.QueueUserWorkItem(o =>
                        {
                            try
                            {
                                IList<BacnetValue> values;
                                // The notification is built from whatever ReadProperty puts into
                                // values. That list becomes the value of a single
                                // BacnetPropertyValue whose property is the subscribed reference,
                                // including its array index.
                                this.m_storage.ReadProperty(sub.monitoredObjectIdentifier, (BacnetPropertyIds)sub.monitoredProperty.propertyIdentifier,
                                    sub.monitoredProperty.propertyArrayIndex, out values);
                                List<BacnetPropertyValue> valueList = new List<BacnetPropertyValue>();
                                BacnetPropertyValue value;
                                value = new BacnetPropertyValue();
                                value.property = sub.monitoredProperty;
                                value.value = values;
                                valueList.Add(value);
                                try
                                {
                                    string exMessage;
                                    if (!sender.Notify(
                                        adr,    // Adress of Client who subscribes
                                        sub.subscriberProcessIdentifier,                            //Subscriber process identifier ("Prozessidentifizierer des Abonnenten")
                                        this.m_storage.DeviceId,                                    //Initiating device identifier ("Initialisierendes Geräteobjekt“)
                                        sub.monitoredObjectIdentifier,                              //Monitored Bacnet object identitfier ("Überwachtes Bacnet-Objekt")
                                        unchecked((uint)sub.GetTimeRemaining()),
                                        sub.issueConfirmedNotifications,         //Confirmed notifications
                                        valueList,  //Values 
                                        out exMessage)
                                        )
                                    {
                                        String adrText = "";
                                        String procIdText = "";
                                        if (adr.adr.Length == 6)
                                        {
                                            for (int i = 0; i < 3; i++)
                                            {
                                                adrText += adr.adr[i].ToString("D") + ".";
                                            }
                                            adrText += adr.adr[3].ToString("D");
                                            int procId = (adr.adr[4] << 8) + adr.adr[5];
                                            procIdText = procId.ToString("D");
                                        }
                                        // The same failure text goes to both the development and
                                        // the runtime debug output.
                                        this.PrintDevelopmentDebugMessage("Change of Value subscription: Couldn't send notify to subscribing clinet: " + adrText + ":" +
                                            procIdText + ". Inner exception: " + exMessage);
                                        this.PrintRuntimeDebugMessage("Change of Value subscription: Couldn't send notify to subscribing clinet: " + adrText + ":" +
                                            procIdText + ". Inner exception: " + exMessage, false);
                                    }
                                }
                                catch (Exception)
                                {
                                    // Only the object instance is logged here, not its type, and
                                    // the exception text is not included.
                                    this.PrintRuntimeDebugMessage(String.Format("Exception - OnSubscribeCOVProperty: Couldn't perform sender.Notify on the subscribing client. Sender={0} / BacnetAddress={1} / ObjectId={2}",
                                        sender.ToString(),
                                        adr.ToString(),
                                        monitoredObjectIdentifier.instance), false);
                                }
                            }
                            catch (Exception)
                            {
                                this.PrintRuntimeDebugMessage(String.Format("Exception - OnSubscribeCOVProperty: Couldn't perform m_storage.ReadPropertyAll(). Sender={0} / BacnetAddress={1} / ObjectId={2}",
                                        sender.ToString(),
                                        adr.ToString(),
                                        monitoredObjectIdentifier.instance), false);
                            }
                        });
                    }
                }
                else
                {
                    if (!cancellationRequest)
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, invoke_id,
                                                    BacnetErrorClasses.ERROR_CLASS_SERVICES, BacnetErrorCodes.ERROR_CODE_COV_SUBSCRIPTION_FAILED);
                        SimpleTrace.Info("BacNetServer - OnSubscribeCOVProperty() Cancel Error - subscription not found.");
                        this.PrintRuntimeDebugMessage("OnSubscribeCOVProperty() Cancel Error - subscription not found.", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the synchronous part are logged, answered with DEVICE / OTHER
                // under SUBSCRIBE_COV_PROPERTY, and then logged a second time as a subscription
                // error.
                SimpleTrace.Error("BacNetServer - OnSubscribeCOVProperty() Exception: " + ex.Message);
                this.PrintRuntimeDebugMessage("OnSubscribeCOVProperty() Exception: " + ex.Message, false);
                sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV_PROPERTY, invoke_id,
                    BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                this.PrintDevelopmentDebugMessage("change of value subscription error: " + ex.Message);
                this.PrintRuntimeDebugMessage("change of value subscription error: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Answers ReadProperty for one property of one object. A property identifier of 371 is
        /// answered with the identifiers of all the object's properties. Weekly-schedule and
        /// schedule-default reads with a stored value are re-encoded from their stored text. Every
        /// other read returns the stored value, or a DEVICE / OTHER error. Processing time is
        /// measured with the stopwatch shared with HandleReadPropertyMultipleRequest.
        /// </summary>
        private void HandleReadPropertyRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetObjectId object_id, BacnetPropertyReference property, BacnetMaxSegments max_segments)
        {
            // Restart zeroes and starts the shared stopwatch. The counter is bumped before any
            // work, so failed reads are counted too.
            this.stopwatch_processing_HandleReadProperty.Restart();
            this.readPropertyStats_eventCountPerSecond++;
            try
            {
                // This branch lists the object's properties: each property returned by
                // ReadPropertyAll becomes one ENUMERATED value holding that property's identifier,
                // and the property values themselves are not sent. An object with three stored
                // properties yields a three-element array.
                if (property.propertyIdentifier == 371)
                {
                    IList<BacnetPropertyValue> values;
                    if (m_storage.ReadPropertyAll(object_id, out values))
                    {
                        var valuesAsBacnetValues = new BacnetValue[values.Count];
                        for (var v = 0; v < values.Count; v++)
                        {
                            int propertyIdentifier = (int)values[v].property.propertyIdentifier;
                            BacnetValue propertyValue = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, propertyIdentifier);
                            valuesAsBacnetValues[v] = propertyValue;
                        }
                        // The segment buffer is sized from the client's max_segments, as in the
                        // normal reply at the end.
                        sender.ReadPropertyResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), object_id, property, valuesAsBacnetValues);
                    }
                    else
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invoke_id,
                            BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);

                    }
                    // Returning here skips the timing at the end, so this branch adds nothing to
                    // readPropertyStats_processingTimeTicks. The stopwatch stays running until the
                    // next Restart.
                    return;
                }

                IList<BacnetValue> value;
                // The storage result is kept in ex and checked only on the normal path at the end;
                // a schedule property with a non-empty value takes the re-encoded path below
                // instead.
                DeviceStorage.ErrorCodes ex = this.m_storage.ReadProperty(object_id, (BacnetPropertyIds)property.propertyIdentifier, property.propertyArrayIndex, out value);

                // Set once the schedule has been sent from its text form, so the normal response
                // or error at the end is skipped.
                bool patchedV135_Resinging129 = false;

                if (property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_WEEKLY_SCHEDULE ||
                    property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_SCHEDULE_DEFAULT)
                {
                    // Re-encoding runs only when the stored value exists and has at least one
                    // element; otherwise the normal path answers with the raw value or an error.
                    if ((value != null) && (value.Count > 0))
                    {
                        // The first stored value is read as text. Line feeds are dropped and
                        // carriage returns split it into day records, so "a\r\nb" gives the
                        // records "a" and "b". Record i is encoded as day i of seven.
                        String message = value[0].Value.ToString();
                        message = message.Replace("\n", "");
                        List<String> records = ((String[])(message.Split('\r'))).ToList();

                        // The encoding buffer is fixed at 1000 bytes and is trimmed to the written
                        // length after the closing tag.
                        EncodeBuffer buffer = new EncodeBuffer(new byte[1000], 0);

                        ASN1.encode_opening_tag(buffer, 3); // Opening application tag 3
                        // Exactly seven day entries are written whatever the record count: days
                        // without a record get an empty pair of tags, and records past the seventh
                        // are ignored.
                        for (int i = 0; i < 7; i++)
                        {
                            ASN1.encode_opening_tag(buffer, 0); // Opening context tag 0
                            if (records.Count > i)
                            {
                                // Within a day, entries are separated by ';' and each entry must
                                // be "time=value". An entry with no '=' or with more than one is
                                // skipped, so "t1=v1;t2=v2" encodes two time/value pairs in that
                                // order.
                                List<String> elements = ((String[])(records[i].Split(';'))).ToList();
                                foreach (String onevalue in elements)
                                {
                                    String[] twoparts = onevalue.Split('=');
                                    if (twoparts.Length == 2)
                                    {
                                        String datatype = twoparts[0];
                                        String data = twoparts[1];
                                        // The part before '=' is deserialized as a TIME
                                        // application value; the part after it uses the tag chosen
                                        // for the channel's object type.
                                        var dateTimeValue = Property.DeserializeValue(datatype, BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME);
                                        BacnetValue value1;
                                        if (data == null)
                                        {
                                            value1 = new BacnetValue(null);
                                        }
                                        else
                                        {
                                            // Without a configured channel for the object, the
                                            // type stays at the cast -1, and that value is what
                                            // GetApplicationTagForObjectType receives.
                                            BacnetObjectTypes otype = (BacnetObjectTypes)(-1);

                                            String objectIntendifierAsString = GetChannelSpecificString(object_id.Type, object_id.instance);
                                            if (this.channelMapTypeIdToChannel.ContainsKey(objectIntendifierAsString))
                                            {
                                                otype = this.channelMapTypeIdToChannel[objectIntendifierAsString].ObjectType;
                                            }
                                            value1 = Property.DeserializeValue(data, GetApplicationTagForObjectType(otype));
                                        }
                                        // Each time is encoded before its value, in the same order
                                        // the pair was read.
                                        ASN1.bacapp_encode_application_data(buffer, dateTimeValue);
                                        ASN1.bacapp_encode_application_data(buffer, value1);
                                    }
                                }
                            }
                            ASN1.encode_closing_tag(buffer, 0); // Closing context tag 0
                        }
                        ASN1.encode_closing_tag(buffer, 3); // Closing application tag 3
                        // Array.Resize trims the buffer to the bytes actually written, so only the
                        // encoded tags are passed on.
                        Array.Resize(ref buffer.buffer, buffer.offset);
                        byte[] valueAsOpeningTag = buffer.buffer;
                        // The encoded bytes go to RawEncodedDecodedPropertyConfirmedRequest with
                        // PROP_WEEKLY_SCHEDULE as the property, for schedule-default reads as
                        // well.
                        sender.RawEncodedDecodedPropertyConfirmedRequest(adr, object_id, BacnetPropertyIds.PROP_WEEKLY_SCHEDULE,
                            BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, ref valueAsOpeningTag, 0);

                        patchedV135_Resinging129 = true;
                    }
                }

                if (!patchedV135_Resinging129)
                {
                    // Any storage code other than Good becomes DEVICE / OTHER, not only a missing
                    // object.
                    if (ex == DeviceStorage.ErrorCodes.Good)
                    {
                        sender.ReadPropertyResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), object_id, property, value);
                    }
                    else
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                    }
                }
            }
            catch (Exception ex2)
            {
                // Exceptions anywhere above, including during schedule encoding, are logged and
                // answered with DEVICE / OTHER. The timing below still runs because the catch does
                // not return.
                SimpleTrace.Error("BacNetServer - OnReadPropertyRequest() Exception: " + ex2.Message);
                this.PrintRuntimeDebugMessage("OnReadPropertyRequest() Exception: " + ex2.Message, false);
                sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                this.PrintDevelopmentDebugMessage("BACnetServer Read Property Error: " + ex2.Message);
            }

            // Stop, add and Reset leave the stopwatch at zero between calls. Elapsed.Ticks are
            // TimeSpan ticks of 100 ns, so 10 ms adds 100000.
            this.stopwatch_processing_HandleReadProperty.Stop();
            this.readPropertyStats_processingTimeTicks += this.stopwatch_processing_HandleReadProperty.Elapsed.Ticks;
            this.stopwatch_processing_HandleReadProperty.Reset();
        }

        /// <summary>
        /// Answers ReadPropertyMultiple by building one BacnetReadAccessResult per access
        /// specification and sending all of them in a single response. Schedule objects are
        /// refused, a lone PROP_ALL reference reads every property, and any other list of
        /// references is read as given. If any specification fails, the combined response is not
        /// sent and only the error replies go out.
        /// </summary>
        private void HandleReadPropertyMultipleRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id, IList<BacnetReadAccessSpecification> properties, BacnetMaxSegments max_segments)
        {
            this.stopwatch_processing_HandleReadProperty.Restart();
            this.readPropertyStats_eventCountPerSecond++;
            // values is declared outside the loop and is reused for each specification.
            IList<BacnetPropertyValue> values = null;
            try
            {
                bool error = false;
                List<BacnetReadAccessResult> list = new List<BacnetReadAccessResult>();
                foreach (BacnetReadAccessSpecification p in properties)
                {
                    BacnetObjectId boid = p.objectIdentifier;
                    // Schedule objects cannot be read through this service: they get PROPERTY /
                    // OTHER, and the loop moves on without adding a result.
                    if (boid.Type == BacnetObjectTypes.OBJECT_SCHEDULE)
                    {
                        error = true;
                        //Send back Error..
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE, invoke_id, BacnetErrorClasses.ERROR_CLASS_PROPERTY, BacnetErrorCodes.ERROR_CODE_OTHER);
                        continue;
                    }

                    // PROP_ALL is handled this way only when it is the single reference; a list
                    // holding PROP_ALL alongside other references goes to ReadPropertyMultiple
                    // unchanged.
                    if ((p.propertyReferences.Count == 1) && (p.propertyReferences[0].propertyIdentifier == (uint)BacnetPropertyIds.PROP_ALL))
                    {
                        // An unreadable object is answered with OBJECT / UNKNOWN_OBJECT. Its
                        // result is still added to the list, but the list is not sent because
                        // error is set.
                        if (!this.m_storage.ReadPropertyAll(p.objectIdentifier, out values))
                        {
                            error = true;
                            //Send back Error..
                            sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE, invoke_id, BacnetErrorClasses.ERROR_CLASS_OBJECT, BacnetErrorCodes.ERROR_CODE_UNKNOWN_OBJECT);
                        }
                    }
                    else
                    {
                        // The result of ReadPropertyMultiple is not checked, so this path never
                        // sets error.
                        this.m_storage.ReadPropertyMultiple(p.objectIdentifier, p.propertyReferences, out values);
                    }
                    list.Add(new BacnetReadAccessResult(p.objectIdentifier, values));
                }
                if (!error) //do not send back if there was any error to avoid invalid message sequence.
                {
                    sender.ReadPropertyMultipleResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), list);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("BacNetServer - OnReadPropertyMultipleRequest() Exception: " + ex.Message);
                this.PrintRuntimeDebugMessage("OnReadPropertyMultipleRequest() Exception: " + ex.Message, false);
                sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE, invoke_id,
                    BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
            }
            // This handler has no early return, so the timing is recorded on every path, including
            // after the catch.
            this.stopwatch_processing_HandleReadProperty.Stop();
            this.readPropertyStats_processingTimeTicks += this.stopwatch_processing_HandleReadProperty.Elapsed.Ticks;
            this.stopwatch_processing_HandleReadProperty.Reset();
        }

        /// <summary>
        /// Handles WritePropertyMultiple in two passes. First, every value of every specification
        /// is checked with IsPropertyWriteAllowed; the first refusal is answered with DEVICE and
        /// that check's error code, and nothing is written. Only when every value passes are the
        /// values written and a single ack sent.
        /// </summary>
        private void HandleWritePropertyMultipleRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id, IList<BacnetWriteAccessSpecification> properties, BacnetMaxSegments max_segments)
        {
            try
            {
                foreach (BacnetWriteAccessSpecification p in properties)
                {
                    foreach (BacnetPropertyValue pv in p.values_refs)
                    {
                        BacnetErrorCodes errorCode;
                        if (!this.IsPropertyWriteAllowed(p.object_id, pv, out errorCode))
                        {
                            sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROP_MULTIPLE, invoke_id,
                                BacnetErrorClasses.ERROR_CLASS_DEVICE, errorCode);
                            return;
                        }
                    }
                }

                // In the second pass, each specification is written to storage in one call, and
                // then each of its values is passed to HandleProperty one at a time, in request
                // order.
                foreach (BacnetWriteAccessSpecification p in properties)
                {
                    this.m_storage.WritePropertyMultiple(p.object_id, p.values_refs);
                    foreach (BacnetPropertyValue pv in p.values_refs)
                    {
                        BacnetPropertyValue value = pv;
                        this.HandleProperty(p.object_id, (BacnetPropertyIds)value.property.propertyIdentifier, value.property.propertyArrayIndex, value.value);
                    }
                }
                // The ack is sent only after all writes and HandleProperty calls. An exception in
                // any of them skips the ack and leads to DEVICE / OTHER below, with the earlier
                // writes already applied.
                sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROP_MULTIPLE, invoke_id);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("BacNetServer - OnWritePropertyMultipleRequest() Exception: " + ex.Message);
                this.PrintRuntimeDebugMessage("OnWritePropertyMultipleRequest() Exception: " + ex.Message, false);
                sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROP_MULTIPLE, invoke_id,
                    BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
            }
        }

        /// <summary>
        /// Decides whether one value of a multiple write may be applied and, if not, which error
        /// code to report. It refuses only for channels of the analog, integer and multi-state
        /// types listed below: a channel that is not setable gives ABORT_OTHER, and a number
        /// outside MinPresentValue..MaxPresentValue gives VALUE_OUT_OF_RANGE. Every other case
        /// returns true, with errorCode left at ERROR_CODE_OTHER.
        /// </summary>
        private bool IsPropertyWriteAllowed(BacnetObjectId object_id, BacnetPropertyValue value, out BacnetErrorCodes errorCode)
        {
            errorCode = BacnetErrorCodes.ERROR_CODE_OTHER;
            uint propertyId = value.property.propertyIdentifier;
            // COV increment, stop-when-full and record-count writes pass without checks;
            // HandleWritePropertyRequest treats these same three as special writes.
            if (propertyId == (uint)BacnetPropertyIds.PROP_COV_INCREMENT ||
                propertyId == (uint)BacnetPropertyIds.PROP_STOP_WHEN_FULL ||
                propertyId == (uint)BacnetPropertyIds.PROP_RECORD_COUNT)
            {
                return true;
            }

            String objectIntendifierAsString = GetChannelSpecificString(object_id.type, object_id.instance);
            // An object without a configured channel is allowed.
            if (!this.channelMapTypeIdToChannel.ContainsKey(objectIntendifierAsString))
            {
                return true;
            }
            BacNetServerChannel channel = this.channelMapTypeIdToChannel[objectIntendifierAsString];

            BacnetObjectTypes t = channel.ObjectType;
            bool isRestrictedType = (t == BacnetObjectTypes.OBJECT_ANALOG_INPUT) ||
                                    (t == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT) ||
                                    (t == BacnetObjectTypes.OBJECT_ANALOG_VALUE) ||
                                    (t == BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE) ||
                                    (t == BacnetObjectTypes.OBJECT_INTEGER_VALUE) ||
                                    (t == BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE) ||
                                    (t == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE) ||
                                    (t == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT) ||
                                    (t == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT);
            // Any object type not in the list passes without a setable or range check.
            if (!isRestrictedType)
            {
                return true;
            }

            // The setable test applies to any property written on such a channel, not only its
            // present value.
            if (!channel.Setable)
            {
                errorCode = BacnetErrorCodes.ERROR_CODE_ABORT_OTHER;
                return false;
            }

            // A missing, empty or null first value passes, which lets a null write through even on
            // a narrow range.
            if (value.value == null || value.value.Count == 0 || value.value[0].Value == null)
            {
                return true;
            }

            Double checkingValue;
            // Only the first value is checked. Text that does not parse as a double, with both
            // ToString and TryParse using the current culture, passes unchecked.
            if (!Double.TryParse(value.value[0].Value.ToString(), out checkingValue))
            {
                return true;
            }

            // Both bounds are inclusive: with MinPresentValue 0 and MaxPresentValue 100, the value
            // 100 passes and 100.5 fails with VALUE_OUT_OF_RANGE.
            if (!(channel.MinPresentValue <= checkingValue && checkingValue <= channel.MaxPresentValue))
            {
                errorCode = BacnetErrorCodes.ERROR_CODE_VALUE_OUT_OF_RANGE;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles a single WriteProperty. A null first value is turned into an explicit NULL
        /// application value. For an object with a configured channel, COV-increment,
        /// stop-when-full and record-count writes update the subscriptions or the channel; other
        /// writes to analog, integer and multi-state channels must be setable and within
        /// MinPresentValue..MaxPresentValue. The value is then written to storage, through the
        /// commandable path for commandable types. A good write is acknowledged and passed to
        /// HandleProperty.
        /// </summary>
        private void HandleWritePropertyRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetObjectId object_id, BacnetPropertyValue value, BacnetMaxSegments max_segments)
        {
            try
            {
                // These flags start true, so objects without a channel and types not listed below
                // pass the checks at the end.
                bool isSetable = true;
                bool isWithinRange = true;
                bool isAnyLimitReacted = true;
                bool dueToNullSetValue = false;

                //For Binary Types
                if (value.value[0].Value == null)
                {
                    // A null first value is stored as an explicit NULL-tagged value.
                    // dueToNullSetValue then skips the numeric checks, so a NULL write passes the
                    // range test but still needs a setable channel.
                    value.value[0] = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL, null);
                    dueToNullSetValue = true;
                }

                String objectIntendifierAsString = GetChannelSpecificString(object_id.type, object_id.instance);
                if (this.channelMapTypeIdToChannel.ContainsKey(objectIntendifierAsString))
                {
                    BacNetServerChannel channel = this.channelMapTypeIdToChannel[objectIntendifierAsString];

                    //Special write Values
                    if (value.property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_COV_INCREMENT)
                    {
                        // Only analog input, analog value and large analog value channels take a
                        // COV increment; for any other type the value is dropped.
                        if ((channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT) ||
                             (channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE) ||
                             (channel.ObjectType == BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE))
                        {
                            if (this.m_subscriptions.ContainsKey(object_id))
                            {
                                List<Subscription> subscriptionList = this.m_subscriptions[object_id];
                                foreach (Subscription sub in subscriptionList)
                                {
                                    // Only subscriptions whose receiver address equals adr get the
                                    // new increment, so one client's write leaves another client's
                                    // increment on the same object unchanged.
                                    if (sub.reciever_address.Equals(adr)) // our address comes from Network always through reference
                                    {
                                        float covIncrement;
                                        // A value that does not parse as a float leaves the
                                        // increment as it was.
                                        if (float.TryParse(value.value[0].Value.ToString(), out covIncrement))
                                        {
                                            sub.covIncrement = covIncrement;
                                        }
                                    }
                                }
                            }
                        }
                        // The COV-increment branch ends here for every channel type, so this value
                        // never reaches m_storage or HandleProperty.
                        return;
                    }
                    else if (value.property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_STOP_WHEN_FULL)
                    {
                        Boolean stopTrend;
                        // Boolean.TryParse accepts "True" or "False" in any case. A channel
                        // without trend support ignores the flag, but the write still goes on to
                        // storage below.
                        if (channel.TrendSupport && Boolean.TryParse(value.value[0].Value.ToString(), out stopTrend))
                        {
                            channel.TrendLogStopWhenFull = stopTrend;
                        }
                    }
                    else if (value.property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_RECORD_COUNT)
                    {
                        int clearLog;
                        if (channel.TrendSupport && Int32.TryParse(value.value[0].Value.ToString(), out clearLog))
                        {
                            // A record count of 0 clears the trend log kept on the channel; any
                            // other count clears nothing. The cast requires TrendLog to be a List
                            // of that pair type, and if it is not, the outer catch answers DEVICE
                            // / OTHER. In both cases the write then continues to storage.
                            if (clearLog == 0)
                            {
                                ((List<KeyValuePair<DateTime, object>>)channel.TrendLog).Clear();
                            }
                        }
                    }
                    else
                    {
                        // Analog Input Werte sind nie String
                        if ((channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT) ||
                             (channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT) ||
                             (channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE) ||
                            (channel.ObjectType == BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE))
                        {
                            // Setable is copied first, and the numeric checks run only for a
                            // setable, non-null write. Double.Parse uses the current culture; a
                            // value it cannot parse is only logged, isWithinRange stays true, and
                            // the write goes ahead.
                            isSetable = channel.Setable;
                            if (isSetable && !dueToNullSetValue)
                            {
                                try
                                {
                                    Double checkingValue = Double.Parse(value.value[0].Value.ToString());
                                    // The range is inclusive: with 0..100, the value 150 sets
                                    // isWithinRange to false and is refused below.
                                    if (channel.MinPresentValue <= checkingValue && checkingValue <= channel.MaxPresentValue)
                                    {
                                        // all ok
                                    }
                                    else
                                    {
                                        isWithinRange = false;
                                    }
                                    if (channel.LowerLimit <= checkingValue && checkingValue <= channel.UpperLimit)
                                    {
                                        // all ok
                                    }
                                    else
                                    {
                                        if (channel.LowerLimit != channel.UpperLimit)
                                        {
                                            isAnyLimitReacted = false;
                                        }
                                    }
                                }
                                catch
                                {
                                    this.PrintRuntimeDebugMessage("Could not convert Analog BACnet Value to Double", false);
                                }
                            }
                        }

                        // Integer and multi-state types get the same setable and range checks as
                        // the analog ones, also parsing the value as a double. For example, a
                        // multi-state write of 4 against a range of 1..3 is refused.
                        if ((channel.ObjectType == BacnetObjectTypes.OBJECT_INTEGER_VALUE) ||
                                (channel.ObjectType == BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE) ||
                                (channel.ObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE) ||
                                (channel.ObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT) ||
                                (channel.ObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT))
                        {
                            isSetable = channel.Setable;

                            if (isSetable && !dueToNullSetValue)
                            {
                                try
                                {
                                    Double checkingValue = Double.Parse(value.value[0].Value.ToString());
                                    if (channel.MinPresentValue <= checkingValue && checkingValue <= channel.MaxPresentValue)
                                    {
                                        // all ok
                                    }
                                    else
                                    {
                                        isWithinRange = false;
                                    }
                                    if (channel.LowerLimit <= checkingValue && checkingValue <= channel.UpperLimit)
                                    {
                                        // all ok
                                    }
                                    else
                                    {
                                        if (channel.LowerLimit != channel.UpperLimit)
                                        {
                                            isAnyLimitReacted = false;
                                        }
                                    }
                                }
                                catch
                                {
                                    this.PrintRuntimeDebugMessage("Could not convert integer BACnet Value to Integer", false);
                                }
                            }
                        }

                        // The setable check comes before the range check, so a channel that is not
                        // setable reports ABORT_OTHER even for an out-of-range value.
                        if (!isSetable)
                        {
                            sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_ABORT_OTHER);
                            return;
                        }

                        if (!isWithinRange)
                        {
                            sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_VALUE_OUT_OF_RANGE);
                            return;
                        }
                    }
                }

                // error starts as Good and is always replaced by one of the storage calls below.
                DeviceStorage.ErrorCodes error = DeviceStorage.ErrorCodes.Good;

                // For commandable object types, only the first value and the request's priority go
                // to WriteCommandableProperty. If storage answers NotForMe, the full value list is
                // written as a plain property instead.
                if (_commandableTypes.Contains(object_id.type))
                {
                    error = this.m_storage.WriteCommandableProperty(object_id, (BacnetPropertyIds)value.property.propertyIdentifier, value.value[0], (uint)value.priority);

                    if (error == DeviceStorage.ErrorCodes.NotForMe)
                    {
                        error = this.m_storage.WriteProperty(object_id, (BacnetPropertyIds)value.property.propertyIdentifier, value.property.propertyArrayIndex, value.value, false);
                    }
                }
                else
                {
                    error = this.m_storage.WriteProperty(object_id, (BacnetPropertyIds)value.property.propertyIdentifier, value.property.propertyArrayIndex, value.value, false);
                }

                // Every storage error code other than Good is reported to the client as
                // UNKNOWN_OBJECT.
                if (error == DeviceStorage.ErrorCodes.Good)
                {
                    // The ack is sent before HandleProperty receives the written value.
                    sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY, invoke_id);
                    this.HandleProperty(object_id, (BacnetPropertyIds)value.property.propertyIdentifier, value.property.propertyArrayIndex, value.value);
                }
                else
                {
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY, invoke_id,
                        BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_UNKNOWN_OBJECT);
                }
            }
            catch (Exception ex)
            {
                // Any exception above, including a failed cast in the record-count branch, is
                // logged and answered with DEVICE / OTHER.
                SimpleTrace.Error("BacNetServer - OnWritePropertyRequest() Exception: " + ex.Message);
                this.PrintRuntimeDebugMessage("OnWritePropertyRequest() Exception: " + ex.Message, false);
                sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY, invoke_id,
                    BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                this.PrintDevelopmentDebugMessage("BACnetServer Write Property Error: " + ex.Message);
            }
        }
        #endregion
    }
}
