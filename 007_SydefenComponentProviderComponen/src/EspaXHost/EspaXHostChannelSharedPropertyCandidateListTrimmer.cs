/*
 * Keeps a bag of shared properties in step with a list of ESPA-X host channels. Each channel owns
 * a fixed set of data points, and HelperFunctions.GetSpNameFromChannelName builds each point's
 * name from the channel name, a folder string and a suffix. Trim, the public entry, tears down
 * dropped channels through RemoveSp. It then lets CompareListsAndUpdateEqualSharedProperties
 * rename the points of matched channels and fill Trim's list of channels to create, and registers
 * those. The caller's oldList is the shared state and is edited in place. Renames that would hit a
 * name still in the bag are collected and applied together by
 * SharedPropertyCandidateUtils.SwapNames.
 */
namespace Sydefen.ComponentProvider.Components.EspaXHost
{
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.EspaXHost;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Holds no instance state: all three methods are static and work only on the lists, bag and
    /// facade passed in, and nothing here locks them, so callers must not run two trims on the same
    /// bag or lists at once. The name building is written out four times: for removal, for
    /// creation, and for the old and the new rename lists. All four blocks must name the same
    /// folder and suffix pairs, and the two rename lists must also keep the same order.
    /// </summary>
    public class EspaXHostChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Passed in the folder position for the trigger, stop and error data points, which belong
        /// to no folder constant. The same constant must be used in all four name blocks, or these
        /// three names would be built differently at creation, removal and rename and stop lining
        /// up.
        /// </summary>
        private const string NAMETRAITS_ESPA_NO_SUFFIX = "";
        /// <summary>
        /// Folder strings go in the middle argument of GetSpNameFromChannelName and group a
        /// channel's data points; this one is used for the seven ProcessStart points. The text is
        /// part of every stored name. After editing it, a later removal or rename would compute
        /// names the bag does not hold: RemoveSp would log "SP not found" and the rename loop would
        /// log a warning, leaving the old points in place.
        /// </summary>
        private const string NAMETRAITS_ESPA_FOLDER_PROCESS_START = "_FolderProcessStart_";
        /// <summary>
        /// Folder for the thirteen ProcessStarted points: a creation time, a TAN, five text fields
        /// and six bool state flags.
        /// </summary>
        private const string NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED = "_FolderProcessStarted_";
        /// <summary>
        /// Folder for the twenty-five ProcessStatus points: callback number, creation time, a
        /// GetStat flag, group, phone, name, TAN and reference, then a State text with six bool
        /// flags and a Result text with nine bool flags.
        /// </summary>
        private const string NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS = "_FolderProcessStatus_";
        /// <summary>
        /// Folder for the twenty-four ProcessEnded points: time, end info, group, phone, name, TAN
        /// and reference, then an EndReason text with six bool flags and a Result text with nine
        /// bool flags.
        /// </summary>
        private const string NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED = "_FolderProcessEnded_";
        /// <summary>
        /// Folder for the twenty-six SubscriberData points, the largest group. It holds two call
        /// direction flags, a Status text with three bool flags and a Result text with ten bool
        /// flags, besides the identifying text fields.
        /// </summary>
        private const string NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA = "_FolderSubscriberData_";

        /// <summary>
        /// Suffixes for the three data points that sit outside any folder. Only TriggerCall and
        /// StopCall get a handler at creation, the caller's triggerCall and stopCall delegates.
        /// They are also created with a type list holding only object instead of a single value
        /// type. ErrorLastCall is a plain bool point. As with the folders, each suffix text is part
        /// of the stored name.
        /// </summary>
        private const string SP_SUFFIX_TRIGGERCALL = "SpSuffixTriggerCall";
        private const string SP_SUFFIX_STOPCALL = "SpSuffixStopCall";
        private const string SP_SUFFIX_ERRORLASTCALL = "SpSuffixErrorLastCall";

        /// <summary>
        /// ProcessStart suffixes. At creation Code is a uint, Tan a UInt64 and the other five are
        /// strings. These seven appear in the same order in the removal, creation and both rename
        /// blocks, so their index in the rename lists runs from 3 to 9.
        /// </summary>
        private const string SP_SUFFIX_PROCESSSTART_CODE = "SpSuffixProcessStartCode";
        private const string SP_SUFFIX_PROCESSSTART_CODEDESCRIPTION = "SpSuffixProcessStartCodeDescription";
        private const string SP_SUFFIX_PROCESSSTART_REASON = "SpSuffixProcessStartReason";
        private const string SP_SUFFIX_PROCESSSTART_INFO = "SpSuffixProcessStartInfo";
        private const string SP_SUFFIX_PROCESSSTART_REFERENCE = "SpSuffixProcessStartReference";
        private const string SP_SUFFIX_PROCESSSTART_TAN = "SpSuffixProcessStartTan";
        private const string SP_SUFFIX_PROCESSSTART_LOAD = "SpSuffixProcessStartLoad";

