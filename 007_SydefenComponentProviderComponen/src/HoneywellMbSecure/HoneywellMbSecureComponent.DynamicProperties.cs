/*
 * Registers the component's dynamic shared properties (SPs) for each hardware channel held in
 * _Property_Channels. InitDynamicProperties first runs the base registration and FillChannelMap,
 * then walks every channel and chooses a set of SPs from its ClassType and, for devices, partition
 * members and doors, its ClassName. Each SP name comes from a HelperFunctions name builder fed
 * with the channel, sometimes the channel's owner resolved through GetChannel, and a suffix
 * constant imported statically from HoneywellMbSecureConstants. Entries registered with a handler
 * and a one-object parameter list route to an SpHandler_ method, while entries registered with
 * only a type declare a bool, string or uint value. Door channels also get one set per resolved
 * access point through AddDoorSps, and an exception stops only the rest of the channel that raised
 * it.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Component.Definitions;

using Sydefen.Definitions.HoneywellMbSecure;
using static Sydefen.Definitions.HoneywellMbSecure.HoneywellMbSecureConstants;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        /// <summary>
        /// Builds the whole dynamic SP catalogue in one pass. The order is fixed: the base class
        /// registers its own entries, the channel map is filled, and only then are the per-channel
        /// entries added. Nothing is returned; the effect is the set of calls made on
        /// Base.AddSharedProperty. A channel whose ClassType or ClassName matches no branch below
        /// contributes no entries, and a failure while handling one channel is logged and skipped
        /// so the loop still reaches the channels after it.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // Runs before any channel-specific registration, so the entries the base class adds
            // already exist when the channel entries below are added under the same GetID.
            base.InitDynamicProperties();

            // Called before the loop, so every GetChannel lookup in the loop (owners, AP1 and AP2)
            // runs after the map has been filled rather than against an earlier state of it.
            FillChannelMap();

            // Iterates over the values of _Property_Channels only, so the key plays no part in
            // naming. With an empty collection the method ends after the base registration and
            // FillChannelMap with no channel SPs at all.
            foreach (var hwChannel in _Property_Channels.Values)
            {
                // add SPs corresponding to the ClassType and ClassName

                var rootChannel = GetChannel(hwChannel.Owner);
				// The try sits inside the loop, so an exception affects one channel only. Entries
				// already added for that channel before the throw stay registered, the remaining
				// entries of that channel are not added, and the next channel is processed
				// normally.
				try
				{
					// The switch has no default branch: a ClassType other than PartitionsBlock,
					// PartitionMember or Device adds nothing here, though such a channel can still
					// reach the door block after the switch if its ClassName is Door.
					switch (hwChannel.ClassType)
					{
						// Partition-level entries are named from hwChannel alone through
						// GetSpNameFromPartitionsChannelName; rootChannel is looked up for every
						// channel but is not used in this branch. The block holds command entries
						// first and state entries after them.
						case ClassTypes.PartitionsBlock:
							// add SPs for all channels with classType Partition

							// partition method SPs
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetArmModeFullSet), null, new Type[] { typeof(object) }, SpHandler_PartitionArmMode);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetArmModeFullSetMax), null, new Type[] { typeof(object) }, SpHandler_PartitionArmMode);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetArmModePartSet), null, new Type[] { typeof(object) }, SpHandler_PartitionArmMode);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetArmModePartSetInstant), null, new Type[] { typeof(object) }, SpHandler_PartitionArmMode);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetArmModePartSetNight), null, new Type[] { typeof(object) }, SpHandler_PartitionArmMode);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetArmModeDisarmed), null, new Type[] { typeof(object) }, SpHandler_PartitionArmMode);
							// The seven clear-alarm entries (All, Always, Fire, Intruder, Panic,
							// Tamper, Technical) share SpHandler_PartitionClearAlarm in the same
							// way as the arm-mode group, so adding an alarm category means adding
							// both a suffix entry here and a matching case wherever that handler
							// tells the suffixes apart.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearAlarmAll), null, new Type[] { typeof(object) }, SpHandler_PartitionClearAlarm);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearAlarmAlways), null, new Type[] { typeof(object) }, SpHandler_PartitionClearAlarm);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearAlarmFire), null, new Type[] { typeof(object) }, SpHandler_PartitionClearAlarm);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearAlarmIntruder), null, new Type[] { typeof(object) }, SpHandler_PartitionClearAlarm);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearAlarmPanic), null, new Type[] { typeof(object) }, SpHandler_PartitionClearAlarm);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearAlarmTamper), null, new Type[] { typeof(object) }, SpHandler_PartitionClearAlarm);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearAlarmTechnical), null, new Type[] { typeof(object) }, SpHandler_PartitionClearAlarm);
							// Clearing releases and clearing troubles each have a handler of their
							// own, unlike the grouped commands around them.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearReleases), null, new Type[] { typeof(object) }, SpHandler_PartitionClearReleases);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ClearTroubles), null, new Type[] { typeof(object) }, SpHandler_PartitionClearTroubles);
							// Omit and Unomit form a pair on SpHandler_PartitionSetOmitState, and
							// the two lines after them pair Bypass with Normal on
							// SpHandler_PartitionSetBypassState; each pair sets one state in two
							// directions through a single handler.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetOmitStateOmit), null, new Type[] { typeof(object) }, SpHandler_PartitionSetOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetOmitStateUnomit), null, new Type[] { typeof(object) }, SpHandler_PartitionSetOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetBypassStateBypass), null, new Type[] { typeof(object) }, SpHandler_PartitionSetBypassState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetBypassStateNormal), null, new Type[] { typeof(object) }, SpHandler_PartitionSetBypassState);
							// Alarm silence has one entry and its own handler, with no counterpart
							// to undo it in this block.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetAlarmSilence), null, new Type[] { typeof(object) }, SpHandler_PartitionSetAlarmSilence);
							// Walk test start and stop are both routed to
							// SpHandler_PartitionSetWalkTest, the last shared pair among the
							// partition commands.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetWalkTestStart), null, new Type[] { typeof(object) }, SpHandler_PartitionSetWalkTest);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetWalkTestStop), null, new Type[] { typeof(object) }, SpHandler_PartitionSetWalkTest);


							// partition state
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_AlarmState), typeof(bool));
							// The general AlarmState group is the plain AlarmState entry followed
							// by six categories: Always, Fire, Intruder, Panic, Tamper and
							// Technical.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_AlarmStateAlways), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_AlarmStateFire), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_AlarmStateIntruder), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_AlarmStatePanic), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_AlarmStateTamper), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_AlarmStateTechnical), typeof(bool));
							// The Local, Full and Silent alarm groups that follow each repeat the
							// same six categories but, unlike the general group, have no plain
							// entry without a category.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_LocalAlarmStateAlways), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_LocalAlarmStateFire), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_LocalAlarmStateIntruder), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_LocalAlarmStatePanic), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_LocalAlarmStateTamper), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_LocalAlarmStateTechnical), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_FullAlarmStateAlways), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_FullAlarmStateFire), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_FullAlarmStateIntruder), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_FullAlarmStatePanic), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_FullAlarmStateTamper), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_FullAlarmStateTechnical), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SilentAlarmStateAlways), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SilentAlarmStateFire), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SilentAlarmStateIntruder), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SilentAlarmStatePanic), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SilentAlarmStateTamper), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SilentAlarmStateTechnical), typeof(bool));
							// Trouble flags: one overall TroubleState plus Informational and one
							// flag for each set or unset operation that a trouble can prevent
							// (PartSet, PartSetNight, FullSet, Unset).
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_TroubleState), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_TroubleStateInformational), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_TroubleStatePreventPartSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_TroubleStatePreventPartSetNight), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_TroubleStatePreventFullSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_TroubleStatePreventUnset), typeof(bool));
							// Release flags follow the same shape as the trouble flags: an overall
							// entry, Informational, and one prevent flag each for Unset, PartSet,
							// PartSetNight and FullSet.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReleasesState), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReleasesStateInformational), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReleasesStatePreventUnset), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReleasesStatePreventPartSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReleasesStatePreventPartSetNight), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReleasesStatePreventFullSet), typeof(bool));
							// Single omit and bypass flags for the partition as a whole; the omit
							// and bypass commands registered above have no other values of their
							// own in this block.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_OmitState), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_BypassState), typeof(bool));
							// Four readiness flags, one for each operation: Unset, PartSet,
							// PartSetNight and FullSet.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReadyStateReadyForUnset), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReadyStateReadyForPartSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReadyStateReadyForPartSetNight), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_ReadyStateReadyForFullSet), typeof(bool));
							// The only string-typed entry in the partition block. The SetState*
							// entries after it are separate bool flags under their own names, one
							// per set mode, including Default, Any and the two Force variants,
							// which have no command counterpart among the arm-mode entries above.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetState), typeof(string));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStateDefault), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStateAny), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStateUnset), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStatePartSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStatePartSetInstant), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStatePartSetNight), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStateFullSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStateFullSetMax), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStateForcePartSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SetStateForceFullSet), typeof(bool));
							// Output indicators for the partition: local sounder, external sounder
							// and external flasher, each as its own bool entry.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SounderLocal), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_SounderExternal), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_FlasherExternal), typeof(bool));
							// Walk-test state is a value entry that sits beside the walk test
							// start and stop commands registered earlier in this branch.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_WalkTestState), typeof(bool));
                            // The suffix constant is used with the spelling it has in the
                            // constants class.
                            Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionsChannelName(hwChannel, SpNameSuffix_Maintenence), typeof(bool));
                            
                            // Ends the partition block; a partition channel never receives any of
                            // the member or device entries below, though the door check after the
                            // switch still runs for it.
                            break;

                        // Member entries are named from both the member channel and rootChannel,
                        // the owner resolved before the switch. Unlike the Device sub-cases below,
                        // which look the owner up again and skip everything when it is null, this
                        // branch passes rootChannel to the name builder as it is.
                        case ClassTypes.PartitionMember:
							// SPs for methods for all partition members
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberBypassStateBypass), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberBypassState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberBypassStateNormal), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberBypassState);
							// Seven omit variants, from Override down to OmitWhenFullset, all go
							// to SpHandler_PartitionMemberOmitState, which must handle every one
							// of these suffixes through the same delegate.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberOmitOverride), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberOmitNoOverride), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberOmit), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberUnOmit), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberOmitWhenUnset), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberOmitState);
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartitionMemberOmitWhenFullset), null, new Type[] { typeof(object) }, SpHandler_PartitionMemberOmitState);

							// SPs for methods and for members of reporing memberss including acccess peripherals
							if (hwChannel.ClassName == ClassNames.AccessPoint)
							{
								// Range test start and stop share SpHandler_AccessPointRangeTest;
								// these are the only command entries in the access-point block,
								// and the rest of it is bool values.
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessPoint_RangeTestStart), null, new Type[] { typeof(object) }, SpHandler_AccessPointRangeTest);
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessPoint_RangeTestStop), null, new Type[] { typeof(object) }, SpHandler_AccessPointRangeTest);

								// AlarmStateSingle, Lockout and the four triggers for fail
								// attempt, MPA timeout, valid user and invalid user open a run of
								// bool entries for each access-point event.
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AlarmStateSingle), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_Lockout), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_FailAttemptTrigger), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_MpaTimeoutTrigger), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_UserValidTrigger), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_UserInvalidTrigger), typeof(bool));
								// Access granted is registered once as a general trigger and again
								// for each kind it distinguishes: Normal, Duress and Mpa.
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessGrantedTrigger), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessGrantedTriggerNormal), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessGrantedTriggerDuress), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessGrantedTriggerMpa), typeof(bool));
								// Access denied follows the same layout: a general trigger, then
								// one bool per denial reason from APBError to WrongToken, one
								// entry for each reason suffix.
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTrigger), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerAPBError), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerDoorLocking), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerGroupDisabled), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerInputTimeout), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerModeDisabled), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerMPAError), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoAccessPoint), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoDoorCode), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoGroup), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoMacro), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoMatch), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoPartition), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoReadyState), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerNoScheduleActive), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerPartitionFullSet), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerUnknown), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerUserDifferent), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerUserDisabled), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerUserExpired), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerUserNotActiveYet), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AccessDeniedTriggerWrongToken), typeof(bool));
								// The access-point block ends with granted and denied pairs for
								// four operations: FullSet, PartSet, Unset and Macro.
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_FullSetGranted), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_FullSetDenied), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartSetGranted), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_PartSetDenied), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_UnsetGranted), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_UnsetDenied), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_MacroGranted), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_MacroDenied), typeof(bool));
							}

							// SPs for normal reporting memberss including acccess peripherals
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_TroubleStateSingle), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_ReleasesStateSingle), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_BypassState), typeof(bool));
							// The omit flags mirror the omit commands registered at the top of
							// this branch (Omit, UnOmit, OmitAlways, Override, OmitWhenUnset,
							// OmitWhenFullSet, OmitWhenUnsetOrPartialSet), but are value entries
							// with names of their own.
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_OmitStateOmit), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_OmitStateUnOmit), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_OmitStateOmitAlways), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_OmitStateOverride), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_OmitStateOmitWhenUnset), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_OmitStateOmitWhenFullSet), typeof(bool));
							Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet), typeof(bool));

							// Aux outputs get alarm flags on top of the common set: the plain
							// AlarmState plus five categories. There is no Always category here,
							// unlike the partition alarm group, and the names come from the member
							// name builder, not the partitions one.
							if (hwChannel.ClassName == ClassNames.AuxOutput)
							{
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AlarmState), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AlarmStateFire), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AlarmStatePanic), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AlarmStateIntruder), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AlarmStateTamper), typeof(bool));
								Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPartitionMemberChannelName(hwChannel, rootChannel, SpNameSuffix_AlarmStateTechnical), typeof(bool));
							}


							// Leaves the member branch, so a member does not fall through into the
							// device handling; the door block after the switch still runs.
							break;
						// Device channels are split again by ClassName in a nested switch without
						// a default, so a device class not listed below registers no entries here.
						case ClassTypes.Device:

							switch (hwChannel.ClassName)
							{
								// SPs for Peripheral class
								case ClassNames.Peripheral:
									// Peripheral names use hwChannel only. The LED test start and
									// stop share SpHandler_PeripheralStartStopLedTest, and walk
									// test start and stop share
									// SpHandler_PeripheralStartStopWalkTest.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PeripheralStartLedTest), null, new Type[] { typeof(object) }, SpHandler_PeripheralStartStopLedTest);
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PeripheralStopLedTest), null, new Type[] { typeof(object) }, SpHandler_PeripheralStartStopLedTest);
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PeripheralStartWalkTest), null, new Type[] { typeof(object) }, SpHandler_PeripheralStartStopWalkTest);
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PeripheralStopWalkTest), null, new Type[] { typeof(object) }, SpHandler_PeripheralStartStopWalkTest);

									// The identifier and version-detail entries are typed as
									// string, from Uid through ConfigPanelState.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_IdentifiersUid), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_IdentifiersName), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_IdentifiersDescription), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_IdentifiersSerial), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VersionDetailsExecutableVersion), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VersionDetailsConfigId), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VersionDetailsConfigTimeStamp), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VersionDetailsConfigCompatibleExecutable), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VersionDetailsConfigChangeCounter), typeof(string));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VersionDetailsConfigPanelState), typeof(string));
									// The only uint entry in the method; ConfigRemoteClient is
									// typed differently from the string version details around it.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VersionDetailsConfigRemoteClient), typeof(uint));
									// Update progress is an overall UpdateState flag plus one bool
									// per phase or outcome: Preparing, InProgress,
									// RestartRequired, Finished, Abort and Error.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UpdateState), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UpdateStatePreparing), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UpdateStateInProgress), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UpdateStateRestartRequired), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UpdateStateFinished), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UpdateStateAbort), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UpdateStateError), typeof(bool));
									// From here to the end of the peripheral case every entry is a
									// bool fault or condition flag, each with its own suffix
									// constant. Some suffix constants are spelled as they stand in
									// the constants class.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_TamperState), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_CoverContactRemoved), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_Masked), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_CommunicationError), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_SignalStrengthToLow), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_JamSignal), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PowerLoss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_LowAccu), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_LowBattery), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_RamError), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_RomError), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_BootloaderError), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_FirmwareIncompatible), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_WalkTestFailure), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_CrcFailure), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_WireFault), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_GereralFault), typeof(bool));
									// Power, accumulator, battery and voltage faults have separate
									// flags for each source, so the Extern1 to Extern3 voltages
									// each get a Low and a Loss entry.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PowerLossDelayed), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PowerLossDelayedHigh), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_EarthGroundFailure), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_LowAccuDelayed), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_LowAccu2), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_LowAccu2Delayed), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_Accu1Bad), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_Accu2Bad), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_Accu1Loss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_Accu2Loss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_BatteryLoss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_BatteryOverload), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_BatteryOverTemperature), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_ElectricCurrentBig), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_PowerSupplyUnitLoss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltagePanelLow), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltageExtern1Low), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltageExtern2Low), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltageExtern3Low), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltagePanelLoss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltageExtern1Loss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltageExtern2Loss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_VoltageExtern3Loss), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_AccuTest), typeof(bool));
									// Network and interface faults, one flag each: Wi-Fi, WAN,
									// LAN, Z-Wave, audio and USB OTG, then the cellular, reporting
									// and downloader failures.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_WifiFault), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_WanFault), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_LanFault), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_ZwaveFault), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_AudioFault), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_UsbotgFault), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_CallularFailure), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_ReportingFailure), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_DownloaderFailure), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_DoorLockingError), typeof(bool));
									// Sensing, head and cell condition flags appear in the
									// peripheral block here and nowhere else in the method.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_HighSense), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_LowSense), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_WrongHead), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_CellTrouble), typeof(bool));
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_CellEndOfLife), typeof(bool));
									// The peripheral case also carries a walk-test state value,
									// next to the walk test commands registered at its top.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPeripheralChannelName(hwChannel, SpNameSuffix_WalkTestState), typeof(bool));
									break;

								// SPs for InputBlock class
								case ClassNames.InputBlock:
									{
										// The owner is looked up again here rather than reusing
										// rootChannel; it is the same GetChannel(hwChannel.Owner)
										// call. When it returns null, the whole input block is
										// skipped and the channel gets no input entries at all.
										var rootChannelOfInput = GetChannel(hwChannel.Owner);

										if (rootChannelOfInput != null)
										{
											// Input commands: clear releases has its own handler,
											// while the Normal and Release states share
											// SpHandler_InputSetReleaseState, so that handler
											// works out which of the two was requested.
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_InputClearReleases), null, new Type[] { typeof(object) }, SpHandler_InputClearReleases);
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_InputReleaseStateNormal), null, new Type[] { typeof(object) }, SpHandler_InputSetReleaseState);
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_InputReleaseStateRelease), null, new Type[] { typeof(object) }, SpHandler_InputSetReleaseState);

											// Eight input value flags, all bool: single release
											// state, omit, bypass, tamper, overall trouble, short
											// circuit, circuit break and walk-test state.
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_ReleasesStateSingle), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_OmitState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_BypassState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_TamperState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_TroubleState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_TroubleShortCirquit), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_TroubleCircuitBreak), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromInputChannelName(hwChannel, rootChannelOfInput, SpNameSuffix_WalkTestState), typeof(bool));
										}
									}
									break;

								// SPs for OutputBlock
								case ClassNames.OutputBlock:
									{
										// Outputs use the same owner null check as inputs; a null
										// owner means no output entries are registered.
										var rootChannelOfOutput = GetChannel(hwChannel.Owner);

										if (rootChannelOfOutput != null)
										{
											// The output Normal and Release commands share
											// SpHandler_OutputSetReleaseState. Outputs have no
											// clear-releases command, unlike inputs.
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromOutputChannelName(hwChannel, rootChannelOfOutput, SpNameSuffix_OutputReleaseStateNormal), null, new Type[] { typeof(object) }, SpHandler_OutputSetReleaseState);
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromOutputChannelName(hwChannel, rootChannelOfOutput, SpNameSuffix_OutputReleaseStateRelease), null, new Type[] { typeof(object) }, SpHandler_OutputSetReleaseState);

											// An output carries only two value flags: omit and
											// single release state.
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromOutputChannelName(hwChannel, rootChannelOfOutput, SpNameSuffix_OmitState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromOutputChannelName(hwChannel, rootChannelOfOutput, SpNameSuffix_ReleasesStateSingle), typeof(bool));
										}
									}
									break;

								// SPs for PIR
								case ClassNames.Pir:
									{
										// PIR channels need a resolved owner like the other
										// sub-cases, but register value entries only, with no
										// command entries or handlers.
										var rootChannelOfPir = GetChannel(hwChannel.Owner);

										if (rootChannelOfPir != null)
										{
											// Six bool flags for a PIR: single release state,
											// omit, bypass, tamper, single trouble state and
											// walk-test state.
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPirChannelName(hwChannel, rootChannelOfPir, SpNameSuffix_ReleasesStateSingle), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPirChannelName(hwChannel, rootChannelOfPir, SpNameSuffix_OmitState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPirChannelName(hwChannel, rootChannelOfPir, SpNameSuffix_BypassState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPirChannelName(hwChannel, rootChannelOfPir, SpNameSuffix_TamperState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPirChannelName(hwChannel, rootChannelOfPir, SpNameSuffix_TroubleStateSingle), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPirChannelName(hwChannel, rootChannelOfPir, SpNameSuffix_WalkTestState), typeof(bool));
										}
									}
									break;

								// SPs for Smoke
								case ClassNames.Smoke:
									{
										// Smoke detectors also skip the whole block when the owner
										// lookup returns null.
										var rootChannelOfSmoke = GetChannel(hwChannel.Owner);

										if (rootChannelOfSmoke != null)
										{
											// Clear releases is the only smoke-detector command
											// and has its own handler,
											// SpHandler_SmokeDetectorClearReleases.
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromSmokeDetectorChannelName(hwChannel, rootChannelOfSmoke, SpNameSuffix_SmokeDetectorClearReleases), null, new Type[] { typeof(object) }, SpHandler_SmokeDetectorClearReleases);

											// Five smoke value flags; TestState takes the place
											// that walk-test state has on PIRs and inputs.
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromSmokeDetectorChannelName(hwChannel, rootChannelOfSmoke, SpNameSuffix_ReleasesStateSingle), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromSmokeDetectorChannelName(hwChannel, rootChannelOfSmoke, SpNameSuffix_OmitState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromSmokeDetectorChannelName(hwChannel, rootChannelOfSmoke, SpNameSuffix_BypassState), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromSmokeDetectorChannelName(hwChannel, rootChannelOfSmoke, SpNameSuffix_TroubleStateSingle), typeof(bool));
											Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromSmokeDetectorChannelName(hwChannel, rootChannelOfSmoke, SpNameSuffix_TestState), typeof(bool));
										}
									}
									break;

								// SPs for macro
								case ClassNames.Macro:
									// Macro names come from hwChannel alone, without an owner.
									// Disable, EnableForUser and EnableForUserAndProcesses share
									// SpHandler_MacroEnableDisable, so that one handler covers
									// three distinct enable levels.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromMacroChannelName(hwChannel, SpNameSuffix_MacrosDisable), null, new Type[] { typeof(object) }, SpHandler_MacroEnableDisable);
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromMacroChannelName(hwChannel, SpNameSuffix_MacrosEnableForUser), null, new Type[] { typeof(object) }, SpHandler_MacroEnableDisable);
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromMacroChannelName(hwChannel, SpNameSuffix_MacrosEnableForUserAndProcesses), null, new Type[] { typeof(object) }, SpHandler_MacroEnableDisable);
									// Start and stop share SpHandler_MacroStartStop.
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromMacroChannelName(hwChannel, SpNameSuffix_MacrosStart), null, new Type[] { typeof(object) }, SpHandler_MacroStartStop);
									Base.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromMacroChannelName(hwChannel, SpNameSuffix_MacrosStop), null, new Type[] { typeof(object) }, SpHandler_MacroStartStop);
									break;
							}
							// Leaves the outer Device case once the nested switch is done, whether
							// or not a ClassName matched.
							break;
					} 

					// SPs for doors, once per assigned access point
					if (hwChannel.ClassName == ClassNames.Door)
					{
						// Both access-point references are resolved before either is used. Either
						// lookup may return null, and each is then checked on its own.
						var accessPoint1 = GetChannel(hwChannel.AP1);
						var accessPoint2 = GetChannel(hwChannel.AP2);

						// Example: AP1 resolves to channel A whose owner resolves to R, and AP2
						// resolves to null; AddDoorSps runs once, with the door, A and R, and the
						// second block is skipped.
						if (accessPoint1 != null)
						{
							// The owner of the access point is passed to AddDoorSps without a null
							// check of its own; only the access point itself is checked.
							var rootChannelOfAccessPoint1 = GetChannel(accessPoint1.Owner);
							// AddDoorSps is given the access point and its owner, so a door with
							// both access points resolved gets one set for each, named from that
							// access point.
							AddDoorSps(hwChannel, accessPoint1, rootChannelOfAccessPoint1);
						}

						// Checked separately from AP1, so a door with only AP2 resolved still gets
						// its entries for that one access point.
						if (accessPoint2 != null)
						{
							var rootChannelOfAccessPoint2 = GetChannel(accessPoint2.Owner);
							AddDoorSps(hwChannel, accessPoint2, rootChannelOfAccessPoint2);
						}
					}
				}
				catch (Exception)
				{
					// The exception object is dropped and only the channel name is traced. The
					// loop then moves on to the next channel, and any entries this channel
					// registered before the throw stay in place.
					SimpleTrace.Error($"Error creating SPs for channel {hwChannel.Name}");
				}
            }
        }
    }
}
