/*
 * Gives the component's shared properties localized display names and shuts the component down
 * when simulation ends. GetAdditionalInfo picks a resource key from the end of a property's
 * internal name. TranslateDynSpName then replaces the text after the last '#' in the display name
 * with the localized text. A folder placeholder is swapped for its localized name, and the result
 * is copied back onto the matching SharedProperty. SimulationOff hands CleanUp to a background
 * task and then calls the base implementation, so the two run concurrently. CleanUp stops the
 * status timer, closes _EspaWrapper and detaches its four event handlers.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.ComponentModel;

using Sydefen.Definitions;

using Sydefen.Definitions.EspaXHost; 

using Sydefen.Utils.EspaXHost;
using Sydefen.DataPackets;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Facade.Definitions;
using Sydefen.ComponentUtils.ComponentHelper;
using Sydefen.ComponentUtils.ComponentHelper.SydefenComponentProperty;
using Sydefen.Layer.Communication.Definitions.Communication;
using System.Threading.Tasks;

#endregion

namespace Sydefen.ComponentProvider.Components.EspaXHost
{
    public partial class EspaXHostComponent : SydefenComponent, IDataStoreAccess
    {
        #region Methoden

        /// <summary>
        /// Rewrites spinf.DisplayName in place instead of returning a value. The internal name
        /// spName only picks the resource key and the folder token. The text being rewritten is the
        /// display name already in spinf. Any later change to spinf.DisplayName here is also copied
        /// onto the matching SharedProperty, so the new name outlives this call.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Definitions.Info.SharedPropertyInfo spinf)
        {
            // Without a name there is nothing to match suffixes against, and without spinf there
            // is no display name to rewrite. Both cases return with nothing changed.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;
            // Looked up before the name is rewritten, but used only at the end. A null result is
            // allowed: the localized name then stays on spinf alone and is not written back to a
            // property.
            SharedProperty spRes = this.SharedProperties.GetSharedPropertyByInternalName(spName);


            #region Translation of dynamically appended sp names

            // Suffixes are matched with EndsWith, so a longer suffix never matches a name that
            // ends in a shorter one. For example, a name ending in
            // "SpSuffixProcessStartCodeDescription" does not end in "SpSuffixProcessStartCode",
            // and it reaches its own branch further down. Each branch passes the current display
            // name plus one resource key, built as "EspaXHost." followed by the suffix.
            if (spName.EndsWith("SpSuffixTriggerCall"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixTriggerCall");
            }
            // Start of the else-if chain. At most one branch of it runs, and a name that matches
            // none of its suffixes keeps its display name untouched by this region.
            if (spName.EndsWith("SpSuffixStopCall"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixStopCall");
            }
            else if (spName.EndsWith("SpSuffixProcessStartCode"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartCode");
            }
            else if (spName.EndsWith("SpSuffixProcessStartCodeDescription"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartCodeDescription");
            }
            else if (spName.EndsWith("SpSuffixProcessStartReason"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartReason");
            }
            else if (spName.EndsWith("SpSuffixProcessStartInfo"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartInfo");
            }
            else if (spName.EndsWith("SpSuffixProcessStartReference"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartReference");
            }
            else if (spName.EndsWith("SpSuffixProcessStartTan"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartTan");
            }
            else if (spName.EndsWith("SpSuffixProcessStartLoad"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartLoad");
            }
            else if (spName.EndsWith("SpSuffixErrorLastCall"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixErrorLastCall");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedCreatedTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedCreatedTime");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedGroupId"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedGroupId");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedPhoneNumber"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedPhoneNumber");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedProcessName"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedProcessName");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedProcessTan"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedProcessTan");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedReference"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedReference");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedStatus"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedState");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedStateActive"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedStateActive");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedStateConversation"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedStateConversation");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedStateConversationSetup"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedStateConversationSetup");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedStatePostprocessing"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedStatePostprocessing");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedStatePrepared"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedStatePrepared");
            }
            else if (spName.EndsWith("SpSuffixProcessStartedStateQueued"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStartedStateQueued");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusCallbackNumber"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusCallbackNumber");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusCreatedTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusCreatedTime");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusGetStat"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusGetStat");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusGroupId"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusGroupId");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusPhoneNumber"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusPhoneNumber");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusProcessName"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusProcessName");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusProcessTan"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusProcessTan");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusReference"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusReference");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResult"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResult");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultConversation"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultConversation");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultConversationNote"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultConversationNote");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultConversationPrio"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultConversationPrio");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultConversationStop"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultConversationStop");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultNegative"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultNegative");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultNegativeConfirmed"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultNegativeConfirmed");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultNone"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultNone");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultPositive"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultPositive");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusResultPositiveConfirmed"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusResultPositiveConfirmed");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusState"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusState");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusStateActive"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusStateActive");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusStateConversation"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusStateConversation");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusStateConversationSetup"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusStateConversationSetup");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusStatePostprocessing"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusStatePostprocessing");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusStatePrepared"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusStatePrepared");
            }
            else if (spName.EndsWith("SpSuffixProcessStatusStateQueued"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessStatusStateQueued");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedCreatedTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedCreatedTime");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndInfo"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndInfo");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedGroupId"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedGroupId");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedPhoneNumber"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedPhoneNumber");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedProcessName"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedProcessName");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedProcessTan"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedProcessTan");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedReference"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedReference");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndReason"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndReason");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndReasonAborted"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndReasonAborted");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndReasonClient"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndReasonClient");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndReasonFailure"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndReasonFailure");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndReasonFinished"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndReasonFinished");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndReasonOperator"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndReasonOperator");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedEndReasonServer"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedEndReasonServer");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResult"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResult");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultConversation"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultConversation");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultConversationNote"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultConversationNote");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultConversationPrio"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultConversationPrio");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultConversationStop"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultConversationStop");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultNegative"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultNegative");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultNegativeConfirmed"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultNegativeConfirmed");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultNone"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultNone");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultPositive"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultPositive");
            }
            else if (spName.EndsWith("SpSuffixProcessEndedResultPositiveConfirmed"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixProcessEndedResultPositiveConfirmed");
            }
            else if (spName.EndsWith("SpSuffixSubscriberReference"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberReference");
            }
            else if (spName.EndsWith("SpSuffixSubscriberProcessTan"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberProcessTan");
            }
            else if (spName.EndsWith("SpSuffixSubscriberGetStat"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberGetStat");

            }
            else if (spName.EndsWith("SpSuffixSubscriberAdministeredPhoneNumber"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberAdministeredPhoneNumber");
            }
            else if (spName.EndsWith("SpSuffixSubscriberAdministeredSubscriberInformation"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberAdministeredSubscriberInformation");
            }

            else if (spName.EndsWith("SpSuffixSubscriberCallDirectionInbound"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberCallDirectionInbound");

            }
            else if (spName.EndsWith("SpSuffixSubscriberCallDirectionOutbound"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberCallDirectionOutbound");
            }
            else if (spName.EndsWith("SpSuffixSubscriberId"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberId");
            }

            else if (spName.EndsWith("SpSuffixSubscriberKeystrokeInformation"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberKeystrokeInformation");
            }
            else if (spName.EndsWith("SpSuffixSubscriberNameOfReachedSubscriber"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberNameOfReachedSubscriber");
            }
            else if (spName.EndsWith("SpSuffixSubscriberNumberOfReachedSubscriber"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberNumberOfReachedSubscriber");
            }

            else if (spName.EndsWith("SpSuffixSubscriberResult"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResult");
            }

            else if (spName.EndsWith("SpSuffixSubscriberResultAccepted"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultAccepted");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultBusy"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultBusy");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultConversation"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultConversation");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultNoAnswer"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultNoAnswer");

            }
            else if (spName.EndsWith("SpSuffixSubscriberResultNone"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultNone");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultNotReached"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultNotReached");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultOffDuty"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultOffDuty");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultReached"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultReached");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultRejected"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultRejected");
            }
            else if (spName.EndsWith("SpSuffixSubscriberResultWrongBehaviour"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberResultWrongBehaviour");
            }

            else if (spName.EndsWith("SpSuffixSubscriberStatus"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberStatus");
            }
            else if (spName.EndsWith("SpSuffixSubscriberStatusCompleted"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberStatusCompleted");
            }
            else if (spName.EndsWith("SpSuffixSubscriberStatusProcessing"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberStatusProcessing");
            }
            else if (spName.EndsWith("SpSuffixSubscriberStatusQueued"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "EspaXHost.SpSuffixSubscriberStatusQueued");
            }

            #endregion


            // Runs after the suffix translation, on the already translated display name. Only the
            // first token found in spName is replaced, checked in the order written.
            // "_FolderProcessStart_", with its trailing underscore, does not match inside
            // "_FolderProcessStarted_", so the two tokens stay apart. If the display name does not
            // contain the token, Replace leaves it as it is.
            if (spName.Contains("_FolderProcessEnded_"))
                spinf.DisplayName = spinf.DisplayName.Replace("_FolderProcessEnded_", PDRes.GetString("EspaXHost.FolderProcessEnded"));
            else if (spName.Contains("_FolderProcessStart_"))
                spinf.DisplayName = spinf.DisplayName.Replace("_FolderProcessStart_", PDRes.GetString("EspaXHost.FolderProcessStart"));
            else if (spName.Contains("_FolderProcessStatus_"))
                spinf.DisplayName = spinf.DisplayName.Replace("_FolderProcessStatus_", PDRes.GetString("EspaXHost.FolderProcessStatus"));
            else if (spName.Contains("_FolderProcessStarted_"))
                spinf.DisplayName = spinf.DisplayName.Replace("_FolderProcessStarted_", PDRes.GetString("EspaXHost.FolderProcessStarted"));
            else if (spName.Contains("_FolderSubscriberData_"))
                spinf.DisplayName = spinf.DisplayName.Replace("_FolderSubscriberData_", PDRes.GetString("EspaXHost.FolderSubscriberData"));

            // An empty or null display name is never pushed to the shared property. This keeps a
            // failed or blank translation from wiping out the name the property already carries.
            if (spRes != null && !string.IsNullOrEmpty(spinf.DisplayName))
                spRes.DisplayName = spinf.DisplayName;


        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the localized text for
        /// resKey. For example, "Channel1#SpSuffixStopCall" becomes "Channel1#" followed by the
        /// text for "EspaXHost.SpSuffixStopCall". Only the last '#' counts, so "A#B#C" keeps
        /// "A#B#". The parameter receives a display name, not an internal name.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            // Assigned on both paths, once by the try block and once by the catch block, so the
            // method always returns something. On failure that is the unchanged input.
            string ret;
            try
            {
                // Ordinal search, so the '#' is matched as a plain character whatever the current
                // culture is.
                int appClient = spName.LastIndexOf("#", StringComparison.Ordinal);
                // If there is no '#', LastIndexOf gives -1 and Substring(0, -1) throws
                // ArgumentOutOfRangeException. A null input throws before that, on the LastIndexOf
                // call. Either way control goes to the catch block below.
                ret = spName.Substring(0, appClient) + "#";
                ret += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, goes to the error trace. The
                // display name then falls back to the untranslated input rather than failing the
                // whole GetAdditionalInfo call.
                SimpleTrace.Error(ex.ToString());
                ret = spName;
            }
            return ret;
        }

        /// <summary>
        /// Returns the first channel whose Name equals the channel name taken from spName, or null
        /// if none matches. The search is linear over _Property_Channels.Values, so its cost grows
        /// with the number of channels.
        /// </summary>
        private EspaXHostChannel GetChannelFromSpName(string spName)
        {
            EspaXHostChannel ret = null;
            // Pulls the channel part out of a shared-property name. The result is compared exactly
            // below, so its case and spelling must match a channel's Name.
            string channelName = HelperFunctions.GetChannelNameFromSpName(spName);
            foreach (EspaXHostChannel ch in _Property_Channels.Values)
            {
                // Plain string equality: case-sensitive and ordinal. A null channelName matches
                // only a channel whose Name is also null.
                if (channelName == ch.Name)
                {
                    ret = ch;
                    // Stops at the first hit. If two channels had the same name, the one that
                    // comes first in the Values enumeration is returned.
                    break;
                }
            }
            return ret;
        }

        #region Graceful service shutdown

        /// <summary>
        /// The cleanup task is started but not awaited. The method returns without waiting for
        /// _EspaWrapper to close, and any exception inside CleanUp is caught there, so nothing
        /// reaches the task.
        /// </summary>
        public override void SimulationOff()
        {
            // Make the cleanup process in a separate task for better responsibility
            Task.Factory.StartNew(() => CleanUp());

            // Runs right after the task is queued, not after cleanup has finished. Code in the
            // base implementation must not assume that the wrapper is already closed or set to
            // null.
            base.SimulationOff();
        }


        /// <summary>
        /// Runs on a thread-pool thread. Its steps stop the status timer first, then close the
        /// wrapper, and then detach the handlers. An exception at any step skips the remaining
        /// steps but still reaches the final trace and the debug message.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            // Environment.TickCount is in milliseconds. Subtracting the start value later gives
            // the correct elapsed time even if the counter wraps past int.MaxValue during cleanup,
            // because int arithmetic is unchecked by default.
            int startTime = Environment.TickCount;
            try
            {
                // Stopped before the wrapper is closed. If StopStatusTimer throws, the wrapper is
                // left open and still subscribed, because the catch block skips the rest of the
                // try block.
                StopStatusTimer();
                // Guards against a second cleanup, or one that runs before any wrapper was
                // created. After the first pass the field is null and this block is skipped.
                if (_EspaWrapper != null)
                {
                    // Close runs while the four handlers are still attached. Any connection,
                    // packet or debug event that the wrapper raises while closing still reaches
                    // this component.
                    _EspaWrapper.Close();
                    // Detaching the handlers means the wrapper object, and anything that still
                    // references it, no longer calls back into this component after shutdown.
                    _EspaWrapper.OnConnectionChanged -= _EspaWrapper_OnConnectionChanged;
                    _EspaWrapper.OnPacketReceived -= _EspaWrapper_OnPacketReceived;
                    _EspaWrapper.OnDebugMessage -= _EspaWrapper_OnDebugMessage;
                    _EspaWrapper.OnPacketSent -= _EspaWrapper_OnPacketSent;
                    // Dropping the reference marks the wrapper as gone for the null check above.
                    // It also releases the component's hold on the closed wrapper.
                    _EspaWrapper = null;
                }
            }
            catch (Exception ex)
            {
                // Only the exception's Message is traced, at Info level, with the component name.
                // The stack trace is not recorded, unlike the error trace in TranslateDynSpName.
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }
            // Logged whether or not an exception occurred. For example, a start value of 1000 and
            // a value of 1250 here are reported as "250ms".
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - startTime));
            // Runs after the wrapper reference has been cleared and even after a failed cleanup.
            // Whatever the debug shared property shows, the message "Clean up done." only means
            // this method reached its end.
            PrintMessageToDebugSp("Clean up done.", false);
        }
        #endregion

        #endregion

    }
}