        /// <summary>
        /// ProcessStarted suffixes. CreatedTime is created as DateTime and the Tan as UInt64;
        /// GroupId, PhoneNumber, the process name, Reference and Status are strings, and the six
        /// State entries are bool. Some constant names differ from their texts, for example
        /// SP_SUFFIX_PROCESSSTARTED_NAME holds a ProcessName text. Only the text reaches the stored
        /// name.
        /// </summary>
        private const string SP_SUFFIX_PROCESSSTARTED_CREATEDTIME = "SpSuffixProcessStartedCreatedTime";
        private const string SP_SUFFIX_PROCESSSTARTED_GROUPID = "SpSuffixProcessStartedGroupId";
        private const string SP_SUFFIX_PROCESSSTARTED_PHONENUMBER = "SpSuffixProcessStartedPhoneNumber";
        private const string SP_SUFFIX_PROCESSSTARTED_NAME = "SpSuffixProcessStartedProcessName";
        private const string SP_SUFFIX_PROCESSSTARTED_TAN = "SpSuffixProcessStartedProcessTan";
        private const string SP_SUFFIX_PROCESSSTARTED_REFERENCE = "SpSuffixProcessStartedReference";
        private const string SP_SUFFIX_PROCESSSTARTED_STATUS = "SpSuffixProcessStartedStatus";
        private const string SP_SUFFIX_PROCESSSTARTED_STATEPREPARED = "SpSuffixProcessStartedStatePrepared";
        private const string SP_SUFFIX_PROCESSSTARTED_STATEQUEUED = "SpSuffixProcessStartedStateQueued";
        private const string SP_SUFFIX_PROCESSSTARTED_STATEACTIVE = "SpSuffixProcessStartedStateActive";
        private const string SP_SUFFIX_PROCESSSTARTED_STATECONVERSETUP = "SpSuffixProcessStartedStateConversationSetup";
        private const string SP_SUFFIX_PROCESSSTARTED_STATECONVERSATION = "SpSuffixProcessStartedStateConversation";
        private const string SP_SUFFIX_PROCESSSTARTED_STATEPOSTPROCESSING = "SpSuffixProcessStartedStatePostprocessing";

        /// <summary>
        /// ProcessStatus suffixes. GetStat is bool, CreatedTime DateTime and the Tan UInt64. State
        /// and Result are strings, and each is followed by bool flags. The creation block in Trim
        /// lists State and its flags before Result, while removal and both rename lists put Result
        /// first. Each name is handled on its own, so only the two rename lists have to agree in
        /// order.
        /// </summary>
        private const string SP_SUFFIX_PROCESSSTATUS_CALLBACKNUMBER = "SpSuffixProcessStatusCallbackNumber";
        private const string SP_SUFFIX_PROCESSSTATUS_CREATEDTIME = "SpSuffixProcessStatusCreatedTime";
        private const string SP_SUFFIX_PROCESSSTATUS_GETSTAT = "SpSuffixProcessStatusGetStat";
        private const string SP_SUFFIX_PROCESSSTATUS_GROUPID = "SpSuffixProcessStatusGroupId";
        private const string SP_SUFFIX_PROCESSSTATUS_PHONENUMBER = "SpSuffixProcessStatusPhoneNumber";
        private const string SP_SUFFIX_PROCESSSTATUS_NAME = "SpSuffixProcessStatusProcessName";
        private const string SP_SUFFIX_PROCESSSTATUS_TAN = "SpSuffixProcessStatusProcessTan";
        private const string SP_SUFFIX_PROCESSSTATUS_REFERENCE = "SpSuffixProcessStatusReference";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULT = "SpSuffixProcessStatusResult";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTCONV = "SpSuffixProcessStatusResultConversation";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTCONVNOTE = "SpSuffixProcessStatusResultConversationNote";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTCONVPRIO = "SpSuffixProcessStatusResultConversationPrio";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTCONVSTOP = "SpSuffixProcessStatusResultConversationStop";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTNEGATIVE = "SpSuffixProcessStatusResultNegative";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTCONFNEG = "SpSuffixProcessStatusResultNegativeConfirmed";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTNONE = "SpSuffixProcessStatusResultNone";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTPOSITIVE = "SpSuffixProcessStatusResultPositive";
        private const string SP_SUFFIX_PROCESSSTATUS_RESULTCONFPOS = "SpSuffixProcessStatusResultPositiveConfirmed";
        private const string SP_SUFFIX_PROCESSSTATUS_STATE = "SpSuffixProcessStatusState";
        private const string SP_SUFFIX_PROCESSSTATUS_STATEACTIVE = "SpSuffixProcessStatusStateActive";
        private const string SP_SUFFIX_PROCESSSTATUS_STATECONVERSATION = "SpSuffixProcessStatusStateConversation";
        private const string SP_SUFFIX_PROCESSSTATUS_STATECONVSETUP = "SpSuffixProcessStatusStateConversationSetup";
        private const string SP_SUFFIX_PROCESSSTATUS_STATEPOSTPROCESSING = "SpSuffixProcessStatusStatePostprocessing";
        private const string SP_SUFFIX_PROCESSSTATUS_STATEPREPARED = "SpSuffixProcessStatusStatePrepared";
        private const string SP_SUFFIX_PROCESSSTATUS_STATEQUEUED = "SpSuffixProcessStatusStateQueued";

