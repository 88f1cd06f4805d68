/*
 * Handles two process indication messages that arrive as XML text: one for a process that has
 * started and one for a process that has ended. Each handler deserializes the XML with
 * XmlSerializer and logs the parsed fields to the debug shared property. Then, under callLock, it
 * looks up the channel in _CurrentCalls by the process reference and pushes the fields and derived
 * boolean flags to that channel's shared properties. The started handler leaves the channel in
 * _CurrentCalls and marks the process in progress, while the ended handler removes it and clears
 * that mark, so the ended lookup only succeeds while the reference is still registered. Both
 * finish by writing the indication to the history database with the channel's database id, or with
 * -1 when no channel matched.
 */
namespace Sydefen.ComponentProvider.Components.EspaXHost
{
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.EspaXHost;
    using Sydefen.Utils.Database.EspaXHost;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    public partial class EspaXHostComponent : SydefenComponent, IDataStoreAccess
    {
        /// <summary>
        /// Processes one started indication in four steps: deserialize, log, update the matching
        /// channel and its shared properties under callLock, then record the indication in the
        /// history database outside the lock. Any exception outside the inner try, including
        /// malformed XML rejected by Deserialize, lands in the outer catch and is only logged, so
        /// nothing propagates to the caller.
        /// </summary>
        private void Handle_ProcessStartedIndication(string xml)
        {
            try
            {
                ProcessStartedIndication p;
                // A new XmlSerializer is built on every call. The XML must match the mapping of
                // ProcessStartedIndication, otherwise Deserialize throws and the outer catch logs
                // the packet.
                XmlSerializer xs = new XmlSerializer(typeof(ProcessStartedIndication));
                using (TextReader reader = new StringReader(xml))
                {
                    p = (ProcessStartedIndication)xs.Deserialize(reader);
                }
                // A document that parses but lacks the child element leaves
                // ProcessStartedIndicationChild null. That case takes the else branch, which logs
                // and skips both the channel update and the database write.
                if (p != null && p.ProcessStartedIndicationChild != null)
                {
                    var groupId = p.ProcessStartedIndicationChild.GroupId;
                    var phoneNumber = p.ProcessStartedIndicationChild.PhoneNumber;
                    var processReference = p.ProcessStartedIndicationChild.ProcessReference;

                    var processName = p.ProcessStartedIndicationChild.ProcessName;
                    var processTan = p.ProcessStartedIndicationChild.ProcessTan;
                    var createdTimestamp = p.ProcessStartedIndicationChild.Created;
                    // The state arrives as a description string and is turned into the
                    // ProcessStates enum here for the log line only; it is parsed again inside the
                    // lock for the flags.
                    var processState = HelperFunctions.GetEnumFromDescription<Definitions.EspaXHost.ProcessStates>(p.ProcessStartedIndicationChild.ProcessState);

                    DateTime dtTimestamp;
                    // The return value is ignored. If Created does not parse (TryParse uses the
                    // current culture), dtTimestamp stays DateTime.MinValue, and that value is
                    // what the created-time shared property receives.
                    DateTime.TryParse(createdTimestamp, out dtTimestamp);

                    // The log shows the raw Created string, not dtTimestamp, so a parse failure
                    // shows up only as DateTime.MinValue in the shared property.
                    this.PrintMessageToDebugSp("Process status indication received: processReference = " + processReference + " / phoneNumber = " + phoneNumber + " / groupId = " + groupId + " / processName = " + processName + " / processTAN = " + processTan.ToString() + " / createdTimestamp = " + createdTimestamp + " / processState = " + HelperFunctions.GetEnumDescription(processState), false);

                    // Stays -1 unless a channel is found. The database call after the lock runs
                    // either way and receives -1 for an unmatched reference.
                    long dbUpdateId = -1;
                    // callLock guards _CurrentCalls and the channel fields. Every shared property
                    // send below happens while it is held, so other code locking callLock waits
                    // until all of them are done.
                    lock (callLock)
                    {
                        // Exceptions from the lookup or any send are discarded by the catch below,
                        // which skips the remaining sends for this indication. dbUpdateId keeps
                        // whatever it held at that point, and the database update still runs.
                        try
                        {
                            // _CurrentCalls is keyed by the process reference, so the reference in
                            // the indication must equal the key stored when the call was
                            // registered for the channel to be found.
                            if (_CurrentCalls.ContainsKey(processReference))
                            {
                                EspaXHostChannel ch = _CurrentCalls[processReference];
                                dbUpdateId = ch._DbId;

                                // The channel keeps the whole deserialized indication and the
                                // in-progress flag. The ended handler later sets the flag back to
                                // false and removes the channel from _CurrentCalls.
                                ch.ProcessInProgress = true;
                                ch.ProcessStartedIndication = p;

                                // GetSpNameFromChannelName builds each shared property name from
                                // the channel name, the _FolderProcessStarted_ folder token and a
                                // suffix key. A null lookup means the channel has no such property
                                // and that value is skipped, so every property here is optional.
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedCreatedTime"));
                                if (sp != null)
                                {
                                    sp.SendValue(dtTimestamp);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedGroupId"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessStartedIndicationChild.GroupId);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedPhoneNumber"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessStartedIndicationChild.PhoneNumber);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedProcessName"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessStartedIndicationChild.ProcessName);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedProcessTan"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessStartedIndicationChild.ProcessTan);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedReference"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessStartedIndicationChild.ProcessReference);
                                }

                                // The status goes out as the raw description string from the XML,
                                // in addition to the one-hot booleans derived from it below.
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatus"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessStartedIndicationChild.ProcessState);
                                }

                                // This repeats the parse of processState above. Each flag below
                                // compares the parsed state with one enum value, so at most one of
                                // the six is sent true. For example, Queued sends true to the
                                // Queued property and false to Active, Conversation,
                                // ConversationSetup, Postprocessing and Prepared. A state equal to
                                // none of these six sends false to all of them.
                                var state = HelperFunctions.GetEnumFromDescription<Definitions.EspaXHost.ProcessStates>(p.ProcessStartedIndicationChild.ProcessState);
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateActive"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Definitions.EspaXHost.ProcessStates.Active);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateConversation"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Definitions.EspaXHost.ProcessStates.Conversation);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateConversationSetup"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Definitions.EspaXHost.ProcessStates.ConversationSetup);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatePostprocessing"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Definitions.EspaXHost.ProcessStates.PostProcessing);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatePrepared"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Definitions.EspaXHost.ProcessStates.Prepared);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateQueued"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Definitions.EspaXHost.ProcessStates.Queued);
                                }
                            }
                            else
                            {
                                // No channel matched, so no channel property is touched and
                                // dbUpdateId stays -1, but the database call after the lock still
                                // runs.
                                this.PrintMessageToDebugSp("Process started indication received - but could not find a corresponding channel (Indication still will be logged)." + xml, false);
                            }
                        }
                        catch
                        {

                        }
                    }

                    // This runs after the lock is released, so the database write does not hold
                    // callLock. It is reached whether or not a channel matched, and even if a send
                    // inside the lock threw.
                    _DB.UpdateHistoryEntry_Started(dbUpdateId, p);
                }
                else
                {
                    // Reached when Deserialize returned null or the child element was missing. No
                    // database entry is written for such a packet.
                    this.PrintMessageToDebugSp("Process started indication received - but failed to deserialize object: " + xml, false);
                }
            }
            catch
            {
                // The second argument is true only here, for exceptions thrown outside the inner
                // try, such as from Deserialize or the database call. The other messages in this
                // handler pass false.
                this.PrintMessageToDebugSp("Error parsing Process Started Indication Packet." + xml, true);
            }
        }

        /// <summary>
        /// Mirrors the started handler for the end of a process, with two differences: the channel
        /// is removed from _CurrentCalls, and the shared properties carry the end reason and result
        /// instead of the state. Failures are handled the same way: logged and never rethrown.
        /// </summary>
        private void Handle_ProcessEndedIndication(string xml)
        {
            try
            {
                ProcessEndedIndication p;
                XmlSerializer xs = new XmlSerializer(typeof(ProcessEndedIndication));
                using (TextReader reader = new StringReader(xml))
                {
                    p = (ProcessEndedIndication)xs.Deserialize(reader);
                }
                // As in the started handler, a missing child element skips both the channel update
                // and the database write.
                if (p != null && p.ProcessEndedIndicationChild != null)
                {
                    var groupId = p.ProcessEndedIndicationChild.GroupId;
                    var phoneNumber = p.ProcessEndedIndicationChild.PhoneNumber;
                    var processReference = p.ProcessEndedIndicationChild.ProcessReference;

                    var processName = p.ProcessEndedIndicationChild.ProcessName;
                    var processTan = p.ProcessEndedIndicationChild.ProcessTan;
                    var createdTimestamp = p.ProcessEndedIndicationChild.Created;
                    // EndReason and Result are description strings mapped to their enums here for
                    // the log line only; both are parsed again inside the lock for the flags.
                    var processEndReason = HelperFunctions.GetEnumFromDescription<Definitions.EspaXHost.ProcessEndedReasons>(p.ProcessEndedIndicationChild.EndReason);
                    var processResult = HelperFunctions.GetEnumFromDescription<Definitions.EspaXHost.ProcessResults>(p.ProcessEndedIndicationChild.Result);

                    DateTime dtTimestamp;
                    // An unparsable Created value leaves dtTimestamp at DateTime.MinValue, and
                    // that value is then sent to the created-time property.
                    DateTime.TryParse(createdTimestamp, out dtTimestamp);

                    this.PrintMessageToDebugSp("Process ended indication received: processReference = " + processReference + " / phoneNumber = " + phoneNumber + " / groupId = " + groupId + " / processName = " + processName + " / processTAN = " + processTan.ToString() + " / createdTimestamp = " + createdTimestamp + " / Reason = " + HelperFunctions.GetEnumDescription(processEndReason) + " / Result = " + HelperFunctions.GetEnumDescription(processResult), false);

                    // -1 marks that no channel was found, and in that case it is passed to the
                    // database update unchanged.
                    long dbUpdateId = -1;
                    lock (callLock)
                    {
                        try
                        {
                            // The lookup is by process reference. If the reference was never
                            // registered, or an earlier ended indication already removed it, the
                            // else branch runs and only the database write follows.
                            if (_CurrentCalls.ContainsKey(processReference))
                            {
                                EspaXHostChannel ch = _CurrentCalls[processReference];
                                // The channel is removed before any property is sent. Even if a
                                // send below throws and the inner catch ends the block, the
                                // channel is already out of _CurrentCalls, and a repeated ended
                                // indication for the same reference will not find it.
                                _CurrentCalls.Remove(processReference);
                                dbUpdateId = ch._DbId;

                                ch.ProcessInProgress = false;
                                // The channel keeps this ended indication next to the started
                                // indication stored earlier, if one arrived.
                                ch.ProcessEndedIndication = p;


                                // Property names use the _FolderProcessEnded_ folder token. Any
                                // property that does not exist for this channel is skipped.
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedCreatedTime"));
                                if (sp != null)
                                {
                                    sp.SendValue(dtTimestamp);
                                }
                                // EndInfo is sent as received; it is neither parsed nor included
                                // in the log line above.
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndInfo"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.EndInfo);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedGroupId"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.GroupId);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedPhoneNumber"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.PhoneNumber);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedProcessName"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.ProcessName);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedProcessTan"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.ProcessTan);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedReference"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.ProcessReference);
                                }

                                // The raw description strings for end reason and result go out
                                // first; the one-hot flags derived from them follow.
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReason"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.EndReason);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResult"));
                                if (sp != null)
                                {
                                    sp.SendValue(p.ProcessEndedIndicationChild.Result);
                                }

                                // Each of the six flags compares the parsed end reason with one
                                // enum value, so at most one is true. For example, Operator sends
                                // true only to the EndReasonOperator property and false to
                                // Aborted, Client, Failure, Finished and Server.
                                var endReason = HelperFunctions.GetEnumFromDescription<Definitions.EspaXHost.ProcessEndedReasons>(p.ProcessEndedIndicationChild.EndReason);
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonAborted"));
                                if (sp != null)
                                {
                                    sp.SendValue(endReason == Definitions.EspaXHost.ProcessEndedReasons.Aborted);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonClient"));
                                if (sp != null)
                                {
                                    sp.SendValue(endReason == Definitions.EspaXHost.ProcessEndedReasons.Client);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonFailure"));
                                if (sp != null)
                                {
                                    sp.SendValue(endReason == Definitions.EspaXHost.ProcessEndedReasons.Failure);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonFinished"));
                                if (sp != null)
                                {
                                    sp.SendValue(endReason == Definitions.EspaXHost.ProcessEndedReasons.Finished);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonOperator"));
                                if (sp != null)
                                {
                                    sp.SendValue(endReason == Definitions.EspaXHost.ProcessEndedReasons.Operator);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonServer"));
                                if (sp != null)
                                {
                                    sp.SendValue(endReason == Definitions.EspaXHost.ProcessEndedReasons.Server);
                                }

                                // Nine result flags follow the same pattern. The suffix keys do
                                // not always spell the enum member: the ConversationPrio suffix
                                // carries ProcessResults.ConversationPriority. A result of None
                                // sends true only to the ResultNone property.
                                var result = HelperFunctions.GetEnumFromDescription<Definitions.EspaXHost.ProcessResults>(p.ProcessEndedIndicationChild.Result);
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversation"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.Conversation);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationNote"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.ConversationNote);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationPrio"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.ConversationPriority);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationStop"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.ConversationStop);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNegative"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.Negative);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNegativeConfirmed"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.NegativeConfirmed);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNone"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.None);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultPositive"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.Positive);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultPositiveConfirmed"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Definitions.EspaXHost.ProcessResults.PositiveConfirmed);
                                }
                            }
                            else
                            {
                                // For an unmatched reference, no properties are touched and the
                                // database update after the lock receives -1.
                                this.PrintMessageToDebugSp("Process ended indication received - but could not find a corresponding channel (Indication still will be logged)." + xml, false);
                            }
                        }
                        catch
                        {

                        }
                    }

                    // This runs outside the lock, as in the started handler, and it runs for
                    // matched and unmatched references alike.
                    _DB.UpdateHistoryEntry_Ended(dbUpdateId, p);
                }
                else
                {
                    // A null result or a missing child element is logged with the raw XML, and no
                    // database entry is written.
                    this.PrintMessageToDebugSp("Process ended indication received - but failed to deserialize object: " + xml, false);
                }
            }
            catch
            {
                // Exceptions from deserialization, the log line or the database call end here and
                // are logged with the error flag set to true.
                this.PrintMessageToDebugSp("Error parsing Process Ended Indication Packet." + xml, true);
            }
        }
    }
}
