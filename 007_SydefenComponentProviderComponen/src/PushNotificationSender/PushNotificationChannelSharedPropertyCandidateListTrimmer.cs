/*
 * Keeps a component's shared properties in step with an edited list of push notification channels.
 * Trim first deletes the helper points of channels that are gone. It then lets
 * CompareListsAndUpdateEqualSharedProperties reconcile channels found in both lists, and finally
 * creates the full point set for channels that are new. Each point name is built from the channel
 * name plus a suffix. Which suffixes a channel owns depends on the service type and, for
 * HomeServer, on whether its priority is Emergency. The old list is edited in place: gone channels
 * are dropped, matched ones take the new values through CopyFrom, and new ones are appended.
 */
using Sydefen.Component.Definitions.Communication;
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;


namespace Sydefen.ComponentProvider.Components.PushNotificationSender
{
    /// <summary>
    /// Holds no state of its own; its static methods act only on the lists, bag and facade passed
    /// in.
    /// </summary>
    public class PushNotificationChannelSharedPropertyCandidateListTrimmer
    {
        #region Trimmer

        /// <summary>
        /// Applies the difference between oldList and newList to spbag, cfac and oldList. The
        /// service argument picks which suffixes are removed from gone channels, created for new
        /// channels and renamed on kept channels. oldService and newService drive the per-point
        /// additions and removals for channels kept across a service change. delcompid is handed to
        /// every AddSharedProperty call, and the handler delegates are attached to the points that
        /// receive values. Every list entry must be a PushNotificationSenderChannel, because each
        /// one is cast to that type.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SendMessageReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SendMessageTriggerReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate StopEmergencyAcknowledgeReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MessageSourceGoneReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MessageAbortReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate AttachmentHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ValueHandler, ServiceType service, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac, ServiceType oldService, ServiceType newService)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with the newList channels that
            // oldList does not contain; it stays empty until that call returns.
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            // The comparison step appends old channels that have no match in newList to this same
            // list.
            List<ISharedPropertyCandidate> removedCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removedCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // For each gone channel, the suffix set deleted here mirrors the set that the add loop
            // below creates for the same service.
            foreach (ISharedPropertyCandidate removeCand in removedCandidates)
            {
                // remove all relevant helper sharedproperties
                PushNotificationSenderChannel pnsc = (PushNotificationSenderChannel)removeCand;
                // The five base points (message, trigger, value, debug, error) are created for
                // every channel, so they are removed without any service check.
                RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessage"));
                RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageTrigger"));
                RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixValue"));
                RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageDebug"));
                RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixError"));
                // Which optional points exist depends on the service; a service other than the
                // three tested here loses only the base points.
                if (service == ServiceType.HomeServer)
                {
                    // On HomeServer the acknowledge point exists only for Emergency channels, so
                    // other priorities skip it rather than make RemoveSp log a not-found error.
                    if (pnsc.Priority == (int)NotificationPriority.Emergency)
                    {
                        RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixEmergencyAcknowledgePending"));
                    }
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixAttachment"));
                }
                else if (service == ServiceType.Switchboard)
                {
                    // Switchboard channels carry the acknowledge point at any priority.
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixEmergencyAcknowledgePending"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallConfirmed"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageAbort"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixAttachment"));
                }
                else if (service == ServiceType.Ifttt)
                {
                    // Ifttt channels have no acknowledge or attachment point, only the abort point
                    // and the call state points.
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageAbort"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageSourceGone"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallStart"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallDone"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallConfirmed"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallRejected"));
                    RemoveSp(removeCand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallAborted"));
                }
                // Dropped from oldList once its points are gone, so the comparison below, which
                // walks oldList, no longer sees it.
                oldList.RemoveCandidate(removeCand);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removedCandidates, spbag, service, cfac, delcompid, StopEmergencyAcknowledgeReceiveHandler, MessageSourceGoneReceiveHandler, MessageAbortReceiveHandler, AttachmentHandler, oldService, newService);

            // add new ones
            foreach (ISharedPropertyCandidate newCand in newCandidates)
            {
                // add channel priority specific message UTF-8 string SharedProperty
                PushNotificationSenderChannel pnsc = (PushNotificationSenderChannel)newCand;
                // The message point takes its send and receive types from the channel itself, and
                // incoming values go to SendMessageReceiveHandler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessage"), newCand.GetTypeSending(), newCand.GetTypeReceiving(), SendMessageReceiveHandler, null, false, false);
                // Trigger and value points are receive only: they have no send type, just a
                // receive type and a handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageTrigger"), null, new Type[] { typeof(object) }, SendMessageTriggerReceiveHandler, null, false, false); // typeof(object) required otherwise the pnc component may be unloaded at component lading and thus send messages can no longer be processed...
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixValue"), null, new Type[] { typeof(object) }, ValueHandler, null, false, false); // typeof(object) required otherwise the pnc component may be unloaded at component lading and thus send messages can no longer be processed...

                // Debug text and error flag are send only: they have a type to publish but no
                // receive types and no handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageDebug"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixError"), typeof(DataPointBooleanValue), null, null, null, false, false);

                // add priority specific (optional) sharedproperties
                if (service == ServiceType.HomeServer)
                {
                    // Mirrors the removal rule above: the acknowledge point is created only when
                    // the channel's priority is Emergency at this moment.
                    if (pnsc.Priority == (int)NotificationPriority.Emergency)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixEmergencyAcknowledgePending"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, StopEmergencyAcknowledgeReceiveHandler, null, false, false);
                    }
                    // Attachment points accept only strings and are created for every HomeServer
                    // channel, whatever its priority.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixAttachment"), null, new Type[] { typeof(string) }, AttachmentHandler, null, false, false);
                }
                else if (service == ServiceType.Switchboard)
                {
                    // Acknowledge and abort accept either a DataPointBooleanValue or a bool, while
                    // call confirmed is send only.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixEmergencyAcknowledgePending"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, StopEmergencyAcknowledgeReceiveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallConfirmed"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageAbort"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, MessageAbortReceiveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixAttachment"), null, new Type[] { typeof(string) }, AttachmentHandler, null, false, false);
                }
                else if (service == ServiceType.Ifttt)
                {
                    // Ifttt gets the source-gone and abort inputs plus five send-only call state
                    // flags.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageSourceGone"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, MessageSourceGoneReceiveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixMessageAbort"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, MessageAbortReceiveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallStart"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallDone"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallConfirmed"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallRejected"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(pnsc.Name, "SpSuffixCallAborted"), typeof(DataPointBooleanValue), null, null, null, false, false);
                }

                // Added to oldList only after its points exist, so a later Trim call finds this
                // channel there and can remove or rename its points.
                oldList.AddCandidate(newCand);
            }
        }

        /// <summary>
        /// Deletes one point by internal name, first from the network through cfac and then from
        /// the bag. A name not found in the bag is logged as an error rather than thrown. Any
        /// exception is caught and traced, so one failed removal never stops the caller from
        /// removing the rest of a channel's points. candidate is used only for its name in the log
        /// text.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("PushNotification Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("PushNotification - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks oldList, and for each channel that newList also has, it does the following:
        /// adjusts the priority across a service change, adds or removes the optional points whose
        /// need changed, and copies the new values into the old entry. When the service stays the
        /// same but the name changed, it also renames the points. Renames that would land on a name
        /// still in use are collected and applied together through SwapNames after every old
        /// channel has been seen. Last, it collects into NewCandidates each newList entry that
        /// oldList does not contain.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, ServiceType service, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate StopEmergencyAcknowledgeReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MessageSourceGoneReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MessageAbortReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate AttachmentHandler, ServiceType oldService, ServiceType newService)
        {
            // Keyed by the point's current name and valued with a SwapCandidate; a second entry
            // under the same name replaces the first.
            Hashtable RenameEntriesWithSameIDs = new Hashtable();
            // List Detection
            IEnumerator oldListEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldListEnum.MoveNext())
            {
                ISharedPropertyCandidate NeededCandidate = (ISharedPropertyCandidate)oldListEnum.Current;
                // Looks up the counterpart in newList; null means the old channel has no match.
                ISharedPropertyCandidate FoundCandidate = newList.GetCandidate(NeededCandidate);

                if (FoundCandidate != null)
                {
                    string oldName = NeededCandidate.GetName();
                    string newName = FoundCandidate.GetName();
                    // The clone holds the old priority for the checks below, while newPNSC is the
                    // newList entry itself and gets its priority rewritten.
                    PushNotificationSenderChannel oldPNSCClone = (PushNotificationSenderChannel)((PushNotificationSenderChannel)NeededCandidate).Clone();
                    PushNotificationSenderChannel newPNSC = (PushNotificationSenderChannel)FoundCandidate;

                    // update newPNSC.Priority, so that channel remains same after priority converter
                    if (oldService != newService)
                    {
                        // When moving into Ifttt, the old priority is shifted one step onto the
                        // Switchboard scale; for example, Normal becomes SwitchboardHigh and
                        // NotSpecified becomes SwitchboardNormal. Any other old value keeps the
                        // priority already set in newList. A move between HomeServer and
                        // Switchboard takes neither branch, so the priority is left untouched.
                        if (newService == ServiceType.Ifttt)
                        {
                            if (oldPNSCClone.Priority == (int)NotificationPriority.LowMinArdu)
                            {
                                newPNSC.Priority = (int)NotificationPriority.SwitchboardMinArdu;
                            }
                            else if (oldPNSCClone.Priority == (int)NotificationPriority.Low)
                            {
                                newPNSC.Priority = (int)NotificationPriority.SwitchboardLow;

                            }
                            else if (oldPNSCClone.Priority == (int)NotificationPriority.NotSpecified)
                            {
                                newPNSC.Priority = (int)NotificationPriority.SwitchboardNormal;

                            }
                            else if (oldPNSCClone.Priority == (int)NotificationPriority.Normal)
                            {
                                newPNSC.Priority = (int)NotificationPriority.SwitchboardHigh;

                            }
                            else if (oldPNSCClone.Priority == (int)NotificationPriority.Emergency)
                            {
                                newPNSC.Priority = (int)NotificationPriority.SwitchboardEmergency;
                            }
                        }
                        else if (oldService == ServiceType.Ifttt)
                        {
                            // When moving out of Ifttt, the mapping runs back and merges
                            // neighbours: SwitchboardMin and SwitchboardLow become Low, and
                            // Undefined, NotSpecified and SwitchboardNormal become NotSpecified.
                            // SwitchboardUrgent, VeryHigh and High become Normal. Values with no
                            // case keep their newList priority.
                            switch (oldPNSCClone.Priority)
                            {
                                case (int)NotificationPriority.SwitchboardMinArdu: newPNSC.Priority = (int)NotificationPriority.LowMinArdu; break;
                                case (int)NotificationPriority.SwitchboardMin:
                                case (int)NotificationPriority.SwitchboardLow: newPNSC.Priority = (int)NotificationPriority.Low; break;
                                case (int)NotificationPriority.Undefined:
                                case (int)NotificationPriority.NotSpecified:
                                case (int)NotificationPriority.SwitchboardNormal: newPNSC.Priority = (int)NotificationPriority.NotSpecified; break;
                                case (int)NotificationPriority.SwitchboardUrgent:
                                case (int)NotificationPriority.SwitchboardVeryHigh:
                                case (int)NotificationPriority.SwitchboardHigh: newPNSC.Priority = (int)NotificationPriority.Normal; break;
                                case (int)NotificationPriority.SwitchboardEmergency: newPNSC.Priority = (int)NotificationPriority.Emergency; break;
                            }
                        }
                    }

                    // The acknowledge point is needed on HomeServer only at Emergency priority and
                    // on Switchboard at any priority; the new flag uses the priority after the
                    // mapping above. For example, HomeServer Emergency to Ifttt gives old true and
                    // new false, so the point is removed under the old name. HomeServer Normal to
                    // Switchboard gives old false and new true, so it is added under the new name.
                    bool oldServiceNeededEmergencyAckPending = ((oldService == ServiceType.HomeServer && oldPNSCClone.Priority == (int)NotificationPriority.Emergency) || oldService == ServiceType.Switchboard);
                    bool newServieNeededEmergencyAckPending = ((newService == ServiceType.HomeServer && newPNSC.Priority == (int)NotificationPriority.Emergency) || newService == ServiceType.Switchboard);
                    // Only a change in need causes work; when both flags agree, the existing point
                    // is left untouched.
                    if (oldServiceNeededEmergencyAckPending && !newServieNeededEmergencyAckPending)
                    {
                        RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixEmergencyAcknowledgePending"));
                    }
                    else if (!oldServiceNeededEmergencyAckPending && newServieNeededEmergencyAckPending)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixEmergencyAcknowledgePending"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, StopEmergencyAcknowledgeReceiveHandler, null, false, false);
                    }

                    // Attachment points belong to HomeServer and Switchboard, so only a move to or
                    // from Ifttt changes them.
                    bool oldServiceNeededAttachment = (oldService == ServiceType.HomeServer || oldService == ServiceType.Switchboard);
                    bool newServieNeededAttachment = (newService == ServiceType.HomeServer || newService == ServiceType.Switchboard);
                    if (oldServiceNeededAttachment && !newServieNeededAttachment)
                    {
                        RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixAttachment"));
                    }
                    else if (!oldServiceNeededAttachment && newServieNeededAttachment)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixAttachment"), null, new Type[] { typeof(string) }, AttachmentHandler, null, false, false); // typeof(string) is needed by rapid fire client to unload properly...
                    }

                    // Call confirmed belongs to Switchboard and Ifttt, so only a move to or from
                    // HomeServer changes it.
                    bool oldServiceNeededCallConfirm = (oldService == ServiceType.Switchboard || oldService == ServiceType.Ifttt);
                    bool newServieNeededCallConfirm = (newService == ServiceType.Switchboard || newService == ServiceType.Ifttt);
                    if (oldServiceNeededCallConfirm && !newServieNeededCallConfirm)
                    {
                        RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallConfirmed"));
                    }
                    else if (!oldServiceNeededCallConfirm && newServieNeededCallConfirm)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallConfirmed"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }

                    bool oldServiceNeededMessageAbort = (oldService == ServiceType.Switchboard || oldService == ServiceType.Ifttt);
                    bool newServieNeededMessageAbort = (newService == ServiceType.Switchboard || newService == ServiceType.Ifttt);
                    // The abort point belongs to the same two services as call confirmed, so the
                    // call confirmed flags give the same decision here.
                    if (oldServiceNeededCallConfirm && !newServieNeededCallConfirm)
                    {
                        RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageAbort"));
                    }
                    else if (!oldServiceNeededCallConfirm && newServieNeededCallConfirm)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageAbort"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, MessageAbortReceiveHandler, null, false, false);
                    }

                    // The source-gone point and the four other call state points are Ifttt only,
                    // so a change between HomeServer and Switchboard touches none of them.
                    if (newService != oldService)
                    {
                        if (oldService == ServiceType.Ifttt)
                        {
                            RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageSourceGone"));
                            RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallStart"));
                            RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallDone"));
                            RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallRejected"));
                            RemoveSp(NeededCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallAborted"));
                        }
                        else if (newService == ServiceType.Ifttt)
                        {
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageSourceGone"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, MessageSourceGoneReceiveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallStart"), typeof(DataPointBooleanValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallDone"), typeof(DataPointBooleanValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallRejected"), typeof(DataPointBooleanValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallAborted"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        }
                        // In this branch, points kept across the service change stay under their
                        // current names; only the points added above use newName.
                        NeededCandidate.CopyFrom(FoundCandidate);
                    }
                    else // serivce identical
                    {
                        // Same service: the new values are copied first, and then every point of
                        // the channel moves to the new name if the name changed.
                        NeededCandidate.CopyFrom(FoundCandidate);
                        if (oldName != newName) // channelname is different, to be updated sp names must be adapted
                        {
                            // The two lists are parallel: entry i in each holds the same suffix,
                            // once for the old name and once for the new name, so the loop below
                            // pairs them by index.
                            StringList oldNamesFake = new StringList();
                            StringList newNamesFake = new StringList();
                            oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessage"));
                            oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageTrigger"));
                            oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixValue"));
                            oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageDebug"));
                            oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixError"));
                            newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessage"));
                            newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageTrigger"));
                            newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixValue"));
                            newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageDebug"));
                            newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixError"));
                            // The suffix set is chosen by the service argument. For HomeServer the
                            // acknowledge name is listed at any priority, so a channel without
                            // that point only produces a warning below.
                            if (service == ServiceType.HomeServer)
                            {
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixEmergencyAcknowledgePending"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixAttachment"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixEmergencyAcknowledgePending"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixAttachment"));
                            }
                            else if (service == ServiceType.Switchboard)
                            {
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixEmergencyAcknowledgePending"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageAbort"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallConfirmed"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixAttachment"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixEmergencyAcknowledgePending"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageAbort"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallConfirmed"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixAttachment"));
                            }
                            else if (service == ServiceType.Ifttt)
                            {
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageAbort"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageSourceGone"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallStart"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallDone"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallConfirmed"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallRejected"));
                                oldNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixCallAborted"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageAbort"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageSourceGone"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallStart"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallDone"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallConfirmed"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallRejected"));
                                newNamesFake.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixCallAborted"));
                            }
                            // Pairs whose old and new names are equal are skipped, so only names
                            // that really change are touched.
                            for (int i = 0; i < oldNamesFake.Count; i++)
                            {
                                if (oldNamesFake[i] != newNamesFake[i])
                                {
                                    SharedProperty NeededSharedProperty = spbag.GetSharedPropertyByInternalName(oldNamesFake[i]);
                                    if (NeededSharedProperty != null)
                                    {
                                        // If the target name is already taken, an immediate rename
                                        // would collide; for example, two channels may exchange
                                        // the names A and B. In that case the change is recorded
                                        // for SwapNames. Otherwise the point is renamed in place
                                        // by its SPID.
                                        if (spbag.ExistSharedProperty(newNamesFake[i]))
                                        {
                                            SwapCandidate sc = SwapCandidate.Create(NeededSharedProperty.SPID, NeededSharedProperty.Name, newNamesFake[i]);
                                            RenameEntriesWithSameIDs[NeededSharedProperty.Name] = sc;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(NeededSharedProperty.SPID, NeededSharedProperty.Name, newNamesFake[i]);
                                        }
                                    }
                                    else
                                    {
                                        // A missing old point is only warned about, and the loop
                                        // goes on with the next pair.
                                        SimpleTrace.Warning("Shared Property not found: " + oldNamesFake[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old channels with no match are appended to the caller's removal list.
                    RemoveCandidates.Add(NeededCandidate);
                }
            }

            // Runs once, after all old channels are processed, so it sees every deferred rename
            // together.
            SharedPropertyCandidateUtils.SwapNames(spbag, RenameEntriesWithSameIDs);

            // Second pass: anything newList holds that oldList does not contain becomes a new
            // channel for Trim to create.
            IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();
            while (newListEnum.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListEnum.Current;
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }

        }

        #endregion
    }
}
