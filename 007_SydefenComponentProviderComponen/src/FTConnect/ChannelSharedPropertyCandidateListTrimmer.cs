/*
 * Brings a shared property bag and a stored candidate list in line with a newly supplied candidate
 * list of channels. Trim first calls CompareListsAndUpdateEqualSharedProperties. That method
 * updates the candidates found in both lists, renames their properties when a channel's name
 * changed, and sorts the rest into candidates to remove and candidates to add. Trim then deletes
 * the suffixed properties of each removed DeviceType 1 channel through RemoveSp and creates them
 * for each added one. It finishes by dropping or adding the candidate in the stored list, which is
 * the state all three methods share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;
using Sydefen.Definitions.FTConnect;


namespace Sydefen.ComponentProvider.Components.FTConnect
{
    /// <summary>
    /// Only static members are declared, so callers use Trim directly and no instance state carries
    /// over between calls.
    /// </summary>
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        // Suffix keys of the DeviceType 1 properties, matching the add and remove blocks in Trim.
        private static readonly string[] DeviceType1SpSuffixes = new string[]
        {
            "SpNameSuffixVersion", "SpNameSuffixName", "SpNameSuffixState", "SpNameSuffixStateOffline",
            "SpNameSuffixStateOnline", "SpNameSuffixStateFaulty", "SpNameSuffixDoorBlockState",
            "SpNameSuffixDoorBlockStateBlocked", "SpNameSuffixDoorBlockStateNotBlocked", "SpNameSuffixDoorState",
            "SpNameSuffixDoorStateOpen", "SpNameSuffixDoorStateClosed", "SpNameSuffixDoorLock",
            "SpNameSuffixDoorUnlock", "SpNameSuffixDoorTemporaryUnlock", "SpNameSuffixDoorLockState",
            "SpNameSuffixDoorLockStateLocked", "SpNameSuffixDoorLockStateUnlocked",
            "SpNameSuffixDoorLockStateTemporaryUnlocked", "SpNameSuffixResetAlert", "SpNameSuffixAlert",
            "SpNameSuffixAlertSabotage", "SpNameSuffixAlertNotaufTerminal", "SpNameSuffixAlertLockFeedbackMissing",
            "SpNameSuffixAlertExternalFireSystem", "SpNameSuffixAlertNotaufCentral",
            "SpNameSuffixAlertMelderschleife", "SpNameSuffixAlertCentralRelease", "SpNameSuffixAlertBrockenUp",
            "SpNameSuffixAlertMasterFireSystem", "SpNameSuffixAlertExtraAlarm", "SpNameSuffixAlertDoorOpenTimeout",
            "SpNameSuffixControllerInput1", "SpNameSuffixControllerInput2", "SpNameSuffixControllerInput3",
            "SpNameSuffixControllerInput4", "SpNameSuffixControllerInput5"
        };
        /// <summary>
        /// oldList is the stored list and is changed in place. newList is only read. The candidates
        /// of both lists are cast to Channel without a check, so any other candidate type in them
        /// throws InvalidCastException partway through and leaves the bag and oldList partly
        /// updated.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,  SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Both lists start empty and are filled by the comparison below. The loops that follow
            // only read them.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // The comparison enumerates oldList. Removing from or adding to oldList is therefore
            // postponed to the loops below, after that enumeration has finished.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);
#region removecandidates
            // Removals run before additions, so the properties of dropped channels are gone from
            // the bag before properties for new channels are created.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The candidate is cast, not tested with as, so a candidate that is not a Channel
                // throws here. No property of that candidate is touched, and the remaining
                // candidates in the loop are not processed either.
                Channel oldchannel = (Channel) candidate;
                // Only DeviceType 1 channels own suffixed properties. For any other type, only the
                // candidate is dropped from oldList. The property named after the channel itself
                // is not removed by this block.
                if (oldchannel.DeviceType == 1)
                {
                    // Each call builds one property name from the old channel name and a suffix
                    // key. RemoveSp logs and swallows its own failures, so one missing property
                    // does not stop the calls after it.
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixVersion"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixName"));

                    // The int state property goes together with its three bool flags, and all four
                    // are removed as a group.
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixState"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixStateOffline"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixStateOnline"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixStateFaulty"));

                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorBlockState"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorBlockStateBlocked"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorBlockStateNotBlocked"));

                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorState"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorStateOpen"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorStateClosed"));

                    // These three suffixes are created in the add block with a receive handler
                    // instead of a value type. They are still removed in the same way as the plain
                    // properties.
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorLock"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorUnlock"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorTemporaryUnlock"));

                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorLockState"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorLockStateLocked"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorLockStateUnlocked"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixDoorLockStateTemporaryUnlocked"));

                    // The reset property is the only alert-related one with a receive handler when
                    // added, and here it is removed like the rest.
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixResetAlert"));

                    // The int alert property is followed by its bool flags, in the same order as
                    // in the add block and in the suffix array.
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlert"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertSabotage"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertNotaufTerminal"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertLockFeedbackMissing"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertExternalFireSystem"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertNotaufCentral"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertMelderschleife"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertCentralRelease"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertBrockenUp"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertMasterFireSystem"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertExtraAlarm"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixAlertDoorOpenTimeout"));

                    // The five controller input flags are the last suffixes, again matching the
                    // order used when they are created.
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixControllerInput1"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixControllerInput2"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixControllerInput3"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixControllerInput4"));
                    RemoveSp(candidate, spbag, cfac,
                             HelperFunctions.GetSpNameFromChannelName(oldchannel.Name,
                                                                      "SpNameSuffixControllerInput5"));
                }
                // The candidate leaves oldList even when one of its property removals failed and
                // was only logged.
                oldList.RemoveCandidate(candidate);
            }

#endregion

#region addcandidates
            // NewCandidates holds only candidates that oldList did not contain at comparison time,
            // so properties are created just once per new channel.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // As in the removal loop, a non-Channel candidate throws here before any property
                // is added for it.
                Channel newchannel = (Channel) candidate;
                if (newchannel.DeviceType == 1)
                {
                    // Each call registers one property under the name built from the new channel
                    // name and a suffix key. The two calls here use string as their value type.
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixVersion"),
                                            typeof (string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixName"),
                                            typeof (string), null, null, null, false, false);

                    // The int state property is added next to bool flags for offline, online and
                    // faulty, so a value can be read as one number or as separate flags.
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixState"),
                                            typeof (int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixStateOffline"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixStateOnline"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixStateFaulty"),
                                            typeof (bool), null, null, null, false, false);

                    // The door block, door state and door lock state groups below follow the same
                    // shape: one int property, then bool flags for its values.
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorBlockState"),
                                            typeof (int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorBlockStateBlocked"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorBlockStateNotBlocked"),
                                            typeof (bool), null, null, null, false, false);

                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorState"),
                                            typeof (int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorStateOpen"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorStateClosed"),
                                            typeof (bool), null, null, null, false, false);

                    // Unlike the value properties, the lock and unlock commands pass null as the
                    // type, an array holding typeof(object), and valueReciveHandler. Values
                    // arriving for them from the communication framework are therefore delivered
                    // to that handler.
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorLock"),
                                            null, new Type[] {typeof (object)}, valueReciveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorUnlock"),
                                            null, new Type[] {typeof (object)}, valueReciveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorTemporaryUnlock"),
                                            null, new Type[] {typeof (object)}, valueReciveHandler, null, false, false);

                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorLockState"),
                                            typeof (int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorLockStateLocked"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorLockStateUnlocked"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixDoorLockStateTemporaryUnlocked"),
                                            typeof (bool), null, null, null, false, false);

                    // The reset alert property is registered with the receive handler in the same
                    // way as the three door commands above.
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixResetAlert"),
                                            null, new Type[] {typeof (object)}, valueReciveHandler, null, false, false);

                    // The int alert property comes first, followed by one bool flag for each alert
                    // kind.
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlert"),
                                            typeof (int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertSabotage"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertNotaufTerminal"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertLockFeedbackMissing"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertExternalFireSystem"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertNotaufCentral"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertMelderschleife"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertCentralRelease"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertBrockenUp"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertMasterFireSystem"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertExtraAlarm"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixAlertDoorOpenTimeout"),
                                            typeof (bool), null, null, null, false, false);

                    // The controller inputs are plain bool properties without a receive handler.
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixControllerInput1"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixControllerInput2"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixControllerInput3"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixControllerInput4"),
                                            typeof (bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid,
                                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name,
                                                                                     "SpNameSuffixControllerInput5"),
                                            typeof (bool), null, null, null, false, false
                                            );
                }
                // The candidate joins oldList after its properties exist. On the next call it will
                // be matched by the comparison instead of being added again.
                oldList.AddCandidate(candidate);
            }
#endregion
        }

        /// <summary>
        /// The property is deleted from the network through cfac before it is removed from the bag,
        /// so it is still registered in the bag while the network deletion runs. A missing property
        /// and any exception are both only logged with the channel and property names. The caller
        /// cannot tell whether the removal succeeded.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // The lookup uses the internal name built from the channel name and suffix, the
                // same naming the add block used.
                SharedProperty oldsp = spbag.GetSharedPropertyByInternalName(spName);
                if(oldsp != null)
                {
                    cfac.DeleteSPFromNet(oldsp);
                    spbag.RemoveSharedProperty(oldsp);
                }
                else
                {
                    // A null lookup result is logged as an error and nothing else happens. One way
                    // to reach this is a DeviceType 1 channel whose properties were never created.
                    SimpleTrace.Error("FTConnect Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: "  + spName);
                }
            }
            catch(Exception e)
            {
                // Catching every exception here keeps the removal loop in Trim running, so the
                // remaining suffixes and oldList.RemoveCandidate are still processed.
                SimpleTrace.Error("FTConnect Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks oldList once to update matched candidates, rename their properties and collect
        /// unmatched ones into RemoveCandidates. It then walks newList once to collect candidates
        /// missing from oldList into NewCandidates. Matching is left to newList.GetCandidate and
        /// oldList.Contains. oldList itself is not changed by this method apart from CopyFrom on
        /// its entries.
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // This table collects renames whose target name is already taken. It is keyed by the
            // current property name, so a second rename of the same property overwrites the first
            // entry.
            Hashtable swapspnames = new Hashtable();

            // The enumeration runs over oldList while it is unchanged. Trim adds and removes
            // candidates only after this method returns.
            IEnumerator oldcandidateEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldcandidateEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldsp = (ISharedPropertyCandidate)oldcandidateEnumerator.Current;
                // A null result means the channel is gone from the new list, and the candidate is
                // queued for removal below.
                ISharedPropertyCandidate newsp = newList.GetCandidate(oldsp);
                if (newsp != null)
                {
                    // Both names are read before CopyFrom, which updates oldsp from newsp.
                    // Afterwards the old name could no longer be read from oldsp.
                    string oldName = oldsp.GetName();
                    string newName = newsp.GetName();
                    // The stored candidate keeps its identity in oldList and takes over the new
                    // data, rather than being replaced by the object from newList.
                    oldsp.CopyFrom(newsp);
                    // The property whose internal name equals the channel name itself is
                    // looked up and renamed here, and for DeviceType 1 channels also every
                    // suffixed property.
                    if(oldName != newName)
                    {
                        // oldspnames and newspnames are parallel lists. Entry j in one is the
                        // rename source for entry j in the other, and both start with the bare
                        // channel names.
                        StringList oldspnames = new StringList();
                        StringList newspnames = new StringList();
                        oldspnames.Add(oldName);
                        newspnames.Add(newName);
                        // DeviceType is read from oldsp after CopyFrom, so the suffixed renames
                        // follow the candidate's updated state.
                        Channel renamedchannel = oldsp as Channel;
                        if (renamedchannel != null && renamedchannel.DeviceType == 1)
                        {
                            foreach (string suffix in DeviceType1SpSuffixes)
                            {
                                oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, suffix));
                                newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newName, suffix));
                            }
                        }
                        // The loop compares entries index by index, so both lists must stay the
                        // same length if more names are added.
                        for (int j = 0; j < oldspnames.Count; j++)
                        {
                            // Pairs with identical names are skipped. For example, the pair for
                            // index 0 is never equal here, because the outer check already made
                            // oldName differ from newName.
                            if (oldspnames[j] != newspnames[j])
                            {
                                SharedProperty sp =
                                    spbag.GetSharedPropertyByInternalName(oldspnames[j]);
                                // A missing old property is only logged as a warning, and the rest
                                // of the pairs are still processed.
                                if (sp != null)
                                {
                                    // Renaming directly into a name that is still in use would
                                    // collide. Say channels A and B trade names: renaming A to B
                                    // finds B still present, so that rename is deferred instead of
                                    // applied.
                                    if (spbag.ExistSharedProperty(newspnames[j]))
                                    {
                                        // The deferred entry records the property's SPID, its
                                        // current name and the target name. SwapNames can then
                                        // apply it once every rename in this pass is known.
                                        SwapCandidate c = SwapCandidate
                                            .Create(sp.SPID, sp.Name, newspnames[j]);
                                        swapspnames[sp.Name] = c;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed at
                                        // once by SPID and current name.
                                        spbag.ChangeSharedPropertyName(sp.SPID,
                                            sp.Name,
                                            newspnames[j]);
                                    }
                                }
                                else
                                {
                                    // This branch only logs and skips the pair. No property is
                                    // created under the new name.
                                    SimpleTrace.Warning("Shared Property not found: " + oldspnames[j]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Unmatched old candidates are only collected here. Their properties are
                    // deleted and the candidates leave oldList later, in Trim.
                    RemoveCandidates.Add(oldsp);
                }
            }

            // Deferred renames are applied only after all old candidates have been walked, so
            // every direct rename of this pass has already happened. With an empty table nothing
            // is expected to change.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapspnames);

            // The second pass reads newList only. Candidates updated above are already in oldList
            // and fail the check below.
            IEnumerator newCandidateEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newCandidateEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newsp = (ISharedPropertyCandidate)newCandidateEnumerator.Current;
                // oldList at this point still holds the candidates that are about to be removed.
                // The check therefore only excludes entries that oldList already contains.
                if (!oldList.Contains(newsp))
                {
                    NewCandidates.Add(newsp);
                }
            }
        }
    }
}
