/*
 * Keeps a component's shared properties in step with a changed list of channels. Channels that
 * left the list lose every property derived from their name, channels kept under a new name have
 * those properties renamed, and channels that joined get properties for each state, setting,
 * command, event, program and option they report. Trim runs these phases in that order and keeps
 * oldList as the record of which channels currently own properties. Every property name is built
 * by HelperFunctions.GetSpNameFromChannelName from a channel name, a key suffix and a group tag,
 * so the add, remove and rename code must use matching suffix and tag pairs.
 */
using System;

using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Definitions.HomeConnect;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    /// <summary>
    /// Holds only static methods and no fields, so every piece of state it touches arrives as an
    /// argument: the property bag, the communication facade, the two candidate lists and the
    /// handlers wired into writable properties. Trim is the entry point. AddProgramSps and
    /// AddOptionSps are also public and add one channel's program or option properties on their
    /// own, using the same name scheme that the private removal and rename helpers rely on.
    /// </summary>
    public class HomeConnectChannelSharedPropertyCandidateListTrimmer
    {

        #region Public Methods

        /// <summary>
        /// Brings the bag and oldList in line with newList in three ordered phases: remove the
        /// properties of channels that vanished, update or rename the properties of channels that
        /// were kept, then create properties for new channels. oldList is changed throughout and
        /// ends with one entry per channel whose properties now exist, while newList is only read.
        /// The five handler delegates are attached only to writable properties created in the add
        /// phase. Candidates are cast to HomeConnectChannel without a check, so both lists must
        /// hold only that type or the cast throws InvalidCastException.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ChangeSetting,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_Command,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramSelect,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramStartStop,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramOption,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            //Comparison
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Collects the old candidates whose properties the loop below deletes. The same list
            // object is later handed to CompareListsAndUpdateEqualSharedProperties, which appends
            // any old candidate it cannot match in newList.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList)); //Blocking


            //Remove
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                //Remove SPs of candiates
                HomeConnectChannel candidateChannel = (HomeConnectChannel)candidate;

                //Remove General SPs
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix_Online", null));

                // states
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.BatteryChargingState", "<States>"));
                // Removal rebuilds each name from the departing channel's Name with the same
                // suffix and <States> tag the add phase used. The value type plays no part in a
                // lookup, so float and string states are removed exactly like the bool ones.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.BatteryLevel", "<States>"));
                // The removal list is fixed and never asks SupportsState. For a channel that never
                // had this state the lookup finds nothing, and RemoveSp writes an error trace and
                // returns so the next call still runs.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.CameraState", "<States>"));
                // The order of these calls carries no meaning, because each one looks up its own
                // internal name and is independent of the others.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.ChargingConnection", "<States>"));
                // DoorState and its Open, Closed and Locked variants are four separate properties
                // with four separate suffixes. Removing DoorState does not take the variants with
                // it, so each one needs its own call.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Open", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Closed", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Locked", "<States>"));
                // LocalControlActive, like the remote control flags further down, was created as a
                // plain bool state. Removal handles it by name only.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.LocalControlActive", "<States>"));
                // OperationState is a single string state. The nine calls that follow remove the
                // bool flags that sit beside it, one for each operation state value.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.OperationState", "<States>"));
                // These flag suffixes carry no SpNameSuffix prefix, unlike most other states. The
                // removal, add and rename code all spell them the same way, and that identical
                // spelling is what lets the name lookup hit.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Aborting", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.ActionRequired", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.DelayedStart", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Error", "<States>"));
                // Each flag is its own property, so a channel that only ever reported some of the
                // values leaves not-found traces for the rest. The remaining flags are still
                // removed.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Finished", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Inactive", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Pause", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Ready", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Run", "<States>"));
                // A failure on any single name is caught inside RemoveSp, so an exception here
                // does not stop the removal of the names that follow.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlActive", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlStartAllowed", "<States>"));

                // Device-specific states, such as the cavity temperature and the four cleaning
                // robot flags, are removed for every departing channel whatever kind of device it
                // was. This relies on RemoveSp accepting names that were never created.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Oven.CurrentCavityTemperature", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.DustBoxInserted", "<States>"));
                // LastSelectedMap was created as a byte state. Removal needs nothing but the name,
                // so its type has no effect here.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.LastSelectedMap", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lifted", "<States>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<States>"));


                // settings
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<Settings>"));
                // Writable settings live under the <Settings> tag. The same suffixes recur further
                // down under <SettingsState> for their state twins, so a supported setting owns
                // two properties and both must be removed.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<Settings>"));
                // TemperatureUnit and LiquidVolumeUnit were created with a bool parameter type.
                // Only the name matters for removal, so the type difference does not show here.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<Settings>"));
                // The nine setpoint temperature settings that start here were created with an int
                // parameter type. Each maps one to one onto a <SettingsState> entry removed
                // further below.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<Settings>"));
                // The three chiller setpoints and the three wine compartment setpoints are
                // distinct suffixes and therefore distinct properties. Each one is removed
                // separately.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<Settings>"));
                // The mode switches from here down to FreshMode were created as bool settings, and
                // each has a <SettingsState> twin removed later.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<Settings>"));

                // The cleaning robot map settings pair an int CurrentMap with three string map
                // names. All four are removed by name only.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<Settings>"));

                // Lighting and ambient light settings close the <Settings> block.
                // AmbientLightCustomColor was created as a string setting, while the colour and
                // the two brightness values were ints.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<Settings>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<Settings>"));

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<Settings>"));

                // settings states
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<SettingsState>"));
                // The state twins of the settings are removed from here on. In the add phase
                // PowerState is created only in this group, as a string state with On, Off and
                // Standby as bool flags beside it.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<SettingsState>"));

                // Each <SettingsState> suffix must stay identical to its <Settings> counterpart
                // above. The tag alone keeps the two names apart.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<SettingsState>"));
                // The setpoint twins mirror the nine writable setpoints one for one. Deleting only
                // the writable side would leave the state side behind in the bag.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<SettingsState>"));

                // The map state twins mirror the CurrentMap and map name settings and hold the
                // same int and string types.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<SettingsState>"));

                // The lighting state twins close this group, in the same order as the <Settings>
                // block above.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<SettingsState>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<SettingsState>"));

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<SettingsState>"));

                //Commands
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Command.PauseProgram", "<Commands>"));
                // Commands exist only as writable properties under <Commands> and have no state
                // twin, so one removal per command is enough.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Command.ResumeProgram", "<Commands>"));

                //Events
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Event.ProgramAborted", "<Events>"));
                // Event suffixes, like the operation state flags, are used without the
                // SpNameSuffix prefix. They must match the add phase character for character.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Event.ProgramFinished", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Event.AlarmClockElapsed", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Cooking.Oven.Event.PreheatFinished", "<Events>"));
                // Events from several device families are removed for every channel. A channel
                // that never reported an event leaves only a not-found trace behind.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.DripTrayFull", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer", "<Events>"));
                // The last three event names belong to the cleaning robot family. They close the
                // fixed event list, which must stay aligned with the SupportsEvents checks of the
                // add phase.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.RobotIsStuck", "<Events>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound", "<Events>"));


                // programs
                foreach (string programSpName in SharedPropertyNames.ProgramSpNames)
                {
                    // RemoveProgramSps deletes the six per-program names for every entry of
                    // ProgramSpNames, not only the programs this channel listed in Programms.
                    // Absent names are only traced.
                    RemoveProgramSps(candidate, spbag, cfac, candidateChannel.Name, programSpName);
                }
                // The three option loops below use the same arrays, in the same order, as the
                // three AddOptionSps loops of the add phase.
                foreach (string programSpName in SharedPropertyNames.DirectOptionSpNames)
                {
                    // Each direct option removal covers five names: the writable option, its
                    // state, its availability flag, and the _MIN and _MAX limits that AddOptionSps
                    // creates for this list.
                    RemoveProgramOptionSps(candidate, spbag, cfac, candidateChannel.Name, programSpName);
                }
                foreach (string programSpName in SharedPropertyNames.OptionKeysSpNames)
                {
                    // Option keys go through the same five-name removal. Any of the five names
                    // that AddOptionSps did not create for a key ends in a not-found trace, and
                    // the others are still removed.
                    RemoveProgramOptionSps(candidate, spbag, cfac, candidateChannel.Name, programSpName);
                }
                foreach (string programSpName in SharedPropertyNames.OptionValuesSpNames)
                {
                    // Option values are handled exactly like option keys.
                    RemoveProgramOptionSps(candidate, spbag, cfac, candidateChannel.Name, programSpName);
                }

                // The four progress properties under <ActivePrograms> are created for every new
                // channel without a support check. They are therefore expected to exist for any
                // channel that passed through the add phase.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.ProgramProgress-ProgState", "<ActivePrograms>"));
                // These names share the <ActivePrograms> tag with the per-program bool states.
                // They are kept apart only by the -ProgState ending of their suffixes.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.ElapsedProgramTime-ProgState", "<ActivePrograms>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.RemainingProgramTime-ProgState", "<ActivePrograms>"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.Duration-ProgState", "<ActivePrograms>"));


                // The candidate is dropped from oldList only after all its properties are gone.
                // The compare pass, which enumerates oldList, then never sees it and cannot try to
                // rename names that no longer exist.
                oldList.RemoveCandidate(candidate);

            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);


            //Add
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                //AddSPs
                HomeConnectChannel candidateChannel = (HomeConnectChannel)candidate;

                //SPs
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix_Online", null), typeof(bool));

                // states
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.BatteryChargingState"))
                {
                    // Each state property is created only when SupportsState accepts its suffix.
                    // The two-argument overload passes just a value type and no handler; here the
                    // type is bool.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.BatteryChargingState", "<States>"), typeof(bool));
                }

                // Battery level is stored as a float. It is one of three states in this block that
                // are neither bool nor string; the other two are the float cavity temperature and
                // the byte map index further down.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.BatteryLevel"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.BatteryLevel", "<States>"), typeof(float));
                }

                // Camera state is typed string, so it holds text rather than a flag.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.CameraState"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.CameraState", "<States>"), typeof(string));
                }

                // Each check is independent. A channel reporting only ChargingConnection gets that
                // single property from this group and none of the battery ones.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.ChargingConnection"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.ChargingConnection", "<States>"), typeof(bool));
                }

                // A channel can expose the string DoorState, any subset of the Open, Closed and
                // Locked flags, or both. Each suffix is checked separately, so a channel reporting
                // only DoorState and Locked gets exactly two door properties.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.DoorState"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState", "<States>"), typeof(string));
                }
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.DoorState.Open"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Open", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.DoorState.Closed"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Closed", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.DoorState.Locked"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Locked", "<States>"), typeof(bool));
                }

                // LocalControlActive and the two remote control flags below are plain bool states,
                // each gated on its own suffix.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.LocalControlActive"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.LocalControlActive", "<States>"), typeof(bool));
                }

                // OperationState is created as a string. The per-value bool flags that follow are
                // separate properties with their own checks.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.OperationState"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.OperationState", "<States>"), typeof(string));
                }
                // Every operation state value has its own SupportsState check. A channel that
                // lists only Ready and Run gets those two bool flags and none of the other seven.
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.Aborting"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Aborting", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.ActionRequired"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.ActionRequired", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.DelayedStart"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.DelayedStart", "<States>"), typeof(bool));
                }
                // The Error flag is created independently of the OperationState string. A channel
                // may offer the flag without the string or the string without the flag.
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.Error"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Error", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.Finished"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Finished", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.Inactive"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Inactive", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.Pause"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Pause", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.Ready"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Ready", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("BSH.Common.EnumType.OperationState.Run"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.EnumType.OperationState.Run", "<States>"), typeof(bool));
                }


                // The remote control flags are bool states. Like every other state here, they are
                // created only when the channel names their exact suffix.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.RemoteControlActive"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlActive", "<States>"), typeof(bool));
                }
                if (candidateChannel.SupportsState("SpNameSuffix.State.Common.RemoteControlStartAllowed"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlStartAllowed", "<States>"), typeof(bool));
                }

                // The oven cavity temperature is a float state. It is created only for channels
                // whose SupportsState accepts this suffix, so other kinds of device do not get it.
                if (candidateChannel.SupportsState("SpNameSuffix.State.Oven.CurrentCavityTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.Oven.CurrentCavityTemperature", "<States>"), typeof(float));
                }
                // The four cleaning robot states are checked one by one, so a robot channel can
                // end up with any subset of them.
                if (candidateChannel.SupportsState("SpNameSuffix.State.CleaningRobot.DustBoxInserted"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.DustBoxInserted", "<States>"), typeof(bool));
                }
                // LastSelectedMap is the only byte-typed property in this file, so its values
                // range from 0 to 255.
                if (candidateChannel.SupportsState("SpNameSuffix.State.CleaningRobot.LastSelectedMap"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.LastSelectedMap", "<States>"), typeof(byte));
                }
                if (candidateChannel.SupportsState("SpNameSuffix.State.CleaningRobot.Lifted"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lifted", "<States>"), typeof(bool));
                }
                // Lost is the last state in the block. Its suffix reappears in the removal code
                // under other tags, but here it is created only under <States>.
                if (candidateChannel.SupportsState("SpNameSuffix.State.CleaningRobot.Lost"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<States>"), typeof(bool));
                }


                //Settings
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOn"))
                {
                    // Writable settings use the five-argument overload: null in the second
                    // position, a one-element parameter type array and SPHandler_ChangeSetting as
                    // the handler delegate. PowerStateOn, Off and Standby use object as their
                    // parameter type.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<Settings>"), null, new Type[] { typeof(object) }, SPHandler_ChangeSetting);
                }
                // PowerState itself gets no writable property. Switching is offered through these
                // three separate properties, and the combined PowerState value appears only as a
                // string under <SettingsState> below.
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOff"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<Settings>"), null, new Type[] { typeof(object) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateStandby"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<Settings>"), null, new Type[] { typeof(object) }, SPHandler_ChangeSetting);
                }


                // TemperatureUnit and LiquidVolumeUnit take a bool parameter. Their state twins
                // below are bool as well, so both sides of each setting agree on type.
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.TemperatureUnit"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                // Setpoint temperatures take int values and are mirrored by int state twins. No
                // setting in this block uses a float type.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                // The bottle cooler, chiller and wine compartment setpoints follow the same
                // pattern: one SupportsSetting check, one int-typed writable property and the
                // shared handler.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                // The super, eco, sabbath, vacation and fresh modes are plain bool switches, each
                // gated by its own SupportsSetting check.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.EcoMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                // Every writable setting goes to SPHandler_ChangeSetting. Commands and program
                // options use different delegates passed into Trim.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.VacationMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.FreshMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }

                // CurrentMap takes an int while the LastSelectedMap state above is a byte, so this
                // setting and that state use different value types.
                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                // The three map names are string settings, checked and created one by one, so a
                // channel can offer any subset of them.
                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<Settings>"), null, new Type[] { typeof(string) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<Settings>"), null, new Type[] { typeof(string) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<Settings>"), null, new Type[] { typeof(string) }, SPHandler_ChangeSetting);
                }

                // Lighting is a bool switch and LightingBrightness an int. Both are gated
                // separately, so brightness can exist without the switch.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.Lighting"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.LightingBrightness"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                // The ambient light settings mix types: bool for enabled, int for brightness and
                // colour, string for the custom colour.
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightColor"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<Settings>"), null, new Type[] { typeof(int) }, SPHandler_ChangeSetting);
                }
                // AmbientLightCustomColor is the only ambient light setting typed string. Its
                // state twin below is a string as well.
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<Settings>"), null, new Type[] { typeof(string) }, SPHandler_ChangeSetting);
                }


                //Settings States
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerState"))
                {
                    // PowerState exists only as this string state and is gated by SupportsSetting
                    // even though nothing here writes to it.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<SettingsState>"), typeof(string));
                }

                // The state twins reuse the SupportsSetting checks of the writable settings above.
                // Each supported setting suffix therefore yields one property under <Settings> and
                // one under <SettingsState> with the same suffix.
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOn"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<SettingsState>"), typeof(bool));
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOff"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<SettingsState>"), typeof(bool));
                }
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateStandby"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<SettingsState>"), typeof(bool));
                }


                // State twins use the two-argument overload with no handler. Their value types
                // match the parameter types of the writable settings above: bool here and int for
                // the setpoints.
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.TemperatureUnit"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<SettingsState>"), typeof(bool));
                }

                // If a setpoint check here differed from its counterpart above, a channel would
                // end up with only one of the pair. Renaming and removal still expect both names
                // to exist.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<SettingsState>"), typeof(int));
                }

                // The mode twins are bool, matching the bool parameters of the writable modes.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.EcoMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.VacationMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.FreshMode"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<SettingsState>"), typeof(bool));
                }


                // The map state twins keep the int and string types of the writable map settings.
                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<SettingsState>"), typeof(string));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<SettingsState>"), typeof(string));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<SettingsState>"), typeof(string));
                }


                // The lighting twins close the <SettingsState> group in the same order as the
                // removal and rename lists.
                if (candidateChannel.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.Lighting"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.LightingBrightness"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<SettingsState>"), typeof(bool));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<SettingsState>"), typeof(int));
                }

                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightColor"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<SettingsState>"), typeof(int));
                }

                // AmbientLightCustomColor is the only string-typed twin in the lighting group.
                if (candidateChannel.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<SettingsState>"), typeof(string));
                }


                //Commands
                if (candidateChannel.SupportsCommand("SpNameSuffix.BSH.Common.Command.PauseProgram"))
                {
                    // Commands get only a writable property, with an object parameter type and
                    // SPHandler_Command instead of the settings handler, so command writes and
                    // setting writes reach different delegates.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Command.PauseProgram", "<Commands>"), null, new Type[] { typeof(object) }, SPHandler_Command);
                }

                // ResumeProgram is gated separately from PauseProgram, so a channel can offer
                // either one without the other.
                if (candidateChannel.SupportsCommand("SpNameSuffix.BSH.Common.Command.ResumeProgram"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "SpNameSuffix.BSH.Common.Command.ResumeProgram", "<Commands>"), null, new Type[] { typeof(object) }, SPHandler_Command);
                }


                //Events
                if (candidateChannel.SupportsEvents("BSH.Common.Event.ProgramAborted"))
                {
                    // Events are created through SupportsEvents, a check separate from the state
                    // and setting checks. Each becomes a bool property under <Events> with no
                    // handler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Event.ProgramAborted", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("BSH.Common.Event.ProgramFinished"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Event.ProgramFinished", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("BSH.Common.Event.AlarmClockElapsed"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Event.AlarmClockElapsed", "<Events>"), typeof(bool));
                }

                // The oven, coffee maker, fridge and robot events are all checked for every
                // channel. Only the ones the channel reports produce a property.
                if (candidateChannel.SupportsEvents("Cooking.Oven.Event.PreheatFinished"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Cooking.Oven.Event.PreheatFinished", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("ConsumerProducts.CoffeeMaker.Event.DripTrayFull"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.DripTrayFull", "<Events>"), typeof(bool));
                }

                // The fridge door and temperature alarms are separate bool events, one per suffix.
                if (candidateChannel.SupportsEvents("Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer", "<Events>"), typeof(bool));
                }

                // The robot events are the last three of the fixed list. Their suffixes must match
                // the removal and rename lists exactly.
                if (candidateChannel.SupportsEvents("ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("ConsumerProducts.CleaningRobot.Event.RobotIsStuck"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.RobotIsStuck", "<Events>"), typeof(bool));
                }

                if (candidateChannel.SupportsEvents("ConsumerProducts.CleaningRobot.Event.DockingStationNotFound"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound", "<Events>"), typeof(bool));
                }


                // programs
                foreach (string programSpName in SharedPropertyNames.ProgramSpNames)
                {
                    // AddProgramSps checks the channel's Programms itself. Every entry of
                    // ProgramSpNames is offered, and only the channel's own programs produce
                    // properties.
                    AddProgramSps(delcompid, spbag, candidateChannel, programSpName, SPHandler_ProgramSelect, SPHandler_ProgramStartStop);
                }
                foreach (string programOptionSpName in SharedPropertyNames.DirectOptionSpNames)
                {
                    // Direct options pass true, so AddOptionSps also creates the _MIN and _MAX
                    // limit properties for each supported option.
                    AddOptionSps(delcompid, spbag, candidateChannel, programOptionSpName, SPHandler_ProgramOption, true);
                }
                foreach (string programOptionSpName in SharedPropertyNames.OptionKeysSpNames)
                {
                    // Option keys pass false and therefore get no limit properties. This matches
                    // the false passed for them when the rename lists are built.
                    AddOptionSps(delcompid, spbag, candidateChannel, programOptionSpName, SPHandler_ProgramOption, false);
                }
                foreach (string programOptionSpName in SharedPropertyNames.OptionValuesSpNames)
                {
                    // Option values are added like option keys, without limits.
                    AddOptionSps(delcompid, spbag, candidateChannel, programOptionSpName, SPHandler_ProgramOption, false);
                }

                // These four int progress properties are created for every new channel without a
                // support check. Removal and renaming list them too, so all three phases stay
                // aligned.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.ProgramProgress-ProgState", "<ActivePrograms>"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.ElapsedProgramTime-ProgState", "<ActivePrograms>"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.RemainingProgramTime-ProgState", "<ActivePrograms>"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidateChannel.Name, "BSH.Common.Option.Duration-ProgState", "<ActivePrograms>"), typeof(int));


                // The candidate is recorded in oldList only after its properties exist. The next
                // Trim call then treats the channel as existing, so it is compared and renamed
                // rather than added again.
                oldList.AddCandidate(candidate);
            }

        }


        #region Programs and Options
        /// <summary>
        /// Creates the six properties of one program for a channel, but only when ch.Programms has
        /// spsuffix as a key; otherwise it does nothing. There are four bool states under four
        /// different tags and two writable properties tied to the select and start/stop handlers.
        /// The method uses the same suffix and tags as RemoveProgramSps and AddProgramToRenameList,
        /// which keeps creation, removal and renaming in agreement.
        /// </summary>
        public static void AddProgramSps(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, HomeConnectChannel ch, string spsuffix, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramSelect, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramStartStop)
        {
            // ContainsKey is the only gate. The value stored under the key is never read here.
            if (ch.Programms.ContainsKey(spsuffix))
            {
                // All six names share spsuffix and differ only in the tag, so one program suffix
                // produces six distinct internal names.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<SelectablePrograms>"), typeof(bool));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<StartablePrograms>"), typeof(bool));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ActivePrograms>"), typeof(bool));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<SelectedPrograms>"), typeof(bool));
                // ProgramsSelect takes an object parameter and goes to SPHandler_ProgramSelect.
                // ProgramsStart below takes a bool and goes to SPHandler_ProgramStartStop.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramsSelect>"), null, new Type[] { typeof(object) }, SPHandler_ProgramSelect);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramsStart>"), null, new Type[] { typeof(bool) }, SPHandler_ProgramStartStop);
            }
        }

        /// <summary>
        /// Removes the six names AddProgramSps creates for one program suffix. The names are built
        /// from a plain channel name, so the method works from the candidate's stored name alone.
        /// Each name goes through RemoveSp separately, so a missing one is traced and the rest
        /// still run.
        /// </summary>
        private static void RemoveProgramSps(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string channelName, string spsuffix)
        {
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<SelectablePrograms>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<StartablePrograms>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<SelectedPrograms>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<ActivePrograms>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<ProgramsSelect>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<ProgramsStart>"));

        }
        /// <summary>
        /// Appends the six program names in a fixed order. The rename lists for both the old and
        /// the new channel name are built through this method, which keeps entry i of one list
        /// paired with entry i of the other. A name added to only one of the two calling sequences
        /// would misalign every later pair.
        /// </summary>
        private static void AddProgramToRenameList(StringList sl, string channelName, string spSuffix)
        {
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<SelectablePrograms>"));
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<StartablePrograms>"));
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<SelectedPrograms>"));
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<ActivePrograms>"));
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<ProgramsSelect>"));
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<ProgramsStart>"));

        }

        /// <summary>
        /// Creates the properties of one program option when ch.SupportsProgramOption accepts
        /// spsuffix. The option name after the last '#' picks the value types and the extras. A
        /// state under &lt;ProgramOptionsState&gt; is always created, a writable property under
        /// &lt;ProgramOptions&gt; unless the option falls to the string fallback, an availability
        /// flag for recognised options, and _MIN and _MAX limits when addMinMax is true.
        /// </summary>
        public static void AddOptionSps(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, HomeConnectChannel ch, string spsuffix, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramOption, bool addMinMax)
        {
            if (ch.SupportsProgramOption(spsuffix))
            {

                // These defaults apply to any option name that matches none of the checks below: a
                // bool state, a writable property with an object parameter, and no availability
                // flag.
                Type propertyType = typeof(bool);
                Type setType = typeof(object);
                // The search is for '#', not for a dot. The part after the last '#' is what the
                // checks below compare, while the full spsuffix is still used to build the
                // property names.
                int dotPos = spsuffix.LastIndexOf("#");
                String optionname = spsuffix;

                // For spsuffix "P#Cooking.Oven.Option.SetpointTemperature", LastIndexOf gives 1,
                // the increment makes it 2 and the substring from 2 is the option key. Without a
                // '#' the -1 becomes 0, so the whole suffix is kept. A trailing '#' leaves an
                // empty option name, which matches nothing and keeps the defaults.
                if (++dotPos > 0)//if -1 then not found, so we add 1 first
                {
                    optionname = spsuffix.Substring(dotPos, spsuffix.Length - dotPos);
                }
                // allowSettingOption decides whether the writable <ProgramOptions> property is
                // created. Only the generic enum branch below clears it.
                Boolean allowSettingOption = true;
                // addAvailableSp starts false, so an option that matches none of the branches gets
                // no availability flag.
                Boolean addAvailableSp = false;

                // Options are compared by exact, case-sensitive name. The five int options are
                // fill quantity, relative start, setpoint temperature, duration and relative
                // finish; each sets both the state type and the write parameter type to int.
                if (optionname.Equals("ConsumerProducts.CoffeeMaker.Option.FillQuantity"))
                {
                    propertyType = setType = typeof(int);
                    addAvailableSp = true;
                }

                else if (optionname.Equals("BSH.Common.Option.StartInRelative"))
                {
                    // The relative start and finish options and the duration share the int
                    // treatment. Their limit properties, when created, are int as well.
                    propertyType = setType = typeof(int);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("Cooking.Oven.Option.SetpointTemperature"))
                {
                    propertyType = setType = typeof(int);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("BSH.Common.Option.Duration"))
                {
                    propertyType = setType = typeof(int);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("BSH.Common.Option.FinishInRelative"))
                {
                    propertyType = setType = typeof(int);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("Cooking.Oven.Option.FastPreHeat"))
                {
                    // FastPreHeat opens the group of six recognised bool options. They keep bool
                    // for both types, as the defaults already did, and differ from the defaults
                    // only by gaining the availability flag.
                    propertyType = setType = typeof(bool);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("Dishcare.Dishwasher.Option.BrillianceDry"))
                {
                    // The dishwasher options are bool switches recognised by name. A spelling
                    // difference in the option key would send them to the fallback branch instead.
                    propertyType = setType = typeof(bool);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("Dishcare.Dishwasher.Option.HygienePlus"))
                {
                    propertyType = setType = typeof(bool);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("Dishcare.Dishwasher.Option.IntensivZone"))
                {
                    propertyType = setType = typeof(bool);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("Dishcare.Dishwasher.Option.VarioSpeedPlus"))
                {
                    propertyType = setType = typeof(bool);
                    addAvailableSp = true;
                }
                else if (optionname.Equals("Cooking.Common.Option.Hood.Boost"))
                {
                    // Hood boost is the last named option. Anything not matched up to here is
                    // judged only by the ".Option." test below.
                    propertyType = setType = typeof(bool);
                    addAvailableSp = true;
                }
                //Program options of type enum (string) are only shown as state
                else if (optionname.Contains(".Option."))
                {
                    // Any other name containing ".Option." becomes a string state with an
                    // availability flag and no writable property. setType stays object in this
                    // branch, so _MIN and _MAX properties created for such an option are typed
                    // object.
                    propertyType = typeof(string);
                    allowSettingOption = false;
                    addAvailableSp = true;
                }

                // The state property is created for every supported option, whatever branch was
                // taken, with the value type chosen above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptionsState>"), propertyType);


                if (allowSettingOption) //Switch and enums can't be set by user so don't allow it
                {
                    // The write parameter type comes from setType: int for int options, bool for
                    // recognised bool options, object for names that match no branch. Every option
                    // shares SPHandler_ProgramOption.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptions>"), null, new Type[] { setType }, SPHandler_ProgramOption);
                }

                if (addAvailableSp)
                {
                    // The availability flag is bool for every option, whatever type its state has.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptionsAvailable>"), typeof(bool));
                }

                if (addMinMax)
                {
                    // The limits reuse the <ProgramOptions> tag with _MIN and _MAX appended to the
                    // suffix, which makes them distinct names next to the writable property. They
                    // take setType as their value type and have no handler, so for
                    // SetpointTemperature both limits are int.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix + "_MIN", "<ProgramOptions>"), setType);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix + "_MAX", "<ProgramOptions>"), setType);
                }
            }
        }
        /// <summary>
        /// Removes all five names an option can own without knowing which ones AddOptionSps
        /// actually created. Names that were never created end in a not-found trace from RemoveSp.
        /// </summary>
        private static void RemoveProgramOptionSps(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string channelName, string spsuffix)
        {
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<ProgramOptions>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<ProgramOptionsState>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix, "<ProgramOptionsAvailable>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix + "_MIN", "<ProgramOptions>"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelName, spsuffix + "_MAX", "<ProgramOptions>"));
        }
        /// <summary>
        /// Appends the three base names always and the two limit names only when addMinMax is true.
        /// The caller must pass the same flag for the old and the new list, or the list lengths and
        /// pairing differ. Callers pass true for direct options and false for keys and values, the
        /// same flags the add phase uses.
        /// </summary>
        private static void AddOptionToRenameList(StringList sl, string channelName, string spSuffix, bool addMinMax)
        {
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<ProgramOptions>"));
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<ProgramOptionsState>"));
            sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix, "<ProgramOptionsAvailable>"));
            if (addMinMax)
            {
                sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix + "_MIN", "<ProgramOptions>"));
                sl.Add(HelperFunctions.GetSpNameFromChannelName(channelName, spSuffix + "_MAX", "<ProgramOptions>"));
            }
        }

        #endregion


        /// <summary>
        /// Deletes one property by internal name, first from the network and then from the bag. A
        /// null lookup is logged as an error naming the candidate and the property. Any exception
        /// from the lookup, the network deletion or the bag removal is caught and logged, so one
        /// bad name never aborts the caller's long sequence of removals.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // The internal name is the one GetSpNameFromChannelName produced. A lookup matches
                // only when channel name, suffix and tag are all identical to the ones used at
                // creation.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The network deletion runs first, while the property is still in the bag. If
                    // it throws, the catch below skips RemoveSharedProperty and the property stays
                    // in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);

                }
                else
                {
                    // A missing property is not treated as an exception. It is logged and the
                    // method returns normally.
                    Sydefen.Definitions.SimpleTrace.Error("HomeConnect Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                // Only e.Message is logged, not the stack trace, and the exception does not reach
                // the caller.
                Sydefen.Definitions.SimpleTrace.Error("HomeConnect Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }


        /// <summary>
        /// Walks oldList to update or rename the properties of channels that survive, then walks
        /// newList to collect channels not yet in oldList. Each old candidate matched in newList
        /// takes the new values via CopyFrom. If its name changed, every property name derived from
        /// the old name is renamed to the one derived from the new name. Renames onto names that
        /// already exist are collected in a table and handed to
        /// SharedPropertyCandidateUtils.SwapNames after the loop.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            //Hastable to store shared property swaps
            Hashtable swaptable = new Hashtable();

            //Goe over list of old list
            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
            // The enumerator walks oldList, which the removal loop in Trim has already pruned.
            // Candidates are changed in place but none are added to or removed from oldList here.
            while (it.MoveNext())
            {
                // Each entry is the stored old candidate object, so CopyFrom below changes the
                // instance that oldList keeps.
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)it.Current;

                // GetCandidate looks up the matching entry in newList by the list's own criteria.
                // It returns null when there is none, which sends the candidate to the else
                // branch.
                ISharedPropertyCandidate foundcandidate = newList.GetCandidate(candidate);
                // The clone is taken before CopyFrom overwrites the candidate, so it still carries
                // the old Name used to build the old property names. It is made on every pass,
                // matched or not.
                HomeConnectChannel oldCandidateChannel = (HomeConnectChannel)((HomeConnectChannel)candidate).Clone(); //saves old state for changes
                // A null foundcandidate gives a null here. It is only dereferenced inside the
                // matched branch.
                HomeConnectChannel foundCandidateChannel = (HomeConnectChannel)foundcandidate; //used for updating

                // Only matched candidates are updated. Unmatched ones are neither changed nor
                // renamed and are only added to RemoveCandidates.
                if (foundcandidate != null) //if it exists in new list
                {
                    // The name must be read before CopyFrom, which replaces it. The comparison
                    // below depends on this saved copy.
                    string oldName = candidate.GetName(); // save old device name

                    // update channel parameter
                    candidate.CopyFrom(foundcandidate);


                    // Both sides are strings, so != compares their content. When the name is
                    // unchanged, the method leaves every property of the channel as it is.
                    if (oldName != foundcandidate.GetName()) //name changed in candidate object -> mass update of sharedproperties
                    {
                        /**
                            CAUTION: we have to update the sharedproperties with the oldCandidateChannel because we
                            have taken the changed values to the candidate object.
                        **/

                        StringList oldSPNameList = new StringList(); // old name channel list
                        // Both lists are filled by identical sequences of calls that differ only
                        // in the channel name. Entry i of oldSPNameList and entry i of
                        // newSPNameList therefore always name the same property before and after
                        // the rename.
                        StringList newSPNameList = new StringList(); // new name channel list


                        // states
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix_Online", null));
                        // Old names are built from the clone's Name, because the candidate itself
                        // already carries the new name after CopyFrom.
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.BatteryChargingState", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.BatteryLevel", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.CameraState", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.ChargingConnection", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Open", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Closed", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Locked", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.LocalControlActive", "<States>"));
                        // The operation state string and its nine flags follow in the same order
                        // as in the new list. The pairing is by position, not by name.
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.OperationState", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Aborting", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.ActionRequired", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.DelayedStart", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Error", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Finished", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Inactive", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Pause", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Ready", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Run", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlActive", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlStartAllowed", "<States>"));

                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.Oven.CurrentCavityTemperature", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.DustBoxInserted", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.LastSelectedMap", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lifted", "<States>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<States>"));

                        // settings
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<Settings>"));
                        // The settings names keep the order of the new list below. A suffix
                        // inserted into one list and not the other would shift every later pair
                        // and rename properties onto the wrong names.
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<Settings>"));

                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<Settings>"));

                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<Settings>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<Settings>"));

                        // settings states
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<SettingsState>"));
                        // The state twins of the settings are renamed separately from the writable
                        // settings because their tag differs. Renaming one side would leave the
                        // other under the old channel name.
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<SettingsState>"));

                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<SettingsState>"));

                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<SettingsState>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<SettingsState>"));

                        //Commands
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Command.PauseProgram", "<Commands>"));
                        // Commands are renamed like any other name. A writable property keeps its
                        // handler and only its name changes, through ChangeSharedPropertyName or
                        // the swap table.
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "SpNameSuffix.BSH.Common.Command.ResumeProgram", "<Commands>"));

                        //Events
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.Event.ProgramAborted", "<Events>"));
                        // Events have no support check here either. Every event name for the old
                        // channel name is tried, and missing ones only produce a warning.
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.Event.ProgramFinished", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.Event.AlarmClockElapsed", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "Cooking.Oven.Event.PreheatFinished", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.DripTrayFull", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.RobotIsStuck", "<Events>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound", "<Events>"));


                        // programs
                        foreach (string programSpName in SharedPropertyNames.ProgramSpNames)
                        {
                            // Program and option names come from the same helpers and
                            // SharedPropertyNames arrays for both lists, so their share of each
                            // list has the same length and order.
                            AddProgramToRenameList(oldSPNameList, oldCandidateChannel.Name, programSpName);
                        }
                        foreach (string programSpName in SharedPropertyNames.DirectOptionSpNames)
                        {
                            // Passing true here, and false for keys and values below, matches the
                            // add phase. Limit names are only in the rename list where
                            // AddOptionSps created them.
                            AddOptionToRenameList(oldSPNameList, oldCandidateChannel.Name, programSpName, true);
                        }
                        foreach (string programSpName in SharedPropertyNames.OptionKeysSpNames)
                        {
                            AddOptionToRenameList(oldSPNameList, oldCandidateChannel.Name, programSpName, false);
                        }
                        foreach (string programSpName in SharedPropertyNames.OptionValuesSpNames)
                        {
                            AddOptionToRenameList(oldSPNameList, oldCandidateChannel.Name, programSpName, false);
                        }

                        // The four progress names end the old list. The new list below ends with
                        // the same four, which keeps the final pairs aligned.
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.Option.ProgramProgress-ProgState", "<ActivePrograms>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.Option.ElapsedProgramTime-ProgState", "<ActivePrograms>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.Option.RemainingProgramTime-ProgState", "<ActivePrograms>"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateChannel.Name, "BSH.Common.Option.Duration-ProgState", "<ActivePrograms>"));


                        //Read new names
                        // states
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix_Online", null));
                        // New names are built from foundCandidateChannel, the matched newList
                        // entry, whose Name is the channel's new name.
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.BatteryChargingState", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.BatteryLevel", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.CameraState", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.ChargingConnection", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Open", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Closed", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.DoorState.Locked", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.LocalControlActive", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.OperationState", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Aborting", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.ActionRequired", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.DelayedStart", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Error", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Finished", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Inactive", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Pause", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Ready", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.EnumType.OperationState.Run", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlActive", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Common.RemoteControlStartAllowed", "<States>"));

                        // The device-specific states follow at the same positions as in the old
                        // list, so their pairs stay aligned even though most channels never had
                        // them.
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.Oven.CurrentCavityTemperature", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.DustBoxInserted", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.LastSelectedMap", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lifted", "<States>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<States>"));

                        // settings
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<Settings>"));

                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<Settings>"));

                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<Settings>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<Settings>"));


                        // settings states
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<SettingsState>"));

                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<SettingsState>"));

                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<SettingsState>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<SettingsState>"));

                        //Commands
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Command.PauseProgram", "<Commands>"));
                        // Commands end at the same position as in the old list.
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "SpNameSuffix.BSH.Common.Command.ResumeProgram", "<Commands>"));

                        //Events
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.Event.ProgramAborted", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.Event.ProgramFinished", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.Event.AlarmClockElapsed", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "Cooking.Oven.Event.PreheatFinished", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "ConsumerProducts.CoffeeMaker.Event.DripTrayFull", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.RobotIsStuck", "<Events>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound", "<Events>"));

                        // programs
                        foreach (string programSpName in SharedPropertyNames.ProgramSpNames)
                        {
                            // The program names are appended through the same helper as for the
                            // old list, so both contributions have matching length and order.
                            AddProgramToRenameList(newSPNameList, foundCandidateChannel.Name, programSpName);
                        }
                        foreach (string programSpName in SharedPropertyNames.DirectOptionSpNames)
                        {
                            // The flags passed here must equal those passed for the old list, or
                            // the limit names would appear in only one list and break the pairing.
                            AddOptionToRenameList(newSPNameList, foundCandidateChannel.Name, programSpName, true);
                        }
                        foreach (string programSpName in SharedPropertyNames.OptionKeysSpNames)
                        {
                            AddOptionToRenameList(newSPNameList, foundCandidateChannel.Name, programSpName, false);
                        }
                        foreach (string programSpName in SharedPropertyNames.OptionValuesSpNames)
                        {
                            AddOptionToRenameList(newSPNameList, foundCandidateChannel.Name, programSpName, false);
                        }

                        // These four names close the new list, pairing with the last four entries
                        // of the old list.
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.Option.ProgramProgress-ProgState", "<ActivePrograms>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.Option.ElapsedProgramTime-ProgState", "<ActivePrograms>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.Option.RemainingProgramTime-ProgState", "<ActivePrograms>"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromChannelName(foundCandidateChannel.Name, "BSH.Common.Option.Duration-ProgState", "<ActivePrograms>"));


                        // The loop bound is the old list's Count, and newSPNameList is indexed
                        // with the same i, so the two lists must have equal length. For a channel
                        // renamed from "A" to "B", every pair differs and each existing property
                        // is renamed.
                        for (int i = 0; i < oldSPNameList.Count; i++)
                        {

                            //Do rename if needed
                            if (oldSPNameList[i] != newSPNameList[i])
                            {
                                //Check if Property exists
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNameList[i]);
                                // Every name in the fixed list is tried even if the channel never
                                // had that property. Absent ones only produce a warning here,
                                // while removal logs an error.
                                if (sp != null)
                                {

                                    //Check if New name exists.
                                    if (spbag.ExistSharedProperty(newSPNameList[i]))
                                    {
                                        //New Name exists -> We have to Swap first
                                        SwapCandidate scandidate = SwapCandidate.Create(sp.SPID, sp.Name, newSPNameList[i]);
                                        // The swap is keyed by the property's current name, so a
                                        // second swap for the same current name would replace the
                                        // first. Renaming at once is not possible because the
                                        // target name is still taken, for example when two
                                        // channels exchange names.
                                        swaptable[sp.Name] = scandidate;
                                    }
                                    else
                                    {
                                        //Just Rename
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSPNameList[i]);
                                    }
                                }
                                else
                                {
                                    // A missing property is a warning and the loop goes on to the
                                    // next pair.
                                    Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + oldSPNameList[i]);
                                }

                            }

                        }


                    }//End if name change


                } //End if candidate found
                else
                {
                    //Candidate not found -> Insert in Remove list
                    RemoveCandidates.Add(candidate);
                }
            }


            // Runs once after every old candidate has been processed, so renames that had to wait
            // for a taken name are handled only after all direct renames. It is called even when
            // the table is empty.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swaptable);


            // Go over new List and add everyone to Add List, that was not found in the old list
            it = newList.GetSharedPropertyCandidateListEnumerator();

            // The second pass goes over newList after oldList has been updated, so membership is
            // tested against the already updated candidates.
            while (it.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)it.Current;


                // Contains uses oldList's own matching rule. A newList entry it does not find
                // counts as a new channel and goes through the full add phase in Trim.
                if (!oldList.Contains(candidate))
                {
                    // Only the candidate is collected here. Its properties are created later by
                    // Trim's add loop, after this method returns.
                    NewCandidates.Add(candidate);
                }
            }

        }

        #endregion

    }



}
