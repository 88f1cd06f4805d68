/*
 * Builds a readable, translated display name for a shared property from its internal name, then
 * assigns that name to the registered property. GetAdditionalInfo runs one long else-if chain. The
 * first test that matches the end of the name, or for a few option names any part of it, picks the
 * translation, and no later test is reached. Each branch either passes the name to
 * TranslateDynSpName or replaces the matched fragment with a resource string from PDRes.
 * Afterwards, folder tokens in angle brackets become their translations, names ending in _MIN or
 * _MAX get a suffix, and the result is written to the SharedProperty when one exists.
 */
using System;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Resources;
using Info = Sydefen.Definitions.Info;

namespace Sydefen.ComponentProvider.Components.HomeConnect 
{
	public partial class HomeConnectComponent : SydefenComponent
	{
    /// <summary>
    /// Fills spinf.DisplayName in place and returns nothing, so callers read the result from spinf.
    /// When a property with this internal name is registered, they can also read it from that
    /// property. The branch is chosen from the name text alone; the SharedProperty found for it
    /// plays no part in the choice. Two names with the same tail therefore always get the same
    /// treatment, whatever appliance they belong to.
    /// </summary>
    public override void GetAdditionalInfo(string spName, Info.SharedPropertyInfo spinf)
    {
      // A null or empty name, or a missing info object, ends the call at once, before any lookup.
      // Neither spinf nor any registered property is touched in that case.
      if (String.IsNullOrEmpty(spName) || spinf == null)
        return;

      // The lookup sits outside the try block, so anything it throws reaches the caller instead of
      // the empty catch below. A null result is allowed; it only skips the final write-back.
      SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

      // Every step that builds the name runs inside this try, and the matching catch swallows any
      // exception without logging. A failure part way, such as a Replace on a DisplayName that is
      // still null, keeps whatever text was built up to that point and skips the remaining steps.
      // The write-back after the block still runs.
      try
      {
        //Übersetzung der einzelnen Shared Properties
        //Online & System
        if(spName.EndsWith("SpNameSuffix_Online"))
        {
          // This fragment joins its parts with an underscore instead of the dots used by the other
          // state fragments, so a name must end in exactly "SpNameSuffix_Online" to land here. The
          // full name, the fragment and the resource key all go to TranslateDynSpName, and its
          // return value becomes the display name.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix_Online", @"HomeConnect.SpNameSuffix_Online");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.RemoteControlActive"))
        {
          // Like every EndsWith test in this chain, this uses String.EndsWith(string), which
          // compares with the current culture and is case-sensitive. A name that differs only in
          // letter case falls through to a later branch or to none.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.RemoteControlActive", @"HomeConnect.SpNameSuffix_State_Common_RemoteControlActive");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.RemoteControlStartAllowed"))
        {
          // RemoteControlStartAllowed and RemoteControlActive cannot catch each other's names.
          // Each fragment must make up the whole tail of the name, and neither fragment is a
          // suffix of the other.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.RemoteControlStartAllowed", @"HomeConnect.SpNameSuffix_State_Common_RemoteControlStartAllowed");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.LocalControlActive"))
        {
          // A name that ends in this fragment followed by _MIN or _MAX does not match here. Such a
          // name skips the whole EndsWith chain and only gets the folder-token and Min/Max
          // handling further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.LocalControlActive", @"HomeConnect.SpNameSuffix_State_Common_LocalControlActive");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.OperationState"))
        {
          // Only the property itself matches here. Its enum values arrive as separate names ending
          // in the operation-state fragments below, which carry no SpNameSuffix prefix.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.OperationState", @"HomeConnect.SpNameSuffix_State_Common_OperationState");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.Aborting"))
        {
          // From here to the Run branch, each entry covers one operation-state value. The resource
          // key is "HomeConnect." followed by the fragment with each dot turned into an
          // underscore, so the fragment ending in "OperationState.Pause" maps to a key ending in
          // "EnumType_OperationState_Pause".
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.Aborting", @"HomeConnect.BSH_Common_EnumType_OperationState_Aborting");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.ActionRequired"))
        {
          // ActionRequired and Aborting share everything up to the last segment. The last segment
          // differs, so the EndsWith tests stay exclusive and their order does not matter.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.ActionRequired", @"HomeConnect.BSH_Common_EnumType_OperationState_ActionRequired");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.DelayedStart"))
        {
          // Any name ending in this fragment takes this branch, whatever prefix comes before it.
          // The same translation therefore serves every appliance that reports the value.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.DelayedStart", @"HomeConnect.BSH_Common_EnumType_OperationState_DelayedStart");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.Error"))
        {
          // The Error value is matched only as a whole last segment. A name whose tail merely ends
          // in the letters "Error", without OperationState. directly before it, does not land
          // here.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.Error", @"HomeConnect.BSH_Common_EnumType_OperationState_Error");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.Finished"))
        {
          // Finished shares its last word with the ProgramFinished event further down, but the
          // segments before it differ. Names ending in the event fragment never land here; they
          // reach the event branch instead.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.Finished", @"HomeConnect.BSH_Common_EnumType_OperationState_Finished");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.Inactive"))
        {
          // Inactive and the other values differ in their final word only, and since each fragment
          // includes the dot before that word, the tests cannot overlap.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.Inactive", @"HomeConnect.BSH_Common_EnumType_OperationState_Inactive");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.Pause"))
        {
          // The PauseProgram command further down cannot match here. Its name ends in
          // Command.PauseProgram, not in OperationState.Pause.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.Pause", @"HomeConnect.BSH_Common_EnumType_OperationState_Pause");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.Ready"))
        {
          // Ready is checked after Pause, but the order of the operation-state values is free,
          // because no value fragment is the tail of another.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.Ready", @"HomeConnect.BSH_Common_EnumType_OperationState_Ready");
        }
        else if(spName.EndsWith("BSH.Common.EnumType.OperationState.Run"))
        {
          // Run is the last value in this group. A state value not listed here reaches no branch,
          // so apart from the token and Min/Max steps the display name stays as it was on entry.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.EnumType.OperationState.Run", @"HomeConnect.BSH_Common_EnumType_OperationState_Run");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.DoorState"))
        {
          // The bare DoorState property comes before its values, but this does not block them. A
          // name ending in ".DoorState.Open" does not end in "DoorState" alone, so the value
          // branches below are still reached.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.DoorState", @"HomeConnect.SpNameSuffix_State_Common_DoorState");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.DoorState.Open"))
        {
          // Door values keep the full SpNameSuffix.State.Common.DoorState path in their fragment,
          // unlike the operation-state values above. Each value name must therefore carry that
          // whole path to match.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.DoorState.Open", @"HomeConnect.SpNameSuffix_State_Common_DoorState_Open");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.DoorState.Closed"))
        {
          // Closed, like Open and Locked, is matched with the DoorState segment in front of it. A
          // bare "Closed" at the end of some other path therefore stays untouched.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.DoorState.Closed", @"HomeConnect.SpNameSuffix_State_Common_DoorState_Closed");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.DoorState.Locked"))
        {
          // Locked is the last door value. Moving the door branches ahead of the bare DoorState
          // branch would change nothing, since their tails never overlap.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.DoorState.Locked", @"HomeConnect.SpNameSuffix_State_Common_DoorState_Locked");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.BatteryLevel"))
        {
          // BatteryLevel and BatteryChargingState share only the start of their fragments. Neither
          // test can catch the other's names.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.BatteryLevel", @"HomeConnect.SpNameSuffix_State_Common_BatteryLevel");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.BatteryChargingState"))
        {
          // The charging-state property gets a translated label here like any other state; nothing
          // in this method depends on its value.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.BatteryChargingState", @"HomeConnect.SpNameSuffix_State_Common_BatteryChargingState");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.ChargingConnection"))
        {
          // ChargingConnection sits under State.Common, the same path as the battery entries, so
          // only its last segment tells it apart.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.ChargingConnection", @"HomeConnect.SpNameSuffix_State_Common_ChargingConnection");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Common.CameraState"))
        {
          // CameraState is the last State.Common entry. The cleaning-robot states that follow
          // differ in the middle segment, which must also match exactly.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Common.CameraState", @"HomeConnect.SpNameSuffix_State_Common_CameraState");
        }
        else if(spName.EndsWith("SpNameSuffix.State.CleaningRobot.LastSelectedMap"))
        {
          // From here on, State.CleaningRobot fragments replace State.Common. A name reporting
          // LastSelectedMap under the common path would not match, because the middle segment is
          // part of the fragment.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.CleaningRobot.LastSelectedMap", @"HomeConnect.SpNameSuffix_State_CleaningRobot_LastSelectedMap");
        }
        else if(spName.EndsWith("SpNameSuffix.State.CleaningRobot.DustBoxInserted"))
        {
          // DustBoxInserted is a separate property from the DustBox event further down. The two
          // fragments end differently, so they never compete.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.CleaningRobot.DustBoxInserted", @"HomeConnect.SpNameSuffix_State_CleaningRobot_DustBoxInserted");
        }
        else if(spName.EndsWith("SpNameSuffix.State.CleaningRobot.Lost"))
        {
          // Lost and Lifted both start with L but are different last segments. Each test stays
          // exclusive.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.CleaningRobot.Lost", @"HomeConnect.SpNameSuffix_State_CleaningRobot_Lost");
        }
        else if(spName.EndsWith("SpNameSuffix.State.CleaningRobot.Lifted"))
        {
          // Lifted closes the cleaning-robot state group. The robot settings, programs, options
          // and events come later, under different paths.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.CleaningRobot.Lifted", @"HomeConnect.SpNameSuffix_State_CleaningRobot_Lifted");
        }
        else if(spName.EndsWith("SpNameSuffix.State.Oven.CurrentCavityTemperature"))
        {
          // Only the oven's current cavity temperature appears as a state. The oven setpoint
          // option is handled much later by a Contains test.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.State.Oven.CurrentCavityTemperature", @"HomeConnect.SpNameSuffix_State_Oven_CurrentCavityTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.PowerState"))
        {
          // PowerState and each of its variants On, Off and Standby need their own test. A name
          // ending in PowerStateOn does not end in PowerState, so the bare property branch never
          // takes the variants.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.PowerState", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_PowerState");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.PowerStateOn"))
        {
          // PowerStateOn is matched after the bare PowerState test; the longer tail is what keeps
          // this branch reachable.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.PowerStateOn", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_PowerStateOn");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.PowerStateOff"))
        {
          // PowerStateOff follows the same rule as On. Its fragment must close the name exactly,
          // with no trailing text.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.PowerStateOff", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_PowerStateOff");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.PowerStateStandby"))
        {
          // PowerStateStandby finishes the power group. A name with extra text after Standby, such
          // as _MIN, falls through.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.PowerStateStandby", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_PowerStateStandby");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.TemperatureUnit"))
        {
          // TemperatureUnit is a setting name, unrelated to the refrigeration setpoint
          // temperatures below. Their tails differ completely.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.TemperatureUnit", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_TemperatureUnit");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit"))
        {
          // LiquidVolumeUnit closes the unit settings under the common Setting path.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_LiquidVolumeUnit");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
        {
          // Refrigeration setpoints are matched by their full path. The refrigerator and freezer
          // setpoints differ only in the last word, and neither word is a suffix of the other, so
          // both tests are exclusive.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", @"HomeConnect.SpNameSuffix_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureRefrigerator");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
        {
          // Freezer is the sibling of the refrigerator setpoint above. Each has its own resource
          // key, built from its own fragment.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", @"HomeConnect.SpNameSuffix_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureFreezer");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
        {
          // The BottleCooler setpoint sits under Refrigeration.Common instead of
          // Refrigeration.FridgeFreezer. The different middle path gives it a separate resource
          // key.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_BottleCooler_SetpointTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
        {
          // ChillerLeft, ChillerCommon and ChillerRight share the Setting prefix and the
          // SetpointTemperature tail. Only the compartment segment in the middle tells these three
          // branches apart.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_ChillerLeft_SetpointTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
        {
          // ChillerCommon is tested between Left and Right. The order is free because the
          // compartment segment never overlaps.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_ChillerCommon_SetpointTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
        {
          // ChillerRight completes the chiller group. Each chiller side needs its own resource
          // key.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_ChillerRight_SetpointTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
        {
          // WineCompartment, WineCompartment2 and WineCompartment3 differ only by the digit before
          // the dot. The dot makes the test exact, so a compartment-2 name never matches this
          // first branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_WineCompartment_SetpointTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
        {
          // The digit 2 belongs to the compartment segment. The resource key keeps it too, giving
          // a key ending in WineCompartment2_SetpointTemperature.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_WineCompartment2_SetpointTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
        {
          // Compartment 3 closes the wine group; a fourth compartment name would match none of
          // these tests.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_WineCompartment3_SetpointTemperature");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
        {
          // SuperModeRefrigerator and SuperModeFreezer differ only in their last word. Both use
          // the FridgeFreezer path.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", @"HomeConnect.SpNameSuffix_Refrigeration_FridgeFreezer_Setting_SuperModeRefrigerator");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
        {
          // SuperModeFreezer: the shared SuperMode prefix is harmless, because EndsWith compares
          // from the end of the name.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", @"HomeConnect.SpNameSuffix_Refrigeration_FridgeFreezer_Setting_SuperModeFreezer");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.EcoMode"))
        {
          // The four mode settings Eco, Sabbath, Vacation and Fresh only get a translated name
          // here, one branch each under Refrigeration.Common.Setting.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.EcoMode", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_EcoMode");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode"))
        {
          // SabbathMode follows EcoMode; none of these mode fragments is the tail of another.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_SabbathMode");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.VacationMode"))
        {
          // VacationMode uses the same Refrigeration.Common.Setting path as the other modes.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.VacationMode", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_VacationMode");
        }
        else if(spName.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.FreshMode"))
        {
          // FreshMode is the last refrigeration setting in the chain.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Refrigeration.Common.Setting.FreshMode", @"HomeConnect.SpNameSuffix_Refrigeration_Common_Setting_FreshMode");
        }
        else if(spName.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
        {
          // CurrentMap is the setting itself, while NameOfMap1 to NameOfMap3 below are three
          // separate properties, each needing its own resource key.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", @"HomeConnect.SpNameSuffix_ConsumerProducts_CleaningRobot_Setting_CurrentMap");
        }
        else if(spName.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
        {
          // NameOfMap1: a trailing digit is part of the fragment, so names for maps 1, 2 and 3
          // each reach only their own branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", @"HomeConnect.SpNameSuffix_ConsumerProducts_CleaningRobot_Setting_NameOfMap1");
        }
        else if(spName.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
        {
          // NameOfMap2 follows the same pattern as NameOfMap1, one key per map name.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", @"HomeConnect.SpNameSuffix_ConsumerProducts_CleaningRobot_Setting_NameOfMap2");
        }
        else if(spName.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
        {
          // NameOfMap3 is the last map name that has a translation here.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", @"HomeConnect.SpNameSuffix_ConsumerProducts_CleaningRobot_Setting_NameOfMap3");
        }
        else if(spName.EndsWith("SpNameSuffix.Cooking.Common.Setting.Lighting"))
        {
          // Lighting and LightingBrightness do not collide. A name ending in LightingBrightness
          // does not end in Setting.Lighting, so the brightness entry below is not shadowed even
          // though it comes second.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Cooking.Common.Setting.Lighting", @"HomeConnect.SpNameSuffix_Cooking_Common_Setting_Lighting");
        }
        else if(spName.EndsWith("SpNameSuffix.Cooking.Common.Setting.LightingBrightness"))
        {
          // LightingBrightness is reached only because the test above requires Lighting to end the
          // name.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.Cooking.Common.Setting.LightingBrightness", @"HomeConnect.SpNameSuffix_Cooking_Common_Setting_LightingBrightness");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled"))
        {
          // The ambient-light settings sit under the common Setting path, not under Cooking, so
          // they have a different key prefix from the lighting entries above.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_AmbientLightEnabled");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness"))
        {
          // AmbientLightEnabled and AmbientLightBrightness share the AmbientLight stem, but their
          // last words keep them apart.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_AmbientLightBrightness");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightColor"))
        {
          // AmbientLightColor cannot steal AmbientLightCustomColor names. The earlier fragment
          // needs "Setting.AmbientLightColor" right at the end, and the custom name has "Custom"
          // in between.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.AmbientLightColor", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_AmbientLightColor");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor"))
        {
          // AmbientLightCustomColor comes after AmbientLightColor, which is fine for the reason
          // given above.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", @"HomeConnect.SpNameSuffix_BSH_Common_Setting_AmbientLightCustomColor");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Command.PauseProgram"))
        {
          // Command names use the same SpNameSuffix path form as the settings. PauseProgram shares
          // no tail with the Pause operation state, so the two never collide.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Command.PauseProgram", @"HomeConnect.SpNameSuffix_BSH_Common_Command_PauseProgram");
        }
        else if(spName.EndsWith("SpNameSuffix.BSH.Common.Command.ResumeProgram"))
        {
          // ResumeProgram is the second and last command with a translated label.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"SpNameSuffix.BSH.Common.Command.ResumeProgram", @"HomeConnect.SpNameSuffix_BSH_Common_Command_ResumeProgram");
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Program.Cleaning.CleanAll"))
        {
          // Program fragments start without SpNameSuffix. This key still contains SpNameSuffix_,
          // unlike its neighbours, so keys must be read as written and not rebuilt from the
          // fragment when resources are added.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CleaningRobot.Program.Cleaning.CleanAll", @"HomeConnect.SpNameSuffix_ConsumerProducts_CleaningRobot_Program_Cleaning_CleanAll");
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Program.Cleaning.CleanMap"))
        {
          // CleanMap and CleanAll share the Program.Cleaning path. Their last segments keep the
          // tests exclusive.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CleaningRobot.Program.Cleaning.CleanMap", @"HomeConnect.ConsumerProducts_CleaningRobot_Program_Cleaning_CleanMap");
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Program.Basic.GoHome"))
        {
          // GoHome sits under Program.Basic instead of Program.Cleaning, which is part of the
          // match.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CleaningRobot.Program.Basic.GoHome", @"HomeConnect.ConsumerProducts_CleaningRobot_Program_Basic_GoHome");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.Ristretto"))
        {
          // The coffee beverage programs start here. Each key is "HomeConnect." followed by the
          // fragment with dots turned into underscores, so Beverage.Ristretto becomes
          // HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_Ristretto.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.Ristretto", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_Ristretto");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.Espresso"))
        {
          // Espresso is listed before EspressoDoppio and EspressoMacchiato. That is harmless,
          // because this test needs Beverage.Espresso to be the very end of the name.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.Espresso", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_Espresso");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.EspressoDoppio"))
        {
          // EspressoDoppio is reached because the name continues past "Espresso", which the branch
          // above does not accept.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.EspressoDoppio", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_EspressoDoppio");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.Coffee"))
        {
          // Coffee as a beverage lives under Program.Beverage. The many CoffeeWorld programs below
          // use their own segment and never land here.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.Coffee", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_Coffee");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.EspressoMacchiato"))
        {
          // EspressoMacchiato and LatteMacchiato end in the same word, but the fragments differ
          // just before it, so neither branch catches the other.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.EspressoMacchiato", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_EspressoMacchiato");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.Cappuccino"))
        {
          // Cappuccino is matched by its full Beverage path like the other beverages.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.Cappuccino", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_Cappuccino");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.LatteMacchiato"))
        {
          // LatteMacchiato comes after EspressoMacchiato; the order is free.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.LatteMacchiato", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_LatteMacchiato");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.CaffeLatte"))
        {
          // CaffeLatte is distinct from LatteMacchiato; the fragments do not share a tail.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.CaffeLatte", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_CaffeLatte");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.MilkFroth"))
        {
          // MilkFroth and WarmMilk below are milk-only programs, but they still sit under
          // Program.Beverage.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.MilkFroth", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_MilkFroth");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.Beverage.WarmMilk"))
        {
          // WarmMilk closes the beverage group.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.Beverage.WarmMilk", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_Beverage_WarmMilk");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.KleinerBrauner"))
        {
          // CoffeeWorld programs sit under their own segment, so a name ending in
          // Beverage.Something never enters this group, even if the last word repeats here.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.KleinerBrauner", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_KleinerBrauner");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.GrosserBrauner"))
        {
          // GrosserBrauner and KleinerBrauner differ in their first word only, and each fragment
          // includes the CoffeeWorld segment in front.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.GrosserBrauner", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_GrosserBrauner");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Verlaengerter"))
        {
          // Verlaengerter comes before VerlaengerterBraun, and that order is safe for the reason
          // given at the next branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Verlaengerter", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_Verlaengerter");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.VerlaengerterBraun"))
        {
          // VerlaengerterBraun is not caught by the Verlaengerter branch above, because that test
          // needs the name to stop right after Verlaengerter.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.VerlaengerterBraun", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_VerlaengerterBraun");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.WienerMelange"))
        {
          // WienerMelange is a single segment in the fragment and in the key.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.WienerMelange", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_WienerMelange");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.FlatWhite"))
        {
          // FlatWhite is matched literally, including its capital W.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.FlatWhite", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_FlatWhite");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Cortado"))
        {
          // Cortado here needs "CoffeeWorld." directly before "Cortado".
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Cortado", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_Cortado");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.CafeCortado"))
        {
          // CafeCortado ends in CoffeeWorld.CafeCortado, so the earlier Cortado test, which needs
          // the dot directly before Cortado, does not take it.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.CafeCortado", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_CafeCortado");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.CafeConLeche"))
        {
          // CafeConLeche and CafeAuLait below share the "Cafe" start, but EndsWith compares from
          // the end, so the shared start does not matter.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.CafeConLeche", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_CafeConLeche");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.CafeAuLait"))
        {
          // CafeAuLait is matched with its exact capitalisation.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.CafeAuLait", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_CafeAuLait");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Doppio"))
        {
          // CoffeeWorld.Doppio and Beverage.EspressoDoppio differ in their group segment. The dot
          // before Doppio keeps this test from matching EspressoDoppio names.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Doppio", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_Doppio");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Kaapi"))
        {
          // Kaapi is one of the single-word CoffeeWorld entries, with a key built the usual way.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Kaapi", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_Kaapi");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.KoffieVerkeerd"))
        {
          // KoffieVerkeerd gets its own key like every other CoffeeWorld program.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.KoffieVerkeerd", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_KoffieVerkeerd");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Galao"))
        {
          // Galao and Garoto below differ in their last letters, which is enough to keep the
          // EndsWith tests apart.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Galao", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_Galao");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Garoto"))
        {
          // Garoto follows Galao with no ordering constraint.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Garoto", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_Garoto");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Americano"))
        {
          // Americano is matched by its full CoffeeWorld path.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.Americano", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_Americano");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.RedEye"))
        {
          // RedEye, BlackEye and DeadEye share the "Eye" ending but not the whole fragment. Each
          // name lands only in its own branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.RedEye", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_RedEye");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.BlackEye"))
        {
          // BlackEye needs "CoffeeWorld.BlackEye" at the end, so RedEye names cannot reach it.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.BlackEye", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_BlackEye");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.DeadEye"))
        {
          // DeadEye closes the coffee program list.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Program.CoffeeWorld.DeadEye", @"HomeConnect.ConsumerProducts_CoffeeMaker_Program_CoffeeWorld_DeadEye");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Auto1"))
        {
          // Dishwasher program fragments carry no SpNameSuffix either. The digits in names such as
          // Auto1 or Eco50 are part of the text and matched literally.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Auto1", @"HomeConnect.Dishcare_Dishwasher_Program_Auto1");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Auto2"))
        {
          // Auto2 differs from Auto1 only in its digit, which the test compares exactly.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Auto2", @"HomeConnect.Dishcare_Dishwasher_Program_Auto2");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Auto3"))
        {
          // Auto3 completes the numbered Auto programs. AutoHalfLoad further down is separate,
          // because "Program.Auto3" is not its tail.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Auto3", @"HomeConnect.Dishcare_Dishwasher_Program_Auto3");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Eco50"))
        {
          // Eco50 is matched as written; the digits are not parsed.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Eco50", @"HomeConnect.Dishcare_Dishwasher_Program_Eco50");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Quick45"))
        {
          // Quick45 and Quick65, Normal65 and Normal45, and Intensiv70 and Intensiv45 are separate
          // programs. Within each pair, only the digits tell them apart.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Quick45", @"HomeConnect.Dishcare_Dishwasher_Program_Quick45");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Intensiv70"))
        {
          // Intensiv70 is spelled with a final v, matching the fragment exactly; IntensivPower and
          // the IntensivZone option share that stem but end differently.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Intensiv70", @"HomeConnect.Dishcare_Dishwasher_Program_Intensiv70");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Normal65"))
        {
          // Normal65 is checked here and Normal45 further down; the order between them is free.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Normal65", @"HomeConnect.Dishcare_Dishwasher_Program_Normal65");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Glas40"))
        {
          // Glas40 is spelled with one s, while GlassCare below uses two. Each fragment must match
          // the incoming name letter for letter.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Glas40", @"HomeConnect.Dishcare_Dishwasher_Program_Glas40");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.GlassCare"))
        {
          // GlassCare has no digits and its own key.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.GlassCare", @"HomeConnect.Dishcare_Dishwasher_Program_GlassCare");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.NightWash"))
        {
          // NightWash is matched like the other dishwasher programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.NightWash", @"HomeConnect.Dishcare_Dishwasher_Program_NightWash");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Quick65"))
        {
          // Quick65 is the sibling of Quick45 above.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Quick65", @"HomeConnect.Dishcare_Dishwasher_Program_Quick65");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Normal45"))
        {
          // Normal45 is the sibling of Normal65 above.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Normal45", @"HomeConnect.Dishcare_Dishwasher_Program_Normal45");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Intensiv45"))
        {
          // Intensiv45 is the sibling of Intensiv70 above.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Intensiv45", @"HomeConnect.Dishcare_Dishwasher_Program_Intensiv45");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.AutoHalfLoad"))
        {
          // AutoHalfLoad does not end in Program.Auto1, Auto2 or Auto3, so the earlier Auto
          // branches leave it for this one.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.AutoHalfLoad", @"HomeConnect.Dishcare_Dishwasher_Program_AutoHalfLoad");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.IntensivPower"))
        {
          // IntensivPower shares the Intensiv stem but ends differently, so the numbered Intensiv
          // branches pass it on.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.IntensivPower", @"HomeConnect.Dishcare_Dishwasher_Program_IntensivPower");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.MagicDaily"))
        {
          // MagicDaily has its own key built from the fragment.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.MagicDaily", @"HomeConnect.Dishcare_Dishwasher_Program_MagicDaily");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Super60"))
        {
          // Super60 and Kurz60 below end in the same digits, but the word before them differs, so
          // each has its own branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Super60", @"HomeConnect.Dishcare_Dishwasher_Program_Super60");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.Kurz60"))
        {
          // Kurz60 is matched literally.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.Kurz60", @"HomeConnect.Dishcare_Dishwasher_Program_Kurz60");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.ExpressSparkle65"))
        {
          // ExpressSparkle65 is matched literally, digits included.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.ExpressSparkle65", @"HomeConnect.Dishcare_Dishwasher_Program_ExpressSparkle65");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.MachineCare"))
        {
          // MachineCare is one of the last dishwasher programs in the chain.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.MachineCare", @"HomeConnect.Dishcare_Dishwasher_Program_MachineCare");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.SteamFresh"))
        {
          // SteamFresh is matched like the other dishwasher programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.SteamFresh", @"HomeConnect.Dishcare_Dishwasher_Program_SteamFresh");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Program.MaximumCleaning"))
        {
          // MaximumCleaning is the last dishwasher program with a translation.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Program.MaximumCleaning", @"HomeConnect.Dishcare_Dishwasher_Program_MaximumCleaning");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Cotton"))
        {
          // Dryer programs use the LaundryCare.Dryer segment. Washer programs with the same last
          // word, such as Cotton, Mix, Outdoor, Towels or Dessous, are matched later under
          // LaundryCare.Washer, and the appliance segment keeps the two apart.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Cotton", @"HomeConnect.LaundryCare_Dryer_Program_Cotton");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Synthetic"))
        {
          // Synthetic comes before SyntheticRefresh, which is safe because this test needs
          // Synthetic to end the name.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Synthetic", @"HomeConnect.LaundryCare_Dryer_Program_Synthetic");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Mix"))
        {
          // Dryer Mix shares only its last word with Washer Mix further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Mix", @"HomeConnect.LaundryCare_Dryer_Program_Mix");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Blankets"))
        {
          // Blankets is matched like the other dryer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Blankets", @"HomeConnect.LaundryCare_Dryer_Program_Blankets");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.BusinessShirts"))
        {
          // BusinessShirts differs from Shirts15 below in its whole last segment.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.BusinessShirts", @"HomeConnect.LaundryCare_Dryer_Program_BusinessShirts");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.DownFeathers"))
        {
          // DownFeathers is matched literally, with its exact capitalisation.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.DownFeathers", @"HomeConnect.LaundryCare_Dryer_Program_DownFeathers");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Hygiene"))
        {
          // Hygiene here is a dryer program and unrelated to the dishwasher option HygienePlus.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Hygiene", @"HomeConnect.LaundryCare_Dryer_Program_Hygiene");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Jeans"))
        {
          // Jeans is matched like the other dryer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Jeans", @"HomeConnect.LaundryCare_Dryer_Program_Jeans");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Outdoor"))
        {
          // Dryer Outdoor shares its last word with Washer Outdoor; the appliance segment decides
          // which branch applies.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Outdoor", @"HomeConnect.LaundryCare_Dryer_Program_Outdoor");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.SyntheticRefresh"))
        {
          // SyntheticRefresh reaches this branch because the Synthetic test above requires
          // Synthetic to be the final text.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.SyntheticRefresh", @"HomeConnect.LaundryCare_Dryer_Program_SyntheticRefresh");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Towels"))
        {
          // Dryer Towels shares its last word with Washer Towels; the appliance segment decides
          // which branch applies.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Towels", @"HomeConnect.LaundryCare_Dryer_Program_Towels");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Delicates"))
        {
          // Delicates is a dryer program and distinct from the washer program DelicatesSilk.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Delicates", @"HomeConnect.LaundryCare_Dryer_Program_Delicates");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Super40"))
        {
          // Super40 is matched literally, digits included.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Super40", @"HomeConnect.LaundryCare_Dryer_Program_Super40");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Shirts15"))
        {
          // Shirts15 is matched literally, digits included.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Shirts15", @"HomeConnect.LaundryCare_Dryer_Program_Shirts15");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Pillow"))
        {
          // Pillow is matched like the other dryer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Pillow", @"HomeConnect.LaundryCare_Dryer_Program_Pillow");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.AntiShrink"))
        {
          // AntiShrink is matched like the other dryer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.AntiShrink", @"HomeConnect.LaundryCare_Dryer_Program_AntiShrink");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.MyTime.MyDryingTime"))
        {
          // MyDryingTime sits one level deeper, under Program.MyTime. The fragment includes that
          // extra segment, so the key does too.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.MyTime.MyDryingTime", @"HomeConnect.LaundryCare_Dryer_Program_MyTime_MyDryingTime");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeCold"))
        {
          // TimeCold and TimeWarm here are the plain programs. The TimeColdFix and TimeWarmFix
          // variants below end in names like TimeCold20, which do not end in Program.TimeCold, so
          // they reach their own branches.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeCold", @"HomeConnect.LaundryCare_Dryer_Program_TimeCold");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeWarm"))
        {
          // TimeWarm is the plain warm-time program; the fixed variants are handled separately
          // further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeWarm", @"HomeConnect.LaundryCare_Dryer_Program_TimeWarm");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.InBasket"))
        {
          // InBasket is matched like the other dryer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.InBasket", @"HomeConnect.LaundryCare_Dryer_Program_InBasket");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeColdFix.TimeCold20"))
        {
          // The fixed variants include the Fix segment in their fragment, so TimeCold20, 30 and 60
          // each need their own branch and resource key.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeColdFix.TimeCold20", @"HomeConnect.LaundryCare_Dryer_Program_TimeColdFix_TimeCold20");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeColdFix.TimeCold30"))
        {
          // TimeCold30 follows TimeCold20 with no ordering constraint.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeColdFix.TimeCold30", @"HomeConnect.LaundryCare_Dryer_Program_TimeColdFix_TimeCold30");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeColdFix.TimeCold60"))
        {
          // TimeCold60 completes the cold fixed variants.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeColdFix.TimeCold60", @"HomeConnect.LaundryCare_Dryer_Program_TimeColdFix_TimeCold60");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeWarmFix.TimeWarm30"))
        {
          // The warm fixed variants use TimeWarm30, 40 and 60, while the cold ones use 20, 30 and
          // 60. Each value has exactly one branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeWarmFix.TimeWarm30", @"HomeConnect.LaundryCare_Dryer_Program_TimeWarmFix_TimeWarm30");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeWarmFix.TimeWarm40"))
        {
          // TimeWarm40 has no cold counterpart in this list.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeWarmFix.TimeWarm40", @"HomeConnect.LaundryCare_Dryer_Program_TimeWarmFix_TimeWarm40");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.TimeWarmFix.TimeWarm60"))
        {
          // TimeWarm60 completes the warm fixed variants.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.TimeWarmFix.TimeWarm60", @"HomeConnect.LaundryCare_Dryer_Program_TimeWarmFix_TimeWarm60");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Program.Dessous"))
        {
          // Dryer Dessous is the last dryer program. Washer Dessous is told apart by its appliance
          // segment.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Program.Dessous", @"HomeConnect.LaundryCare_Dryer_Program_Dessous");
        }
        else if(spName.EndsWith("Cooking.Common.Program.Hood.Automatic"))
        {
          // Hood programs sit under Cooking.Common.Program.Hood. The hood options later use
          // Cooking.Common.Option.Hood, so programs and options never match each other's names.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Common.Program.Hood.Automatic", @"HomeConnect.Cooking_Common_Program_Hood_Automatic");
        }
        else if(spName.EndsWith("Cooking.Common.Program.Hood.Venting"))
        {
          // Venting as a program is distinct from the VentingLevel option, whose fragment ends in
          // Option.Hood.VentingLevel.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Common.Program.Hood.Venting", @"HomeConnect.Cooking_Common_Program_Hood_Venting");
        }
        else if(spName.EndsWith("Cooking.Common.Program.Hood.DelayedShutOff"))
        {
          // DelayedShutOff differs from the DelayedStart operation state, because the whole
          // fragment must match.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Common.Program.Hood.DelayedShutOff", @"HomeConnect.Cooking_Common_Program_Hood_DelayedShutOff");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.PreHeating"))
        {
          // PreHeating and PreheatOvenware differ in letter case and tail. The comparison is
          // case-sensitive, so the spelling in each fragment must match the incoming name exactly.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.PreHeating", @"HomeConnect.Cooking_Oven_Program_HeatingMode_PreHeating");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.HotAir"))
        {
          // HotAir, HotAirEco and HotAirGrilling do not collide. The longer names do not end in
          // HeatingMode.HotAir, so listing HotAir first takes nothing away from the two that
          // follow.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.HotAir", @"HomeConnect.Cooking_Oven_Program_HeatingMode_HotAir");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.HotAirEco"))
        {
          // HotAirEco reaches this branch because the HotAir test requires HotAir to end the name.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.HotAirEco", @"HomeConnect.Cooking_Oven_Program_HeatingMode_HotAirEco");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.HotAirGrilling"))
        {
          // HotAirGrilling follows the same rule as HotAirEco.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.HotAirGrilling", @"HomeConnect.Cooking_Oven_Program_HeatingMode_HotAirGrilling");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.TopBottomHeating"))
        {
          // TopBottomHeating and its Eco variant below do not collide, because the Eco tail keeps
          // the variant out of this branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.TopBottomHeating", @"HomeConnect.Cooking_Oven_Program_HeatingMode_TopBottomHeating");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.TopBottomHeatingEco"))
        {
          // TopBottomHeatingEco is reached because TopBottomHeating must end the name for the
          // branch above.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.TopBottomHeatingEco", @"HomeConnect.Cooking_Oven_Program_HeatingMode_TopBottomHeatingEco");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.BottomHeating"))
        {
          // BottomHeating does not catch TopBottomHeating names. Its fragment needs HeatingMode.
          // directly before Bottom, and those names have "Top" there.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.BottomHeating", @"HomeConnect.Cooking_Oven_Program_HeatingMode_BottomHeating");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.PizzaSetting"))
        {
          // PizzaSetting is matched like the other heating modes.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.PizzaSetting", @"HomeConnect.Cooking_Oven_Program_HeatingMode_PizzaSetting");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.SlowCook"))
        {
          // SlowCook is matched like the other heating modes.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.SlowCook", @"HomeConnect.Cooking_Oven_Program_HeatingMode_SlowCook");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.IntensiveHeat"))
        {
          // IntensiveHeat is an oven heating mode, distinct from the hood IntensiveLevel option.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.IntensiveHeat", @"HomeConnect.Cooking_Oven_Program_HeatingMode_IntensiveHeat");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.KeepWarm"))
        {
          // KeepWarm is matched like the other heating modes.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.KeepWarm", @"HomeConnect.Cooking_Oven_Program_HeatingMode_KeepWarm");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.PreheatOvenware"))
        {
          // PreheatOvenware is spelled with a lower-case h, so names in this spelling never reach
          // the PreHeating branch.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.PreheatOvenware", @"HomeConnect.Cooking_Oven_Program_HeatingMode_PreheatOvenware");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.FrozenHeatupSpecial"))
        {
          // FrozenHeatupSpecial is matched literally, with its exact capitalisation.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.FrozenHeatupSpecial", @"HomeConnect.Cooking_Oven_Program_HeatingMode_FrozenHeatupSpecial");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.Desiccation"))
        {
          // Desiccation is matched like the other heating modes.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.Desiccation", @"HomeConnect.Cooking_Oven_Program_HeatingMode_Desiccation");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.Defrost"))
        {
          // Defrost is matched like the other heating modes.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.Defrost", @"HomeConnect.Cooking_Oven_Program_HeatingMode_Defrost");
        }
        else if(spName.EndsWith("Cooking.Oven.Program.HeatingMode.Proof"))
        {
          // Proof is the last heating mode with a translation.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Program.HeatingMode.Proof", @"HomeConnect.Cooking_Oven_Program_HeatingMode_Proof");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Cotton"))
        {
          // Washer programs start here. Their fragments differ from same-named dryer programs only
          // in the Washer segment, and that segment is enough to tell them apart.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Cotton", @"HomeConnect.LaundryCare_Washer_Program_Cotton");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.EasyCare"))
        {
          // EasyCare is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.EasyCare", @"HomeConnect.LaundryCare_Washer_Program_EasyCare");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Mix"))
        {
          // Washer Mix is reached only by names with the Washer segment; Dryer Mix names stopped
          // earlier.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Mix", @"HomeConnect.LaundryCare_Washer_Program_Mix");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.DelicatesSilk"))
        {
          // DelicatesSilk differs from the dryer program Delicates in both its appliance segment
          // and its last word.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.DelicatesSilk", @"HomeConnect.LaundryCare_Washer_Program_DelicatesSilk");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Wool"))
        {
          // Wool is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Wool", @"HomeConnect.LaundryCare_Washer_Program_Wool");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Sensitive"))
        {
          // Sensitive is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Sensitive", @"HomeConnect.LaundryCare_Washer_Program_Sensitive");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Auto30"))
        {
          // Auto30, Auto40 and Auto60 are matched by their digits, like the dishwasher Auto
          // programs but under a different path.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Auto30", @"HomeConnect.LaundryCare_Washer_Program_Auto30");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Auto40"))
        {
          // Auto40 follows Auto30 with no ordering constraint.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Auto40", @"HomeConnect.LaundryCare_Washer_Program_Auto40");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Auto60"))
        {
          // Auto60 completes the washer Auto programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Auto60", @"HomeConnect.LaundryCare_Washer_Program_Auto60");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Chiffon"))
        {
          // Chiffon is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Chiffon", @"HomeConnect.LaundryCare_Washer_Program_Chiffon");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Curtains"))
        {
          // Curtains is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Curtains", @"HomeConnect.LaundryCare_Washer_Program_Curtains");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.DarkWash"))
        {
          // DarkWash is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.DarkWash", @"HomeConnect.LaundryCare_Washer_Program_DarkWash");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Dessous"))
        {
          // Washer Dessous shares its last word with the dryer program; the Washer segment
          // separates them.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Dessous", @"HomeConnect.LaundryCare_Washer_Program_Dessous");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Monsoon"))
        {
          // Monsoon is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Monsoon", @"HomeConnect.LaundryCare_Washer_Program_Monsoon");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Outdoor"))
        {
          // Washer Outdoor is reached only by names with the Washer segment.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Outdoor", @"HomeConnect.LaundryCare_Washer_Program_Outdoor");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.PlushToy"))
        {
          // PlushToy is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.PlushToy", @"HomeConnect.LaundryCare_Washer_Program_PlushToy");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.ShirtsBlouses"))
        {
          // ShirtsBlouses is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.ShirtsBlouses", @"HomeConnect.LaundryCare_Washer_Program_ShirtsBlouses");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.SportFitness"))
        {
          // SportFitness is matched like the other washer programs.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.SportFitness", @"HomeConnect.LaundryCare_Washer_Program_SportFitness");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.Towels"))
        {
          // Washer Towels is reached only by names with the Washer segment.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.Towels", @"HomeConnect.LaundryCare_Washer_Program_Towels");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Program.WaterProof"))
        {
          // WaterProof is the last washer program with a translation.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Program.WaterProof", @"HomeConnect.LaundryCare_Washer_Program_WaterProof");
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.Boost"))
        {
          // Bare option names come before their value entries further down. An option value name
          // ends in "#…EnumType…", so it never matches these option tests and always reaches the
          // Replace branches.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Common.Option.Hood.Boost", @"HomeConnect.Cooking_Common_Option_Hood_Boost");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Option.IntensivZone"))
        {
          // IntensivZone is a dishwasher option, not a program. Its path contains Option where the
          // programs have Program.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Option.IntensivZone", @"HomeConnect.Dishcare_Dishwasher_Option_IntensivZone");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Option.VarioSpeedPlus"))
        {
          // VarioSpeedPlus is matched like the other dishwasher options.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Option.VarioSpeedPlus", @"HomeConnect.Dishcare_Dishwasher_Option_VarioSpeedPlus");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Option.HygienePlus"))
        {
          // HygienePlus is matched like the other dishwasher options.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Option.HygienePlus", @"HomeConnect.Dishcare_Dishwasher_Option_HygienePlus");
        }
        else if(spName.EndsWith("Dishcare.Dishwasher.Option.BrillianceDry"))
        {
          // BrillianceDry is the last dishwasher option.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Dishcare.Dishwasher.Option.BrillianceDry", @"HomeConnect.Dishcare_Dishwasher_Option_BrillianceDry");
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.ReferenceMapId"))
        {
          // This test takes only the bare ReferenceMapId option. Its values, such as
          // "#…AvailableMaps.Map1", end differently and are translated by Replace below.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CleaningRobot.Option.ReferenceMapId", @"HomeConnect.ConsumerProducts_CleaningRobot_Option_ReferenceMapId");
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.CleaningMode"))
        {
          // CleaningMode as a bare option; its Silent, Standard and Power values are handled
          // further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CleaningRobot.Option.CleaningMode", @"HomeConnect.ConsumerProducts_CleaningRobot_Option_CleaningMode");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount"))
        {
          // BeanAmount as a bare option; the long list of bean-amount values follows further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Option.BeanAmount", @"HomeConnect.ConsumerProducts_CoffeeMaker_Option_BeanAmount");
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature"))
        {
          // CoffeeTemperature as a bare option; its values end in names like 88C further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature", @"HomeConnect.ConsumerProducts_CoffeeMaker_Option_CoffeeTemperature");
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Option.DryingTarget"))
        {
          // DryingTarget as a bare option; its three values are matched further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Dryer.Option.DryingTarget", @"HomeConnect.LaundryCare_Dryer_Option_DryingTarget");
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.VentingLevel"))
        {
          // VentingLevel and IntensiveLevel are bare hood options. Their stage values use the
          // Cooking.Hood.EnumType path after the "#".
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Common.Option.Hood.VentingLevel", @"HomeConnect.Cooking_Common_Option_Hood_VentingLevel");
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.IntensiveLevel"))
        {
          // IntensiveLevel follows VentingLevel with no ordering constraint.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Common.Option.Hood.IntensiveLevel", @"HomeConnect.Cooking_Common_Option_Hood_IntensiveLevel");
        }
        else if(spName.EndsWith("Cooking.Oven.Option.FastPreHeat"))
        {
          // FastPreHeat is an oven option with no value entries in this chain.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Option.FastPreHeat", @"HomeConnect.Cooking_Oven_Option_FastPreHeat");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature"))
        {
          // The washer Temperature option cannot take oven setpoint names. Its fragment requires
          // Washer.Option.Temperature at the end.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Option.Temperature", @"HomeConnect.LaundryCare_Washer_Option_Temperature");
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed"))
        {
          // SpinSpeed as a bare option; its Off, RPM and Ul values follow further down.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"LaundryCare.Washer.Option.SpinSpeed", @"HomeConnect.LaundryCare_Washer_Option_SpinSpeed");
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.TempMap"))
        {
          // From here on, option values are joined to their option by "#", and these branches use
          // String.Replace instead of TranslateDynSpName. Replace swaps every occurrence of the
          // whole option#value fragment for the resource text and leaves the prefix as it is. For
          // a hypothetical name "P.<ProgramOptions>." followed by the ReferenceMapId#TempMap
          // fragment, the result is "P.<ProgramOptions>." plus the TempMap text, and the token is
          // translated further down.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.TempMap", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_EnumType_AvailableMaps_TempMap"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map1"))
        {
          // Map1 is matched together with its option part. A name carrying only
          // "AvailableMaps.Map1" without the option and "#" in front matches nothing here.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map1", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_EnumType_AvailableMaps_Map1"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map2"))
        {
          // Map2 follows the same pattern as Map1.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map2", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_EnumType_AvailableMaps_Map2"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map3"))
        {
          // Map3 is the last map value with a translation.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Option.ReferenceMapId#ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map3", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_EnumType_AvailableMaps_Map3"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Silent"))
        {
          // The cleaning-mode values Silent, Standard and Power each carry the full option#enum
          // fragment. The Replace removes all of it in one step.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Silent", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_EnumType_CleaningModes_Silent"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Standard"))
        {
          // Standard follows Silent with no ordering constraint.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Standard", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_EnumType_CleaningModes_Standard"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Power"))
        {
          // Power is the last cleaning-mode value.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Power", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_EnumType_CleaningModes_Power"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryMild"))
        {
          // Bean amounts are tested from VeryMild upward. None of these fragments is the tail of
          // another, so a MildPlus name, for example, cannot stop at the Mild branch, and
          // reordering them would change nothing.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryMild", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_VeryMild"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Mild"))
        {
          // Mild: a VeryMild name has "Very" directly before Mild, so it does not end in the
          // ".Mild" this fragment requires.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Mild", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_Mild"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.MildPlus"))
        {
          // MildPlus is reached because the Mild test requires Mild to end the name.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.MildPlus", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_MildPlus"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Normal"))
        {
          // Normal comes before NormalPlus, which is safe for the same reason.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Normal", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_Normal"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.NormalPlus"))
        {
          // NormalPlus has its own key, the fragment's value part with dots turned into
          // underscores.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.NormalPlus", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_NormalPlus"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Strong"))
        {
          // Strong is not the tail of VeryStrong or ExtraStrong names, because those have other
          // letters directly before "Strong".
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Strong", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_Strong"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.StrongPlus"))
        {
          // StrongPlus is reached because the Strong test requires Strong to end the name.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.StrongPlus", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_StrongPlus"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryStrong"))
        {
          // VeryStrong is its own value and not a variant of Strong as far as matching goes.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryStrong", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_VeryStrong"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryStrongPlus"))
        {
          // VeryStrongPlus is reached because VeryStrong must end the name for the branch above.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryStrongPlus", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_VeryStrongPlus"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.ExtraStrong"))
        {
          // ExtraStrong is matched literally.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.ExtraStrong", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_ExtraStrong"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.DoubleShot"))
        {
          // DoubleShot, DoubleShotPlus and DoubleShotPlusPlus end differently just before the end
          // of the name. Each stays in its own branch regardless of order.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.DoubleShot", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_DoubleShot"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.DoubleShotPlus"))
        {
          // DoubleShotPlus does not catch DoubleShotPlusPlus names. "…DoubleShotPlusPlus" does not
          // end in "BeanAmount.DoubleShotPlus", because the text before the final Plus is "Plus",
          // not "Shot".
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.DoubleShotPlus", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_DoubleShotPlus"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.DoubleShotPlusPlus"))
        {
          // DoubleShotPlusPlus is the longest bean-amount value and has its own key.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.DoubleShotPlusPlus", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_DoubleShotPlusPlus"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.TripleShot"))
        {
          // TripleShot comes before TripleShotPlus, which is safe because TripleShot must end the
          // name for this branch.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.TripleShot", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_TripleShot"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.TripleShotPlus"))
        {
          // TripleShotPlus is reached because the TripleShot test requires TripleShot to end the
          // name.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.TripleShotPlus", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_TripleShotPlus"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.CoffeeGround"))
        {
          // CoffeeGround is the last bean-amount value with a translation.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.CoffeeGround", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_BeanAmount_CoffeeGround"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.88C"))
        {
          // CoffeeTemperature values are matched by their literal tails, such as 88C. A value
          // missing from this list reaches no branch and keeps the display name it came in with.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.88C", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_CoffeeTemperature_88C"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.90C"))
        {
          // 90C follows 88C; each value is a separate literal with its own key.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.90C", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_CoffeeTemperature_90C"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.92C"))
        {
          // 92C is matched as literal text; no number is parsed.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.92C", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_CoffeeTemperature_92C"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.94C"))
        {
          // 94C is matched as literal text.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.94C", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_CoffeeTemperature_94C"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.95C"))
        {
          // 95C is matched as literal text.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.95C", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_CoffeeTemperature_95C"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.96C"))
        {
          // 96C is the last coffee temperature value.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.96C", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_EnumType_CoffeeTemperature_96C"));
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.IronDry"))
        {
          // The drying-target values are matched with the Dryer.Option.DryingTarget part and the
          // "#" in front.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.IronDry", PDRes.GetString(@"HomeConnect.LaundryCare_Dryer_EnumType_DryingTarget_IronDry"));
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.CupboardDry"))
        {
          // CupboardDry comes before CupboardDryPlus, which is safe because this test needs
          // CupboardDry to end the name.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.CupboardDry", PDRes.GetString(@"HomeConnect.LaundryCare_Dryer_EnumType_DryingTarget_CupboardDry"));
        }
        else if(spName.EndsWith("LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.CupboardDryPlus"))
        {
          // CupboardDryPlus is reached because the name continues past CupboardDry.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.CupboardDryPlus", PDRes.GetString(@"HomeConnect.LaundryCare_Dryer_EnumType_DryingTarget_CupboardDryPlus"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanOff"))
        {
          // Venting stages use a different enum path (Cooking.Hood.EnumType) from the option
          // (Cooking.Common.Option.Hood). Both parts must appear in exactly this form for a match.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanOff", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_Stage_FanOff"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage01"))
        {
          // FanStage01 keeps its leading zero, so a name with "FanStage1" would not match.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage01", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_Stage_FanStage01"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage02"))
        {
          // FanStage02 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage02", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_Stage_FanStage02"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage03"))
        {
          // FanStage03 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage03", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_Stage_FanStage03"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage04"))
        {
          // FanStage04 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage04", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_Stage_FanStage04"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage05"))
        {
          // FanStage05 is the last venting stage.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage05", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_Stage_FanStage05"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStageOff"))
        {
          // Intensive stages use the IntensiveStage enum. Unlike the fan stages, their numbers
          // have no leading zero.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStageOff", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_IntensiveStage_IntensiveStageOff"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStage1"))
        {
          // IntensiveStage1 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStage1", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_IntensiveStage_IntensiveStage1"));
        }
        else if(spName.EndsWith("Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStage2"))
        {
          // IntensiveStage2 is the last intensive stage.
          spinf.DisplayName = spName.Replace(@"Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStage2", PDRes.GetString(@"HomeConnect.Cooking_Hood_EnumType_IntensiveStage_IntensiveStage2"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.Cold"))
        {
          // Cold and UlCold are kept apart because this test needs "Temperature." directly before
          // Cold. The GC and Ul entries below are matched as literal text as well.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.Cold", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_Cold"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC20"))
        {
          // GC20 through GC90 are separate literals, each with its own key.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC20", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC20"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC30"))
        {
          // GC30 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC30", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC30"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC40"))
        {
          // GC40 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC40", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC40"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC50"))
        {
          // GC50 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC50", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC50"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC60"))
        {
          // GC60 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC60", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC60"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC70"))
        {
          // GC70 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC70", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC70"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC80"))
        {
          // GC80 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC80", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC80"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC90"))
        {
          // GC90 is the last GC value.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC90", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_GC90"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlCold"))
        {
          // UlCold is reached because the plain Cold test above does not accept "Ul" between the
          // dot and Cold.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlCold", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_UlCold"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlWarm"))
        {
          // UlWarm is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlWarm", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_UlWarm"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlHot"))
        {
          // UlHot comes before UlExtraHot, which is safe because this test needs ".UlHot" at the
          // very end.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlHot", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_UlHot"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlExtraHot"))
        {
          // UlExtraHot is reached because the UlHot test above requires the dot directly before
          // Ul.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.UlExtraHot", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_Temperature_UlExtraHot"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.Off"))
        {
          // Off and UlOff are kept apart the same way as Cold and UlCold. The plain test needs
          // "SpinSpeed." directly before Off.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.Off", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_Off"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM400"))
        {
          // The RPM values are matched as literal text; the digits are not read as numbers.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM400", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_RPM400"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM600"))
        {
          // RPM600 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM600", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_RPM600"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM800"))
        {
          // RPM800 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM800", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_RPM800"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1000"))
        {
          // RPM1000 does not collide with RPM400 or RPM600. Those fragments need "SpinSpeed.RPM"
          // directly before their digits.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1000", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_RPM1000"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1200"))
        {
          // RPM1200 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1200", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_RPM1200"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1400"))
        {
          // RPM1400 is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1400", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_RPM1400"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1600"))
        {
          // RPM1600 is the last RPM value.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1600", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_RPM1600"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlOff"))
        {
          // UlOff is reached because the plain Off test above does not accept "Ul" before Off.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlOff", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_UlOff"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlLow"))
        {
          // UlLow is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlLow", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_UlLow"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlMedium"))
        {
          // UlMedium is matched as literal text.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlMedium", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_UlMedium"));
        }
        else if(spName.EndsWith("LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlHigh"))
        {
          // UlHigh is the last spin-speed value.
          spinf.DisplayName = spName.Replace(@"LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.UlHigh", PDRes.GetString(@"HomeConnect.LaundryCare_Washer_EnumType_SpinSpeed_UlHigh"));
        }
        else if(spName.EndsWith("BSH.Common.Option.ProgramProgress-ProgState"))
        {
          // The ProgState entries translate progress and time names with Replace. The hyphenated
          // "-ProgState" tail is part of the matched fragment, so it disappears together with the
          // option name.
          spinf.DisplayName = spName.Replace(@"BSH.Common.Option.ProgramProgress-ProgState", PDRes.GetString(@"HomeConnect.BSH_Common_Option_ProgramProgress_ProgState"));
        }
        else if(spName.EndsWith("BSH.Common.Option.ElapsedProgramTime-ProgState"))
        {
          // ElapsedProgramTime-ProgState is matched as a whole fragment.
          spinf.DisplayName = spName.Replace(@"BSH.Common.Option.ElapsedProgramTime-ProgState", PDRes.GetString(@"HomeConnect.BSH_Common_Option_ElapsedProgramTime_ProgState"));
        }
        else if(spName.EndsWith("BSH.Common.Option.RemainingProgramTime-ProgState"))
        {
          // RemainingProgramTime-ProgState is matched as a whole fragment.
          spinf.DisplayName = spName.Replace(@"BSH.Common.Option.RemainingProgramTime-ProgState", PDRes.GetString(@"HomeConnect.BSH_Common_Option_RemainingProgramTime_ProgState"));
        }
        else if(spName.EndsWith("BSH.Common.Option.Duration-ProgState"))
        {
          // This branch must stay ahead of the Contains tests below.
          // Contains("BSH.Common.Option.Duration") would also match a name ending in
          // Duration-ProgState and send it to TranslateDynSpName instead of this Replace.
          spinf.DisplayName = spName.Replace(@"BSH.Common.Option.Duration-ProgState", PDRes.GetString(@"HomeConnect.BSH_Common_Option_Duration_ProgState"));
        }
        else if(spName.Contains("ConsumerProducts.CoffeeMaker.Option.FillQuantity"))
        {
          // The last five option tests use Contains instead of EndsWith, so names with text after
          // the fragment, such as a trailing _MIN or _MAX, still match. They come after all
          // EndsWith tests, so a name that also ends in an earlier fragment is handled there
          // first.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"ConsumerProducts.CoffeeMaker.Option.FillQuantity", @"HomeConnect.ConsumerProducts_CoffeeMaker_Option_FillQuantity");
        }
        else if(spName.Contains("BSH.Common.Option.StartInRelative"))
        {
          // For example, a name ending in "BSH.Common.Option.StartInRelative_MAX" lands here, gets
          // its name from TranslateDynSpName, and later gains " (Max)".
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.Option.StartInRelative", @"HomeConnect.BSH_Common_Option_StartInRelative");
        }
        else if(spName.Contains("Cooking.Oven.Option.SetpointTemperature"))
        {
          // Contains also matches a name in which this fragment is followed by other text, such as
          // "#" and a value. Such a name is passed to TranslateDynSpName just like the bare
          // option.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"Cooking.Oven.Option.SetpointTemperature", @"HomeConnect.Cooking_Oven_Option_SetpointTemperature");
        }
        else if(spName.Contains("BSH.Common.Option.Duration"))
        {
          // A Duration-ProgState name gets here only when something follows the ProgState tail,
          // such as _MIN. In that case the EndsWith test above no longer matches, so this branch
          // takes it.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.Option.Duration", @"HomeConnect.BSH_Common_Option_Duration");
        }
        else if(spName.Contains("BSH.Common.Option.FinishInRelative"))
        {
          // FinishInRelative is the last Contains test. Names ending in it with or without a
          // suffix land here.
          spinf.DisplayName = this.TranslateDynSpName(spName, @"BSH.Common.Option.FinishInRelative", @"HomeConnect.BSH_Common_Option_FinishInRelative");
        }
        else if(spName.EndsWith("BSH.Common.Event.ProgramAborted"))
        {
          // Events come after the Contains tests, so an event name that also contained one of
          // those option fragments would be handled above. For plain event names, the Replace
          // swaps only the event fragment and keeps the prefix.
          spinf.DisplayName = spName.Replace(@"BSH.Common.Event.ProgramAborted", PDRes.GetString(@"HomeConnect.BSH_Common_Event_ProgramAborted"));
        }
        else if(spName.EndsWith("BSH.Common.Event.ProgramFinished"))
        {
          // ProgramFinished is matched only with its Event path, so it never meets the Finished
          // operation state.
          spinf.DisplayName = spName.Replace(@"BSH.Common.Event.ProgramFinished", PDRes.GetString(@"HomeConnect.BSH_Common_Event_ProgramFinished"));
        }
        else if(spName.EndsWith("BSH.Common.Event.AlarmClockElapsed"))
        {
          // AlarmClockElapsed is matched as a whole fragment.
          spinf.DisplayName = spName.Replace(@"BSH.Common.Event.AlarmClockElapsed", PDRes.GetString(@"HomeConnect.BSH_Common_Event_AlarmClockElapsed"));
        }
        else if(spName.EndsWith("Cooking.Oven.Event.PreheatFinished"))
        {
          // PreheatFinished is an oven event and unrelated to the PreHeating heating mode.
          spinf.DisplayName = spName.Replace(@"Cooking.Oven.Event.PreheatFinished", PDRes.GetString(@"HomeConnect.Cooking_Oven_Event_PreheatFinished"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty"))
        {
          // BeanContainerEmpty is one of three coffee-maker events.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_Event_BeanContainerEmpty"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty"))
        {
          // WaterTankEmpty is matched as a whole fragment.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_Event_WaterTankEmpty"));
        }
        else if(spName.EndsWith("ConsumerProducts.CoffeeMaker.Event.DripTrayFull"))
        {
          // DripTrayFull is the last coffee-maker event.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CoffeeMaker.Event.DripTrayFull", PDRes.GetString(@"HomeConnect.ConsumerProducts_CoffeeMaker_Event_DripTrayFull"));
        }
        else if(spName.EndsWith("Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer"))
        {
          // DoorAlarmFreezer and DoorAlarmRefrigerator differ only in their last word, and neither
          // is a tail of the other.
          spinf.DisplayName = spName.Replace(@"Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer", PDRes.GetString(@"HomeConnect.Refrigeration_FridgeFreezer_Event_DoorAlarmFreezer"));
        }
        else if(spName.EndsWith("Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator"))
        {
          // DoorAlarmRefrigerator is matched as a whole fragment.
          spinf.DisplayName = spName.Replace(@"Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator", PDRes.GetString(@"HomeConnect.Refrigeration_FridgeFreezer_Event_DoorAlarmRefrigerator"));
        }
        else if(spName.EndsWith("Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer"))
        {
          // TemperatureAlarmFreezer has no refrigerator counterpart in this chain.
          spinf.DisplayName = spName.Replace(@"Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer", PDRes.GetString(@"HomeConnect.Refrigeration_FridgeFreezer_Event_TemperatureAlarmFreezer"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter"))
        {
          // EmptyDustBoxAndCleanFilter is unrelated to the DustBoxInserted state, because their
          // tails differ.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_Event_EmptyDustBoxAndCleanFilter"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Event.RobotIsStuck"))
        {
          // RobotIsStuck is matched as a whole fragment.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Event.RobotIsStuck", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_Event_RobotIsStuck"));
        }
        else if(spName.EndsWith("ConsumerProducts.CleaningRobot.Event.DockingStationNotFound"))
        {
          // This is the last branch. When none matches, spinf.DisplayName keeps the value it had
          // when the method was called.
          spinf.DisplayName = spName.Replace(@"ConsumerProducts.CleaningRobot.Event.DockingStationNotFound", PDRes.GetString(@"HomeConnect.ConsumerProducts_CleaningRobot_Event_DockingStationNotFound"));
        }

        // Folder tokens are handled by separate ifs, not else-ifs, so a name containing several
        // tokens gets each one translated. The test reads spName, but the Replace acts on
        // DisplayName. If the text built above lacks the token, nothing changes; if DisplayName is
        // still null here, Replace throws and the catch ends the remaining steps.
        if (spName.Contains(@"<Events>"))
        {
          // Replace swaps every occurrence of the token, so a token that appears twice is fully
          // translated in one call.
          spinf.DisplayName = spinf.DisplayName.Replace(@"<Events>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderEvents"));
        }
        // States uses the same pattern: the presence check on spName, the swap on DisplayName.
        if (spName.Contains(@"<States>"))
        {
          spinf.DisplayName = spinf.DisplayName.Replace(@"<States>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderStates"));
        }
        // Settings and SettingsState never interfere. The closing ">" is part of each token, so
        // "<SettingsState>" does not contain "<Settings>".
        if (spName.Contains(@"<Settings>"))
        {
          spinf.DisplayName = spinf.DisplayName.Replace(@"<Settings>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderSettings"));
        }
        // SettingsState has its own resource key, distinct from the plain Settings key.
        if (spName.Contains(@"<SettingsState>"))
        {
          spinf.DisplayName = spinf.DisplayName.Replace(@"<SettingsState>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderSettingsState"));
        }
        // Commands is translated the same way as the tokens above.
        if (spName.Contains(@"<Commands>"))
        {
          spinf.DisplayName = spinf.DisplayName.Replace(@"<Commands>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderCommands"));
        }
        // ProgramsSelect and SelectablePrograms are distinct tokens with distinct keys, as are
        // ProgramsStart and StartablePrograms further down.
        if (spName.Contains(@"<ProgramsSelect>"))
        {
          spinf.DisplayName = spinf.DisplayName.Replace(@"<ProgramsSelect>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderProgramsSelect"));
        }
        // ProgramsStart is independent of the StartablePrograms token below.
        if (spName.Contains(@"<ProgramsStart>"))
        {
          spinf.DisplayName = spinf.DisplayName.Replace(@"<ProgramsStart>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderProgramsStart"));
        }
        // The angle brackets keep "<ProgramOptions>" from matching inside "<ProgramOptionsState>"
        // or "<ProgramOptionsAvailable>", so the order of these three checks does not matter.
        if (spName.Contains(@"<ProgramOptions>"))
        {
          spinf.DisplayName = spinf.DisplayName.Replace(@"<ProgramOptions>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderProgramOptions"));
        }
        if (spName.Contains(@"<ProgramOptionsState>"))
        {
          // The resource key here ends in ProgramOptionsStates, plural, while the token is
          // "<ProgramOptionsState>". A resource file needs the key exactly as written.
          spinf.DisplayName = spinf.DisplayName.Replace(@"<ProgramOptionsState>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderProgramOptionsStates"));
        }
        if (spName.Contains(@"<ProgramOptionsAvailable>"))
        {
          // ProgramOptionsAvailable has its own key, which follows its token name directly.
          spinf.DisplayName = spinf.DisplayName.Replace(@"<ProgramOptionsAvailable>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderProgramOptionsAvailable"));
        }
        if (spName.Contains(@"<SelectablePrograms>"))
        {
          // SelectablePrograms is translated the same way as the tokens above.
          spinf.DisplayName = spinf.DisplayName.Replace(@"<SelectablePrograms>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderSelectablePrograms"));
        }
        if (spName.Contains(@"<StartablePrograms>"))
        {
          // StartablePrograms is translated the same way as the tokens above.
          spinf.DisplayName = spinf.DisplayName.Replace(@"<StartablePrograms>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderStartablePrograms"));
        }
        if (spName.Contains(@"<ActivePrograms>"))
        {
          // ActivePrograms is translated the same way as the tokens above.
          spinf.DisplayName = spinf.DisplayName.Replace(@"<ActivePrograms>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderActivePrograms"));
        }
        if (spName.Contains(@"<SelectedPrograms>"))
        {
          // SelectedPrograms is the last folder token; any other bracketed text stays as it is.
          spinf.DisplayName = spinf.DisplayName.Replace(@"<SelectedPrograms>", PDRes.GetString(@"HomeConnect.SpNameSuffixFolderSelectedPrograms"));
        }

        // This check reads spName, so the suffix is added even when no branch matched. The else-if
        // lets a name get only one of the two suffixes, and the test is case-sensitive, so "_min"
        // is not recognised.
        if (spName.EndsWith(@"_MIN"))
        {
          // Appending also works when DisplayName is null, because C# concatenation treats null as
          // empty; with no earlier value, the result is just " (Min)".
          spinf.DisplayName += " (Min)";
        }
        else if (spName.EndsWith(@"_MAX"))
        {
          // Max mirrors Min. The raw _MAX stays in whatever text the branch produced, and " (Max)"
          // is added after it.
          spinf.DisplayName += " (Max)";
        }
      }
      catch (Exception)
      {
      }

      // This runs after the try, so a name whose translation was cut short by an exception is
      // still assigned. An empty or null DisplayName is never written, which leaves the property's
      // current display name alone, and a name with no registered property only updates spinf.
      if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
        sp.DisplayName = spinf.DisplayName;
    }
  }
}
