/*
 * Keeps a bag of shared properties in step with a changed list of device channels. A comparison
 * step works out which channels left and which arrived. For each channel that left, every property
 * name derived from it is unregistered. For each channel that arrived, the matching names are
 * registered with their value types or command handlers. Two maps keyed by ObjectID, built from
 * the full old and new lists, let each channel's owner and each door's access points be resolved
 * while names are formed. All removals run before any addition, and the old list is edited in
 * place along the way.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Entry point for one reconciliation pass. The 21 handler delegates are not invoked in
        /// this method. They go to AddSharedProperty, and the two door ones to AddDoorSps, together
        /// with the names they serve. For example, all six arm-mode names of a partition share
        /// partitionSetArmMode. delcompid reaches every registration, and spbag and cfac reach
        /// every removal. newList and oldList must be the channel-list type the casts below expect.
        /// oldList is modified here, while Trim itself only reads newList.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
                                ISharedPropertyBag spbag,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionSetArmMode,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionClearAlarm,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionClearReleases,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionClearTroubles,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionSetOmitState,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionSetBypassState,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionSetAlarmSilence,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionSetWalkTest,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionMemberBypassState,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate partitionMemberOmitState,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate accessPointRangeTest,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate doorSetBlock,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate doorSetLatch,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate peripheralStartStopLedTest,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate peripheralStartStopWalkTest,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate inputClearReleases,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate inputSetReleaseState,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate outputSetReleaseState,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate smokeDetectorClearReleases,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate macrosEnable,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate macrosStartStop,
                                ISharedPropertyCandidateList newList,
                                ISharedPropertyCandidateList oldList,
                                IComponentCommunicationFacade cfac)
        {
            // Filled by the comparison step and then read by the second loop, where each entry is
            // cast to a channel, gets its names registered and is appended to oldList. The list is
            // created empty on every call, so nothing carries over from an earlier pass.
            List<ISharedPropertyCandidate> addingList = new List<ISharedPropertyCandidate>();
            // Counterpart of addingList for channels that are to disappear. It is a separate List
            // object from oldList, so the first loop can call oldList.RemoveCandidate while
            // enumerating it without changing the sequence being walked.
            List<ISharedPropertyCandidate> removingList = new List<ISharedPropertyCandidate>();

            // These two maps index channels by ObjectID so that owners and access points can be
            // resolved by ID. newChannels resolves owners for added channels, and oldChannels
            // resolves them for removed channels.
            Dictionary<string, HoneywellMbSecureChannel> newChannels = new Dictionary<string, HoneywellMbSecureChannel>();
            Dictionary<string, HoneywellMbSecureChannel> oldChannels = new Dictionary<string, HoneywellMbSecureChannel>();

            // Both maps are built from the whole lists, not just from the changed channels, so an
            // owner or access point that is itself unchanged can still be found. They are
            // snapshots: the later RemoveCandidate and AddCandidate calls on oldList do not alter
            // them. The cast throws InvalidCastException if oldList is any other list type.
            foreach (HoneywellMbSecureChannel chn in ((HoneywellMbSecureChannelList)oldList).Values)
            {
                // Dictionary.Add throws on a repeated key, so this check keeps the first channel
                // met for each ObjectID and drops any later one. Example: if Values yields channel
                // X and then channel Y, both with ObjectID "7", then oldChannels["7"] is X, and
                // every owner reference to "7" resolves to X.
                if (!oldChannels.ContainsKey(chn.ObjectID))
                {
                    oldChannels.Add(chn.ObjectID, chn);
                }
            }

            // Same construction for the new configuration, with the same first-wins rule on
            // duplicate ObjectIDs. The adding loop resolves owners and door access points only
            // through this map, so an owner that exists only in the old list is not found there.
            foreach (HoneywellMbSecureChannel chn in ((HoneywellMbSecureChannelList)newList).Values)
            {
                // A channel whose ObjectID is null makes ContainsKey throw ArgumentNullException.
                // That aborts Trim before any property is touched, since no try block covers this
                // part.
                if (!newChannels.ContainsKey(chn.ObjectID))
                {
                    newChannels.Add(chn.ObjectID, chn);
                }
            }

            // This comparison decides the work for both loops below. It receives the still-empty
            // addingList and removingList, and whatever it puts into them is processed afterwards.
            // It is also handed oldChannels, spbag and cfac, which is why the maps are built
            // before it runs.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, addingList, removingList, spbag, cfac, delcompid, oldChannels);

            // First loop: unregisters every property name derived from each departed channel, then
            // drops the channel from oldList. A channel passes through every if below, because
            // they are not an if-else chain. So a channel that is both of ClassType Partition and
            // of ClassName Partition loses both the partition names and the partition-member
            // names. Nothing here catches exceptions, so a throw ends the whole pass, including
            // the adding loop.
            foreach (ISharedPropertyCandidate candidate in removingList)
            {
                // The cast assumes every candidate in removingList is a channel object; any other
                // implementation throws InvalidCastException and stops the pass.
                HoneywellMbSecureChannel chnToRemove = (HoneywellMbSecureChannel)candidate;
                // Stays null when the owner's ObjectID is not among the old channels. Only the
                // partition-member block uses it, and that block passes it on without a check.
                HoneywellMbSecureChannel ownerChn = null;
                // Looking in oldChannels means an owner removed in the same change still resolves.
                // Example: if owner "P1" and its member "M4" both leave together, "P1" is still in
                // oldChannels, so the names of "M4" are still built with "P1". A null Owner would
                // make ContainsKey throw ArgumentNullException.
                if (oldChannels.ContainsKey(chnToRemove.Owner))
                {
                    ownerChn = oldChannels[chnToRemove.Owner];
                }

                // This test uses ClassType, while the blocks below test ClassName, so the two are
                // independent. Whether a channel loses this set of 81 names depends only on its
                // ClassType. The partition builder forms these names from the channel alone,
                // without an owner.
                if (chnToRemove.ClassType == ClassTypes.Partition)
                {
                    // The 81 suffixes here match, in the same order, the 81 registered for a
                    // partition in the adding loop. A suffix added to only one of the two lists
                    // would leave a name in the bag after its channel is gone, or try to remove
                    // one never added. The first 22 are the command names that get handlers at
                    // registration.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModeFullSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModeFullSetMax"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModePartSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModePartSetInstant"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModePartSetNight"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModeDisarmed"));
                    // The seven clear-alarm names follow the six arm-mode names; at registration
                    // all seven share one handler.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmAll"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmAlways"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmFire"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmIntruder"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmPanic"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmTamper"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmTechnical"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearReleases"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearTroubles"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetOmitStateOmit"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetOmitStateUnomit"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetBypassStateBypass"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetBypassStateNormal"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetAlarmSilence"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetWalkTestStart"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetWalkTestStop"));
                    // From here to the end of the block come the 59 value names, mirroring the
                    // registrations. All are bool there except SetState, which is a string;
                    // removal passes only the name, so type plays no part here.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateAlways"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateFire"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateIntruder"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStatePanic"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateTamper"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateTechnical"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStateInformational"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventPartSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventPartSetNight"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventFullSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventUnset"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStateInformational"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventUnset"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventPartSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventPartSetNight"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventFullSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_OmitState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_BypassState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForUnset"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForPartSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForPartSetNight"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForFullSet"));
                    // The SetState group: one string summary followed by ten bool variants,
                    // removed in the order they were registered.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateDefault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateAny"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateUnset"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStatePartSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStatePartSetInstant"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStatePartSetNight"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateFullSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateFullSetMax"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateForcePartSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateForceFullSet"));
                    // The Local, Full and Silent alarm groups each cover the same six categories
                    // (Always, Fire, Intruder, Panic, Tamper and Technical), 18 names in all,
                    // matching the 18 registrations in the adding loop.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateAlways"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateFire"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateIntruder"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStatePanic"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateTamper"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateTechnical"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateAlways"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateFire"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateIntruder"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStatePanic"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateTamper"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateTechnical"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateAlways"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateFire"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateIntruder"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStatePanic"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateTamper"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateTechnical"));
                    // The last five names close the list: sounders, flasher, walk-test state and
                    // maintenance. Each suffix must be spelled exactly as at registration, since
                    // the name is rebuilt from it.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SounderLocal"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_SounderExternal"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_FlasherExternal"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_WalkTestState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionsChannelName("SpNameSuffix_Maintenence"));
                }

                // Shared block for member channels and partitions, using the member builder with
                // the owner. A PartitionMember loses 9 command, 2 range-test and 50 value names,
                // 61 in all. A Partition loses 9 command, 10 common value and 6 alarm names, 25 in
                // all. This is the same split the adding loop registers.
                if (chnToRemove.ClassName == ClassNames.PartitionMember || chnToRemove.ClassName == ClassNames.Partition)
                {
                    // ownerChn is passed even when it is null. The Input, Output, Pir and
                    // SmokeDetector blocks instead skip removal when there is no owner. The name
                    // produced without an owner depends entirely on
                    // GetSpNameFromPartitionMemberChannelName.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberBypassStateBypass"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberBypassStateNormal"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitOverride"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitNoOverride"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmit"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberUnOmit"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitWhenUnset"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitWhenFullset"));

                    // The two range-test command names exist only for members. Here they come
                    // before the common value names; in the adding loop they sit inside the
                    // member-only block. The set of names is the same either way.
                    if (chnToRemove.ClassName == ClassNames.PartitionMember)
                    {
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessPoint_RangeTestStart"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessPoint_RangeTestStop"));
                    }

                    // These ten value names are common to members and partitions. Their order
                    // differs from the adding loop, with OmitStateOverride last here, but the ten
                    // suffixes are the same.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_TroubleStateSingle"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_ReleasesStateSingle"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_BypassState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmit"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateUnOmit"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitAlways"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitWhenFullSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitWhenUnset"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOverride"));
                    // Partitions additionally lose six alarm-state names formed by the member
                    // builder. These are on top of any alarm-state names already removed through
                    // the partition builder above.
                    if (chnToRemove.ClassName == ClassNames.Partition)
                    {
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateFire"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStatePanic"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateIntruder"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateTamper"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateTechnical"));
                    }

                    // Member-only value names: the access-outcome triggers and the granted and
                    // denied flags for set, unset and macro, 40 in all. They match the 40
                    // member-only value registrations in the adding loop.
                    if (chnToRemove.ClassName == ClassNames.PartitionMember)
                    {
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateSingle"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_Lockout"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_FailAttemptTrigger"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_MpaTimeoutTrigger"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UserValidTrigger"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UserInvalidTrigger"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTrigger"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTriggerNormal"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTriggerDuress"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTriggerMpa"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTrigger"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerAPBError"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerDoorLocking"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerGroupDisabled"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerInputTimeout"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerModeDisabled"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerMPAError"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoDoorCode"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoGroup"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoMacro"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoMatch"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoPartition"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoReadyState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUnknown"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserDifferent"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserDisabled"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserExpired"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerWrongToken"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_FullSetGranted"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_FullSetDenied"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartSetGranted"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartSetDenied"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UnsetGranted"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UnsetDenied"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_MacroGranted"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_MacroDenied"));
                    }
                }

                // Door names are removed per access point through RemoveDoorSps. AP1 and AP2 are
                // resolved in oldChannels, so an access point that leaves in the same change is
                // still found. Each access point's owner is also fetched and passed along.
                if (chnToRemove.ClassName == ClassNames.Door)
                {
                    // Either access point may be absent. The null checks below treat a null result
                    // from GetChannel as not found and skip that side.
                    HoneywellMbSecureChannel accessPoint1 = GetChannel(chnToRemove.AP1, oldChannels);
                    HoneywellMbSecureChannel accessPoint2 = GetChannel(chnToRemove.AP2, oldChannels);

                    // Declared here and set only inside the checks, so they stay null for an
                    // access point that was not found. Each is used only in the RemoveDoorSps call
                    // right after it is set.
                    HoneywellMbSecureChannel doorFromAp1 = null;
                    HoneywellMbSecureChannel doorFromAp2 = null;

                    // The two sides are handled independently. If AP1 is found and AP2 is not,
                    // only AP1's door names are removed, and the reverse holds too. The door, the
                    // access point and the access point's owner all go to RemoveDoorSps, which
                    // forms the names.
                    if (accessPoint1 != null)
                    {
                        // The access point's owner is looked up on its own rather than taken to be
                        // chnToRemove, and whatever GetChannel returns is passed on as it is.
                        doorFromAp1 = GetChannel(accessPoint1.Owner, oldChannels);
                        RemoveDoorSps(chnToRemove, accessPoint1, doorFromAp1, candidate, spbag, cfac);
                    }


                    // Same steps for the second access point, again resolved among the old
                    // channels.
                    if (accessPoint2 != null)
                    {
                        doorFromAp2 = GetChannel(accessPoint2.Owner, oldChannels);
                        RemoveDoorSps(chnToRemove, accessPoint2, doorFromAp2, candidate, spbag, cfac);
                    }
                }

                // Peripheral names use only the channel itself, so no owner lookup is needed, and
                // removal runs whether or not an owner exists. The 79 suffixes match the 79
                // registered in the adding loop.
                if (chnToRemove.ClassName == ClassNames.Peripheral)
                {
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStartLedTest"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStopLedTest"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStartWalkTest"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStopWalkTest"));
                    // Identifier and version-detail names follow. At registration they are
                    // strings, except the remote-client entry, which is a uint.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersUid"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersName"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersDescription"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersSerial"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsExecutableVersion"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigId"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigTimeStamp"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigCompatibleExecutable"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigChangeCounter"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigPanelState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigRemoteClient"));
                    // The update-state group: one summary name followed by six stage names.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStatePreparing"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateInProgress"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateRestartRequired"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateFinished"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateAbort"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateError"));
                    // From here on come the fault and condition flags. Their order matches the
                    // registration order one for one, ending with the walk-test state.
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_TamperState"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_CoverContactRemoved"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_Masked"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_CommunicationError"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_SignalStrengthToLow"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_JamSignal"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerLoss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccu"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowBattery"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_RamError"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_RomError"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_BootloaderError"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_FirmwareIncompatible"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_WalkTestFailure"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_CrcFailure"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_WireFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_GereralFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerLossDelayed"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerLossDelayedHigh"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_EarthGroundFailure"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccuDelayed"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccu2"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccu2Delayed"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu1Bad"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu2Bad"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu1Loss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu2Loss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_BatteryLoss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_BatteryOverload"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_BatteryOverTemperature"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_ElectricCurrentBig"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerSupplyUnitLoss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltagePanelLow"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern1Low"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern2Low"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern3Low"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltagePanelLoss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern1Loss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern2Loss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern3Loss"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_AccuTest"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_WifiFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_WanFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_LanFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_ZwaveFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_AudioFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_UsbotgFault"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_CallularFailure"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_ReportingFailure"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_DownloaderFailure"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_DoorLockingError"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_HighSense"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowSense"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_WrongHead"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_CellTrouble"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_CellEndOfLife"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPeripheralChannelName("SpNameSuffix_WalkTestState"));
                }

                if (chnToRemove.ClassName == ClassNames.Input)
                {
                    // The owner here is resolved in oldChannels, not newChannels. When the owner
                    // is not in the old configuration, none of this input's shared properties are
                    // removed in this pass. The Output, Pir and SmokeDetector blocks below follow
                    // the same rule.
                    HoneywellMbSecureChannel own = GetChannel(chnToRemove.Owner, oldChannels);
                    if (own != null)
                    {
                        // Eleven names, the same eleven the adding loop registers for an input;
                        // its two trouble suffixes appear in the opposite order there. The owner
                        // channel goes into each name, so the lookup above has to succeed first.
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_InputClearReleases"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_InputReleaseStateNormal"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_InputReleaseStateRelease"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_ReleasesStateSingle"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_OmitState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_BypassState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_TamperState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_TroubleState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_TroubleCircuitBreak"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_TroubleShortCirquit"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromInputChannelName(own, "SpNameSuffix_WalkTestState"));
                    }
                }

                if (chnToRemove.ClassName == ClassNames.Output)
                {
                    // Same owner rule as for inputs: the lookup is in oldChannels, and removal is
                    // skipped when the owner is not found there.
                    HoneywellMbSecureChannel own = GetChannel(chnToRemove.Owner, oldChannels);
                    if (own != null)
                    {
                        // Four names: two release-state commands and two value flags, as
                        // registered for an output.
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromOutputChannelName(own, "SpNameSuffix_OutputReleaseStateNormal"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromOutputChannelName(own, "SpNameSuffix_OutputReleaseStateRelease"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromOutputChannelName(own, "SpNameSuffix_OmitState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromOutputChannelName(own, "SpNameSuffix_ReleasesStateSingle"));
                    }
                }

                if (chnToRemove.ClassName == ClassNames.Pir)
                {
                    // Same owner rule as for inputs: the lookup is in oldChannels, and removal is
                    // skipped when the owner is not found there.
                    HoneywellMbSecureChannel own = GetChannel(chnToRemove.Owner, oldChannels);
                    if (own != null)
                    {
                        // Six value names and no command names; a Pir channel has no handler tied
                        // to it at registration.
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPirChannelName(own, "SpNameSuffix_ReleasesStateSingle"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPirChannelName(own, "SpNameSuffix_OmitState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPirChannelName(own, "SpNameSuffix_BypassState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPirChannelName(own, "SpNameSuffix_TamperState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPirChannelName(own, "SpNameSuffix_TroubleStateSingle"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromPirChannelName(own, "SpNameSuffix_WalkTestState"));
                    }
                }

                if (chnToRemove.ClassName == ClassNames.SmokeDetector)
                {
                    // Same owner rule as for inputs: the lookup is in oldChannels, and removal is
                    // skipped when the owner is not found there.
                    HoneywellMbSecureChannel own = GetChannel(chnToRemove.Owner, oldChannels);
                    if (own != null)
                    {
                        // Six names: the clear-releases command and five value flags, matching the
                        // smoke-detector registrations.
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_ClearReleases"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_ReleasesStateSingle"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_OmitState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_BypassState"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_TroubleStateSingle"));
                        RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_TestState"));
                    }
                }

                // Five macro command names, formed from the channel alone like the peripheral
                // ones, so there is no owner check.
                if (chnToRemove.ClassName == ClassNames.MacroControl)
                {
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosDisable"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosEnableForUser"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosEnableForUserAndProcesses"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosStart"));
                    RemoveSp(candidate, spbag, cfac, chnToRemove.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosStop"));
                }

                // The candidate leaves oldList only after all its removals have run. It is also
                // removed when a block skipped its names because an owner or access point was not
                // found. In that case oldList no longer holds the channel, even though its names
                // were not removed in this pass.
                oldList.RemoveCandidate(candidate);
            }

            // Second loop: registers the names for each arriving channel, then appends it to
            // oldList. It starts only after every removal has finished. So a name held by a
            // departed channel is already unregistered before the same name can be registered
            // again for a new one. Owner and access-point lookups use newChannels here.
            foreach (ISharedPropertyCandidate candidate in addingList)
            {
                // Each candidate is isolated. An exception from any step is caught, and the loop
                // moves on to the next candidate. Names registered before the failing step stay
                // registered. AddCandidate at the end is skipped, so that channel does not appear
                // in oldList.
                try
                {
                    // A failing cast here is caught like any other error, and the candidate is
                    // then left out of oldList.
                    HoneywellMbSecureChannel chnToAdd = (HoneywellMbSecureChannel)candidate;
                    // Resolved once, for the partition-member block, through GetChannel rather
                    // than the explicit ContainsKey used in the removal loop. The Input, Output,
                    // Pir and SmokeDetector blocks below look the owner up again for themselves.
                    HoneywellMbSecureChannel ownerChn = GetChannel(chnToAdd.Owner, newChannels);


                    // Same ClassType test as in the removal loop. The partition builder forms 81
                    // names without an owner: 22 command names and 59 value names.
                    if (chnToAdd.ClassType == ClassTypes.Partition)
                    {
                        // Command entries pass null as the value type, a one-element
                        // parameter-type array of object, and a handler. Six arm-mode names share
                        // partitionSetArmMode, so the delegate itself cannot tell full set from
                        // disarm. That has to come from what it receives when called.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModeFullSet"), null, new Type[] { typeof(object) }, partitionSetArmMode, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModeFullSetMax"), null, new Type[] { typeof(object) }, partitionSetArmMode, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModePartSet"), null, new Type[] { typeof(object) }, partitionSetArmMode, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModePartSetInstant"), null, new Type[] { typeof(object) }, partitionSetArmMode, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModePartSetNight"), null, new Type[] { typeof(object) }, partitionSetArmMode, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetArmModeDisarmed"), null, new Type[] { typeof(object) }, partitionSetArmMode, null);
                        // The seven clear-alarm variants share partitionClearAlarm in the same
                        // way.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmAll"), null, new Type[] { typeof(object) }, partitionClearAlarm, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmAlways"), null, new Type[] { typeof(object) }, partitionClearAlarm, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmFire"), null, new Type[] { typeof(object) }, partitionClearAlarm, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmIntruder"), null, new Type[] { typeof(object) }, partitionClearAlarm, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmPanic"), null, new Type[] { typeof(object) }, partitionClearAlarm, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmTamper"), null, new Type[] { typeof(object) }, partitionClearAlarm, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearAlarmTechnical"), null, new Type[] { typeof(object) }, partitionClearAlarm, null);
                        // Clear releases and clear troubles each have a handler of their own.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearReleases"), null, new Type[] { typeof(object) }, partitionClearReleases, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ClearTroubles"), null, new Type[] { typeof(object) }, partitionClearTroubles, null);
                        // Omit and unomit, then bypass and normal, are registered in pairs. Each
                        // pair shares one handler, partitionSetOmitState and
                        // partitionSetBypassState respectively.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetOmitStateOmit"), null, new Type[] { typeof(object) }, partitionSetOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetOmitStateUnomit"), null, new Type[] { typeof(object) }, partitionSetOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetBypassStateBypass"), null, new Type[] { typeof(object) }, partitionSetBypassState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetBypassStateNormal"), null, new Type[] { typeof(object) }, partitionSetBypassState, null);
                        // Alarm silence has a single name; walk-test start and stop then share
                        // partitionSetWalkTest. That ends the 22 command names.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetAlarmSilence"), null, new Type[] { typeof(object) }, partitionSetAlarmSilence, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetWalkTestStart"), null, new Type[] { typeof(object) }, partitionSetWalkTest, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetWalkTestStop"), null, new Type[] { typeof(object) }, partitionSetWalkTest, null);
                        // Value entries take the opposite shape: a value type, with nulls in the
                        // parameter-type and handler slots. Worked count: 22 commands plus 59
                        // values gives the 81 names the first loop removes for a partition.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateAlways"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateFire"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateIntruder"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStatePanic"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateTamper"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_AlarmStateTechnical"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStateInformational"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventPartSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventPartSetNight"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventFullSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_TroubleStatePreventUnset"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStateInformational"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventUnset"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventPartSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventPartSetNight"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReleasesStatePreventFullSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_OmitState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_BypassState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForUnset"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForPartSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForPartSetNight"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_ReadyStateReadyForFullSet"), typeof(bool), null, null, null);
                        // SetState is the one string-typed partition value. The ten SetState names
                        // after it are bool flags.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetState"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateDefault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateAny"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateUnset"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStatePartSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStatePartSetInstant"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStatePartSetNight"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateFullSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateFullSetMax"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateForcePartSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SetStateForceFullSet"), typeof(bool), null, null, null);
                        // Eighteen alarm flags: Local, Full and Silent, each over the six
                        // categories Always, Fire, Intruder, Panic, Tamper and Technical.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateAlways"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateFire"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateIntruder"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStatePanic"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateTamper"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_LocalAlarmStateTechnical"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateAlways"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateFire"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateIntruder"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStatePanic"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateTamper"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_FullAlarmStateTechnical"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateAlways"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateFire"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateIntruder"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStatePanic"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateTamper"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SilentAlarmStateTechnical"), typeof(bool), null, null, null);
                        // The sounder, flasher, walk-test and maintenance flags end the partition
                        // set.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SounderLocal"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_SounderExternal"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_FlasherExternal"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_WalkTestState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionsChannelName("SpNameSuffix_Maintenence"), typeof(bool), null, null, null);
                    }

                    // Runs for members and partitions alike, with ownerChn passed without a null
                    // check. A channel whose ClassType and ClassName are both Partition gets this
                    // block and the one above: 81 + 25 = 106 names.
                    if (chnToAdd.ClassName == ClassNames.PartitionMember || chnToAdd.ClassName == ClassNames.Partition)
                    {
                        // Nine command names: two bypass names on partitionMemberBypassState and
                        // seven omit variants on partitionMemberOmitState. Partitions get these
                        // too, since the block is shared.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberBypassStateBypass"), null, new Type[] { typeof(object) }, partitionMemberBypassState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberBypassStateNormal"), null, new Type[] { typeof(object) }, partitionMemberBypassState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitOverride"), null, new Type[] { typeof(object) }, partitionMemberOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitNoOverride"), null, new Type[] { typeof(object) }, partitionMemberOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmit"), null, new Type[] { typeof(object) }, partitionMemberOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberUnOmit"), null, new Type[] { typeof(object) }, partitionMemberOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitWhenUnset"), null, new Type[] { typeof(object) }, partitionMemberOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial"), null, new Type[] { typeof(object) }, partitionMemberOmitState, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartitionMemberOmitWhenFullset"), null, new Type[] { typeof(object) }, partitionMemberOmitState, null);



                        // Ten bool value names common to both classes. With the nine commands they
                        // make the 19 names that every member or partition gets in this block.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_TroubleStateSingle"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_ReleasesStateSingle"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_BypassState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmit"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateUnOmit"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitAlways"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOverride"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitWhenFullSet"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitWhenUnset"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet"), typeof(bool), null, null, null);

                        // Member-only additions: two range-test commands and 40 value names. That
                        // brings a member to 9 + 10 + 2 + 40 = 61 names, the same 61 the removal
                        // loop takes away.
                        if (chnToAdd.ClassName == ClassNames.PartitionMember)
                        {
                            // Range-test start and stop both go to accessPointRangeTest.
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessPoint_RangeTestStart"), null, new Type[] { typeof(object) }, accessPointRangeTest, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessPoint_RangeTestStop"), null, new Type[] { typeof(object) }, accessPointRangeTest, null);
                            // The alarm, lockout, fail-attempt, timeout and user-validity entries
                            // are bool flags.
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateSingle"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_Lockout"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_FailAttemptTrigger"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_MpaTimeoutTrigger"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UserValidTrigger"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UserInvalidTrigger"), typeof(bool), null, null, null);
                            // AccessGrantedTrigger and AccessDeniedTrigger are the member's two
                            // string-typed values. Each is followed by bool flags for its specific
                            // cases: three for granted and twenty-one for denied.
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTrigger"), typeof(string), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTriggerNormal"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTriggerDuress"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessGrantedTriggerMpa"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTrigger"), typeof(string), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerAPBError"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerDoorLocking"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerGroupDisabled"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerInputTimeout"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerModeDisabled"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerMPAError"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoDoorCode"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoGroup"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoMacro"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoMatch"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoPartition"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoReadyState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUnknown"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserDifferent"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserDisabled"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserExpired"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AccessDeniedTriggerWrongToken"), typeof(bool), null, null, null);
                            // Granted and denied flags for full set, part set, unset and macro
                            // close the member set.
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_FullSetGranted"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_FullSetDenied"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartSetGranted"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_PartSetDenied"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UnsetGranted"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_UnsetDenied"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_MacroGranted"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_MacroDenied"), typeof(bool), null, null, null);
                        }

                        // Partition-only: six bool alarm flags formed by the member builder, which
                        // bring a partition's count in this block to 25.
                        if (chnToAdd.ClassName == ClassNames.Partition)
                        {
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateFire"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStatePanic"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateIntruder"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateTamper"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPartitionMemberChannelName(ownerChn, "SpNameSuffix_AlarmStateTechnical"), typeof(bool), null, null, null);
                        }
                    }

                    // Door names are registered per access point by AddDoorSps, which also
                    // receives doorSetBlock and doorSetLatch. AP1, AP2 and each access point's
                    // owner are resolved among the new channels.
                    if (chnToAdd.ClassName == ClassNames.Door)
                    {
                        // An access point reference that does not resolve among the new channels
                        // leaves that side without registrations, through the checks below.
                        HoneywellMbSecureChannel accessPoint1 = GetChannel(chnToAdd.AP1, newChannels);
                        HoneywellMbSecureChannel accessPoint2 = GetChannel(chnToAdd.AP2, newChannels);
                        HoneywellMbSecureChannel doorFromAp1 = null;
                        HoneywellMbSecureChannel doorFromAp2 = null;

                        // The two sides are independent: a door with only AP2 present still gets
                        // AP2's names.
                        if (accessPoint1 != null)
                        {
                            // The access point's own owner is looked up and passed as an argument
                            // separate from the door being added.
                            doorFromAp1 = GetChannel(accessPoint1.Owner, newChannels);
                            AddDoorSps(chnToAdd, accessPoint1, doorFromAp1, delcompid, spbag, doorSetBlock, doorSetLatch);
                        }


                        // Second access point, same steps.
                        if (accessPoint2 != null)
                        {
                            doorFromAp2 = GetChannel(accessPoint2.Owner, newChannels);
                            AddDoorSps(chnToAdd, accessPoint2, doorFromAp2, delcompid, spbag, doorSetBlock, doorSetLatch);
                        }
                    }

                    // Peripheral names need no owner. There are 79 of them: 4 commands, 10 string
                    // values, 1 uint value and 64 bool values.
                    if (chnToAdd.ClassName == ClassNames.Peripheral)
                    {
                        // LED-test start and stop share peripheralStartStopLedTest, and walk-test
                        // start and stop share peripheralStartStopWalkTest.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStartLedTest"), null, new Type[] { typeof(object) }, peripheralStartStopLedTest, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStopLedTest"), null, new Type[] { typeof(object) }, peripheralStartStopLedTest, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStartWalkTest"), null, new Type[] { typeof(object) }, peripheralStartStopWalkTest, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PeripheralStopWalkTest"), null, new Type[] { typeof(object) }, peripheralStartStopWalkTest, null);
                        // The identifier and version-detail values are strings, including the
                        // change-counter and timestamp entries.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersUid"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersName"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersDescription"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_IdentifiersSerial"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsExecutableVersion"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigId"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigTimeStamp"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigCompatibleExecutable"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigChangeCounter"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigPanelState"), typeof(string), null, null, null);
                        // The remote-client entry is the only uint-typed property registered in
                        // this method.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VersionDetailsConfigRemoteClient"), typeof(uint), null, null, null);
                        // Update state: one summary flag and six stage flags, all bool.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStatePreparing"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateInProgress"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateRestartRequired"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateFinished"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateAbort"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UpdateStateError"), typeof(bool), null, null, null);
                        // Tamper, communication, power, battery, voltage, network and sensor
                        // conditions follow as bool flags, 57 in all, ending with the walk-test
                        // state.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_TamperState"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_CoverContactRemoved"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_Masked"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_CommunicationError"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_SignalStrengthToLow"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_JamSignal"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerLoss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccu"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowBattery"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_RamError"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_RomError"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_BootloaderError"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_FirmwareIncompatible"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_WalkTestFailure"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_CrcFailure"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_WireFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_GereralFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerLossDelayed"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerLossDelayedHigh"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_EarthGroundFailure"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccuDelayed"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccu2"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowAccu2Delayed"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu1Bad"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu2Bad"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu1Loss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_Accu2Loss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_BatteryLoss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_BatteryOverload"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_BatteryOverTemperature"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_ElectricCurrentBig"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_PowerSupplyUnitLoss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltagePanelLow"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern1Low"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern2Low"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern3Low"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltagePanelLoss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern1Loss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern2Loss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_VoltageExtern3Loss"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_AccuTest"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_WifiFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_WanFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_LanFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_ZwaveFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_AudioFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_UsbotgFault"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_CallularFailure"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_ReportingFailure"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_DownloaderFailure"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_DoorLockingError"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_HighSense"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_LowSense"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_WrongHead"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_CellTrouble"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_CellEndOfLife"), typeof(bool), null, null, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPeripheralChannelName("SpNameSuffix_WalkTestState"), typeof(bool), null, null, null);
                    }

                    // Input names include the owner, so they are registered only when the owner is
                    // found among the new channels. Without an owner nothing is registered, but
                    // the candidate is still appended to oldList by AddCandidate.
                    if (chnToAdd.ClassName == ClassNames.Input)
                    {
                        HoneywellMbSecureChannel own = GetChannel(chnToAdd.Owner, newChannels);
                        // The Output, Pir and SmokeDetector blocks below use the same guard.
                        if (own != null)
                        {
                            // Three commands come first: clear releases on inputClearReleases,
                            // then the normal and release states on inputSetReleaseState. Eight
                            // bool values follow, eleven names in total.
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_InputClearReleases"), null, new Type[] { typeof(object) }, inputClearReleases, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_InputReleaseStateNormal"), null, new Type[] { typeof(object) }, inputSetReleaseState, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_InputReleaseStateRelease"), null, new Type[] { typeof(object) }, inputSetReleaseState, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_ReleasesStateSingle"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_OmitState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_BypassState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_TamperState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_TroubleState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_TroubleShortCirquit"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_TroubleCircuitBreak"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromInputChannelName(own, "SpNameSuffix_WalkTestState"), typeof(bool), null, null, null);
                        }
                    }

                    // Output: two release-state commands on outputSetReleaseState and two bool
                    // values, registered only when the owner resolves.
                    if (chnToAdd.ClassName == ClassNames.Output)
                    {
                        HoneywellMbSecureChannel own = GetChannel(chnToAdd.Owner, newChannels);
                        if (own != null)
                        {
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromOutputChannelName(own, "SpNameSuffix_OutputReleaseStateNormal"), null, new Type[] { typeof(object) }, outputSetReleaseState, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromOutputChannelName(own, "SpNameSuffix_OutputReleaseStateRelease"), null, new Type[] { typeof(object) }, outputSetReleaseState, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromOutputChannelName(own, "SpNameSuffix_OmitState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromOutputChannelName(own, "SpNameSuffix_ReleasesStateSingle"), typeof(bool), null, null, null);
                        }
                    }

                    // Pir: six bool values and no command, so no handler is tied to a Pir channel.
                    if (chnToAdd.ClassName == ClassNames.Pir)
                    {
                        HoneywellMbSecureChannel own = GetChannel(chnToAdd.Owner, newChannels);
                        if (own != null)
                        {
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPirChannelName(own, "SpNameSuffix_ReleasesStateSingle"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPirChannelName(own, "SpNameSuffix_OmitState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPirChannelName(own, "SpNameSuffix_BypassState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPirChannelName(own, "SpNameSuffix_TamperState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPirChannelName(own, "SpNameSuffix_TroubleStateSingle"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromPirChannelName(own, "SpNameSuffix_WalkTestState"), typeof(bool), null, null, null);
                        }
                    }

                    // Smoke detector: one clear-releases command on smokeDetectorClearReleases and
                    // five bool values.
                    if (chnToAdd.ClassName == ClassNames.SmokeDetector)
                    {
                        HoneywellMbSecureChannel own = GetChannel(chnToAdd.Owner, newChannels);
                        if (own != null)
                        {
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_ClearReleases"), null, new Type[] { typeof(object) }, smokeDetectorClearReleases, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_ReleasesStateSingle"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_OmitState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_BypassState"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_TroubleStateSingle"), typeof(bool), null, null, null);
                            spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromSmokeDetectorChannelName(own, "SpNameSuffix_TestState"), typeof(bool), null, null, null);
                        }
                    }

                    // Macro names need no owner. There are five command names: three enable
                    // variants on macrosEnable, plus start and stop on macrosStartStop. There are
                    // no value names.
                    if (chnToAdd.ClassName == ClassNames.MacroControl)
                    {
                        // All three enable-state names, including the disable one, go to
                        // macrosEnable, so that handler has to tell them apart from what it
                        // receives.
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosDisable"), null, new Type[] { typeof(object) }, macrosEnable, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosEnableForUser"), null, new Type[] { typeof(object) }, macrosEnable, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosEnableForUserAndProcesses"), null, new Type[] { typeof(object) }, macrosEnable, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosStart"), null, new Type[] { typeof(object) }, macrosStartStop, null);
                        spbag.AddSharedProperty(delcompid, chnToAdd.GetSpNameFromMacroChannelName("SpNameSuffix_MacrosStop"), null, new Type[] { typeof(object) }, macrosStartStop, null);
                    }

                    // Reached only when every registration above has completed. Together with
                    // RemoveCandidate in the first loop, this makes oldList follow the new
                    // configuration as the pass goes.
                    oldList.AddCandidate(candidate);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
