/*
 * Builds a readable display name for one shared property of the Torrito component from that
 * property's internal name, then copies it onto the matching registered shared property. The
 * internal name is matched against a fixed list of tag texts in one first-match chain. Most
 * matches pass the name, the tag and a resource key to TranslateDynSpName, while a few replace the
 * tag inline with text from PDRes. Afterwards, placeholder tags such as <Actions>, <Ventilation>
 * and <Process>, and a leading <type> segment, are swapped for localized text, and a trailing
 * process number gets a bracketed label. All of this rewriting runs inside one try block whose
 * exceptions are dropped, so the final copy to the registered property still runs with whatever
 * value spinf.DisplayName holds by then.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentProvider.Components.Torrito
{
    public partial class TorritoComponent : SydefenComponent
    {
        /// <summary>
        /// Fills spinf.DisplayName for the property named spName and returns nothing; the result is
        /// visible only through spinf and, when one is found, the registered SharedProperty. When
        /// no branch of the chain matches, the DisplayName that spinf already carried on entry is
        /// left as it is, and the placeholder passes below then work on that value.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
           
            // An empty name or a missing info object ends the call before anything is written, so
            // the registered property also keeps its current name.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // Looked up once, before any rewriting, and used only by the final copy at the end. A
            // null result is allowed: spinf is still filled and only that copy is skipped.
            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            // Several steps below can throw, for example Replace on a DisplayName that is still
            // null, or a Substring given a negative length. The empty catch turns any such failure
            // into an early stop that keeps whatever DisplayName had been set up to that point.
            try
            {
                // The chain tests each tag in order and acts only on the first match. EndsWith
                // compares the whole tag against the end of the name, so a longer tag such as
                // ...RemainingTimeTotalMinutes is not caught by the earlier ...RemainingTime
                // branch. A new tag that is a true suffix of another tag must be placed with this
                // first-match rule in mind.
                if (spName.EndsWith("SpNameSuffixDeviceName"))
                {
                    // Each branch passes three values: the full name, the exact tag it matched,
                    // and a resource key made of "Torrito." plus the tag. How these are combined
                    // is up to TranslateDynSpName, and its return value replaces DisplayName
                    // outright.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixDeviceName", "Torrito.SpNameSuffixDeviceName");
                }
                else if (spName.EndsWith("SpNameSuffixFabNumber"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixFabNumber", "Torrito.SpNameSuffixFabNumber");
                }
                else if (spName.EndsWith("SpNameSuffixFabIndex"))
                {
                    // The device-information tags (name, fabrication number and index, tech type,
                    // material number, software ids, communication module) each have their own
                    // branch and their own resource key, so adding one means adding both a branch
                    // and a resource.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixFabIndex", "Torrito.SpNameSuffixFabIndex");
                }
                else if (spName.EndsWith("SpNameSuffixTechType"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixTechType", "Torrito.SpNameSuffixTechType");
                }
                else if (spName.EndsWith("SpNameSuffixMatNumber"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixMatNumber", "Torrito.SpNameSuffixMatNumber");
                }
                else if (spName.EndsWith("SpNameSuffixSwIds"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixSwIds", "Torrito.SpNameSuffixSwIds");
                }
                else if (spName.EndsWith("SpNameSuffixComModuleTechType"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixComModuleTechType", "Torrito.SpNameSuffixComModuleTechType");
                }
                else if (spName.EndsWith("SpNameSuffixComModuleVersion"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixComModuleVersion", "Torrito.SpNameSuffixComModuleVersion");
                }
                else if (spName.EndsWith("SpNameSuffixStateProgramIdRaw"))
                {
                    // State values mostly come as Raw and Localized pairs. Each member of a pair
                    // is a separate tag with its own resource key, so each needs its own branch,
                    // and neither tag ends with the other.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateProgramIdRaw", "Torrito.SpNameSuffixStateProgramIdRaw");
                }
                else if (spName.EndsWith("SpNameSuffixStateProgramIdLocalized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateProgramIdLocalized", "Torrito.SpNameSuffixStateProgramIdLocalized");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatusRaw"))
                {
                    // The general status tags in Raw and Localized form come before the numbered
                    // status tags. None of the numbered tags ends with ...StatusRaw or
                    // ...StatusLocalized, so the order here does not shadow them.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatusRaw", "Torrito.SpNameSuffixStateStatusRaw");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatusLocalized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatusLocalized", "Torrito.SpNameSuffixStateStatusLocalized");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus1_Off"))
                {
                    // The numbered status tags carry a number inside the tag text. Here that
                    // number is matched literally as part of the string and is never parsed or
                    // compared as a value.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus1_Off", "Torrito.SpNameSuffixStateStatus1_Off");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus2_On"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus2_On", "Torrito.SpNameSuffixStateStatus2_On");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus3_Programmed"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus3_Programmed", "Torrito.SpNameSuffixStateStatus3_Programmed");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus4_ProgrammedWaitForStart"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus4_ProgrammedWaitForStart", "Torrito.SpNameSuffixStateStatus4_ProgrammedWaitForStart");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus5_Running"))
                {
                    // Like every status branch, this one only picks the label for the property
                    // name. The status value itself is not read anywhere in this method.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus5_Running", "Torrito.SpNameSuffixStateStatus5_Running");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus6_Pause"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus6_Pause", "Torrito.SpNameSuffixStateStatus6_Pause");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus7_EndProgrammed"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus7_EndProgrammed", "Torrito.SpNameSuffixStateStatus7_EndProgrammed");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus8_Failure"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus8_Failure", "Torrito.SpNameSuffixStateStatus8_Failure");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus9_ProgramInterrupted"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus9_ProgramInterrupted", "Torrito.SpNameSuffixStateStatus9_ProgramInterrupted");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus10_Idle"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus10_Idle", "Torrito.SpNameSuffixStateStatus10_Idle");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus11_RinseHold"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus11_RinseHold", "Torrito.SpNameSuffixStateStatus11_RinseHold");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus12_Service"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus12_Service", "Torrito.SpNameSuffixStateStatus12_Service");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus13_Superfreezing"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus13_Superfreezing", "Torrito.SpNameSuffixStateStatus13_Superfreezing");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus14_Supercooling"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus14_Supercooling", "Torrito.SpNameSuffixStateStatus14_Supercooling");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus15_Superheating"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus15_Superheating", "Torrito.SpNameSuffixStateStatus15_Superheating");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus146_SuperfreezingSupercooling"))
                {
                    // Matched only on its own full tag. The earlier ...Status13_Superfreezing and
                    // ...Status14_Supercooling branches do not catch it, because neither of those
                    // tags ends this name.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus146_SuperfreezingSupercooling", "Torrito.SpNameSuffixStateStatus146_SuperfreezingSupercooling");
                }
                else if (spName.EndsWith("SpNameSuffixStateStatus255_NotConnected"))
                {
                    // The last numbered status tag. A name with a status number missing from this
                    // list falls through the remaining EndsWith tests and, unless a Contains
                    // branch or an action branch matches, keeps its incoming DisplayName.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStatus255_NotConnected", "Torrito.SpNameSuffixStateStatus255_NotConnected");
                }
                else if (spName.EndsWith("SpNameSuffixStateProgramTypeRaw"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateProgramTypeRaw", "Torrito.SpNameSuffixStateProgramTypeRaw");
                }
                else if (spName.EndsWith("SpNameSuffixStateProgramTypeLocalized"))
                {
                    // Program type, and program phase below, follow the same Raw and Localized
                    // pairing as program id and status.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateProgramTypeLocalized", "Torrito.SpNameSuffixStateProgramTypeLocalized");
                }
                else if (spName.EndsWith("SpNameSuffixStateProgramPhaseRaw"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateProgramPhaseRaw", "Torrito.SpNameSuffixStateProgramPhaseRaw");
                }
                else if (spName.EndsWith("SpNameSuffixStateProgramPhaseLocalized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateProgramPhaseLocalized", "Torrito.SpNameSuffixStateProgramPhaseLocalized");
                }
                else if (spName.EndsWith("SpNameSuffixStateRemainingTime"))
                {
                    // This and the ...TotalMinutes branch below are separate tags. A name ending
                    // in ...RemainingTimeTotalMinutes fails this test because its last characters
                    // are not ...RemainingTime.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateRemainingTime", "Torrito.SpNameSuffixStateRemainingTime");
                }
                else if (spName.EndsWith("SpNameSuffixStateRemainingTimeTotalMinutes"))
                {
                    // Reached only for names ending in the longer tag. Putting it before or after
                    // the shorter branch gives the same result, since EndsWith cannot confuse the
                    // two.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateRemainingTimeTotalMinutes", "Torrito.SpNameSuffixStateRemainingTimeTotalMinutes");
                }
                else if (spName.EndsWith("SpNameSuffixStateStartTime"))
                {
                    // Start time and elapsed time are matched the same way. The elapsed tags keep
                    // the spelling "Ellapsed" in both the tag and the resource key, so the names
                    // and resources must use that spelling to match.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateStartTime", "Torrito.SpNameSuffixStateStartTime");
                }
                else if (spName.EndsWith("SpNameSuffixStateEllapsedTime"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateEllapsedTime", "Torrito.SpNameSuffixStateEllapsedTime");
                }
                else if (spName.EndsWith("SpNameSuffixStateEllapsedTimeTotalMinutes"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateEllapsedTimeTotalMinutes", "Torrito.SpNameSuffixStateEllapsedTimeTotalMinutes");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature1Raw"))
                {
                    // Three numbered slots each have Raw, Localized and Unit tags for both target
                    // and measured temperature, which makes eighteen branches in all. The slot
                    // digit is part of the literal tag.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature1Raw", "Torrito.SpNameSuffixStateTargetTemperature1Raw");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature1Localized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature1Localized", "Torrito.SpNameSuffixStateTargetTemperature1Localized");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature1Unit"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature1Unit", "Torrito.SpNameSuffixStateTargetTemperature1Unit");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature2Raw"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature2Raw", "Torrito.SpNameSuffixStateTargetTemperature2Raw");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature2Localized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature2Localized", "Torrito.SpNameSuffixStateTargetTemperature2Localized");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature2Unit"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature2Unit", "Torrito.SpNameSuffixStateTargetTemperature2Unit");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature3Raw"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature3Raw", "Torrito.SpNameSuffixStateTargetTemperature3Raw");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature3Localized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature3Localized", "Torrito.SpNameSuffixStateTargetTemperature3Localized");
                }
                else if (spName.EndsWith("SpNameSuffixStateTargetTemperature3Unit"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTargetTemperature3Unit", "Torrito.SpNameSuffixStateTargetTemperature3Unit");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature1Raw"))
                {
                    // Measured-temperature tags do not shadow target-temperature tags. For
                    // example, ...TargetTemperature1Raw does not end with
                    // SpNameSuffixStateTemperature1Raw, because the character before "Temperature"
                    // differs.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature1Raw", "Torrito.SpNameSuffixStateTemperature1Raw");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature1Localized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature1Localized", "Torrito.SpNameSuffixStateTemperature1Localized");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature1Unit"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature1Unit", "Torrito.SpNameSuffixStateTemperature1Unit");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature2Raw"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature2Raw", "Torrito.SpNameSuffixStateTemperature2Raw");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature2Localized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature2Localized", "Torrito.SpNameSuffixStateTemperature2Localized");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature2Unit"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature2Unit", "Torrito.SpNameSuffixStateTemperature2Unit");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature3Raw"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature3Raw", "Torrito.SpNameSuffixStateTemperature3Raw");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature3Localized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature3Localized", "Torrito.SpNameSuffixStateTemperature3Localized");
                }
                else if (spName.EndsWith("SpNameSuffixStateTemperature3Unit"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateTemperature3Unit", "Torrito.SpNameSuffixStateTemperature3Unit");
                }
                else if (spName.EndsWith("SpNameSuffixStateSignalInfo"))
                {
                    // Signal, remote-control and device-light tags are single values with no Raw
                    // or Localized split, so each has exactly one branch.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateSignalInfo", "Torrito.SpNameSuffixStateSignalInfo");
                }
                else if (spName.EndsWith("SpNameSuffixStateSignalFailure"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateSignalFailure", "Torrito.SpNameSuffixStateSignalFailure");
                }
                else if (spName.EndsWith("SpNameSuffixStateSignalDoor"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateSignalDoor", "Torrito.SpNameSuffixStateSignalDoor");
                }
                else if (spName.EndsWith("SpNameSuffixStateRemoteControl"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateRemoteControl", "Torrito.SpNameSuffixStateRemoteControl");
                }
                else if (spName.EndsWith("SpNameSuffixStateRemoteSmartGrid"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateRemoteSmartGrid", "Torrito.SpNameSuffixStateRemoteSmartGrid");
                }
                else if (spName.EndsWith("SpNameSuffixStateRemoteMobileStart"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateRemoteMobileStart", "Torrito.SpNameSuffixStateRemoteMobileStart");
                }
                else if (spName.EndsWith("SpNameSuffixStateDeviceLight"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateDeviceLight", "Torrito.SpNameSuffixStateDeviceLight");
                }
                else if (spName.EndsWith("SpNameSuffixStateSpinningSpeedRaw"))
                {
                    // Spinning speed has Raw, Localized and Unit tags. Drying step and ventilation
                    // step below have only Raw and Localized.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateSpinningSpeedRaw", "Torrito.SpNameSuffixStateSpinningSpeedRaw");
                }
                else if (spName.EndsWith("SpNameSuffixStateSpinningSpeedLocalized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateSpinningSpeedLocalized", "Torrito.SpNameSuffixStateSpinningSpeedLocalized");
                }
                else if (spName.EndsWith("SpNameSuffixStateSpinningSpeedUnit"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateSpinningSpeedUnit", "Torrito.SpNameSuffixStateSpinningSpeedUnit");
                }
                else if (spName.EndsWith("SpNameSuffixStateDryingStepRaw"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateDryingStepRaw", "Torrito.SpNameSuffixStateDryingStepRaw");
                }
                else if (spName.EndsWith("SpNameSuffixStateDryingStepLocalized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateDryingStepLocalized", "Torrito.SpNameSuffixStateDryingStepLocalized");
                }
                else if (spName.EndsWith("SpNameSuffixStateVentilationStepRaw"))
                {
                    // The ventilation-step state tag is a different string from the
                    // <Actions>#...Ventilation action tag further down, so the two never match the
                    // same name.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateVentilationStepRaw", "Torrito.SpNameSuffixStateVentilationStepRaw");
                }
                else if (spName.EndsWith("SpNameSuffixStateVentilationStepLocalized"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixStateVentilationStepLocalized", "Torrito.SpNameSuffixStateVentilationStepLocalized");
                }
                else if (spName.Contains("SpNameSuffixStatePlateStepRaw"))
                {
                    // From here through the eco-feedback branches the test is Contains, not
                    // EndsWith, so the tag may sit anywhere in the name. These branches skip
                    // TranslateDynSpName and replace every occurrence of the tag with PDRes text.
                    // For a name "Plate 2 SpNameSuffixStatePlateStepRaw", only the tag part is
                    // exchanged and "Plate 2 " stays in front. Because they follow all the
                    // EndsWith state branches, a name that ends with one of those tags is handled
                    // there first, even if it also contains one of these tags.
                    spinf.DisplayName = spName.Replace("SpNameSuffixStatePlateStepRaw", PDRes.GetString("Torrito.SpNameSuffixStatePlateStepRaw"));
                }
                else if (spName.Contains("SpNameSuffixStatePlateStepLocalized"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStatePlateStepLocalized", PDRes.GetString("Torrito.SpNameSuffixStatePlateStepLocalized"));
                }
                else if (spName.Contains("SpNameSuffixStateBatteryLevel"))
                {
                    // Battery level uses the same inline replacement, so any text around the tag
                    // stays in the display name as it was.
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateBatteryLevel", PDRes.GetString("Torrito.SpNameSuffixStateBatteryLevel"));
                }
                else if (spName.Contains("SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"))
                {
                    // The Unit and Value tags for water and energy consumption are distinct
                    // strings, and neither contains the other. The order among these four
                    // therefore does not affect which branch is taken.
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit", PDRes.GetString("Torrito.SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"));
                }
                else if (spName.Contains("SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue", PDRes.GetString("Torrito.SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"));
                }
                else if (spName.Contains("SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit", PDRes.GetString("Torrito.SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"));
                }
                else if (spName.Contains("SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue", PDRes.GetString("Torrito.SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"));
                }
                else if (spName.Contains("SpNameSuffixStateEcoFeedbackWaterForecast"))
                {
                    // The two forecast tags are the last Contains tests. A name holding none of
                    // the tags so far goes on to the action branches.
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateEcoFeedbackWaterForecast", PDRes.GetString("Torrito.SpNameSuffixStateEcoFeedbackWaterForecast"));
                }
                else if (spName.Contains("SpNameSuffixStateEcoFeedbackEnergyForecast"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateEcoFeedbackEnergyForecast", PDRes.GetString("Torrito.SpNameSuffixStateEcoFeedbackEnergyForecast"));
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionDeviceName"))
                {
                    // Action tags include the "<Actions>#" prefix as part of the matched suffix,
                    // so the name must carry that exact text directly before the action tag. The
                    // <Actions> placeholder left in the result is localized later by the folder
                    // pass. This branch looks up the SetDeviceName resource key, not one spelled
                    // like the tag.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionDeviceName", "Torrito.SpNameSuffixActionSetDeviceName");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionPower"))
                {
                    // Power, light, ventilation and process actions pass the tag itself, prefix
                    // included, to TranslateDynSpName, together with a resource key that has no
                    // prefix.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionPower", "Torrito.SpNameSuffixActionPower");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionLight"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionLight", "Torrito.SpNameSuffixActionLight");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionVentilation"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionVentilation", "Torrito.SpNameSuffixActionVentilation");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionProcess"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionProcess", "Torrito.SpNameSuffixActionProcess");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionPogram"))
                {
                    // The tag is matched with the spelling "Pogram" while the resource key uses
                    // "Program". Changing either spelling changes which names match or which text
                    // is looked up. The Available and NotAvailable program branches below follow
                    // the same pattern.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionPogram", "Torrito.SpNameSuffixActionProgram");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionTargetTemperatureZone"))
                {
                    // Target-temperature actions are split into zone, temperature and trigger
                    // tags. Start-time actions below are split into hour, minute and trigger tags.
                    // Each part gets its own display name.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionTargetTemperatureZone", "Torrito.SpNameSuffixActionTargetTemperatureZone");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionTargetTemperatureTemp"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionTargetTemperatureTemp", "Torrito.SpNameSuffixActionTargetTemperatureTemp");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionTargetTemperatureTrigger"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionTargetTemperatureTrigger", "Torrito.SpNameSuffixActionTargetTemperatureTrigger");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionStartTimeHour"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionStartTimeHour", "Torrito.SpNameSuffixActionStartTimeHour");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionStartTimeMinute"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionStartTimeMinute", "Torrito.SpNameSuffixActionStartTimeMinute");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionStartTimeTrigger"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionStartTimeTrigger", "Torrito.SpNameSuffixActionStartTimeTrigger");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionSetDeviceNameAvailable"))
                {
                    // The Available group repeats the action tags with "Available" appended. None
                    // of them ends a plain action name, so these branches are separate from the
                    // earlier ones.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionSetDeviceNameAvailable", "Torrito.SpNameSuffixActionSetDeviceNameAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionPowerAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionPowerAvailable", "Torrito.SpNameSuffixActionPowerAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionLightAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionLightAvailable", "Torrito.SpNameSuffixActionLightAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionVentilationAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionVentilationAvailable", "Torrito.SpNameSuffixActionVentilationAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionProcessAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionProcessAvailable", "Torrito.SpNameSuffixActionProcessAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionPogramAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionPogramAvailable", "Torrito.SpNameSuffixActionProgramAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable", "Torrito.SpNameSuffixActionTargetTemperatureTriggerAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionStartTimeTriggerAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionStartTimeTriggerAvailable", "Torrito.SpNameSuffixActionStartTimeTriggerAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable"))
                {
                    // The NotAvailable tags differ from the Available ones before the word
                    // "Available" (for example, ...PowerNotAvailable against ...PowerAvailable).
                    // Despite the shared ending, neither group catches the other's names.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable", "Torrito.SpNameSuffixActionSetDeviceNameNotAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionPowerNotAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionPowerNotAvailable", "Torrito.SpNameSuffixActionPowerNotAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionLightNotAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionLightNotAvailable", "Torrito.SpNameSuffixActionLightNotAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionVentilationNotAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionVentilationNotAvailable", "Torrito.SpNameSuffixActionVentilationNotAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionProcessNotAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionProcessNotAvailable", "Torrito.SpNameSuffixActionProcessNotAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionPogramNotAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionPogramNotAvailable", "Torrito.SpNameSuffixActionProgramNotAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable"))
                {
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable", "Torrito.SpNameSuffixActionTargetTemperatureTriggerNotAvailable");
                }
                else if (spName.EndsWith("<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable"))
                {
                    // Last branch of the chain. A name that matched nothing keeps the DisplayName
                    // that spinf carried on entry when it reaches the placeholder passes.
                    spinf.DisplayName = this.TranslateDynSpName(spName, "<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable", "Torrito.SpNameSuffixActionStartTimeTriggerNotAvailable");
                }

                // The placeholder passes always run after the chain, whether or not a branch
                // matched. They test spName but edit DisplayName, so they change text only where
                // the placeholder still appears in DisplayName. If nothing matched and DisplayName
                // was null on entry, Replace throws and the catch ends the rewriting.
                if (spName.Contains("<Actions>"))
                {
                    // Every occurrence of <Actions> in DisplayName becomes the folder label taken
                    // from Torrito.SpNameSuffixFolderActions.
                    spinf.DisplayName = spinf.DisplayName.Replace("<Actions>", PDRes.GetString("Torrito.SpNameSuffixFolderActions"));
                }
                if (spName.Contains("<Ventilation>"))
                {
                    // The <Ventilation> placeholder uses the same resource key as the ventilation
                    // action branch, so both show the same text.
                    spinf.DisplayName = spinf.DisplayName.Replace("<Ventilation>", PDRes.GetString("Torrito.SpNameSuffixActionVentilation"));
                }
                if (spName.Contains("<Process>"))
                {
                    // The placeholder is localized first, because the number check below reads the
                    // finished DisplayName.
                    spinf.DisplayName = spinf.DisplayName.Replace("<Process>", PDRes.GetString("Torrito.SpNameSuffixProcess"));
                    // LastIndexOf returns -1 when DisplayName has no space. The Substring below
                    // then starts at 0 and takes the whole string.
                    int position = spinf.DisplayName.LastIndexOf(" ");
                    // Takes everything after the last space. For "Process 3" the space is at index
                    // 7, so Substring(8, 9 - 7 - 1) gives "3". A DisplayName ending in a space
                    // gives an empty string, which fails to parse.
                    string processString = spinf.DisplayName.Substring(position + 1, spinf.DisplayName.Length - position - 1);
                    // position is reused as the parse target. On failure it is set to 0, no case
                    // below matches and no label is added, so the old index is not needed after
                    // this.
                    if (int.TryParse(processString, out position))
                    {
                        // Numbers 1 to 7 each append a bracketed label. "Process 3" becomes
                        // "Process 3 (" + the Torrito.SpNameProcessPause text + ")". Any other
                        // number, including 0 and negatives, leaves DisplayName unchanged.
                        switch (position)
                        {
                            case 1:
                                // The label is appended to the already localized DisplayName, so
                                // the number stays visible before the bracket.
                                spinf.DisplayName = spinf.DisplayName + " (" + PDRes.GetString("Torrito.SpNameProcessStart") + ")";
                                break;
                            case 2:
                                spinf.DisplayName = spinf.DisplayName + " (" + PDRes.GetString("Torrito.SpNameProcessStop") + ")";
                                break;
                            case 3:
                                spinf.DisplayName = spinf.DisplayName + " (" + PDRes.GetString("Torrito.SpNameProcessPause") + ")";
                                break;
                            case 4:
                                // Cases 4 to 7 look up the start and stop labels for super
                                // freezing and super cooling. The rest of the string is handled
                                // exactly as in cases 1 to 3.
                                spinf.DisplayName = spinf.DisplayName + " (" + PDRes.GetString("Torrito.SpNameProcessStartSuperFreezing") + ")";
                                break;
                            case 5:
                                spinf.DisplayName = spinf.DisplayName + " (" + PDRes.GetString("Torrito.SpNameProcessStopSuperFreezing") + ")";
                                break;
                            case 6:
                                spinf.DisplayName = spinf.DisplayName + " (" + PDRes.GetString("Torrito.SpNameProcessStartSuperCooling") + ")";
                                break;
                            case 7:
                                spinf.DisplayName = spinf.DisplayName + " (" + PDRes.GetString("Torrito.SpNameProcessStopSuperCooling") + ")";
                                break;
                        }
                    }
                }

                // A name starting with <type> carries a numeric type code in its first segment,
                // which runs up to the first '#'. If there is no '#', IndexOf returns -1, the
                // Substring below throws, and the catch ends the rewriting.
                if (spName.StartsWith("<type>"))
                {
                    // Device type
                    string dummy = spName.Substring(0, spName.IndexOf("#"));
                    // Starts empty, so a code without a case below replaces the whole segment with
                    // nothing and removes it from DisplayName.
                    string tmpToReplace = "";

                    // The segment must be the tag, one space, then the number. "<type> 7" splits
                    // into ["<type>", "7"]. "<type>7" gives one part and "<type>  7" (two spaces)
                    // gives three, so both are left unchanged.
                    string[] strSplit = dummy.Split(' ');
                    // The initial value matters only when TryParse is not reached. Whenever
                    // TryParse runs, it overwrites intType.
                    int intType = -1;
                    // Both conditions must hold. Otherwise the raw segment stays in DisplayName as
                    // it is.
                    if (strSplit.Length == 2 && int.TryParse(strSplit[1], out intType))
                    {
                        // Maps the type code to a resource key. For "<type> 7#..." the code 7
                        // selects Torrito.SpNameTypeDishwasher. The codes are sparse, and numbers
                        // not listed fall through with tmpToReplace still empty.
                        switch (intType)
                        {
                            case 1:
                                // Each case only picks a resource key. The lookup result is used
                                // as it comes from PDRes, with no check for a missing text.
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeWashingMachine");
                                break;
                            case 2:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeTumbleDryer");
                                break;
                            case 7:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeDishwasher");
                                break;
                            case 8:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeDishwasherSemiProf");
                                break;
                            case 12:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeOven");
                                break;
                            case 13:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeOvenMicrowave");
                                break;
                            case 14:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeHobHighlight");
                                break;
                            case 15:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeSteamOven");
                                break;
                            case 16:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeMicrowave");
                                break;
                            case 17:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeCoffeeSystem");
                                break;
                            case 18:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeHood");
                                break;
                            case 19:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeFridge");
                                break;
                            case 20:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeFreezer");
                                break;
                            case 21:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeFridgeFreezerCombi");
                                break;
                            case 23:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeVacuumCleaner");
                                break;
                            case 24:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeWasherDryer");
                                break;
                            case 25:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeDishWarmer");
                                break;
                            case 27:
                                // Hob variants use separate codes (14, 27, 28) and separate keys,
                                // so each code has to be listed on its own.
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeHobInduction");
                                break;
                            case 28:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeHobGas");
                                break;
                            case 31:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeSteamOvenCombi");
                                break;
                            case 32:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeWineCabinet");
                                break;
                            case 33:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeWineConditioningUnit");
                                break;
                            case 34:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeWineStorageConditioningUnit");
                                break;
                            case 39:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeDoubleOven");
                                break;
                            case 40:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeDoubleSteamOven");
                                break;
                            case 41:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeDoubleSteamOvenCombination");
                                break;
                            case 42:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypedoubleMicrowave");
                                break;
                            case 43:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypedoubleMicrowaveOven");
                                break;
                            case 45:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeSteamOvenMicrowaveCombination");
                                break;
                            case 48:
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypeVacuumDrawer");
                                break;
                            case 67:
                                // The last few keys are spelled with a lowercase word after
                                // "SpNameType", or without "Type", and they must match the
                                // resource names exactly as written for the lookup to find them.
                                tmpToReplace = PDRes.GetString("Torrito.SpNameTypedialogOven");
                                break;
                            case 68:
                                tmpToReplace = PDRes.GetString("Torrito.SpNamewineCabinetFreezerCombi");
                                break;
                        }
                        // Replaces every occurrence of the raw segment, for example "<type> 7", in
                        // DisplayName. This has an effect only if that segment made it through the
                        // chain into DisplayName.
                        spinf.DisplayName = spinf.DisplayName.Replace(dummy, tmpToReplace);
                    }
                }
            }
            catch (Exception)
            { 
            }

            // Runs outside the try, so the registered property receives the last value written to
            // spinf even when a later step threw. A null or empty DisplayName is not copied, and
            // the property keeps its existing name.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;

        }
    }
}
