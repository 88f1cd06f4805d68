/*
 * Brings the shared property bag, and the network through the communication facade, in line with a
 * fresh list of Torrito channels, with oldList as the record of channels that already have points.
 * Trim works in a fixed order. It first deletes every point of channels that have left.
 * CompareListsAndUpdateEqualSharedProperties then copies new data into matching old candidates and
 * renames their points when a channel's name changed. Last, Trim creates points for channels
 * oldList did not yet hold. Every point name is derived from a channel's DeviceTypeRaw, its Name
 * and a suffix key, and RemoveSp turns each failed deletion into a trace message.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Torrito;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.Torrito
{
    /// <summary>
    /// Holds no state. All work happens in the static Trim and its two private helpers, so each
    /// call depends only on the arguments passed in and on the bag and lists it changes in place.
    /// </summary>
    public class TorritoChannelSharedPropertyCandidateListTrimmer 
    {

        /// <summary>
        /// Applies one round of channel changes to the bag, the network and oldList. The handler
        /// arguments are only attached to writable action points of newly created channels. Every
        /// candidate in both lists is cast to TorritoChannel, and nothing in Trim catches
        /// exceptions. A failing cast or a throwing bag call stops the round there: earlier steps
        /// stay applied and later ones are not run. Point names must be built from the same three
        /// inputs in every step, or lookups by name find nothing.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
         ISharedPropertyBag spbag,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_Power,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_Light,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_Ventilation,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_VentilationGeneric,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProcessAction,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProcessActionGeneric,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProramId,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProramIdGeneric,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_SetName,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_StartTimeHour,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_StartTimeMinute,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_StartTimeTrigger,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_TargetTemperatureZone,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_TargetTemperatureTemp,
         SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_TargetTemperatureTrigger,
         ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            // Filled by the comparison step with channels of newList that oldList does not
            // contain. It stays empty until that call returns, which is why point creation has to
            // come after it.
            List<ISharedPropertyCandidate> NewSystemCandidates = new List<ISharedPropertyCandidate>();
            // Seeded with the channels to delete. The comparison step appends to this same list,
            // so it is only called after the foreach below has ended; appending to a List while a
            // foreach walks it would throw InvalidOperationException.
            List<ISharedPropertyCandidate> RemoveSystemCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveSystemCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Walks a separate List rather than oldList itself, so removing each candidate from
            // oldList at the end of the body does not touch the sequence being iterated. Every
            // channel goes through the same fixed set of removals, plus one removal per entry of
            // each of its three action lists.
            foreach (ISharedPropertyCandidate cand in RemoveSystemCandidates)
            {
                // The double cast through object is needed because ISharedPropertyCandidate and
                // TorritoChannel are not directly convertible at compile time. A candidate that is
                // not a TorritoChannel throws InvalidCastException here.
                TorritoChannel channel = (TorritoChannel)(object)(cand);
                // Each name comes from HelperFunctions.GetSpNameFromChannelName with the channel's
                // DeviceTypeRaw, its Name and a suffix key. It has to be built exactly as when the
                // point was created, or RemoveSp finds nothing and only traces an error. RemoveSp
                // deletes the network copy first and then the bag entry.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixDeviceName"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixFabNumber"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixFabIndex"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixTechType"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixMatNumber"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixSwIds"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixComModuleTechType"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixComModuleVersion"));
                // Removal order differs from creation order in places, for example the
                // ProgramIdLocalized name. That has no effect, because each RemoveSp call looks
                // its own name up on its own and no call depends on an earlier one.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramIdRaw"));
                // One bool point per StateStatus suffix key. The numbers inside the keys are part
                // of the key strings. This set has to stay equal to the set created for new
                // channels, or some points outlive their channel.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus1_Off"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus2_On"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus3_Programmed"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus4_ProgrammedWaitForStart"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus5_Running"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus6_Pause"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus7_EndProgrammed"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus8_Failure"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus9_ProgramInterrupted"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus10_Idle"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus11_RinseHold"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus12_Service"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus13_Superfreezing"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus14_Supercooling"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus15_Superheating"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus146_SuperfreezingSupercooling"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus255_NotConnected"));
                // Raw and Localized pairs for status, program type and program phase. Raw and
                // Localized are separate points, created with different types, so both names have
                // to be removed.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramIdLocalized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatusRaw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatusLocalized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramTypeRaw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramTypeLocalized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramPhaseRaw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramPhaseLocalized"));
                // Time points. RemainingTime and EllapsedTime each have a TimeSpan point and an
                // int TotalMinutes companion, and StartTime is a DateTime point. Removal goes by
                // name only, so the types play no part here.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemainingTime"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemainingTimeTotalMinutes"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStartTime"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEllapsedTime"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEllapsedTimeTotalMinutes"));
                // TargetTemperature1 to 3 and, in the next block, Temperature1 to 3 each have Raw,
                // Localized and Unit points. That gives eighteen names across the two blocks.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature1Raw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature1Localized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature1Unit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature2Raw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature2Localized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature2Unit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature3Raw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature3Localized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature3Unit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature1Raw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature1Localized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature1Unit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature2Raw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature2Localized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature2Unit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature3Raw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature3Localized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature3Unit"));
                // Signal, remote and device light flags, all created as bool points for new
                // channels.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSignalInfo"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSignalFailure"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSignalDoor"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemoteControl"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemoteSmartGrid"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemoteMobileStart"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateDeviceLight"));
                // SpinningSpeed has Raw, Localized and Unit names. DryingStep and VentilationStep
                // have only Raw and Localized.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSpinningSpeedRaw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSpinningSpeedLocalized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSpinningSpeedUnit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateDryingStepRaw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateDryingStepLocalized"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateVentilationStepRaw"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateVentilationStepLocalized"));
                // BatteryLevel was created as a byte point and the EcoFeedback forecasts as float
                // points. As elsewhere, only the name matters for removal.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateBatteryLevel"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackWaterForecast"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackEnergyForecast"));

                // Indices 0 to 4 give five plate steps, each with a Raw and a Localized name, so
                // this loop tries ten removals. The bound must stay equal to the ones used when
                // creating and renaming points, or plate points are left behind or missed.
                for (int i = 0; i < 5; i++)
                {
                    // The index overload of the name builder takes i as an extra argument, so each
                    // plate step yields its own name.
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStatePlateStepRaw", i));
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStatePlateStepLocalized", i));
                }

                // Action names are removed without asking SupportsAction, whereas creation adds
                // each group only for supported actions. For an action the channel never had, no
                // point carries that name and RemoveSp just traces an error and returns, so the
                // sequence goes on.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionDeviceName"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable"));
                // Each action group has a main point plus an Available and a NotAvailable bool
                // point, and all three names are tried.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPower"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPowerAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPowerNotAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLight"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLightAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLightNotAvailable"));
                // The generic ventilation point is removed first, then the per-step points built
                // from the channel's current step list.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilation"));
                // One removal per entry of ActionsVentilationSteps. Example: steps {1, 2, 3} give
                // three extra removals and an empty list gives none. The list read here is the one
                // on the removed channel object.
                foreach (int actventilationstep in channel.ActionsVentilationSteps)
                {
                    // GetVentilationChannelName builds the per-step name from the device type, the
                    // channel name and the step value, the same inputs creation uses for that
                    // point.
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetVentilationChannelName(channel.DeviceTypeRaw, channel.Name, actventilationstep));
                }
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilationAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilationNotAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcess"));
                // Same layout for process actions: one removal per value in ActionsProcessActions,
                // named through GetProcessActionSpNameFromChannelName.
                foreach (int actprocess in channel.ActionsProcessActions)
                {
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetProcessActionSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, actprocess));
                }
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcessAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcessNotAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogram"));
                // And for program ids: one removal per entry of ActionsProgramId, named through
                // GetProgramIdSpNameFromChannelName. The group's fixed keys are spelled with
                // Pogram, and only that exact spelling matches the created points.
                foreach (int actprogramid in channel.ActionsProgramId)
                {
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetProgramIdSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, actprogramid));
                }
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogramAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogramNotAvailable"));
                // TargetTemperature has three writable points (Zone, Temp, Trigger) and two bool
                // status points, so five names are tried.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureZone"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTemp"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTrigger"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable"));
                // The StartTime points belong to the ProgramStart action at creation: Hour, Minute
                // and Trigger plus the two status points, again five names.
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeHour"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeMinute"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTrigger"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerAvailable"));
                RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable"));

                // Dropping the channel from oldList after its points are handled means the
                // comparison step, which walks oldList, never sees it. A later Trim call will not
                // treat it as existing either. This runs even when some RemoveSp calls failed,
                // because RemoveSp catches every exception.
                oldList.RemoveCandidate(cand);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList,
                NewSystemCandidates, RemoveSystemCandidates, spbag, cfac, delcompid);

            // Creates the full point set for each channel oldList did not contain. Every new
            // channel gets 87 fixed points (77 single points plus ten plate-step points), then the
            // action groups it supports. Example: a channel with Power and with Ventilation steps
            // {1, 2, 3} gets 87 + 3 + (3 + 3) = 96 points.
            foreach (ISharedPropertyCandidate cand in NewSystemCandidates)
            {
                // Same cast as in the removal loop. Here a non-TorritoChannel candidate throws
                // after removals and renames have already been applied.
                TorritoChannel channel = (TorritoChannel)(object)(cand);

                // Identity and state points get a value type in the third argument and null for
                // the accepted-input types and the handler. The delcompid delegate is passed along
                // with every point.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixDeviceName"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixFabNumber"), typeof(string), null, null, null);
                // FabIndex and MatNumber are created as int points, while the other identification
                // points are strings. Values written to a point have to match the type given here.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixFabIndex"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixTechType"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixMatNumber"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixSwIds"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixComModuleTechType"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixComModuleVersion"), typeof(string), null, null, null);
                // ProgramIdRaw is created as a string point, while StatusRaw, ProgramTypeRaw and
                // ProgramPhaseRaw are int.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramIdRaw"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramIdLocalized"), typeof(string), null, null, null);
                // StatusRaw is int and StatusLocalized string, the same Raw and Localized split
                // used throughout the set.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatusRaw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatusLocalized"), typeof(string), null, null, null);
                // Seventeen bool points follow, one per StateStatus suffix key, matching the
                // seventeen status names removed for departing channels.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus1_Off"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus2_On"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus3_Programmed"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus4_ProgrammedWaitForStart"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus5_Running"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus6_Pause"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus7_EndProgrammed"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus8_Failure"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus9_ProgramInterrupted"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus10_Idle"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus11_RinseHold"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus12_Service"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus13_Superfreezing"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus14_Supercooling"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus15_Superheating"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus146_SuperfreezingSupercooling"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStatus255_NotConnected"), typeof(bool), null, null, null);
                // ProgramType and ProgramPhase each get an int Raw point and a string Localized
                // point.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramTypeRaw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramTypeLocalized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramPhaseRaw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateProgramPhaseLocalized"), typeof(string), null, null, null);
                // RemainingTime is a TimeSpan point with an int TotalMinutes companion. The
                // EllapsedTime pair below follows the same pattern.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemainingTime"), typeof(TimeSpan), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemainingTimeTotalMinutes"), typeof(int), null, null, null);
                // StartTime is the only DateTime point in the set.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateStartTime"), typeof(DateTime), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEllapsedTime"), typeof(TimeSpan), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEllapsedTimeTotalMinutes"), typeof(int), null, null, null);
                // Three target temperature zones and three temperature zones, each with an int Raw
                // point and string Localized and Unit points: eighteen points in all.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature1Raw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature1Localized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature1Unit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature2Raw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature2Localized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature2Unit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature3Raw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature3Localized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTargetTemperature3Unit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature1Raw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature1Localized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature1Unit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature2Raw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature2Localized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature2Unit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature3Raw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature3Localized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateTemperature3Unit"), typeof(string), null, null, null);
                // Signal, remote and device light states are plain bool points.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSignalInfo"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSignalFailure"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSignalDoor"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemoteControl"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemoteMobileStart"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateRemoteSmartGrid"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateDeviceLight"), typeof(bool), null, null, null);
                // SpinningSpeed follows the int Raw, string Localized, string Unit pattern.
                // DryingStep and VentilationStep have only Raw and Localized.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSpinningSpeedRaw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSpinningSpeedLocalized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateSpinningSpeedUnit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateDryingStepRaw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateDryingStepLocalized"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateVentilationStepRaw"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateVentilationStepLocalized"), typeof(string), null, null, null);
                // BatteryLevel is the only byte point in the set.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateBatteryLevel"), typeof(byte), null, null, null);
                // Current water and energy consumption each have a string unit point and an int
                // value point.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"), typeof(int), null, null, null);
                // The two EcoFeedback forecasts are the only float points.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackWaterForecast"), typeof(float), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStateEcoFeedbackEnergyForecast"), typeof(float), null, null, null);

                // Five plate steps, i = 0 to 4, each with an int Raw and a string Localized point,
                // ten points in total. The removal loop and the rename lists use the same bound.
                for (int i = 0; i < 5; i++)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStatePlateStepRaw", i), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "SpNameSuffixStatePlateStepLocalized", i), typeof(string), null, null, null);
                }

                // Action groups are only created for actions the channel reports through
                // SupportsAction, so a channel without SetDeviceName never gets these three
                // points. A group's writable point gets null as value type, a one-element Type
                // array naming what it accepts, and a handler passed into Trim. Its Available and
                // NotAvailable companions are plain bool points.
                if (channel.SupportsAction(Definitions.Torrito.Actions.SetDeviceName))
                {
                    // The device name point accepts a string, and its handler is
                    // SPHandler_SetName.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionDeviceName"), null, new Type[] { typeof(string) }, SPHandler_SetName, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable"), typeof(bool), null, null, null);
                }
                // Power accepts a bool, and its handler is SPHandler_Power.
                if (channel.SupportsAction(Definitions.Torrito.Actions.Power))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPower"), null, new Type[] { typeof(bool) }, SPHandler_Power, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPowerAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPowerNotAvailable"), typeof(bool), null, null, null);
                }
                // Light also accepts a bool, and its handler is SPHandler_Light.
                if (channel.SupportsAction(Definitions.Torrito.Actions.Light))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLight"), null, new Type[] { typeof(bool) }, SPHandler_Light, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLightAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLightNotAvailable"), typeof(bool), null, null, null);
                }
                // Ventilation creates a generic point plus one point per entry of
                // ActionsVentilationSteps. Example: steps {1, 2} give the generic point, two step
                // points and two status points, five in all.
                if (channel.SupportsAction(Definitions.Torrito.Actions.Ventilation))
                {
                    // The generic point accepts an int and gets SPHandler_VentilationGeneric.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilation"), null, new Type[] { typeof(int) }, SPHandler_VentilationGeneric, null);
                    foreach (int actventilationstep in channel.ActionsVentilationSteps)
                    {
                        // Each step point accepts object, and all of them share
                        // SPHandler_Ventilation. Their names come from GetVentilationChannelName,
                        // which the removal and rename steps also use.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetVentilationChannelName(channel.DeviceTypeRaw, channel.Name, actventilationstep), null, new Type[] { typeof(object) }, SPHandler_Ventilation, null);
                    }
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilationAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilationNotAvailable"), typeof(bool), null, null, null);
                }
                // Process follows the ventilation layout: an int generic point with
                // SPHandler_ProcessActionGeneric, and one object point per entry of
                // ActionsProcessActions, all sharing SPHandler_ProcessAction.
                if (channel.SupportsAction(Definitions.Torrito.Actions.Process))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcess"), null, new Type[] { typeof(int) }, SPHandler_ProcessActionGeneric, null);
                    foreach (int actprocess in channel.ActionsProcessActions)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetProcessActionSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, actprocess), null, new Type[] { typeof(object) }, SPHandler_ProcessAction, null);
                    }
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcessAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcessNotAvailable"), typeof(bool), null, null, null);
                }
                // ProgramId follows it too: an int generic point with SPHandler_ProramIdGeneric,
                // and one object point per ActionsProgramId entry, all sharing SPHandler_ProramId.
                // The fixed keys of this group use the Pogram spelling.
                if (channel.SupportsAction(Definitions.Torrito.Actions.ProgramId))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogram"), null, new Type[] { typeof(int) }, SPHandler_ProramIdGeneric, null);
                    foreach (int actprogramid in channel.ActionsProgramId)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetProgramIdSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, actprogramid), null, new Type[] { typeof(object) }, SPHandler_ProramId, null);
                    }
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogramAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogramNotAvailable"), typeof(bool), null, null, null);
                }
                // TargetTemperature creates int Zone and Temp points and an object Trigger point,
                // each with its own handler, plus the two bool status points.
                if (channel.SupportsAction(Definitions.Torrito.Actions.TargetTemperature))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureZone"), null, new Type[] { typeof(int) }, SPHandler_TargetTemperatureZone, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTemp"), null, new Type[] { typeof(int) }, SPHandler_TargetTemperatureTemp, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTrigger"), null, new Type[] { typeof(object) }, SPHandler_TargetTemperatureTrigger, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable"), typeof(bool), null, null, null);
                }
                // The start time points hang on the ProgramStart action: int Hour and Minute
                // points, an object Trigger point and the two bool status points.
                if (channel.SupportsAction(Definitions.Torrito.Actions.ProgramStart))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeHour"), null, new Type[] { typeof(int) }, SPHandler_StartTimeHour, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeMinute"), null, new Type[] { typeof(int) }, SPHandler_StartTimeMinute, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTrigger"), null, new Type[] { typeof(object) }, SPHandler_StartTimeTrigger, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerAvailable"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable"), typeof(bool), null, null, null);
                }

                // The candidate goes into oldList only after all its points exist. The next Trim
                // call then matches it in the comparison step instead of creating its points
                // again.
                oldList.AddCandidate(cand);
            }
        }



        /// <summary>
        /// Deletes one point by internal name from the network and from the bag, and never lets an
        /// error escape. So the long run of calls in Trim always reaches its end for each channel,
        /// and the candidate is then removed from oldList. The candidate only supplies its name for
        /// the trace text.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // The lookup uses the same internal name string that the creation and rename steps
                // build.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);

                // Casting to object makes this a plain reference check against null, which skips
                // any == operator SharedProperty may define.
                if ((object)sp != null)
                {
                    // The network copy is deleted while the point is still in the bag. If
                    // DeleteSPFromNet throws, the catch below traces it and the bag entry is left
                    // in place.
                    cfac.DeleteSPFromNet(sp);
                    // The bag entry goes only after the network deletion has returned.
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing point is only traced. This happens for example for action names of
                    // actions the channel never supported, since Trim tries them all.
                    SimpleTrace.Error("Torrito Trimmer - Remove Error for channel "+candidate.GetName()+". SP not found: " + spName);
                }
            }
            catch(Exception e)
            {
                // An exception from the lookup, the network deletion or the bag removal ends up
                // here, traced with the point name, and the caller moves on to the next name.
                SimpleTrace.Error("Torrito Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Pairs each old candidate with its counterpart in newList and copies the new data into
        /// the old object. When the name changed, it renames every point of that channel. Unmatched
        /// old candidates go to RemoveCandidates, and newList entries missing from oldList go to
        /// NewCandidates. Renames whose target name is already taken are queued and handed to
        /// SharedPropertyCandidateUtils.SwapNames at the end. Kept channels only have their
        /// existing points renamed: this method adds or removes no points for them.
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by a point's current name, with a SwapCandidate holding the point id, that
            // name and the wanted name as value. Assigning through the indexer replaces an entry
            // with the same key instead of throwing.
            Hashtable renames = new Hashtable();

            // Walks oldList. Inside the loop only the candidates' contents change, never the list,
            // so the enumeration is not disturbed.
            IEnumerator enumOld = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumOld.MoveNext())
            {
                // Each entry is cast from object, because the non-generic enumerator yields
                // object.
                ISharedPropertyCandidate spOldCandidat = (ISharedPropertyCandidate)enumOld.Current;
                // GetCandidate looks up this old candidate's counterpart in newList. A null result
                // counts as no counterpart and sends the old candidate to RemoveCandidates.
                ISharedPropertyCandidate spNewCandidat = newList.GetCandidate(spOldCandidat);
                // The clone is taken before CopyFrom below changes spOldCandidat. oldChannel
                // therefore still holds the old name and the old action lists that the existing
                // points were created from.
                TorritoChannel oldChannel = (TorritoChannel)(object)((TorritoChannel)(object)spOldCandidat).Clone();
                // Casting null through object yields null without throwing, and newChannel is only
                // read when a counterpart was found.
                TorritoChannel newChannel = (TorritoChannel)(object)spNewCandidat;

                // Only a found counterpart leads to copying and renaming.
                if (spNewCandidat != null)
                {
                    // The old name is read before CopyFrom, which changes spOldCandidat. Read
                    // afterwards, both names could come out equal and the rename would never
                    // happen.
                    String slbeforeName = spOldCandidat.GetName();
                    String slafterName = spNewCandidat.GetName();
                    // The old candidate object stays in oldList and takes the new data, so oldList
                    // keeps its objects while their contents follow newList.
                    spOldCandidat.CopyFrom(spNewCandidat);

                    // String != compares contents. Example: a channel named A in oldList and B in
                    // newList enters this branch, while one whose name is unchanged skips it and
                    // its points keep their names.
                    if (slbeforeName != slafterName)
                    {
                        // actlist receives the existing names, built from the snapshot, and
                        // newlist the wanted names. Both are filled in the same order under the
                        // same conditions, so index i in one pairs with index i in the other.
                        StringList actlist = new StringList();
                        // A length or order mismatch between the two lists would pair a point with
                        // another point's new name, so any entry added to one list must be added
                        // to the other at the same place.
                        StringList newlist = new StringList();
                        // Fixed names come first: the same 77 identity and state suffix keys used
                        // when creating points.
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixDeviceName"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixFabNumber"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixFabIndex"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixTechType"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixMatNumber"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixSwIds"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixComModuleTechType"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixComModuleVersion"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateProgramIdRaw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateProgramIdLocalized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatusRaw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatusLocalized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus1_Off"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus2_On"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus3_Programmed"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus4_ProgrammedWaitForStart"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus5_Running"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus6_Pause"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus7_EndProgrammed"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus8_Failure"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus9_ProgramInterrupted"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus10_Idle"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus11_RinseHold"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus12_Service"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus13_Superfreezing"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus14_Supercooling"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus15_Superheating"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus146_SuperfreezingSupercooling"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStatus255_NotConnected"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateProgramTypeRaw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateProgramTypeLocalized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateProgramPhaseRaw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateProgramPhaseLocalized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateRemainingTime"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateRemainingTimeTotalMinutes"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateStartTime"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEllapsedTime"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEllapsedTimeTotalMinutes"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature1Raw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature1Localized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature1Unit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature2Raw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature2Localized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature2Unit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature3Raw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature3Localized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTargetTemperature3Unit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature1Raw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature1Localized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature1Unit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature2Raw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature2Localized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature2Unit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature3Raw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature3Localized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateTemperature3Unit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateSignalInfo"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateSignalFailure"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateSignalDoor"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateRemoteControl"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateRemoteSmartGrid"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateRemoteMobileStart"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateDeviceLight"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateSpinningSpeedRaw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateSpinningSpeedLocalized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateSpinningSpeedUnit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateDryingStepRaw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateDryingStepLocalized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateVentilationStepRaw"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateVentilationStepLocalized"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateBatteryLevel"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEcoFeedbackWaterForecast"));
                        actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStateEcoFeedbackEnergyForecast"));
                        // Plate steps 0 to 4 add ten more names, matching the creation loop.
                        for (int i = 0; i < 5; i++)
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStatePlateStepRaw", i));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "SpNameSuffixStatePlateStepLocalized", i));
                        }
                        // Action names are only included for actions oldChannel supports, the
                        // condition under which those points were created. Unsupported actions add
                        // no entries that would only produce warnings.
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.SetDeviceName))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionDeviceName"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable"));
                        }
                        // Every group here mirrors the creation code, so the entries follow
                        // exactly the points that exist for the old channel.
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Power))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionPower"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionPowerAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionPowerNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Light))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionLight"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionLightAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionLightNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Ventilation))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionVentilation"));
                            // Per-step names come from the snapshot's ActionsVentilationSteps, the
                            // list the existing step points were built from.
                            foreach (int actventilationstep in oldChannel.ActionsVentilationSteps)
                            {
                                actlist.Add(HelperFunctions.GetVentilationChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, actventilationstep));
                            }
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionVentilationAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionVentilationNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Process))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionProcess"));
                            foreach (int actprocess in oldChannel.ActionsProcessActions)
                            {
                                actlist.Add(HelperFunctions.GetProcessActionSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, actprocess));
                            }
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionProcessAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionProcessNotAvailable"));
                        }
                        // The program id block takes its per-id names from the snapshot's
                        // ActionsProgramId list.
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.ProgramId))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionPogram"));
                            foreach (int actprogramid in oldChannel.ActionsProgramId)
                            {
                                actlist.Add(HelperFunctions.GetProgramIdSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, actprogramid));
                            }
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionPogramAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionPogramNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.TargetTemperature))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureZone"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTemp"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTrigger"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable"));
                        }
                        // The last group in actlist; the matching block at the end of newlist must
                        // sit in the same place.
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.ProgramStart))
                        {
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionStartTimeHour"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionStartTimeMinute"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionStartTimeTrigger"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerAvailable"));
                            actlist.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.DeviceTypeRaw, oldChannel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable"));
                        }

                        // This list mirrors actlist entry for entry, using the new channel's name
                        // and the old channel's action lists, which match the existing points.
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixDeviceName"));
                        // Only the name inputs switch to newChannel from here on; the order
                        // follows actlist entry for entry.
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixFabNumber"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixFabIndex"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixTechType"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixMatNumber"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixSwIds"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixComModuleTechType"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixComModuleVersion"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateProgramIdRaw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateProgramIdLocalized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatusRaw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatusLocalized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus1_Off"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus2_On"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus3_Programmed"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus4_ProgrammedWaitForStart"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus5_Running"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus6_Pause"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus7_EndProgrammed"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus8_Failure"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus9_ProgramInterrupted"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus10_Idle"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus11_RinseHold"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus12_Service"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus13_Superfreezing"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus14_Supercooling"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus15_Superheating"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus146_SuperfreezingSupercooling"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStatus255_NotConnected"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateProgramTypeRaw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateProgramTypeLocalized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateProgramPhaseRaw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateProgramPhaseLocalized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateRemainingTime"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateRemainingTimeTotalMinutes"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateStartTime"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEllapsedTime"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEllapsedTimeTotalMinutes"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature1Raw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature1Localized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature1Unit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature2Raw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature2Localized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature2Unit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature3Raw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature3Localized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTargetTemperature3Unit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature1Raw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature1Localized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature1Unit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature2Raw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature2Localized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature2Unit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature3Raw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature3Localized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateTemperature3Unit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateSignalInfo"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateSignalFailure"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateSignalDoor"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateRemoteControl"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateRemoteSmartGrid"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateRemoteMobileStart"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateDeviceLight"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateSpinningSpeedRaw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateSpinningSpeedLocalized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateSpinningSpeedUnit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateDryingStepRaw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateDryingStepLocalized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateVentilationStepRaw"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateVentilationStepLocalized"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateBatteryLevel"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEcoFeedbackWaterForecast"));
                        newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStateEcoFeedbackEnergyForecast"));
                        // The same ten plate-step names, now under the new channel name.
                        for (int i = 0; i < 5; i++)
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStatePlateStepRaw", i));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "SpNameSuffixStatePlateStepLocalized", i));
                        }
                        // The condition still reads oldChannel, as in actlist, so both lists gain
                        // exactly the same entries here and stay aligned.
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.SetDeviceName))
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionDeviceName"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Power))
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionPower"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionPowerAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionPowerNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Light))
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionLight"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionLightAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionLightNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Ventilation))
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionVentilation"));
                            // Loops over oldChannel.ActionsVentilationSteps but builds each name
                            // with newChannel's device type and name. Example: old steps {1, 2}
                            // give two entries here, matching the two in actlist.
                            foreach (int actventilationstep in oldChannel.ActionsVentilationSteps)
                            {
                                newlist.Add(HelperFunctions.GetVentilationChannelName(newChannel.DeviceTypeRaw, newChannel.Name, actventilationstep));
                            }
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionVentilationAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionVentilationNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.Process))
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionProcess"));
                            foreach (int actprocess in oldChannel.ActionsProcessActions)
                            {
                                newlist.Add(HelperFunctions.GetProcessActionSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, actprocess));
                            }
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionProcessAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionProcessNotAvailable"));
                        }
                        // Program id names follow the same rule: the old id list with the new
                        // channel name.
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.ProgramId))
                        {

                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionPogram"));
                            // One entry per old program id, so the count matches actlist.
                            foreach (int actprogramid in oldChannel.ActionsProgramId)
                            {
                                newlist.Add(HelperFunctions.GetProgramIdSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, actprogramid));
                            }
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionPogramAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionPogramNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.TargetTemperature))
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureZone"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTemp"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTrigger"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable"));
                        }
                        if (oldChannel.SupportsAction(Definitions.Torrito.Actions.ProgramStart))
                        {
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionStartTimeHour"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionStartTimeMinute"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionStartTimeTrigger"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerAvailable"));
                            newlist.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.DeviceTypeRaw, newChannel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable"));
                        }

                        // Pairs the two lists by index. Example: with 96 entries in each, every
                        // entry whose old and new strings differ is renamed or queued, and equal
                        // entries are skipped.
                        for (int i = 0; i < actlist.Count; i++)
                        {
                            // Entries whose name comes out the same under both channels need no
                            // change.
                            if (actlist[i] != newlist[i])
                            {
                                // Looks the point up by its old name, the name it was created
                                // under.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(actlist[i]);
                                // Reference null check, as in RemoveSp.
                                if ((object)sp != null)
                                {
                                    // If a point with the wanted name already exists, renaming now
                                    // would clash, so the rename is queued. Example: channels X
                                    // named A and Y named B swap names. When X is handled, Y's
                                    // points with B names still exist, so X's renames are queued.
                                    // When Y is handled, X's points with A names still exist, so
                                    // Y's are queued too, and SwapNames receives both.
                                    if (spbag.ExistSharedProperty(newlist[i]))
                                    {
                                        // SwapCandidate records the point id, its current name and
                                        // the target name. It is stored under the current name for
                                        // SwapNames.
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newlist[i]);
                                        renames[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The wanted name is free, so the point is renamed at
                                        // once. Order matters. Example: X goes from A to C and Y
                                        // from B to A. If X comes first, its points move to C
                                        // straight away, freeing the A names, and Y is renamed
                                        // directly too. In the other order Y finds A taken and is
                                        // queued.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newlist[i]);
                                    }
                                }
                                else
                                {
                                    // An expected old name with no point is only traced as a
                                    // warning, and the remaining names of the channel are still
                                    // processed.
                                    SimpleTrace.Warning("Shared Property not found: " + actlist[i]);
                                }

                            }

                        }

                    }
                }
                else
                {
                    // An old candidate without a counterpart is marked for removal. It stays in
                    // oldList, because this method removes nothing from either list.
                    RemoveCandidates.Add(spOldCandidat);
                }
            }

            // Queued renames are applied only after every old channel has been compared, so all
            // clashing names are known together, and SwapNames receives the bag and the whole
            // table at once.
            SharedPropertyCandidateUtils.SwapNames(spbag, renames);

            // The enumerator variable is reused to walk newList. By now departing channels have
            // left oldList and kept ones are still in it.
            enumOld = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumOld.MoveNext())
            {
                ISharedPropertyCandidate spNewCandidat = (ISharedPropertyCandidate)enumOld.Current;
                // Only channels oldList does not contain count as new. A channel already in
                // oldList, such as one matched above, is skipped.
                if (!oldList.Contains(spNewCandidat))
                {
                    // This method only collects new channels. Trim creates their points afterwards
                    // and then adds them to oldList.
                    NewCandidates.Add(spNewCandidat);
                }
            }
        }

    }
}
