/*
 * Registers, for every channel held in _Property_Channels, a fixed set of shared properties owned
 * by this component, after the base class has added its own. Each property name comes from
 * HelperFunctions.GetSpNameFromChannelName, built from the channel's Name, a folder string and a
 * suffix, so one suffix yields one property per channel. Two entries are bound to the handlers
 * SPHandler_TriggerCall and SPHandler_StopCall. The rest are typed value slots, grouped as process
 * start, started, status, ended and subscriber data. The loop reads the channel collection only
 * when InitDynamicProperties runs, so channels added to _Property_Channels afterwards get no
 * properties from that call.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Layer.Communication.Definitions;
using NLog;

namespace Sydefen.ComponentProvider.Components.EspaXHost
{
    public partial class EspaXHostComponent : SydefenComponent,
                                    IDataStoreAccess
    {
        #region Public methods

        /// <summary>
        /// Builds this component's dynamic shared-property set in one pass: base entries first,
        /// then 98 entries per channel. Every entry goes through SharedProperties.AddSharedProperty
        /// with this.GetID as owner. Nothing is returned; the result is the state of the
        /// SharedProperties registry. With two channels, for example, this call adds 2 × 98 = 196
        /// entries on top of what the base call added.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // Runs first so the base class's shared properties exist before any channel-specific
            // ones are added. Without it, this override would register only the per-channel
            // entries.
            base.InitDynamicProperties();

            // Only the dictionary values are used, not the keys, and an empty collection registers
            // nothing beyond the base set. Name is the only channel-specific input to every
            // property name, so names stay distinct between channels only as far as those Name
            // values differ. The first three entries pass an empty folder string, while every
            // later one passes a folder string. TriggerCall and StopCall take null in place of a
            // value type, plus an object type array and a handler. ErrorLastCall is typed bool and
            // passes only three arguments.
            foreach (var tempEspaXHostChannel in _Property_Channels.Values)
            {
                // Channel specific SharedProperties
                
                // SpSuffixTriggerCall
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "", "SpSuffixTriggerCall"), null, new[] { typeof(object) }, SPHandler_TriggerCall);

                // SpSuffixStopCall
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "", "SpSuffixStopCall"), null, new[] { typeof(object) }, SPHandler_StopCall);
                // SpSuffixErrorLastCall
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "", "SpSuffixErrorLastCall"), typeof(bool));

                // ProcessStart
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStart_", "SpSuffixProcessStartCode"), typeof(uint), null, null);
                // Together with the ProcessStartCode entry above, the process-start group has
                // seven properties under _FolderProcessStart_. The code is a uint, the Tan a
                // ulong, and the other five are strings. Each one passes null for the last two
                // arguments, unlike the handler-bound entries.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStart_", "SpSuffixProcessStartCodeDescription"), typeof(string), null, null);
                // Reason is a string and sits beside the numeric start code, so a consumer reads
                // the code and its text forms as separate properties rather than one composite
                // value.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStart_", "SpSuffixProcessStartReason"), typeof(string), null, null);
                // Info is also registered as a plain string; any structure inside it is not
                // visible to this registration.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStart_", "SpSuffixProcessStartInfo"), typeof(string), null, null);
                // Reference appears in every group here: ProcessStart, ProcessStarted,
                // ProcessStatus, ProcessEnded and Subscriber. Each copy is typed string, and each
                // is a separate property because its suffix and folder differ.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStart_", "SpSuffixProcessStartReference"), typeof(string), null, null);
                // Tan is registered as ulong, the same type used for the ProcessTan entries in the
                // started, status, ended and subscriber groups. Values can therefore be copied
                // between those properties without a numeric conversion.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStart_", "SpSuffixProcessStartTan"), typeof(ulong), null, null);
                // Load closes the process-start group. Like most entries it is a string slot with
                // no handler, so writing it triggers nothing from this registration.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStart_", "SpSuffixProcessStartLoad"), typeof(string), null, null);

                // ProcessStarted
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedCreatedTime"), typeof(DateTime), null, null);
                // With the CreatedTime entry above, the process-started group has 13 properties.
                // CreatedTime is a DateTime and ProcessTan a ulong; GroupId, PhoneNumber,
                // ProcessName, Reference and Status are strings; the six State entries are bool
                // flags.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedGroupId"), typeof(string), null, null);
                // PhoneNumber is a string, so leading zeros and symbols are kept as written. The
                // same suffix shape recurs in the status and ended groups.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedPhoneNumber"), typeof(string), null, null);
                // ProcessName is registered as string here and again in the status and ended
                // groups, each under its own folder string.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedProcessName"), typeof(string), null, null);
                // ProcessTan here is a ulong; a reader of this property has to use that 64-bit
                // unsigned type.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedProcessTan"), typeof(ulong), null, null);
                // Reference in this group is a separate property from the ProcessStart reference
                // above, even though both are strings.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedReference"), typeof(string), null, null);
                // Status is a single string, while the six State suffixes that follow are separate
                // bool properties. Nothing in this registration links the string to the flags.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatus"), typeof(string), null, null);
                // The six State flags here are listed as Prepared, Queued, Active,
                // ConversationSetup, Conversation, Postprocessing. The status group registers the
                // same six names in alphabetical order, so code pairing them should match by
                // suffix, not by position.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatePrepared"), typeof(bool), null, null);
                // Queued is an independent bool; setting it does not clear the other State flags
                // through this registration.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateQueued"), typeof(bool), null, null);
                // Active is one of the same six State suffixes that the status group also
                // registers.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateActive"), typeof(bool), null, null);
                // ConversationSetup is a separate flag from Conversation below, so the two states
                // can be read individually.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateConversationSetup"), typeof(bool), null, null);
                // Conversation is the second-last of the six State flags in this group.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateConversation"), typeof(bool), null, null);
                // Postprocessing closes the process-started group; the status group follows for
                // the same channel.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatePostprocessing"), typeof(bool), null, null);

                // ProcessStatus
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusCallbackNumber"), typeof(string), null, null);
                // With CallbackNumber above, the process-status group has 25 properties.
                // CreatedTime is a DateTime and ProcessTan a ulong. Seven are strings:
                // CallbackNumber, GroupId, PhoneNumber, ProcessName, Reference, State and Result.
                // The other 16 are bools: GetStat, six State flags and nine Result flags.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusCreatedTime"), typeof(DateTime), null, null);
                // GetStat is a bool here, and a bool of the same suffix shape is registered again
                // in the subscriber group.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusGetStat"), typeof(bool), null, null);
                // GroupId is a string in this group, as it is in the started and ended groups.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusGroupId"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusPhoneNumber"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusProcessName"), typeof(string), null, null);
                // ProcessTan is a ulong, matching the Tan type used in every other group.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusProcessTan"), typeof(ulong), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusReference"), typeof(string), null, null);
                // This group names its state string State, while the started group uses Status for
                // its string. Code building names by hand has to use each group's own suffix.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusState"), typeof(string), null, null);
                // The six State flags from here on are in alphabetical order: Active,
                // Conversation, ConversationSetup, Postprocessing, Prepared, Queued.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateActive"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateConversation"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateConversationSetup"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStatePostprocessing"), typeof(bool), null, null);
                // Prepared and Queued come last here but first in the started group; only the
                // order of registration differs.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStatePrepared"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateQueued"), typeof(bool), null, null);
                // Result is a string followed by nine bool Result flags. The ended group registers
                // the same nine flag names, in a different order.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResult"), typeof(string), null, null);
                // Conversation, ConversationNote, ConversationPrio and ConversationStop are four
                // independent bools rather than one enumerated value.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversation"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationNote"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationPrio"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationStop"), typeof(bool), null, null);
                // Negative and NegativeConfirmed are separate flags, so the confirmed form can be
                // read apart from the plain one.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNegative"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNegativeConfirmed"), typeof(bool), null, null);
                // None is the only Result flag here that names no outcome; like the others, it is
                // a plain bool slot.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNone"), typeof(bool), null, null);
                // Positive and PositiveConfirmed, the last two entries, close the status group.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultPositive"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultPositiveConfirmed"), typeof(bool), null, null);

                // ProcessEnded
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedCreatedTime"), typeof(DateTime), null, null);
                // With CreatedTime above, the process-ended group has 24 properties. CreatedTime
                // is a DateTime and ProcessTan a ulong. Seven are strings: EndInfo, GroupId,
                // PhoneNumber, ProcessName, Reference, EndReason and Result. The other 15 are
                // bools: six EndReason flags and nine Result flags. Unlike the status group, it
                // has no CallbackNumber and no GetStat.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndInfo"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedGroupId"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedPhoneNumber"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedProcessName"), typeof(string), null, null);
                // ProcessTan is again a ulong, the same type as in the start, started, status and
                // subscriber groups.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedProcessTan"), typeof(ulong), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedReference"), typeof(string), null, null);
                // EndReason is a string followed by six bool flags: Finished, Aborted, Client,
                // Server, Operator and Failure. Nothing in this registration keeps the string and
                // the flags in step.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReason"), typeof(string), null, null);
                // Finished and Aborted are separate flags, so each one is read individually.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonFinished"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonAborted"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonClient"), typeof(bool), null, null);
                // Server and Operator are the fourth and fifth EndReason flags; Failure below
                // completes the six.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonServer"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonOperator"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonFailure"), typeof(bool), null, null);
                // Result is a string followed by nine bool flags with the same names as the status
                // group's Result flags. Here they are ordered None, Positive, Negative, then the
                // confirmed and conversation variants.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResult"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNone"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultPositive"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNegative"), typeof(bool), null, null);
                // The two Confirmed flags come after all three plain outcomes here, whereas the
                // status group interleaves them with their plain forms.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultPositiveConfirmed"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNegativeConfirmed"), typeof(bool), null, null);
                // The Conversation result flags here are Stop, Note, Prio and then plain
                // Conversation, which closes the group; the status group registers them in a
                // different order.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationStop"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationNote"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationPrio"), typeof(bool), null, null);
                // This is the last ended-group entry; the subscriber group follows for the same
                // channel.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversation"), typeof(bool), null, null);
                
                // SubscriberData
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberReference"), typeof(string), null, null);
                // With Reference above, the subscriber group has 26 properties. ProcessTan is a
                // ulong. Nine are strings: Reference, NumberOfReachedSubscriber,
                // NameOfReachedSubscriber, Id, AdministeredPhoneNumber,
                // AdministeredSubscriberInformation, KeystrokeInformation, Status and Result. The
                // other 16 are bools. This is the only process-related group here without a
                // CreatedTime entry.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberProcessTan"), typeof(ulong), null, null);
                // GetStat is a bool, just as in the status group, but under a different folder
                // string and suffix.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberGetStat"), typeof(bool), null, null);
                // NumberOfReachedSubscriber is typed string, not numeric, so readers get text.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberNumberOfReachedSubscriber"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberNameOfReachedSubscriber"), typeof(string), null, null);
                // Id is a string slot separate from Reference above; the two are registered
                // independently.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberId"), typeof(string), null, null);
                // The Administered entries and KeystrokeInformation are all strings, each with no
                // handler attached.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberAdministeredPhoneNumber"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberAdministeredSubscriberInformation"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberKeystrokeInformation"), typeof(string), null, null);
                // Call direction uses two separate bools, Inbound and Outbound. Nothing in this
                // registration ties them together.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberCallDirectionInbound"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberCallDirectionOutbound"), typeof(bool), null, null);
                // Status is a string followed by three bool flags: Queued, Processing and
                // Completed.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatus"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusQueued"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusProcessing"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusCompleted"), typeof(bool), null, null);
                // Result is a string followed by ten bool flags. Of their names, only None and
                // Conversation also appear among the process Result flags.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResult"), typeof(string), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNone"), typeof(bool), null, null);
                // OffDuty, Busy, NoAnswer and NotReached are each their own bool rather than
                // values of one field.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultOffDuty"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultBusy"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNoAnswer"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNotReached"), typeof(bool), null, null);
                // WrongBehaviour, Reached, Accepted and Rejected continue the same flat list of
                // independent flags.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultWrongBehaviour"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultReached"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultAccepted"), typeof(bool), null, null);
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultRejected"), typeof(bool), null, null);
                // Conversation is the last per-channel entry; the loop then repeats the whole
                // sequence for the next channel's Name.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(tempEspaXHostChannel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultConversation"), typeof(bool), null, null);

            }
        }

        #endregion
    }

}