        /// <summary>
        /// ProcessEnded suffixes. EndReason and Result are strings at creation, followed by six and
        /// nine bool flags respectively. The Tan is UInt64, CreatedTime is DateTime, and EndInfo,
        /// GroupId, PhoneNumber, the process name and Reference are strings. In the rename lists
        /// this group takes indices 48 to 71.
        /// </summary>
        private const string SP_SUFFIX_PROCESS_ENDED_CREATEDTIME = "SpSuffixProcessEndedCreatedTime";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDINFO = "SpSuffixProcessEndedEndInfo";
        private const string SP_SUFFIX_PROCESS_ENDED_GROUPID = "SpSuffixProcessEndedGroupId";
        private const string SP_SUFFIX_PROCESS_ENDED_PHONENUMBER = "SpSuffixProcessEndedPhoneNumber";
        private const string SP_SUFFIX_PROCESS_ENDED_NAME = "SpSuffixProcessEndedProcessName";
        private const string SP_SUFFIX_PROCESS_ENDED_TAN = "SpSuffixProcessEndedProcessTan";
        private const string SP_SUFFIX_PROCESS_ENDED_REFERENCE = "SpSuffixProcessEndedReference";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDREASON = "SpSuffixProcessEndedEndReason";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDREASON_FINISHED = "SpSuffixProcessEndedEndReasonFinished";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDREASON_ABORTED = "SpSuffixProcessEndedEndReasonAborted";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDREASON_CLIENT = "SpSuffixProcessEndedEndReasonClient";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDREASON_SERVER = "SpSuffixProcessEndedEndReasonServer";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDREASON_OPERATOR = "SpSuffixProcessEndedEndReasonOperator";
        private const string SP_SUFFIX_PROCESS_ENDED_ENDREASON_FAILURE = "SpSuffixProcessEndedEndReasonFailure";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT = "SpSuffixProcessEndedResult";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_NONE = "SpSuffixProcessEndedResultNone";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE = "SpSuffixProcessEndedResultPositive";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE = "SpSuffixProcessEndedResultNegative";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE_CONFIRMED = "SpSuffixProcessEndedResultPositiveConfirmed";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE_CONFIRMED = "SpSuffixProcessEndedResultNegativeConfirmed";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONSTOP = "SpSuffixProcessEndedResultConversationStop";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONNOTE = "SpSuffixProcessEndedResultConversationNote";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONPRIO = "SpSuffixProcessEndedResultConversationPrio";
        private const string SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATION = "SpSuffixProcessEndedResultConversation";

