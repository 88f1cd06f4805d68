/*
 * Resets the shared properties tied to one EspaXHost channel by sending null to each of them. The
 * component is a partial class, and this part holds a single private method. That method builds 92
 * property names from the channel's name, a folder string and a suffix key, using
 * HelperFunctions.GetSpNameFromChannelName. It then looks each name up in the component's
 * SharedProperties collection and sends null to every property it finds. The names fall into five
 * groups: process start, process started, process status, process ended and subscriber data. Names
 * that resolve to no property are skipped, so the method works whether a channel defines all of
 * these properties or only some.
 */
using Sydefen.Component.Communication.Attributes;
using Sydefen.Component.Communication.DataPackages.EspaXHost;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Attributes;
using Sydefen.Definitions;
using Sydefen.Definitions.Datastore;
using Sydefen.Definitions.EspaXHost;

namespace Sydefen.ComponentProvider.Components.EspaXHost
{
	public partial class EspaXHostComponent : SydefenComponent, IDataStoreAccess
	{
        /// <summary>
        /// The channel must not be null, because each step reads channel.Name and would throw a
        /// NullReferenceException before any property is touched. The method runs 7 + 13 + 25 + 24
        /// + 23 = 92 lookup-and-clear steps in a fixed order and has no early return. It also has
        /// no try/catch, so if one SendValue throws, the steps after it do not run and those
        /// properties keep their values. Only the names listed below are reset; any other property
        /// of the channel is left as it is.
        /// </summary>
        private void ClearChannelSps(EspaXHostChannel channel)
        {
            // The variable is reassigned by every lookup before it is read, so this initial null
            // never reaches a SendValue call. Reusing the same local keeps each step independent,
            // because no step depends on the result of the previous one.
            SharedProperty sp = null;

            // The lookup is by internal name, and the name comes from three parts: the channel's
            // Name, the folder string "_FolderProcessStart_" and the suffix key
            // "SpSuffixProcessStartCode". The same three-part pattern repeats in every step below,
            // with only the folder and suffix arguments changing. For example, a channel named Ch1
            // gives 92 distinct argument triples, and each triple is resolved on its own.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStart_", "SpSuffixProcessStartCode"));
            // The null check makes a missing property a silent no-op rather than a crash. For
            // example, if a channel has no ProcessStartCode property, the lookup returns null,
            // nothing is sent, and the next step still runs. A property that is found receives
            // null as its new value.
            if (sp != null) { sp.SendValue(null); }

            // This line starts the remaining six process-start suffixes (CodeDescription, Reason,
            // Info, Reference, Tan and Load). They share the "_FolderProcessStart_" folder, which
            // makes seven properties in this group together with Code.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStart_", "SpSuffixProcessStartCodeDescription"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStart_", "SpSuffixProcessStartReason"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStart_", "SpSuffixProcessStartInfo"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStart_", "SpSuffixProcessStartReference"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStart_", "SpSuffixProcessStartTan"));
            if (sp != null) { sp.SendValue(null); }

            // This is the last of the seven steps in the process-start group. After it, the folder
            // argument changes to "_FolderProcessStarted_", so the following names are built from
            // a different folder string.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStart_", "SpSuffixProcessStartLoad"));
            if (sp != null) { sp.SendValue(null); }


            // The process-started group has 13 properties. They are CreatedTime, GroupId,
            // PhoneNumber, ProcessName, ProcessTan, Reference, Status and six State flags. Each is
            // looked up and cleared on its own, so one missing name does not affect the others.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedCreatedTime"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedGroupId"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedPhoneNumber"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedProcessName"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedProcessTan"));
            if (sp != null) { sp.SendValue(null); }
            
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedReference"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatus"));
            if (sp != null) { sp.SendValue(null); }

            // Six separate State properties follow here: Active, Conversation, ConversationSetup,
            // Postprocessing, Prepared and Queued. None of them is skipped because of another
            // one's value. Each is nulled whenever its name resolves, so after the call none of
            // the six keeps the value it held before.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateActive"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateConversation"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateConversationSetup"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatePostprocessing"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStatePrepared"));
            if (sp != null) { sp.SendValue(null); }

            // This ends the started group. The same six State suffix words appear again in the
            // status group, and at these call sites only the folder argument separates the two
            // sets. A change to one set's folder string therefore leaves the other set unaffected.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStarted_", "SpSuffixProcessStartedStateQueued"));
            if (sp != null) { sp.SendValue(null); }


            // The process-status group is the largest, with 25 steps. It covers CallbackNumber,
            // CreatedTime, GetStat, GroupId, PhoneNumber, ProcessName, ProcessTan and Reference,
            // then ten Result properties, then State plus six State flags. Every step uses the
            // "_FolderProcessStatus_" folder string.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusCallbackNumber"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusCreatedTime"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusGetStat"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusGroupId"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusPhoneNumber"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusProcessName"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusProcessTan"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusReference"));
            if (sp != null) { sp.SendValue(null); }

