/*
 * Reconciles a previously stored list of channel candidates with a freshly built one and keeps a
 * shared property bag's internal names in step with it. Each old candidate that has a counterpart
 * in the new list is updated from it. When the channel's ObjectID differs between the two, the
 * code builds two parallel name lists, one from the old channel and one from the new, choosing
 * suffix sets by the channel's class. It compares them pair by pair, renaming properties directly
 * or, when the target name is already taken, queuing a swap that is applied once after every old
 * candidate has been visited. Old candidates without a counterpart and new candidates absent from
 * the old list are returned through the two caller-supplied lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Walks oldList first, then newList, and reports its results only through side effects:
        /// appends to NewCandidates and RemoveCandidates, renames in spbag, and the queued swaps
        /// handed to SwapNames. Both lists are only appended to, so anything already in them stays.
        /// Every old candidate is cast to HoneywellMbSecureChannel, so oldList must hold only that
        /// type, or the direct cast throws InvalidCastException. idsToNames maps channel IDs to
        /// channels and resolves owner and parent channels for the name builders. Every candidate
        /// in the new list that has an old counterpart must also be a HoneywellMbSecureChannel.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, 
            Dictionary<string, HoneywellMbSecureChannel> idsToNames)
        {
            // Collects renames that cannot be done in place because their target name already
            // exists in the bag. The key is the property's current name, so a later entry for the
            // same name replaces the earlier one through the Hashtable indexer. The table lives
            // across all old candidates and is only applied after the loop, so one candidate's
            // rename can exchange names with a property that a later candidate renames.
            Hashtable swaps = new Hashtable();
            // The enumerator is non-generic, so each Current is an object and has to be cast
            // before use.
            IEnumerator oldenum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldenum.MoveNext())
            {
                // A direct cast throws rather than yielding null, so a foreign element in oldList
                // stops the whole method, including the swaps still waiting in the Hashtable.
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)oldenum.Current;
                // Looks up the counterpart of the old candidate in the new list. Whatever matching
                // rule GetCandidate applies decides pairing. A null result means the channel has
                // disappeared and sends the old candidate to RemoveCandidates further down.
                ISharedPropertyCandidate newcandidate
                    = newList.GetCandidate(oldcandidate);
                // aber den alten Channel behalten wir noch

                HoneywellMbSecureChannel oldhwchan
                    = (HoneywellMbSecureChannel)((HoneywellMbSecureChannel)oldcandidate).Clone();
                // Casting a null reference succeeds in C# and yields null, so this line is
                // harmless when there is no counterpart. newhwchan is only dereferenced inside the
                // branch that checks newcandidate for null.
                HoneywellMbSecureChannel newhwchan = (HoneywellMbSecureChannel)newcandidate;
                if (newcandidate != null)
                {
                    string oldname = oldcandidate.GetName();
                    string newname = newcandidate.GetName();

                    // The old ObjectID is read from the clone, not from oldcandidate. oldcandidate
                    // is passed to CopyFrom with the new candidate below, so every old-side value
                    // that is needed, ObjectID, Owner, ClassType and ClassName, comes from the
                    // copy taken before that call.
                    string oldChannelId = oldhwchan.ObjectID;
                    string newChannelId = newhwchan.ObjectID;

                    // CopyFrom runs for every matched pair, whether or not the ObjectID changed.
                    // It runs before any renaming, so the stored candidate already carries the new
                    // data while the bag still holds the old names.
                    oldcandidate.CopyFrom(newcandidate);
                    // The ObjectID is the only trigger for renaming. For example, if both sides
                    // report the same ObjectID, the candidate is refreshed by CopyFrom and no name
                    // in the bag is touched. If the ObjectID changes, every suffix relevant to the
                    // channel's class is checked.
                    if (oldChannelId != newChannelId)
                    {
                        // SP-Name des Channels ist anders.
                        StringList RenameList     = new StringList();
                        // RenameList holds names derived from the old channel and RenameListSwap
                        // the matching names derived from the new channel. Position i in one list
                        // must describe the same suffix as position i in the other. Every block
                        // below therefore appends the same suffixes in the same order to both
                        // lists, under a condition that depends only on the old channel, so both
                        // lists end with the same length.
                        StringList RenameListSwap = new StringList();

                        // hwOwner is resolved from the old channel's Owner ID and stays null when
                        // that ID is not a key in idsToNames. The same hwOwner is then passed to
                        // the name builders for both the old and the new channel, so in the
                        // member-channel blocks the two names differ only through the channel
                        // argument.
                        HoneywellMbSecureChannel hwOwner = null;
                        if (idsToNames.ContainsKey(oldhwchan.Owner))
                        {
                            hwOwner = idsToNames[oldhwchan.Owner];
                        }
                        #region Rename List
                        // This test uses ClassType, while every later block tests ClassName. All
                        // blocks are independent ifs, not else-ifs, so a channel matching more
                        // than one appends each block's names in source order. Because RenameList
                        // is created fresh per candidate and this block comes first, its positions
                        // below are absolute indices 0 to 80.
                        if (oldhwchan.ClassType == ClassTypes.Group)
                        {
                            // Namen der Shared Properties ändern

                            #region Group
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetArmModeFullSet"));

                            // Index 0 is the FullSet arm mode. These five entries fill indices 1
                            // to 5. Together the arm-mode names occupy 0 to 5 of the group block,
                            // and the swap block must list them in exactly this order.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetArmModeFullSetMax"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetArmModePartSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetArmModePartSetInstant"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetArmModePartSetNight"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetArmModeDisarmed"));

                            // The seven clear-alarm names take indices 6 to 12. Inserting a suffix
                            // here without adding the same suffix at the same place in the swap
                            // block below would shift every later pair, so each remaining old name
                            // would be renamed to the wrong new name.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearAlarmAll"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearAlarmAlways"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearAlarmFire"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearAlarmIntruder"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearAlarmPanic"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearAlarmTamper"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearAlarmTechnical"));

                            // ClearReleases and ClearTroubles sit at indices 13 and 14, the omit
                            // pair at 15 and 16, the bypass pair at 17 and 18, SetAlarmSilence at
                            // 19, and the walk-test start and stop at 20 and 21.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearReleases"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ClearTroubles"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetOmitStateOmit"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetOmitStateUnomit"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetBypassStateBypass"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetBypassStateNormal"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetAlarmSilence"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetWalkTestStart"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetWalkTestStop"));

                            // The general alarm-state names fill indices 22 to 28: the bare
                            // AlarmState first, then six variants. The Local, Full and Silent
                            // families that follow have only six entries each, with no bare name,
                            // so they take 29 to 34, 35 to 40 and 41 to 46.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_AlarmState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_AlarmStateAlways"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_AlarmStateFire"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_AlarmStateIntruder"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_AlarmStatePanic"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_AlarmStateTamper"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_AlarmStateTechnical"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_LocalAlarmStateAlways"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_LocalAlarmStateFire"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_LocalAlarmStateIntruder"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_LocalAlarmStatePanic"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_LocalAlarmStateTamper"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_LocalAlarmStateTechnical"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_FullAlarmStateAlways"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_FullAlarmStateFire"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_FullAlarmStateIntruder"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_FullAlarmStatePanic"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_FullAlarmStateTamper"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_FullAlarmStateTechnical"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SilentAlarmStateAlways"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SilentAlarmStateFire"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SilentAlarmStateIntruder"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SilentAlarmStatePanic"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SilentAlarmStateTamper"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SilentAlarmStateTechnical"));

                            // Trouble-state names fill indices 47 to 52 and release-state names 53
                            // to 58. The two families list their Prevent variants in different
                            // orders. Each swap-block family has to mirror its own order, not a
                            // shared one.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_TroubleState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_TroubleStateInformational"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_TroubleStatePreventPartSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_TroubleStatePreventPartSetNight"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_TroubleStatePreventFullSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_TroubleStatePreventUnset"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReleasesState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReleasesStateInformational"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReleasesStatePreventUnset"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReleasesStatePreventPartSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReleasesStatePreventPartSetNight"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReleasesStatePreventFullSet"));

                            // OmitState and BypassState take indices 59 and 60. The four
                            // ReadyState names after them take 61 to 64.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_OmitState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_BypassState"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReadyStateReadyForUnset"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReadyStateReadyForPartSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReadyStateReadyForPartSetNight"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_ReadyStateReadyForFullSet"));

                            // The set-state names, followed by the two sounder names and the
                            // flasher, fill indices 65 to 78. All fourteen are listed without a
                            // break, so a name added inside this run shifts the three
                            // output-device names as well.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStateDefault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStateAny"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStateUnset"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStatePartSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStatePartSetInstant"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStatePartSetNight"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStateFullSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStateFullSetMax"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStateForcePartSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SetStateForceFullSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SounderLocal"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_SounderExternal"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_FlasherExternal"));

                            // WalkTestState is index 79 and the final suffix is index 80, giving
                            // 81 names in RenameList for a group channel before any ClassName
                            // block runs.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_WalkTestState"));

                            // The suffix is passed exactly as spelled. The builder receives it as
                            // a string key, so the swap side must use the identical spelling for
                            // the pair to line up with the same property.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(oldhwchan, "SpNameSuffix_Maintenence"));
                            #endregion

                            #region Group
                            // Mirrors the group block above for the new channel, producing the 81
                            // target names in the same order. RenameListSwap[0] is thus the new
                            // FullSet arm-mode name that RenameList[0] is renamed to.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetArmModeFullSet"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetArmModeFullSetMax"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetArmModePartSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetArmModePartSetInstant"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetArmModePartSetNight"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetArmModeDisarmed"));

                            // The clear-alarm names again fill indices 6 to 12. Their order here
                            // must match the old-channel block name for name, since pairing is
                            // purely positional and nothing checks that the suffixes agree.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearAlarmAll"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearAlarmAlways"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearAlarmFire"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearAlarmIntruder"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearAlarmPanic"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearAlarmTamper"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearAlarmTechnical"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearReleases"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ClearTroubles"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetOmitStateOmit"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetOmitStateUnomit"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetBypassStateBypass"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetBypassStateNormal"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetAlarmSilence"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetWalkTestStart"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetWalkTestStop"));

                            // The alarm-state families again start at index 22, with the bare
                            // AlarmState leading only the first family, as in the old-channel
                            // block.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_AlarmState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_AlarmStateAlways"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_AlarmStateFire"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_AlarmStateIntruder"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_AlarmStatePanic"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_AlarmStateTamper"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_AlarmStateTechnical"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_LocalAlarmStateAlways"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_LocalAlarmStateFire"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_LocalAlarmStateIntruder"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_LocalAlarmStatePanic"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_LocalAlarmStateTamper"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_LocalAlarmStateTechnical"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_FullAlarmStateAlways"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_FullAlarmStateFire"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_FullAlarmStateIntruder"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_FullAlarmStatePanic"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_FullAlarmStateTamper"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_FullAlarmStateTechnical"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SilentAlarmStateAlways"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SilentAlarmStateFire"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SilentAlarmStateIntruder"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SilentAlarmStatePanic"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SilentAlarmStateTamper"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SilentAlarmStateTechnical"));

                            // The trouble and release families keep their separate Prevent orders
                            // here as well, filling indices 47 to 52 and 53 to 58 to match the old
                            // side.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_TroubleState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_TroubleStateInformational"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_TroubleStatePreventPartSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_TroubleStatePreventPartSetNight"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_TroubleStatePreventFullSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_TroubleStatePreventUnset"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReleasesState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReleasesStateInformational"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReleasesStatePreventUnset"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReleasesStatePreventPartSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReleasesStatePreventPartSetNight"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReleasesStatePreventFullSet"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_OmitState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_BypassState"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReadyStateReadyForUnset"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReadyStateReadyForPartSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReadyStateReadyForPartSetNight"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_ReadyStateReadyForFullSet"));

                            // The set-state, sounder and flasher names fill indices 65 to 78,
                            // mirroring the unbroken run in the old-channel block.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStateDefault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStateAny"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStateUnset"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStatePartSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStatePartSetInstant"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStatePartSetNight"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStateFullSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStateFullSetMax"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStateForcePartSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SetStateForceFullSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SounderLocal"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_SounderExternal"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_FlasherExternal"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_WalkTestState"));

                            // Index 80 closes the swap side of the group block, so after a group
                            // channel both lists hold 81 entries and the comparison loop can index
                            // them in step.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionsChannelName(newhwchan, "SpNameSuffix_Maintenence"));
                            #endregion


                        }
                        // Areas and Partitions share one member block. Its entries start right
                        // after whatever earlier blocks added, index 0 for a non-group channel.
                        // Both this block and its swap half use hwOwner from the old channel's
                        // Owner.
                        if (oldhwchan.ClassName == ClassNames.Area
                            || oldhwchan.ClassName == ClassNames.Partition)
                        {
                            #region Partition
                            // Namen der Shared Properties ändern

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberBypassStateBypass"));
                            // These nine PartitionMember names take relative indices 0 to 8 of the
                            // member block for both Areas and Partitions.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberBypassStateNormal"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitOverride"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitNoOverride"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmit"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberUnOmit"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitWhenUnset"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitWhenFullset"));
                            // The Area-only names are inserted in the middle of the member block,
                            // so for an Area the common tail that follows starts at relative index
                            // 51, while for a Partition it starts at 9. The swap half repeats this
                            // test on the old channel, so both lists take the same branch.
                            if (oldhwchan.ClassName == ClassNames.Area)
                            {
                                // Relative indices 9 to 11 are the two range-test names and
                                // AlarmStateSingle. Lockout is 12, and the four user and attempt
                                // triggers after it are 13 to 16.
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessPoint_RangeTestStart"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessPoint_RangeTestStop"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmStateSingle"));

                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_Lockout"));

                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_FailAttemptTrigger"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_MpaTimeoutTrigger"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_UserValidTrigger"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_UserInvalidTrigger"));

                                // The four access-granted names take relative indices 17 to 20.
                                // The access-denied run after them holds 22 names and takes
                                // indices 21 to 42.
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessGrantedTrigger"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessGrantedTriggerNormal"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessGrantedTriggerDuress"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessGrantedTriggerMpa"));

                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTrigger"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerAPBError"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerDoorLocking"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerGroupDisabled"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerInputTimeout"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerModeDisabled"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerMPAError"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoDoorCode"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoGroup"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoMacro"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoMatch"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoPartition"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoReadyState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUnknown"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserDifferent"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserDisabled"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserExpired"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerWrongToken"));

                                // The six set and unset granted or denied names take relative
                                // indices 43 to 48. The two macro names close the Area-only part
                                // at 49 and 50, so an Area has added 51 names at this point.
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_FullSetGranted"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_FullSetDenied"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartSetGranted"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_PartSetDenied"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_UnsetGranted"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_UnsetDenied"));

                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_MacroGranted"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_MacroDenied"));

                            }
                            // The common tail: three Single state names, then BypassState, then
                            // seven omit-state names. That is 11 entries, at relative indices 51
                            // to 61 for an Area or 9 to 19 for a Partition. An Area's member block
                            // therefore holds 62 names and a Partition's 20 before its own extra
                            // block.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmStateSingle"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_TroubleStateSingle"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_ReleasesStateSingle"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_BypassState"));

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_OmitStateOmit"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_OmitStateUnOmit"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_OmitStateOmitAlways"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_OmitStateOmitWhenFullSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_OmitStateOmitWhenUnset"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_OmitStateOverride"));
                            #endregion

                            #region Partition
                            // Namen der Shared Properties ändern
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberBypassStateBypass"));
                            // The swap half for the new channel, built with the same hwOwner and
                            // in the same order. RenameListSwap at relative index 0 is the new
                            // PartitionMemberBypassStateBypass name that pairs with the old one.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberBypassStateNormal"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitOverride"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitNoOverride"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmit"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberUnOmit"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitWhenUnset"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartitionMemberOmitWhenFullset"));
                            // Tests oldhwchan, not newhwchan, so the number of swap entries always
                            // matches what the old-channel half appended, even if the two channels
                            // report different class names.
                            if (oldhwchan.ClassName == ClassNames.Area)
                            {
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessPoint_RangeTestStart"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessPoint_RangeTestStop"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmStateSingle"));

                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_Lockout"));

                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_FailAttemptTrigger"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_MpaTimeoutTrigger"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_UserValidTrigger"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_UserInvalidTrigger"));

                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessGrantedTrigger"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessGrantedTriggerNormal"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessGrantedTriggerDuress"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessGrantedTriggerMpa"));

                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTrigger"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerAPBError"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerDoorLocking"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerGroupDisabled"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerInputTimeout"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerModeDisabled"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerMPAError"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoDoorCode"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoGroup"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoMacro"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoMatch"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoPartition"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoReadyState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUnknown"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserDifferent"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserDisabled"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserExpired"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AccessDeniedTriggerWrongToken"));

                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_FullSetGranted"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_FullSetDenied"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartSetGranted"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_PartSetDenied"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_UnsetGranted"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_UnsetDenied"));

                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_MacroGranted"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_MacroDenied"));
                            }
                            // Same 11-entry tail as the old-channel half, at the same relative
                            // positions. This keeps the Area total at 62 pairs and the Partition
                            // total at 20 pairs.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmStateSingle"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_TroubleStateSingle"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_ReleasesStateSingle"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_BypassState"));

                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_OmitStateOmit"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_OmitStateUnOmit"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_OmitStateOmitAlways"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_OmitStateOmitWhenFullSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_OmitStateOmitWhenUnset"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_OmitStateOverride"));
                            #endregion
                        }
                        // Partitions get six more alarm-state names, at relative indices 20 to 25
                        // of the member block. This makes 26 pairs for a Partition whose ObjectID
                        // changed.
                        if (oldhwchan.ClassName == ClassNames.Partition)
                        {
                            #region Partition
                            // Namen der Shared Properties ändern

                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmState"));
                            // The order here, Fire then Panic then Intruder, differs from the
                            // order in the group block. The swap half below follows this block's
                            // order, which is all that pairing requires.
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmStateFire"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmStatePanic"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmStateIntruder"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmStateTamper"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(oldhwchan, hwOwner, "SpNameSuffix_AlarmStateTechnical"));
                            #endregion

                            #region Partition
                            // Namen der Shared Properties ändern
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmState"));
                            // Mirrors the six Partition alarm-state names for the new channel in
                            // the same order, closing the Partition block with equal counts on
                            // both sides.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmStateFire"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmStatePanic"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmStateIntruder"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmStateTamper"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPartitionMemberChannelName(newhwchan, hwOwner, "SpNameSuffix_AlarmStateTechnical"));
                            #endregion
                        }
                        // For access points, the names are not appended here but by
                        // AddToRenameList, which receives both lists. Whatever it appends must
                        // keep the old and new entries paired at equal positions, or the
                        // comparison loop misreads every later pair.
                        if (oldhwchan.ClassName == ClassNames.AccessPoint)
                        {
                            // AccessPoints/Input/Output Telegram beinhaltet auch Parent und PartnerParent
                            HoneywellMbSecureChannel oldPartitionChan
                                = GetChannel(newhwchan.AP1, idsToNames);
                            // Both related channels are resolved from the new channel's AP1 and
                            // AP2 values through idsToNames. Either may come back null, and each
                            // is handled independently.
                            HoneywellMbSecureChannel oldChanAP2
                                = GetChannel(newhwchan.AP2, idsToNames);
                            HoneywellMbSecureChannel hwParentOne = null;
                            HoneywellMbSecureChannel hwParentTwo = null;
                            // Only when the first related channel resolves is its owner looked up
                            // and passed along. With both null, the access point adds nothing and
                            // no renaming happens for it.
                            if (oldPartitionChan != null)
                            {
                                hwParentOne
                                    = GetChannel(oldPartitionChan.Owner, idsToNames);
                                // Called once per resolved related channel, so an access point
                                // with both AP1 and AP2 resolved produces two sets of entries, in
                                // AP1-then-AP2 order.
                                AddToRenameList(newhwchan, oldhwchan, oldPartitionChan, hwParentOne, RenameList, RenameListSwap);
                            }
                            if (oldChanAP2 != null)
                            {

                                hwParentTwo
                                    = GetChannel(oldChanAP2.Owner, idsToNames);
                                // The second call receives the owner of the AP2 channel, which may
                                // be null when that owner is not in idsToNames.
                                AddToRenameList(newhwchan, oldhwchan, oldChanAP2, hwParentTwo, RenameList, RenameListSwap);
                            }
                        }
                        // Peripheral names depend only on the channel itself, with no owner or
                        // parent lookup, so this block is never skipped for a peripheral. It adds
                        // 79 names to each list.
                        if (oldhwchan.ClassName == ClassNames.Peripheral)
                        {
                            // The four test commands take relative indices 0 to 3, the identifier
                            // names 4 to 7, the version-detail names 8 to 14 and the update-state
                            // names 15 to 21.
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PeripheralStartLedTest"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PeripheralStopLedTest"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PeripheralStartWalkTest"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PeripheralStopWalkTest"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_IdentifiersUid"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_IdentifiersName"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_IdentifiersDescription"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_IdentifiersSerial"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VersionDetailsExecutableVersion"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VersionDetailsConfigId"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VersionDetailsConfigTimeStamp"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VersionDetailsConfigCompatibleExecutable"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VersionDetailsConfigChangeCounter"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VersionDetailsConfigPanelState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VersionDetailsConfigRemoteClient"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UpdateState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UpdateStatePreparing"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UpdateStateInProgress"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UpdateStateRestartRequired"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UpdateStateFinished"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UpdateStateAbort"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UpdateStateError"));
                            // From TamperState onward come the fault and supply names. TamperState
                            // is relative index 22, and the run continues without a break to
                            // WalkTestState at 78.
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_TamperState"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_CoverContactRemoved"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_Masked"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_CommunicationError"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_SignalStrengthToLow"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_JamSignal"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PowerLoss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_LowAccu"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_LowBattery"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_RamError"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_RomError"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_BootloaderError"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_FirmwareIncompatible"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_WalkTestFailure"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_CrcFailure"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_WireFault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_GereralFault"));
                            // Suffixes are passed exactly as spelled, including unusual spellings.
                            // The swap half must use the same strings so that each pair resolves
                            // against the same property family.
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PowerLossDelayed"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PowerLossDelayedHigh"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_EarthGroundFailure"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_LowAccuDelayed"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_LowAccu2"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_LowAccu2Delayed"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_Accu1Bad"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_Accu2Bad"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_Accu1Loss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_Accu2Loss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_BatteryLoss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_BatteryOverload"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_BatteryOverTemperature"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_ElectricCurrentBig"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_PowerSupplyUnitLoss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltagePanelLow"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltageExtern1Low"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltageExtern2Low"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltageExtern3Low"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltagePanelLoss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltageExtern1Loss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltageExtern2Loss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_VoltageExtern3Loss"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_AccuTest"));
                            // The network and device fault names take relative indices 54 to 60
                            // and the reporting-related names 61 to 63, counting from StartLedTest
                            // at 0.
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_WifiFault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_WanFault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_LanFault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_ZwaveFault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_AudioFault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_UsbotgFault"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_CallularFailure"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_ReportingFailure"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_DownloaderFailure"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_DoorLockingError"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_HighSense"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_LowSense"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_WrongHead"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_CellTrouble"));
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_CellEndOfLife"));
                            // WalkTestState is relative index 78, the last of 79 old-channel
                            // peripheral names.
                            RenameList.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(oldhwchan, "SpNameSuffix_WalkTestState"));

                            // Mirrors the 79 peripheral names for the new channel. RenameListSwap
                            // at relative index 22 is therefore the new TamperState name paired
                            // with the old one.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PeripheralStartLedTest"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PeripheralStopLedTest"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PeripheralStartWalkTest"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PeripheralStopWalkTest"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_IdentifiersUid"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_IdentifiersName"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_IdentifiersDescription"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_IdentifiersSerial"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VersionDetailsExecutableVersion"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VersionDetailsConfigId"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VersionDetailsConfigTimeStamp"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VersionDetailsConfigCompatibleExecutable"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VersionDetailsConfigChangeCounter"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VersionDetailsConfigPanelState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VersionDetailsConfigRemoteClient"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UpdateState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UpdateStatePreparing"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UpdateStateInProgress"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UpdateStateRestartRequired"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UpdateStateFinished"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UpdateStateAbort"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UpdateStateError"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_TamperState"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_CoverContactRemoved"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_Masked"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_CommunicationError"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_SignalStrengthToLow"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_JamSignal"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PowerLoss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_LowAccu"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_LowBattery"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_RamError"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_RomError"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_BootloaderError"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_FirmwareIncompatible"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_WalkTestFailure"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_CrcFailure"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_WireFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_GereralFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PowerLossDelayed"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PowerLossDelayedHigh"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_EarthGroundFailure"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_LowAccuDelayed"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_LowAccu2"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_LowAccu2Delayed"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_Accu1Bad"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_Accu2Bad"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_Accu1Loss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_Accu2Loss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_BatteryLoss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_BatteryOverload"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_BatteryOverTemperature"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_ElectricCurrentBig"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_PowerSupplyUnitLoss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltagePanelLow"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltageExtern1Low"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltageExtern2Low"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltageExtern3Low"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltagePanelLoss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltageExtern1Loss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltageExtern2Loss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_VoltageExtern3Loss"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_AccuTest"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_WifiFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_WanFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_LanFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_ZwaveFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_AudioFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_UsbotgFault"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_CallularFailure"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_ReportingFailure"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_DownloaderFailure"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_DoorLockingError"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_HighSense"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_LowSense"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_WrongHead"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_CellTrouble"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_CellEndOfLife"));
                            // Closes the swap half at relative index 78, so both lists grow by
                            // exactly 79 for a peripheral.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromPeripheralChannelName(newhwchan, "SpNameSuffix_WalkTestState"));
                        }
                        // Input names need the parent channel, resolved from the old channel's
                        // Owner. The same parent is used for both halves, so only the input
                        // channel itself differs between the old and new names.
                        if (oldhwchan.ClassName == ClassNames.Input)
                        {
                            HoneywellMbSecureChannel hwParent
                                = GetChannel(oldhwchan.Owner, idsToNames);
                            // When the parent is not found, neither list grows. The input's
                            // properties are then left under their old names, and no warning is
                            // written for them.
                            if (hwParent != null)
                            {
                                // AccessPoints/Input/Output Telegram beinhaltet auch Parent und PartnerParent
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_InputClearReleases"));
                                // Eleven input names in total, from InputClearReleases at relative
                                // index 0 to WalkTestState at 10.
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_InputReleaseStateNormal"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_InputReleaseStateRelease"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_BypassState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_TamperState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_TroubleState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_TroubleCircuitBreak"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_TroubleShortCirquit"));
                                RenameList.Add(HelperFunctions.GetSpNameFromInputChannelName(oldhwchan, hwParent, "SpNameSuffix_WalkTestState"));

                                // Same eleven suffixes in the same order for the new channel, with
                                // the unchanged parent.
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_InputClearReleases"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_InputReleaseStateNormal"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_InputReleaseStateRelease"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_BypassState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_TamperState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_TroubleState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_TroubleCircuitBreak"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_TroubleShortCirquit"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromInputChannelName(newhwchan, hwParent, "SpNameSuffix_WalkTestState"));
                            }
                        }
                        // Output channels follow the input pattern: the parent comes from the old
                        // Owner, and nothing is added when it cannot be resolved.
                        if (oldhwchan.ClassName == ClassNames.Output)
                        {
                            HoneywellMbSecureChannel hwParent
                                = GetChannel(oldhwchan.Owner, idsToNames);
                            if (hwParent != null)
                            {
                                // AccessPoints/Input/Output Telegram beinhaltet auch Parent und PartnerParent
                                RenameList.Add(HelperFunctions.GetSpNameFromOutputChannelName(oldhwchan, hwParent, "SpNameSuffix_OutputReleaseStateNormal"));
                                // Four output names, at relative indices 0 to 3.
                                // ReleasesStateSingle comes last here but earlier in the input
                                // block, so each swap half must copy its own block's order.
                                RenameList.Add(HelperFunctions.GetSpNameFromOutputChannelName(oldhwchan, hwParent, "SpNameSuffix_OutputReleaseStateRelease"));
                                RenameList.Add(HelperFunctions.GetSpNameFromOutputChannelName(oldhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromOutputChannelName(oldhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));

                                // Mirrors the four output names with the new channel and the same
                                // parent.
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromOutputChannelName(newhwchan, hwParent, "SpNameSuffix_OutputReleaseStateNormal"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromOutputChannelName(newhwchan, hwParent, "SpNameSuffix_OutputReleaseStateRelease"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromOutputChannelName(newhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromOutputChannelName(newhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));
                            }
                        }
                        // PIR names also need the parent channel, and they use a builder of their
                        // own with six suffixes.
                        if (oldhwchan.ClassName == ClassNames.Pir)
                        {
                            // PIR Telegrams beinhaltet auch Parent
                            HoneywellMbSecureChannel hwParent
                                = GetChannel(oldhwchan.Owner, idsToNames);
                            // An unresolved parent leaves both lists unchanged for this channel,
                            // which keeps them the same length.
                            if (hwParent != null)
                            {

                                // Six PIR names at relative indices 0 to 5. The trouble entry is
                                // the Single variant here, unlike the input block.
                                RenameList.Add(HelperFunctions.GetSpNameFromPirChannelName(oldhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPirChannelName(oldhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPirChannelName(oldhwchan, hwParent, "SpNameSuffix_BypassState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPirChannelName(oldhwchan, hwParent, "SpNameSuffix_TamperState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPirChannelName(oldhwchan, hwParent, "SpNameSuffix_TroubleStateSingle"));
                                RenameList.Add(HelperFunctions.GetSpNameFromPirChannelName(oldhwchan, hwParent, "SpNameSuffix_WalkTestState"));

                                // Mirrors the six PIR names for the new channel in identical
                                // order.
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPirChannelName(newhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPirChannelName(newhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPirChannelName(newhwchan, hwParent, "SpNameSuffix_BypassState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPirChannelName(newhwchan, hwParent, "SpNameSuffix_TamperState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPirChannelName(newhwchan, hwParent, "SpNameSuffix_TroubleStateSingle"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromPirChannelName(newhwchan, hwParent, "SpNameSuffix_WalkTestState"));
                            }
                        }
                        // Smoke detectors follow the PIR pattern, with their own builder and a
                        // TestState name in place of a walk test.
                        if (oldhwchan.ClassName == ClassNames.SmokeDetector)
                        {
                            // SmokeDetector Telegrams beinhaltet auch Parent
                            HoneywellMbSecureChannel hwParent
                                = GetChannel(oldhwchan.Owner, idsToNames);
                            if (hwParent != null)
                            {

                                // Six smoke-detector names, at relative indices 0 to 5, starting
                                // with ClearReleases.
                                RenameList.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(oldhwchan, hwParent, "SpNameSuffix_ClearReleases"));
                                RenameList.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(oldhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));
                                RenameList.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(oldhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(oldhwchan, hwParent, "SpNameSuffix_BypassState"));
                                RenameList.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(oldhwchan, hwParent, "SpNameSuffix_TroubleStateSingle"));
                                RenameList.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(oldhwchan, hwParent, "SpNameSuffix_TestState"));

                                // Mirrors the six smoke-detector names for the new channel with
                                // the same parent.
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(newhwchan, hwParent, "SpNameSuffix_ClearReleases"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(newhwchan, hwParent, "SpNameSuffix_ReleasesStateSingle"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(newhwchan, hwParent, "SpNameSuffix_OmitState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(newhwchan, hwParent, "SpNameSuffix_BypassState"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(newhwchan, hwParent, "SpNameSuffix_TroubleStateSingle"));
                                RenameListSwap.Add(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(newhwchan, hwParent, "SpNameSuffix_TestState"));
                            }
                        }
                        // Macro names, like peripheral names, need no owner or parent, so every
                        // macro whose ObjectID changed contributes five pairs.
                        if (oldhwchan.ClassName == ClassNames.Macro)
                        {
                            // Macros Telegram
                            RenameList.Add(HelperFunctions.GetSpNameFromMacroChannelName(oldhwchan, "SpNameSuffix_MacrosDisable"));
                            // Five macro names, from MacrosDisable at relative index 0 to
                            // MacrosStop at 4.
                            RenameList.Add(HelperFunctions.GetSpNameFromMacroChannelName(oldhwchan, "SpNameSuffix_MacrosEnableForUser"));
                            RenameList.Add(HelperFunctions.GetSpNameFromMacroChannelName(oldhwchan, "SpNameSuffix_MacrosEnableForUserAndProcesses"));
                            RenameList.Add(HelperFunctions.GetSpNameFromMacroChannelName(oldhwchan, "SpNameSuffix_MacrosStart"));
                            RenameList.Add(HelperFunctions.GetSpNameFromMacroChannelName(oldhwchan, "SpNameSuffix_MacrosStop"));

                            // Mirrors the five macro names for the new channel in the same order.
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromMacroChannelName(newhwchan, "SpNameSuffix_MacrosDisable"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromMacroChannelName(newhwchan, "SpNameSuffix_MacrosEnableForUser"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromMacroChannelName(newhwchan, "SpNameSuffix_MacrosEnableForUserAndProcesses"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromMacroChannelName(newhwchan, "SpNameSuffix_MacrosStart"));
                            RenameListSwap.Add(HelperFunctions.GetSpNameFromMacroChannelName(newhwchan, "SpNameSuffix_MacrosStop"));
                        }
                        #endregion
                        // Pairs old and new names by position. The loop runs to RenameList.Count
                        // and indexes RenameListSwap with the same i, so the swap list must be at
                        // least as long. The blocks above keep the two lengths equal. A channel
                        // whose class matches no block leaves both lists empty and the loop does
                        // nothing.
                        for (int i = 0; i < RenameList.Count; i++)
                        {
                            // Pairs whose two names match need no change and are skipped. For
                            // example, a suffix whose builder ignores the ObjectID yields equal
                            // names on both sides.
                            if (RenameList[i] != RenameListSwap[i])
                            {
                                // Partitions und Area haben nun gemeinsame "SpNameSuffix_PartitionMemberOmitStateOmit" Ids.
                                // somit muss dies gesweppt werden, damit die konfigurierten 
                                // Channel die Werte auch anzeigen.
                                SharedProperty isp = spbag.GetSharedPropertyByInternalName(RenameList[i]);
                                // The lookup uses the old internal name. When no property is
                                // found, the pair is only reported as a warning and the loop moves
                                // on to the next index.
                                if (isp != null)
                                {
                                    // A plain rename is only done when the target name is free.
                                    // Otherwise two properties would end up sharing one name, so
                                    // the exchange is deferred to the swap table.
                                    if (spbag.ExistSharedProperty(RenameListSwap[i]))
                                    {
                                        // RenameListSwap[i] gibt es bereits, wird durch den ersten Namen ersetzt und umgekehrt
                                        // muss bis zum Schluss gesammelt werden.
                                        SwapCandidate swcd = SwapCandidate.Create(isp.SPID, isp.Name, RenameListSwap[i]);
                                        // The entry records the property's ID, its current name
                                        // and the desired name. It is keyed by the current name,
                                        // so a second queued swap for the same name replaces the
                                        // first.
                                        swaps[isp.Name] = swcd;
                                    }
                                    else
                                    {
                                        // The target name is free, so the rename is applied at
                                        // once. A later pair, or a later candidate, may already
                                        // see the new name when it checks ExistSharedProperty.
                                        spbag.ChangeSharedPropertyName(isp.SPID, isp.Name, RenameListSwap[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old name does not stop processing. The
                                    // corresponding new name is simply never created by this
                                    // method.
                                    SimpleTrace.Warning("Shared Property not found: " + RenameList[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old candidates without a counterpart are only collected here. Nothing in
                    // this method removes them from oldList or from the bag.
                    RemoveCandidates.Add(oldcandidate);
                }
            }
            // Applies all deferred swaps in one call, after every old candidate has been visited.
            // Renames that depend on each other are therefore resolved together rather than one at
            // a time, and this has to happen before the caller works with the updated names.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaps);

            // und alle neuen dazugewinnen
            IEnumerator newenum = newList.GetSharedPropertyCandidateListEnumerator();
            // The second pass starts only after all renames and swaps are done. It only reads
            // oldList, so the CopyFrom updates above do not add or remove members from it.
            while (newenum.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)newenum.Current;
                // Membership is decided by oldList.Contains. Every new candidate that the first
                // pass matched to an old one is expected to be found here, so only candidates that
                // have no old counterpart are added.
                if (!oldList.Contains(newcandidate))
                {
                    // Collected for the caller. A candidate that is new in this pass gets no
                    // renaming, since no old names exist for it.
                    NewCandidates.Add(newcandidate);
                }
            }
        }
    }
}