        /// <summary>
        /// SubscriberData suffixes. The Tan is UInt64. GetStat, the two call direction flags, the
        /// three status flags and the ten result flags are bool, and the remaining nine, Status and
        /// Result among them, are strings. Adding a suffix means adding one line to each of the
        /// four name blocks, at the same index in the old and the new rename list, and picking its
        /// type in the creation block.
        /// </summary>
        private const string SP_SUFFIX_SUBSCRIBER_REFERENCE = "SpSuffixSubscriberReference";
        private const string SP_SUFFIX_SUBSCRIBER_TAN = "SpSuffixSubscriberProcessTan";
        private const string SP_SUFFIX_SUBSCRIBER_GETSTAT = "SpSuffixSubscriberGetStat";
        private const string SP_SUFFIX_SUBSCRIBER_NUMBEROFREACHEDSUBSCRIBER = "SpSuffixSubscriberNumberOfReachedSubscriber";
        private const string SP_SUFFIX_SUBSCRIBER_NAMEOFREACHEDSUBSCRIBER = "SpSuffixSubscriberNameOfReachedSubscriber";
        private const string SP_SUFFIX_SUBSCRIBER_ID = "SpSuffixSubscriberId";
        private const string SP_SUFFIX_SUBSCRIBER_ADMINISTEREDPHONENUMBER = "SpSuffixSubscriberAdministeredPhoneNumber";
        private const string SP_SUFFIX_SUBSCRIBER_ADMINISTEREDSUBSCRIBERINFORMATION = "SpSuffixSubscriberAdministeredSubscriberInformation";
        private const string SP_SUFFIX_SUBSCRIBER_KEYSTROKEINFORMATION = "SpSuffixSubscriberKeystrokeInformation";
        private const string SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONINBOUND = "SpSuffixSubscriberCallDirectionInbound";
        private const string SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONOUTBOUND = "SpSuffixSubscriberCallDirectionOutbound";
        private const string SP_SUFFIX_SUBSCRIBER_STATUS = "SpSuffixSubscriberStatus";
        private const string SP_SUFFIX_SUBSCRIBER_STATUSQUEUED = "SpSuffixSubscriberStatusQueued";
        private const string SP_SUFFIX_SUBSCRIBER_STATUSPROCESSING = "SpSuffixSubscriberStatusProcessing";
        private const string SP_SUFFIX_SUBSCRIBER_STATUSCOMPLETED = "SpSuffixSubscriberStatusCompleted";
        private const string SP_SUFFIX_SUBSCRIBER_RESULT = "SpSuffixSubscriberResult";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTNONE = "SpSuffixSubscriberResultNone";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTOFFDUTY = "SpSuffixSubscriberResultOffDuty";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTBUSY = "SpSuffixSubscriberResultBusy";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTNOANSWER = "SpSuffixSubscriberResultNoAnswer";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTNOTREACHED = "SpSuffixSubscriberResultNotReached";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTWRONGBEHAVIOUR = "SpSuffixSubscriberResultWrongBehaviour";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTREACHED = "SpSuffixSubscriberResultReached";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTACCEPTED = "SpSuffixSubscriberResultAccepted";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTREJECTED = "SpSuffixSubscriberResultRejected";
        private const string SP_SUFFIX_SUBSCRIBER_RESULTCONVERSATION = "SpSuffixSubscriberResultConversation";