            // Result is cleared together with nine variants: ResultConversation,
            // ResultConversationNote, ResultConversationPrio, ResultConversationStop,
            // ResultNegative, ResultNegativeConfirmed, ResultNone, ResultPositive and
            // ResultPositiveConfirmed. The process-ended group repeats the same ten result
            // suffixes under its own folder.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResult"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversation"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationNote"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationPrio"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultConversationStop"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNegative"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNegativeConfirmed"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultNone"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultPositive"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusResultPositiveConfirmed"));
            if (sp != null) { sp.SendValue(null); }

            // State is a separate property from the six State flags that follow. Both the state
            // and the flags are cleared, so a reader of either gets null after the call.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusState"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateActive"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateConversation"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateConversationSetup"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStatePostprocessing"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStatePrepared"));
            if (sp != null) { sp.SendValue(null); }

            // This is the last status step, making 8 + 10 + 1 + 6 = 25 properties in this group.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessStatus_", "SpSuffixProcessStatusStateQueued"));
            if (sp != null) { sp.SendValue(null); }


            // The process-ended group has 24 steps under "_FolderProcessEnded_". It covers
            // CreatedTime, EndInfo, GroupId, PhoneNumber, ProcessName, ProcessTan and Reference,
            // then EndReason with six variants, then the same ten result suffixes as the status
            // group. That gives 7 + 7 + 10 = 24.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedCreatedTime"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndInfo"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedGroupId"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedPhoneNumber"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedProcessName"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedProcessTan"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedReference"));
            if (sp != null) { sp.SendValue(null); }

            // EndReason is cleared along with Aborted, Client, Failure, Finished, Operator and
            // Server. Each of the six is its own property, and each is handled by the same
            // null-checked pattern.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReason"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonAborted"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonClient"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonFailure"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonFinished"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonOperator"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedEndReasonServer"));
            if (sp != null) { sp.SendValue(null); }

            // The ended group's ten result properties start here. They carry the same suffix words
            // as the status group's results but take the "_FolderProcessEnded_" folder argument.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResult"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversation"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationNote"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationPrio"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultConversationStop"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNegative"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNegativeConfirmed"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultNone"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultPositive"));
            if (sp != null) { sp.SendValue(null); }

            // This closes the ended group. The last group then switches to the
            // "_FolderSubscriberData_" folder, and its suffix keys start with SpSuffixSubscriber
            // rather than SpSuffixProcess.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderProcessEnded_", "SpSuffixProcessEndedResultPositiveConfirmed"));
            if (sp != null) { sp.SendValue(null); }
           
            // The subscriber-data group has 23 steps. It covers AdministeredPhoneNumber,
            // AdministeredSubscriberInformation, two call-direction properties, Id,
            // KeystrokeInformation, NameOfReachedSubscriber and NumberOfReachedSubscriber. It then
            // covers Result with ten variants and Status with three variants, giving 8 + 11 + 4 =
            // 23.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberAdministeredPhoneNumber"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberAdministeredSubscriberInformation"));
            if (sp != null) { sp.SendValue(null); }

            // Inbound and Outbound are two separate properties, and both are cleared here. After
            // the call, neither direction holds the value it had before.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberCallDirectionInbound"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberCallDirectionOutbound"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberId"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberKeystrokeInformation"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberNameOfReachedSubscriber"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberNumberOfReachedSubscriber"));
            if (sp != null) { sp.SendValue(null); }

            // The subscriber Result is cleared together with Accepted, Busy, Conversation,
            // NoAnswer, None, NotReached, OffDuty, Reached, Rejected and WrongBehaviour. That is
            // 11 properties, each with its own lookup.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResult"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultAccepted"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultBusy"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultConversation"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNoAnswer"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNone"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultNotReached"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultOffDuty"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultReached"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultRejected"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberResultWrongBehaviour"));
            if (sp != null) { sp.SendValue(null); }

            // Status and its three variants (Completed, Processing and Queued) are the final four
            // steps of the method.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatus"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusCompleted"));
            if (sp != null) { sp.SendValue(null); }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusProcessing"));
            if (sp != null) { sp.SendValue(null); }

            // This is the 92nd and last step. Once it has run, every listed name that resolved to
            // a property has received null. The method returns nothing, so callers get no count of
            // how many names were found.
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_FolderSubscriberData_", "SpSuffixSubscriberStatusQueued"));
            if (sp != null) { sp.SendValue(null); }
        }
    }
}
