/*
 * Turns three kinds of incoming XML indications into updates of the component's outputs:
 * participant-changed events, error reports and process status reports. Each handler deserializes
 * the string with a new XmlSerializer and logs the fields through PrintMessageToDebugSp. The
 * subscriber and status handlers then look up the matching channel in _CurrentCalls by process
 * reference under callLock. They append the indication to that channel's history list and push
 * each field to per-channel shared properties, splitting enum fields into one boolean per member,
 * and afterwards hand the indication to _DB whether or not a channel matched. Error indications
 * bypass channels and go to component-wide _spOutErrorIndication properties, and exceptions from
 * each handler's body are caught and reported on the debug output instead of reaching the caller.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Utils.Database.EspaXHost;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Sydefen.ComponentProvider.Components.EspaXHost
{
    public partial class EspaXHostComponent : SydefenComponent, IDataStoreAccess
    {
        #region Incoming Messages
        /// <summary>
        /// Parses a participant-changed indication and mirrors its fields onto the subscriber-data
        /// shared properties of the channel that owns its process reference. Nothing is returned;
        /// the result is seen only through those properties, the channel's stored list, the _DB
        /// entry and debug output. A null root or missing child is logged and skipped, while a
        /// parsed indication for a process reference not in _CurrentCalls still reaches the
        /// database.
        /// </summary>
        private void Handle_ProcessSubscriberEventIndication(string xml)
        {
            // The outer try covers deserialization, logging and the database write. Malformed XML
            // thrown from Deserialize, or a failure inside _DB, ends the method in the catch below
            // with an error message carrying the raw XML and true as the second argument; the
            // normal-path messages pass false.
            try
            {
                ProcessParticipantChangedEventIndication processSubscriberEventIndication;
                // A serializer is built per call for the root type, so the XML root element must
                // match the element this type maps to; any mismatch throws from Deserialize and is
                // handled by the outer catch.
                XmlSerializer xsProcessSubscriberEventIndication = new XmlSerializer(typeof(ProcessParticipantChangedEventIndication));
                // The using block disposes the StringReader as soon as the object is read, since
                // nothing later needs the reader.
                using (TextReader reader = new StringReader(xml))
                {
                    processSubscriberEventIndication = (ProcessParticipantChangedEventIndication)xsProcessSubscriberEventIndication.Deserialize(reader);
                }
                // Both the root object and its child are required because every value read below
                // comes from the child; a missing child element is handled exactly like a failed
                // parse and only logged.
                if (processSubscriberEventIndication != null && processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild != null)
                {
                    // The process reference is the key used later for the _CurrentCalls lookup, so
                    // an indication whose reference matches no current call changes no channel.
                    string processReference = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.ProcessReference;
                    ulong processTAN = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.ProcessTan;
                    bool SentInResponseToStatusRequest = false;
                    // The flag is nullable, so an absent element leaves it false. Example: null
                    // gives false, true gives true, and false gives false.
                    if (processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.SentInResponseOfStatusRequest != null)
                    {
                        SentInResponseToStatusRequest = (bool)processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.SentInResponseOfStatusRequest;
                    }
                    string connectedNumber = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.ConnectedNetworkNumber;
                    string connectedName = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.ConnectedNetworkName;
                    string subscriberId = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.SubscriberId;
                    string administeredNumber = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.AdministeredPhoneNumber;
                    string administeredSubscriberInfo = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.AdministeredSubscriberInfo;
                    string keystrokeInfo = processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.SubscriberKeystrokeInfo;
                    // Direction, status and result arrive as text and are converted to enums with
                    // GetEnumFromDescription. The raw result and status strings stay on the child,
                    // and those two are later sent unconverted to the SpSuffixSubscriberResult and
                    // SpSuffixSubscriberStatus properties.
                    SubscriberDirections subscriberDirection = HelperFunctions.GetEnumFromDescription<SubscriberDirections>(processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.CallDirection);
                    SubscriberStatus subscriberStatus = HelperFunctions.GetEnumFromDescription<SubscriberStatus>(processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.SubscriberStatus);
                    SubscriberResults subscriberInfo = HelperFunctions.GetEnumFromDescription<SubscriberResults>(processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.CurrentSubscriberInfo);

                    // The whole parsed set is logged before the channel lookup, so it appears on
                    // the debug output even when no channel owns the process reference.
                    PrintMessageToDebugSp("Subscriber indication received: processReference = " + processReference + " / TAN = " + processTAN.ToString()
                            + " / Sent in response to request = " + SentInResponseToStatusRequest.ToString()
                            + " / connectedNumber = " + connectedNumber + " / connectedName = " + connectedName
                            + " / subscriberId = " + subscriberId + " / processTAN = " + processTAN.ToString()
                            + " / administeredNumber = " + administeredNumber + " / administeredSubscriberInfo = " + administeredSubscriberInfo
                            + " / keystrokeInfo = " + keystrokeInfo + " / callDirection = " + HelperFunctions.GetEnumDescription(subscriberDirection)
                            + " / subscriberStatus = " + HelperFunctions.GetEnumDescription(subscriberStatus) + " / subscriberCurrentInfo = " + HelperFunctions.GetEnumDescription(subscriberInfo), false);
                    //update corresponding process, but only if it exists
                    lock (callLock)
                    {
                        // Exceptions from the lookup or any SendValue are swallowed here so that
                        // the database write after the lock still runs. A failure part-way leaves
                        // the properties sent before it updated and the later ones unchanged for
                        // this indication.
                        try
                        {
                            // The check and the read below both happen under callLock, so other
                            // code that also takes callLock cannot remove the entry between them.
                            if (_CurrentCalls.ContainsKey(processReference))
                            {
                                // The channel object is shared with the rest of the component, so
                                // the list and property updates below act on the live channel, not
                                // a copy.
                                EspaXHostChannel channel = _CurrentCalls[processReference];
                                //store the received subscriber event in the corresponding data-storage of the process
                                if (channel.ProcessParticipantChangedEventIndications == null)
                                {
                                    // The history list is created on first use. Each indication is
                                    // appended, so the list grows by one per matched indication,
                                    // with no trimming or de-duplication in this method.
                                    channel.ProcessParticipantChangedEventIndications = new List<ProcessParticipantChangedEventIndication>();
                                }
                                channel.ProcessParticipantChangedEventIndications.Add(processSubscriberEventIndication);
                                //set the received values to the corresponding shared properties
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberAdministeredPhoneNumber"));
                                if (sp != null)
                                {
                                    sp.SendValue(administeredNumber);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberAdministeredSubscriberInformation"));
                                if (sp != null)
                                {
                                    sp.SendValue(administeredSubscriberInfo);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberGetStat"));
                                if (sp != null)
                                {
                                    // The GetStat property receives the status-request flag, which
                                    // is false whenever the indication carried no such element.
                                    sp.SendValue(SentInResponseToStatusRequest);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberId"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberId);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberKeystrokeInformation"));
                                if (sp != null)
                                {
                                    sp.SendValue(keystrokeInfo);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberNameOfReachedSubscriber"));
                                if (sp != null)
                                {
                                    sp.SendValue(connectedName);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberNumberOfReachedSubscriber"));
                                if (sp != null)
                                {
                                    sp.SendValue(connectedNumber);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberProcessTan"));
                                if (sp != null)
                                {
                                    // The TAN is sent as the ulong taken from the child, not as
                                    // text.
                                    sp.SendValue(processTAN);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberReference"));
                                if (sp != null)
                                {
                                    sp.SendValue(processReference);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberCallDirectionInbound"));
                                if (sp != null)
                                {
                                    // Direction becomes two booleans. Incoming sends true to
                                    // inbound and false to outbound, Outgoing does the reverse,
                                    // and any other parsed direction sends false to both.
                                    sp.SendValue(subscriberDirection == SubscriberDirections.Incoming);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberCallDirectionOutbound"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberDirection == SubscriberDirections.Outgoing);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResult"));
                                if (sp != null)
                                {
                                    // This property receives the raw CurrentSubscriberInfo text
                                    // from the child, not the parsed enum or its description, so
                                    // it carries exactly what arrived.
                                    sp.SendValue(processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.CurrentSubscriberInfo);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultAccepted"));
                                if (sp != null)
                                {
                                    // Each result member gets its own boolean. Every flag that
                                    // exists is sent on every matched indication, true only where
                                    // subscriberInfo equals its member, so flags left true by an
                                    // earlier indication are overwritten with false. Example: a
                                    // result parsed to Busy sends true to ResultBusy and false to
                                    // each of the Accepted, Conversation, NoAnswer, None,
                                    // NotReached, OffDuty, Reached, Rejected and WrongBehaviour
                                    // flags whose member differs from Busy.
                                    sp.SendValue(subscriberInfo == SubscriberResults.Accepted);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultBusy"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.Busy);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultConversation"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.Conversation);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNoAnswer"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.NoAnswer);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNone"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.None);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNotReached"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.NotReached);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultOffDuty"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.OffDuty);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultReached"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.Reached);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultRejected"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.Rejected);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultWrongBehaviour"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberInfo == SubscriberResults.WrongBehaviour);
                                }
                                

                                // The status property receives the raw SubscriberStatus text, just
                                // as the result property above receives the raw result text.
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatus"));
                                if (sp != null)
                                {
                                    sp.SendValue(processSubscriberEventIndication.ProcessParticipantChangedEventIndicationChild.SubscriberStatus);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusCompleted"));
                                if (sp != null)
                                {
                                    // Status is split the same way: Completed, Processing and
                                    // Queued each get a boolean that is true only for the parsed
                                    // status. A status equal to none of these three sends false to
                                    // all of them.
                                    sp.SendValue(subscriberStatus == Sydefen.Definitions.EspaXHost.SubscriberStatus.Completed);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusProcessing"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberStatus == Sydefen.Definitions.EspaXHost.SubscriberStatus.Processing);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusQueued"));
                                if (sp != null)
                                {
                                    sp.SendValue(subscriberStatus == Sydefen.Definitions.EspaXHost.SubscriberStatus.Queued);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //not interested
                        }
                    }

                    // The entry is written after callLock is released and whether or not a channel
                    // matched. A throw from AddNewSubscriberEventEntry lands in the outer catch
                    // and is logged as a parse error.
                    _DB.AddNewSubscriberEventEntry(processSubscriberEventIndication);
                }
                else
                {
                    // Reached when Deserialize returned null or the child element was absent; only
                    // the raw XML is logged and nothing else changes.
                    PrintMessageToDebugSp("Subscriber indication received - but failed to deserialize object: " + xml, false);
                }
            }
            catch (Exception)
            {
                // Catches any failure in the method, including ones raised after a successful
                // parse such as from the database call, and logs them all under the same parsing
                // message.
                PrintMessageToDebugSp("Error parsing Subscriber Indication Packet." + xml, true);
            }
        }
        /// <summary>
        /// Parses an error indication and publishes its code, code description, reason and info on
        /// the component-wide error outputs. Unlike the other two handlers, it does not consult
        /// _CurrentCalls, take callLock or write to _DB.
        /// </summary>
        private void Handle_ErrorIndication(string xml)
        {
            try
            {
                ErrorIndication errorIndication;
                // Same per-call serializer pattern as the subscriber handler; a root element that
                // does not match ErrorIndication throws and ends in the bare catch below.
                XmlSerializer xsErrorIndication = new XmlSerializer(typeof(ErrorIndication));
                using (TextReader reader = new StringReader(xml))
                {
                    errorIndication = (ErrorIndication)xsErrorIndication.Deserialize(reader);
                }
                // As in the other handlers, both the root and its child must be present before any
                // field is used.
                if (errorIndication != null && errorIndication.ErrorIndicationChild != null)
                {
                    // The code is cast to Codes to get its description and cast back to ushort for
                    // the printed number; the unconverted Code is what is sent to
                    // _spOutErrorIndicationCode below.
                    Codes errorCode = (Codes)errorIndication.ErrorIndicationChild.Code;
                    //Incoming Error messages are always reported
                    PrintMessageToDebugSp("Error indication received: Code = " + ((ushort)errorCode).ToString()
                        + " (" + HelperFunctions.GetEnumDescription(errorCode) + ") / Reason = "
                        + errorIndication.ErrorIndicationChild.Reason + " / Info = " + errorIndication.ErrorIndicationChild.Info, false);
                    // The trigger is sent true first, then code, description, reason and info in
                    // that order, and it is never reset in this method. These fields are used
                    // without null checks, so they must already be assigned when an error
                    // indication arrives; otherwise the exception is caught below and logged as a
                    // parse error.
                    _spOutErrorIndicationTrigger.SendValue(true);
                    _spOutErrorIndicationCode.SendValue(errorIndication.ErrorIndicationChild.Code);
                    // The description sent here is the same text printed in the log line above.
                    _spOutErrorIndicationCodeDescription.SendValue(HelperFunctions.GetEnumDescription(errorCode));
                    _spOutErrorIndicationReason.SendValue(errorIndication.ErrorIndicationChild.Reason);
                    _spOutErrorIndicationInfo.SendValue(errorIndication.ErrorIndicationChild.Info);
                }
                else
                {
                    // Reached when Deserialize returned null or the child element was absent; no
                    // output property is touched.
                    PrintMessageToDebugSp("Error indication received - but failed to deserialize object: " + xml, false);
                }
            }
            catch
            {
                // The bare catch takes every exception, including ones thrown by the SendValue
                // calls after a successful parse.
                PrintMessageToDebugSp("Error parsing Error Indication Packet." + xml, true);
            }
        }
        /// <summary>
        /// Parses a process status indication, records its reference in currentProcesses and
        /// mirrors its fields onto the process-status shared properties of the matching channel. It
        /// then passes the indication to _DB.AddNewStateEntry, whether or not a channel matched.
        /// Failures are logged and not rethrown.
        /// </summary>
        private void Handle_ProcessStatusIndication(string xml)
        {
            try
            {
                ProcessStatusIndication processStatusIndication;
                // Built per call like the other serializers; a root element that does not match
                // ProcessStatusIndication throws into the outer catch.
                XmlSerializer xsProcessStatusIndication = new XmlSerializer(typeof(ProcessStatusIndication));
                using (TextReader reader = new StringReader(xml))
                {
                    processStatusIndication = (ProcessStatusIndication)xsProcessStatusIndication.Deserialize(reader);
                }
                if (processStatusIndication != null && processStatusIndication.ProcessStatusIndicationChild != null)
                {
                    // The reference is added for every parsed status indication, before the
                    // channel lookup and outside callLock, including references that are not keys
                    // in _CurrentCalls.
                    currentProcesses.Add(processStatusIndication.ProcessStatusIndicationChild.ProcessReference);
                    string groupId = processStatusIndication.ProcessStatusIndicationChild.GroupId;
                    string phoneNumber = processStatusIndication.ProcessStatusIndicationChild.PhoneNumber;
                    string CallbackNumber = processStatusIndication.ProcessStatusIndicationChild.CallbackNumber;
                    string processReference = processStatusIndication.ProcessStatusIndicationChild.ProcessReference;
                    string processName = processStatusIndication.ProcessStatusIndicationChild.ProcessName;
                    ulong processTAN = processStatusIndication.ProcessStatusIndicationChild.ProcessTan;
                    string createdTimestamp = processStatusIndication.ProcessStatusIndicationChild.Created;
                    // Result and state are converted from their description strings. State is not
                    // part of the log line below but drives the six State flags.
                    ProcessResults result = HelperFunctions.GetEnumFromDescription<ProcessResults>(processStatusIndication.ProcessStatusIndicationChild.Result);
                    ProcessStates state = HelperFunctions.GetEnumFromDescription<ProcessStates>(processStatusIndication.ProcessStatusIndicationChild.ProcessState);
                    // TryParse's return value is ignored. When the Created text is null or does
                    // not parse with the current culture's formats, createdTime stays
                    // default(DateTime), which is DateTime.MinValue, and that value is what the
                    // CreatedTime property receives.
                    DateTime.TryParse(createdTimestamp, out DateTime createdTime);
                    bool SentInResponseToStatusRequest = false;
                    // Absent flag means false, the same rule as in the subscriber handler.
                    if (processStatusIndication.ProcessStatusIndicationChild.SentInResponseOfStatusRequest != null)
                    {
                        SentInResponseToStatusRequest = (bool)processStatusIndication.ProcessStatusIndicationChild.SentInResponseOfStatusRequest;
                    }
                    PrintMessageToDebugSp("Process status indication received: processReference = " + processReference + " / phoneNumber = " + phoneNumber
                        + " / groupId = " + groupId + " / callbackNumber = " + CallbackNumber + " / processName = " + processName + " / processTAN = " + processTAN.ToString()
                        + " / createdTimestamp = " + createdTimestamp 
                        + " / Result = " + HelperFunctions.GetEnumDescription(result)
                        + " / Sent in response to request = " + SentInResponseToStatusRequest.ToString(), false);
                    //update corersponding process, but only if it exists
                    lock (callLock)
                    {
                        // Swallows failures from the lookup or any SendValue so that
                        // AddNewStateEntry after the lock still runs; properties sent before a
                        // failure keep their new values.
                        try
                        {
                            // Only a reference that is a key in _CurrentCalls updates a channel,
                            // and the check and read share callLock.
                            if (_CurrentCalls.ContainsKey(processReference))
                            {
                                EspaXHostChannel channel = _CurrentCalls[processReference];
                                //store the received out_event_process_status in the corresponding data-storage of the process
                                if (channel.ProcessStatusIndications == null)
                                {
                                    // Created on first use; each matched status indication is
                                    // appended, with no trimming here.
                                    channel.ProcessStatusIndications = new List<ProcessStatusIndication>();
                                }
                                channel.ProcessStatusIndications.Add(processStatusIndication);
                                //set the received values to the corresponding shared properties
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusCallbackNumber"));
                                if (sp != null)
                                {
                                    sp.SendValue(CallbackNumber);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusCreatedTime"));
                                if (sp != null)
                                {
                                    // Receives DateTime.MinValue when the Created text failed to
                                    // parse.
                                    sp.SendValue(createdTime);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusGetStat"));
                                if (sp != null)
                                {
                                    sp.SendValue(SentInResponseToStatusRequest);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusGroupId"));
                                if (sp != null)
                                {
                                    sp.SendValue(groupId);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusPhoneNumber"));
                                if (sp != null)
                                {
                                    sp.SendValue(phoneNumber);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusProcessName"));
                                if (sp != null)
                                {
                                    sp.SendValue(processName);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusProcessTan"));
                                if (sp != null)
                                {
                                    sp.SendValue(processTAN);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusReference"));
                                if (sp != null)
                                {
                                    sp.SendValue(processReference);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateActive"));
                                if (sp != null)
                                {
                                    // Process state becomes six booleans: Active, Conversation,
                                    // ConversationSetup, Postprocessing, Prepared and Queued. Each
                                    // is true only when the parsed state equals its member, so
                                    // every matched indication overwrites all of them that exist.
                                    // Unlike the subscriber handler, no raw state or result text
                                    // is sent.
                                    sp.SendValue(state == Sydefen.Definitions.EspaXHost.ProcessStates.Active);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateConversation"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Sydefen.Definitions.EspaXHost.ProcessStates.Conversation);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateConversationSetup"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Sydefen.Definitions.EspaXHost.ProcessStates.ConversationSetup);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStatePostprocessing"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Sydefen.Definitions.EspaXHost.ProcessStates.Postprocessing);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStatePrepared"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Sydefen.Definitions.EspaXHost.ProcessStates.Prepared);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateQueued"));
                                if (sp != null)
                                {
                                    sp.SendValue(state == Sydefen.Definitions.EspaXHost.ProcessStates.Queued);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversation"));
                                if (sp != null)
                                {
                                    // Process result becomes nine booleans in the same way.
                                    // Example: a result parsed to Positive sends true to
                                    // ResultPositive and false to each of the Conversation,
                                    // ConversationNote, ConversationPrio, ConversationStop,
                                    // Negative, NegativeConfirmed, None and PositiveConfirmed
                                    // flags whose member differs.
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.Conversation);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationNote"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.ConversationNote);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationPrio"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.ConversationPrio);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationStop"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.ConversationStop);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNegative"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.Negative);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNegativeConfirmed"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.NegativeConfirmed);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNone"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.None);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultPositive"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.Positive);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultPositiveConfirmed"));
                                if (sp != null)
                                {
                                    sp.SendValue(result == Sydefen.Definitions.EspaXHost.ProcessResults.PositiveConfirmed);
                                }
                            }
                        }
                        catch
                        {
                            //not interested
                        }
                    }

                    // Runs after callLock is released for every indication that parsed; a throw
                    // here is reported by the outer catch as a parse error.
                    _DB.AddNewStateEntry(processStatusIndication);
                }
                else
                {
                    // Reached when Deserialize returned null or the child element was absent;
                    // currentProcesses, channels and the database are left unchanged.
                    PrintMessageToDebugSp("Process status indication received - but failed to deserialize object: " + xml, false);
                }
            }
            catch
            {
                // Catches everything, including failures after the currentProcesses addition. In
                // that case the reference stays added even though the channel or database update
                // did not complete.
                PrintMessageToDebugSp("Error parsing Process status Indication Packet." + xml, true);
            }
        }
        #endregion
    }
}