        /// <summary>
        /// Syncs the bag with newList and updates oldList to match it, so oldList must be the list
        /// the current data points were built from. The steps run in a fixed order: remove, then
        /// match and rename, then add. Matched channels take newList's data through CopyFrom.
        /// Channels only in oldList lose all 98 data points and leave oldList. Channels only in
        /// newList get 98 new data points and join oldList. If both lists are empty, nothing
        /// happens.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerCall, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate stopCall, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // add shared property and create an empty resolve list.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Remove shared property for canditates.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // collect old channels that are not in new list, before any data point is renamed
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // remove all left candidates in oldlist and not in new list
            foreach (ISharedPropertyCandidate tmp in RemoveCandidates)
            {
                // RemoveCandidates is a separate List filled by AddRange, so removing entries from
                // oldList inside this loop does not disturb the foreach. Each candidate is cast to
                // EspaXHostChannel to read its Name. Any other candidate type throws
                // InvalidCastException, which nothing here catches, so Trim stops with earlier
                // channels already torn down and the comparison and creation steps not run.
                EspaXHostChannel EspaXHostChannel = (EspaXHostChannel)tmp;
                // Each RemoveSp call rebuilds one name exactly as the creation block did, from the
                // channel name, folder and suffix. The calls do not depend on each other: RemoveSp
                // logs and swallows a missing point or an exception, so one failing name does not
                // stop the rest of this channel's teardown. The order of the calls is free.
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_TRIGGERCALL));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_STOPCALL));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_ERRORLASTCALL));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODEDESCRIPTION));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REASON));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_INFO));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REFERENCE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_TAN));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_LOAD));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_CREATEDTIME));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_GROUPID));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_PHONENUMBER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_NAME));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_TAN));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_REFERENCE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATUS));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPREPARED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEQUEUED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEACTIVE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSETUP));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSATION));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPOSTPROCESSING));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CALLBACKNUMBER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CREATEDTIME));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GETSTAT));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GROUPID));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_PHONENUMBER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_NAME));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_TAN));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_REFERENCE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULT));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONV));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVNOTE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVPRIO));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVSTOP));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNEGATIVE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFNEG));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNONE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTPOSITIVE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFPOS));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEACTIVE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVERSATION));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVSETUP));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPOSTPROCESSING));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPREPARED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEQUEUED));
                // ProcessEnded points. Their end reason and result flags are removed one by one
                // like any other point; nothing here treats a string point and its bool flags as a
                // unit.
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_CREATEDTIME));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDINFO));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_GROUPID));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_PHONENUMBER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_NAME));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_TAN));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_REFERENCE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FINISHED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_ABORTED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_CLIENT));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_SERVER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_OPERATOR));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FAILURE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NONE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE_CONFIRMED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE_CONFIRMED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONSTOP));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONNOTE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONPRIO));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATION));
                // SubscriberData points, the last block of the teardown; once they are done the
                // channel is dropped from oldList.
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_REFERENCE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_TAN));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_GETSTAT));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NUMBEROFREACHEDSUBSCRIBER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NAMEOFREACHEDSUBSCRIBER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ID));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDPHONENUMBER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDSUBSCRIBERINFORMATION));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_KEYSTROKEINFORMATION));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONINBOUND));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONOUTBOUND));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUS));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSQUEUED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSPROCESSING));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSCOMPLETED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULT));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNONE));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTOFFDUTY));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTBUSY));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOANSWER));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOTREACHED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTWRONGBEHAVIOUR));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREACHED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTACCEPTED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREJECTED));
                RemoveSp(tmp, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTCONVERSATION));
                // The channel leaves oldList only after all its RemoveSp calls, even when some of
                // them only logged an error. Any point that could not be deleted then stays in the
                // bag with no channel left in oldList. Dropping the channel here, before the
                // comparison step, keeps CompareListsAndUpdateEqualSharedProperties from walking
                // it and frees its names. If a surviving channel is renamed to this one's name,
                // its points can then be renamed directly instead of being queued as swaps.
                oldList.RemoveCandidate(tmp);
            }

            // compare all elements agains old list
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // Add shared properties for all elements in new list and not in oldlist
            foreach (ISharedPropertyCandidate tmp in NewCandidates)
            {
                // NewCandidates was filled by the comparison step with the newList channels that
                // oldList did not contain. This loop runs after all renames and swaps, so a new
                // channel may reuse a name another channel just gave up. With old channel A
                // renamed to B and a new channel called A, A's points have already moved to B's
                // names when A's points are created here. The cast has the same rule as in the
                // removal loop: any other candidate type throws.
                EspaXHostChannel EspaXHostChannel = (EspaXHostChannel)tmp;
                // Only TriggerCall and StopCall pass null as the value type, a type list holding
                // just object, and a handler: the caller's triggerCall here and stopCall on the
                // next line. delcompid goes first into every AddSharedProperty call.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_TRIGGERCALL), null, new System.Type[] { typeof(object) }, triggerCall, null, false, false);
                // StopCall takes the stopCall delegate; swapping the two delegates would route
                // each kind of incoming value to the other handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_STOPCALL), null, new System.Type[] { typeof(object) }, stopCall, null, false, false);
                // From here on each line passes a value type, then null for the type list, the
                // handler and the argument after it, and false for the last two. ErrorLastCall is
                // the first of these, a bool.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_ERRORLASTCALL), typeof(bool), null, null, null, false, false);
                // The types chosen in this block are the only place a data point's value type is
                // fixed. The removal and rename paths never pass a type, so a renamed point keeps
                // whatever type it was created with.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODE), typeof(uint), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODEDESCRIPTION), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REASON), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_INFO), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REFERENCE), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_TAN), typeof(System.UInt64), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_LOAD), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_CREATEDTIME), typeof(System.DateTime), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_GROUPID), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_PHONENUMBER), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_NAME), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_TAN), typeof(System.UInt64), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_REFERENCE), typeof(System.String), null, null, null, false, false);
                // Status is created as a String while the six flags after it are bool. Nothing
                // here sets or checks their values; this method only makes the points exist.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATUS), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPREPARED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEQUEUED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEACTIVE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSETUP), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSATION), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPOSTPROCESSING), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CALLBACKNUMBER), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CREATEDTIME), typeof(System.DateTime), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GETSTAT), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GROUPID), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_PHONENUMBER), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_NAME), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_TAN), typeof(System.UInt64), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_REFERENCE), typeof(System.String), null, null, null, false, false);
                // State and its six flags are created before Result and its nine flags, the
                // reverse of the removal and rename blocks. No other block depends on the order of
                // these calls.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATE), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEACTIVE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVERSATION), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVSETUP), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPOSTPROCESSING), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPREPARED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEQUEUED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULT), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONV), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVNOTE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVPRIO), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVSTOP), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNEGATIVE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFNEG), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNONE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTPOSITIVE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFPOS), typeof(bool), null, null, null, false, false);
                // ProcessEnded points, created with the same suffix order as the removal block and
                // both rename lists.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_CREATEDTIME), typeof(System.DateTime), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDINFO), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_GROUPID), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_PHONENUMBER), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_NAME), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_TAN), typeof(System.UInt64), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_REFERENCE), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FINISHED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_ABORTED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_CLIENT), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_SERVER), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_OPERATOR), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FAILURE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NONE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE_CONFIRMED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE_CONFIRMED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONSTOP), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONNOTE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONPRIO), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATION), typeof(bool), null, null, null, false, false);
                // Any exception from AddSharedProperty is not caught in this loop. It leaves the
                // channel with only part of its points created, not yet added to oldList, and any
                // later channels in NewCandidates not created at all.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_REFERENCE), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_TAN), typeof(System.UInt64), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_GETSTAT), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NUMBEROFREACHEDSUBSCRIBER), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NAMEOFREACHEDSUBSCRIBER), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ID), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDPHONENUMBER), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDSUBSCRIBERINFORMATION), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_KEYSTROKEINFORMATION), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONINBOUND), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONOUTBOUND), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUS), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSQUEUED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSPROCESSING), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSCOMPLETED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULT), typeof(System.String), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNONE), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTOFFDUTY), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTBUSY), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOANSWER), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOTREACHED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTWRONGBEHAVIOUR), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREACHED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTACCEPTED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREJECTED), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(EspaXHostChannel.Name, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTCONVERSATION), typeof(bool), null, null, null, false, false);

                // The channel joins oldList only after all its points were added. After the loop
                // oldList holds the matched channels, with their data copied from newList, plus
                // the ones created here.
                oldList.AddCandidate(tmp);
            }

        }

        /// <summary>
        /// Deletes one data point, found by its internal name, from the communication facade and
        /// then from the bag. candidate is used only for the log text. Exceptions raised inside the
        /// try are written to SimpleTrace.Error and swallowed, so Trim can keep going through the
        /// channel's other names.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            // The try covers the lookup, the network deletion and the bag removal. A throw in any
            // of them ends this call with one log line, and the steps after it are skipped for
            // this name only.
            try
            {
                // The lookup key is the internal name built by GetSpNameFromChannelName, the same
                // kind of key the rename path uses to find a point before reading its SPID and
                // Name.
                SharedProperty sprop = spbag.GetSharedPropertyByInternalName(spName);
                // A null result means no point carries this name, for example when an earlier
                // creation stopped part way or the folder or suffix texts changed. It is logged as
                // an error, not thrown, and the call returns.
                if (sprop != null)
                {
                    // The network deletion comes first and takes the SharedProperty object. If it
                    // throws, the catch logs the message and RemoveSharedProperty is skipped, so
                    // the point stays in the bag and only the log shows it.
                    cfac.DeleteSPFromNet(sprop);
                    spbag.RemoveSharedProperty(sprop);
                }
                else
                {
                    SimpleTrace.Error("ESPA-X Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }

            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, with the channel and point name, and the exception
                // goes no further. The caller cannot tell from the return whether this point was
                // removed.
                SimpleTrace.Error("ESPA-X Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Walks oldList and pairs each entry with newList.GetCandidate. For each pair it copies
        /// the new data into the old object with CopyFrom and, when the name changed, moves every
        /// data point to its new name. Renames whose target name is already in the bag go into a
        /// Hashtable and are applied in one SwapNames call after the walk. A second walk then adds
        /// to NewCandidates each newList entry that oldList does not contain. It writes to the bag
        /// and to Trim's lists but adds no entry to oldList and removes none.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // hold swap requests
            Hashtable spswaps = new Hashtable();

            // copy all instances for element list
            IEnumerator oldCandidateIterator = oldList.GetSharedPropertyCandidateListEnumerator();
            // oldList gets no add or remove while this enumerator runs; matched entries are only
            // changed in place.
            while (oldCandidateIterator.MoveNext())
            {
                // The enumerator yields object, hence the cast to ISharedPropertyCandidate. An
                // entry of another type would throw InvalidCastException out through Trim.
                ISharedPropertyCandidate oldcan = (ISharedPropertyCandidate)oldCandidateIterator.Current;

                // check if element exist in new list.
                ISharedPropertyCandidate newcan = newList.GetCandidate(oldcan);
                // Pairing is left to newList.GetCandidate. A non-null result is treated as the
                // same channel even when its name differs, and the rename branch below handles
                // that case.
                if (newcan != null)
                {
                    // element found in new list
                    string oldcanname = oldcan.GetName();
                    // Both names are read before CopyFrom runs. oldcanname thus stays the name the
                    // bag's data points were built under, even if CopyFrom overwrites the old
                    // entry's name with the new one.
                    string newcanname = newcan.GetName();

                    // copy all information
                    oldcan.CopyFrom(newcan);

                    // check if name change require to update ua
                    if (oldcanname != newcanname)
                    {
                        // The two lists get the same folder and suffix pairs in the same order,
                        // once with the old and once with the new channel name, so index i in both
                        // names the same data point. For example index 0 holds the TriggerCall
                        // name for the old channel in oldnames and for the new channel in
                        // newnames. The rename loop is bounded by oldnames.Count and reads
                        // newnames at the same index, so the lists must stay equal in length and
                        // order.
                        StringList oldnames = new StringList();
                        StringList newnames = new StringList();

                        // Scheme old
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_TRIGGERCALL));
                        // Indices 1 and 2: StopCall and ErrorLastCall in the root position,
                        // matching the same indices in newnames.
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_STOPCALL));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_ERRORLASTCALL));
                        // Indices 3 to 9: the seven ProcessStart points.
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODEDESCRIPTION));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REASON));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_INFO));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REFERENCE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_TAN));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_LOAD));
                        // Indices 10 to 22: the thirteen ProcessStarted points.
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_CREATEDTIME));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_GROUPID));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_PHONENUMBER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_NAME));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_TAN));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_REFERENCE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATUS));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPREPARED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEQUEUED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEACTIVE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSETUP));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSATION));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPOSTPROCESSING));
                        // Indices 23 to 47: the twenty-five ProcessStatus points, with Result and
                        // its flags before State here and in newnames.
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CALLBACKNUMBER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CREATEDTIME));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GETSTAT));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GROUPID));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_PHONENUMBER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_NAME));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_TAN));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_REFERENCE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULT));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONV));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVNOTE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVPRIO));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVSTOP));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNEGATIVE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFNEG));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNONE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTPOSITIVE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFPOS));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEACTIVE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVERSATION));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVSETUP));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPOSTPROCESSING));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPREPARED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEQUEUED));
                        // Indices 48 to 71: the twenty-four ProcessEnded points.
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_CREATEDTIME));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDINFO));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_GROUPID));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_PHONENUMBER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_NAME));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_TAN));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_REFERENCE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FINISHED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_ABORTED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_CLIENT));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_SERVER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_OPERATOR));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FAILURE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NONE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE_CONFIRMED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE_CONFIRMED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONSTOP));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONNOTE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONPRIO));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATION));
                        // Indices 72 to 97: the twenty-six SubscriberData points, the last group,
                        // so oldnames.Count ends at 98.
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_REFERENCE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_TAN));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_GETSTAT));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NUMBEROFREACHEDSUBSCRIBER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NAMEOFREACHEDSUBSCRIBER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ID));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDPHONENUMBER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDSUBSCRIBERINFORMATION));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_KEYSTROKEINFORMATION));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONINBOUND));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONOUTBOUND));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUS));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSQUEUED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSPROCESSING));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSCOMPLETED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULT));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNONE));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTOFFDUTY));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTBUSY));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOANSWER));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOTREACHED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTWRONGBEHAVIOUR));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREACHED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTACCEPTED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREJECTED));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTCONVERSATION));

                        // Scheme new
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_TRIGGERCALL));
                        // newnames repeats oldnames line for line, with only oldcanname replaced
                        // by newcanname. Any edit to one block must be made at the same position
                        // in the other, or a point is renamed to another point's name.
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_STOPCALL));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_NO_SUFFIX, SP_SUFFIX_ERRORLASTCALL));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_CODEDESCRIPTION));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REASON));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_INFO));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_REFERENCE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_TAN));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_START, SP_SUFFIX_PROCESSSTART_LOAD));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_CREATEDTIME));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_GROUPID));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_PHONENUMBER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_NAME));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_TAN));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_REFERENCE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATUS));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPREPARED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEQUEUED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEACTIVE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSETUP));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATECONVERSATION));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STARTED, SP_SUFFIX_PROCESSSTARTED_STATEPOSTPROCESSING));
                        // ProcessStatus again takes indices 23 to 47, with Result before State
                        // exactly as in oldnames.
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CALLBACKNUMBER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_CREATEDTIME));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GETSTAT));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_GROUPID));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_PHONENUMBER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_NAME));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_TAN));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_REFERENCE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULT));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONV));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVNOTE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVPRIO));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONVSTOP));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNEGATIVE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFNEG));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTNONE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTPOSITIVE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_RESULTCONFPOS));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEACTIVE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVERSATION));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATECONVSETUP));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPOSTPROCESSING));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEPREPARED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_STATUS, SP_SUFFIX_PROCESSSTATUS_STATEQUEUED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_CREATEDTIME));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDINFO));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_GROUPID));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_PHONENUMBER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_NAME));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_TAN));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_REFERENCE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FINISHED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_ABORTED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_CLIENT));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_SERVER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_OPERATOR));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_ENDREASON_FAILURE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NONE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_POSITIVE_CONFIRMED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_NEGATIVE_CONFIRMED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONSTOP));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONNOTE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATIONPRIO));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_PROCESS_ENDED, SP_SUFFIX_PROCESS_ENDED_RESULT_CONVERSATION));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_REFERENCE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_TAN));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_GETSTAT));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NUMBEROFREACHEDSUBSCRIBER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_NAMEOFREACHEDSUBSCRIBER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ID));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDPHONENUMBER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_ADMINISTEREDSUBSCRIBERINFORMATION));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_KEYSTROKEINFORMATION));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONINBOUND));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_CALLDIRECTIONOUTBOUND));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUS));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSQUEUED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSPROCESSING));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_STATUSCOMPLETED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULT));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNONE));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTOFFDUTY));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTBUSY));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOANSWER));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTNOTREACHED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTWRONGBEHAVIOUR));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREACHED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTACCEPTED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTREJECTED));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newcanname, NAMETRAITS_ESPA_FOLDER_SUBSCRIBER_DATA, SP_SUFFIX_SUBSCRIBER_RESULTCONVERSATION));

                        // Update sp names
                        for (int nindex = 0; nindex < oldnames.Count; nindex++)
                        {
                            // If GetSpNameFromChannelName returns the same text for both channel
                            // names, that point needs no move and is left alone.
                            if (oldnames[nindex] != newnames[nindex])
                            {
                                // The point is found by its old internal name. The SPID and Name
                                // read from it identify it to ChangeSharedPropertyName or to the
                                // queued swap entry.
                                SharedProperty sprop = spbag.GetSharedPropertyByInternalName(oldnames[nindex]);
                                if (sprop != null)
                                {
                                    // A target name already present in the bag cannot be given
                                    // directly. Take two channels trading names, X renamed to Y
                                    // and Y renamed to X. Whichever is processed first finds the
                                    // other's points still holding its target names, so its points
                                    // are queued. The second then finds the first channel's points
                                    // unmoved and is queued too, leaving SwapNames to apply both
                                    // sets.
                                    if (spbag.ExistSharedProperty(newnames[nindex]) == true)
                                    {
                                        // Records the SPID, the current Name and the target name,
                                        // so the change can be applied after the walk, once every
                                        // conflicting rename has been collected.
                                        SwapCandidate swapcan = SwapCandidate.Create(sprop.SPID, sprop.Name, newnames[nindex]);
                                        // The table is keyed by the point's current Name, so each
                                        // point has at most one pending entry; a second entry
                                        // under the same key would replace the first.
                                        spswaps[sprop.Name] = swapcan;
                                    }
                                    else
                                    {
                                        // Renamed at once when the target is free, and later pairs
                                        // in the walk see the result. Take old X renamed to a free
                                        // Z and old Y renamed to X. If X comes first, its points
                                        // move to Z and Y's then rename directly to the freed X
                                        // names. If Y comes first, Y's points are queued and X
                                        // moves to Z afterwards.
                                        spbag.ChangeSharedPropertyName(sprop.SPID, sprop.Name, newnames[nindex]);
                                    }
                                }
                                else
                                {
                                    // Only a warning. This method does not create the missing
                                    // point under its new name, and the remaining pairs still run.
                                    SimpleTrace.Warning("Shared Property not found: " + oldnames[nindex]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // candiate for removal
                    RemoveCandidates.Add(oldcan);
                }
            }

            // Apply swap
            SharedPropertyCandidateUtils.SwapNames(spbag, spswaps);

            // Add new elements
            IEnumerator newCandidateIterator = newList.GetSharedPropertyCandidateListEnumerator();
            // This second walk runs after SwapNames, over newList, and collects what has no
            // counterpart in oldList. Trim creates those only after this method returns, so their
            // names are added once all renames and swaps are done. A new channel can then take a
            // name a renamed one just left.
            while (newCandidateIterator.MoveNext())
            {
                // Same cast as in the first walk; an entry of another type throws out through
                // Trim.
                ISharedPropertyCandidate newcan = (ISharedPropertyCandidate)newCandidateIterator.Current;
                // Contains is asked of oldList, which now holds the surviving old entries with
                // their data already copied from newList. The entries Trim removed earlier are no
                // longer in it.
                if (oldList.Contains(newcan) == false)
                {
                    // NewCandidates is the list Trim passed in, so adding to it is how Trim learns
                    // which channels to create. No data point is created in this method.
                    NewCandidates.Add(newcan);
                }
            }
        }
    }


}
