/*
 * Builds a readable, localized display name from the internal name of a shared property. It writes
 * that name to the supplied info object and, when one exists, to the shared property registered
 * under that internal name. Only names containing '#' are rewritten, in three passes. First, each
 * '#'-separated id found in the id-to-name mapping is swapped for its mapped name. Second, folder
 * tokens anywhere in the string are swapped for resource strings looked up under 'Loxone.' plus
 * the token. Third, at most one trailing command or state token is swapped the same way. The
 * shared property is found with the unchanged internal name before any rewriting, and the result
 * is delivered only through the two DisplayName assignments, not returned.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.Types;
using Sydefen.Component.Definitions.Marketplace;
using Sydefen.Component.Definitions.Objects.Device.Data.Control.Dimmer;
using Sydefen.Component.Definitions.Objects.Device.Data.Control.Push;
using Sydefen.Component.Definitions.Objects.Device.Data.HDL;
using Sydefen.Component.Definitions.Objects.Device.Data.Multicast;
using Sydefen.Component.Definitions.Variables.Facade;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.Protocol.Http;
using Sydefen.ComponentUtils.Protocol.WebSocket;
using Sydefen.ComponentUtils.Resources;
using Sydefen.Definitions.Datastructures;
using Sydefen.Definitions.Info;
using Sydefen.DMX;
using Sydefen.DMX.HDL;
using Sydefen.Logging;
using Sydefen.Utils;
using Ifu.eSankey.API;
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication.Servers;
using Sydefen.Definitions.Events;
using System.Timers;
using Sydefen.Component.Communication.Facade;
using Sydefen.Layer.Communication.Definitions;
using System.Net.WebSockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.UI.WebControls;

namespace Sydefen.ComponentProvider.Components.Loxone
{
    public partial class LoxoneComponent : SydefenComponent
    {
        /// <summary>
        /// Entry point for filling in display information for one shared property. With a null or
        /// empty name, or a null info object, it does nothing at all. With a name that has no '#',
        /// it still looks up the shared property but assigns nothing, so both objects keep whatever
        /// display name they already had. Otherwise it rewrites a local copy of the name in three
        /// passes: mapped ids, then folder tokens, then one trailing token. It then stores the
        /// result on the info object and, if found, on the shared property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // This guard protects every later step. Contains and Split would throw on a null name,
            // and the DisplayName assignment near the end would throw on a null info object. An
            // empty name is skipped too, so no shared property lookup is made for it.
            if (!string.IsNullOrEmpty(spName) && spinf != null)
            {
                // The lookup must come before the rewriting below. The shared property is found by
                // its internal name, and once spName has been turned into display text it could no
                // longer serve as the key. The result may be null when nothing is registered under
                // this name; only the final assignment uses it, and it checks for null first.
                SharedProperty spro = SharedProperties.GetSharedPropertyByInternalName(spName);
                // Only composite names with '#' separators are translated. A name without '#'
                // skips the whole block, so this call sets no display name on either object. The
                // '#' characters themselves are never removed by this code.
                if (spName.Contains("#"))
                {
                    //replace temp ids with actual names based on mapped ids
                    string[] spnParts = spName.Split('#');
                    // The parts come from the original string and are not re-split while spName
                    // changes. Each Replace acts on the whole current string and swaps every
                    // occurrence, not just the part's own slot. Example: with r7 mapped to Kitchen
                    // and c3 mapped to Light, 'r7#c3#T' becomes 'Kitchen#c3#T' and then
                    // 'Kitchen#Light#T'. 'T' stays because it is not a key. A part that also
                    // appears inside another part, or inside a name inserted by an earlier
                    // mapping, is replaced at those places as well.
                    foreach (string spnPart in spnParts)
                    {
                        // Parts with no entry in the mapping are left for the folder and suffix
                        // passes below; a trailing command or state token is one example. The
                        // check also keeps the indexer on the next line from being read with a key
                        // the mapping does not hold.
                        if (LoxoneIdNameMappings.ContainsKey(spnPart))
                        {
                            // Because Replace swaps all occurrences, a repeated id is handled by
                            // its first matching part. In 'r7#r7#T' the first 'r7' part already
                            // turns both copies into Kitchen. The second part then finds nothing
                            // left to replace, unless the mapped name itself contains 'r7'.
                            spName = spName.Replace(spnPart, LoxoneIdNameMappings[spnPart]);
                        }
                    }

                    // The six folder checks are separate ifs, not an else chain, so a name holding
                    // several folder tokens gets each of them translated. They run after the id
                    // mapping, so folder-token text that arrived through a mapped name is
                    // translated too. Each resource key is 'Loxone.' followed by the raw token. A
                    // new folder token therefore needs a resource entry under exactly that key.
                    if (spName.Contains(LoxoneSpNameFolderGlobalStates))
                        spName = spName.Replace(LoxoneSpNameFolderGlobalStates, PDRes.GetString("Loxone." + LoxoneSpNameFolderGlobalStates));
                    // Like the other folder checks, this matches the token anywhere in the string,
                    // not only between separators, and replaces every occurrence it finds.
                    if (spName.Contains(LoxoneSpNameFolderRooms))
                        spName = spName.Replace(LoxoneSpNameFolderRooms, PDRes.GetString("Loxone." + LoxoneSpNameFolderRooms));
                    // This check works on the output of the two checks above it. If a translation
                    // inserted there contained this token, that text would be translated again
                    // here.
                    if (spName.Contains(LoxoneSpNameFolderCategories))
                        spName = spName.Replace(LoxoneSpNameFolderCategories, PDRes.GetString("Loxone." + LoxoneSpNameFolderCategories));
                    // The Contains test only spares a resource lookup. Replace on its own would
                    // return the string unchanged when the token is absent.
                    if (spName.Contains(LoxoneSpNameFolderControls))
                        spName = spName.Replace(LoxoneSpNameFolderControls, PDRes.GetString("Loxone." + LoxoneSpNameFolderControls));
                    // Order among these checks matters only when one folder token contains
                    // another. The earlier check then rewrites the shared text first, and the
                    // later check sees the translated text instead of its own token.
                    if (spName.Contains(LoxoneSpNameFolderStates))
                        spName = spName.Replace(LoxoneSpNameFolderStates, PDRes.GetString("Loxone." + LoxoneSpNameFolderStates));
                    // This is the last folder check. The trailing part of the name is handled next
                    // by the suffix chain, which tests the end of the string as it stands after
                    // both the id and folder passes.
                    if (spName.Contains(LoxoneSpNameFolderCommands))
                        spName = spName.Replace(LoxoneSpNameFolderCommands, PDRes.GetString("Loxone." + LoxoneSpNameFolderCommands));


                    // Unlike the folder checks, this is a single else-if chain, so at most one
                    // trailing token is translated per name. The first constant the string ends
                    // with wins and all later ones are skipped. Order therefore decides the result
                    // when one constant is the tail of another, and a new entry belongs before any
                    // shorter constant it ends with. Although the match is on the end, Replace
                    // swaps every occurrence in the string. EndsWith with a string argument
                    // compares using the current culture. A name ending in none of the constants
                    // keeps its text.
                    if (spName.EndsWith(LoxoneSpNameSuffixName))
                        spName = spName.Replace(LoxoneSpNameSuffixName, PDRes.GetString("Loxone." + LoxoneSpNameSuffixName));
                    else if (spName.EndsWith(LoxoneSpNameSuffixImage))
                        spName = spName.Replace(LoxoneSpNameSuffixImage, PDRes.GetString("Loxone." + LoxoneSpNameSuffixImage));
                    else if (spName.EndsWith(LoxoneSpNameSuffixType))
                        spName = spName.Replace(LoxoneSpNameSuffixType, PDRes.GetString("Loxone." + LoxoneSpNameSuffixType));
                    else if (spName.EndsWith(LoxoneSpNameSuffixColor))
                        spName = spName.Replace(LoxoneSpNameSuffixColor, PDRes.GetString("Loxone." + LoxoneSpNameSuffixColor));
                    else if (spName.EndsWith(LoxoneSpNameSuffixValue))
                        spName = spName.Replace(LoxoneSpNameSuffixValue, PDRes.GetString("Loxone." + LoxoneSpNameSuffixValue));

                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmDelayedOn))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmDelayedOn, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmDelayedOn));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmQuit))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmQuit, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmQuit));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmMovementOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmMovementOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmMovementOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockSnooze))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockSnooze, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockSnooze));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockDismiss))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockDismiss, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockDismiss));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockPrepDuration))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockPrepDuration, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockPrepDuration));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockRingDuration))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockRingDuration, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockRingDuration));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockSnoozeDuration))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockSnoozeDuration, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockSnoozeDuration));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockBeepOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockBeepOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockBeepOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockBrightnessInactive))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockBrightnessInactive, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockBrightnessInactive));
                    else if (spName.EndsWith(LoxoneSpNameCommandAlarmClockBrightnessActive))
                        spName = spName.Replace(LoxoneSpNameCommandAlarmClockBrightnessActive, PDRes.GetString("Loxone." + LoxoneSpNameCommandAlarmClockBrightnessActive));

                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneVolume))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneVolume, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneVolume));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneVolumeStep))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneVolumeStep, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneVolumeStep));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZonePrevious))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZonePrevious, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZonePrevious));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneNext))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneNext, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneNext));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZonePlay))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZonePlay, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZonePlay));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZonePause))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZonePause, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZonePause));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneShuffle))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneShuffle, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneShuffle));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneRepeat))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneRepeat, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneRepeat));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneWakeup))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneWakeup, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneWakeup));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneStandby))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneStandby, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneStandby));
                    else if (spName.EndsWith(LoxoneSpNameCommandAudioZoneSource))
                        spName = spName.Replace(LoxoneSpNameCommandAudioZoneSource, PDRes.GetString("Loxone." + LoxoneSpNameCommandAudioZoneSource));

                    else if (spName.EndsWith(LoxoneSpNameCommandCarChargerOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandCarChargerOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandCarChargerOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandCarChargerLimitMode))
                        spName = spName.Replace(LoxoneSpNameCommandCarChargerLimitMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandCarChargerLimitMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandCarChargerLimit))
                        spName = spName.Replace(LoxoneSpNameCommandCarChargerLimit, PDRes.GetString("Loxone." + LoxoneSpNameCommandCarChargerLimit));
                    else if (spName.EndsWith(LoxoneSpNameCommandCarChargerProfile))
                        spName = spName.Replace(LoxoneSpNameCommandCarChargerProfile, PDRes.GetString("Loxone." + LoxoneSpNameCommandCarChargerProfile));

                    else if (spName.EndsWith(LoxoneSpNameCommandClimateCotrolerResetMainenance))
                        spName = spName.Replace(LoxoneSpNameCommandClimateCotrolerResetMainenance, PDRes.GetString("Loxone." + LoxoneSpNameCommandClimateCotrolerResetMainenance));
                    else if (spName.EndsWith(LoxoneSpNameCommandClimateCotrolerSetServiceMode))
                        spName = spName.Replace(LoxoneSpNameCommandClimateCotrolerSetServiceMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandClimateCotrolerSetServiceMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandClimateCotrolerVentilation))
                        spName = spName.Replace(LoxoneSpNameCommandClimateCotrolerVentilation, PDRes.GetString("Loxone." + LoxoneSpNameCommandClimateCotrolerVentilation));
                    else if (spName.EndsWith(LoxoneSpNameCommandClimateCotrolerAutomode))
                        spName = spName.Replace(LoxoneSpNameCommandClimateCotrolerAutomode, PDRes.GetString("Loxone." + LoxoneSpNameCommandClimateCotrolerAutomode));
                    else if (spName.EndsWith(LoxoneSpNameCommandClimateCotrolerSetHeatingBoundary))
                        spName = spName.Replace(LoxoneSpNameCommandClimateCotrolerSetHeatingBoundary, PDRes.GetString("Loxone." + LoxoneSpNameCommandClimateCotrolerSetHeatingBoundary));
                    else if (spName.EndsWith(LoxoneSpNameCommandClimateCotrolerSetCoolingBoundary))
                        spName = spName.Replace(LoxoneSpNameCommandClimateCotrolerSetCoolingBoundary, PDRes.GetString("Loxone." + LoxoneSpNameCommandClimateCotrolerSetCoolingBoundary));

                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerV2SetBrightness))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerV2SetBrightness, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerV2SetBrightness));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerV2SetBrightness255))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerV2SetBrightness255, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerV2SetBrightness255));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerV2SetHsvHue))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerV2SetHsvHue, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerV2SetHsvHue));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerV2SetHsvSaturation))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerV2SetHsvSaturation, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerV2SetHsvSaturation));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerV2SetHsvValue))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerV2SetHsvValue, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerV2SetHsvValue));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerV2SetBrightnessBrightness))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerV2SetBrightnessBrightness, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerV2SetBrightnessBrightness));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerV2SetBrightnessTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerV2SetBrightnessTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerV2SetBrightnessTemperature));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerSetHsvHue))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerSetHsvHue, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerSetHsvHue));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerSetHsvSaturation))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerSetHsvSaturation, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerSetHsvSaturation));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerSetHsvValue))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerSetHsvValue, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerSetHsvValue));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerLumitechSetBrightnessBrightness))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerLumitechSetBrightnessBrightness, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerLumitechSetBrightnessBrightness));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerLumitechSetBrightnessTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerLumitechSetBrightnessTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerLumitechSetBrightnessTemperature));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerHsvRgbSetR))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerHsvRgbSetR, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerHsvRgbSetR));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerHsvRgbSetG))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerHsvRgbSetG, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerHsvRgbSetG));
                    else if (spName.EndsWith(LoxoneSpNameCommandColorPickerHsvRgbSetB))
                        spName = spName.Replace(LoxoneSpNameCommandColorPickerHsvRgbSetB, PDRes.GetString("Loxone." + LoxoneSpNameCommandColorPickerHsvRgbSetB));

                    else if (spName.EndsWith(LoxoneSpNameCommandDimmerOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandDimmerOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandDimmerOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandDimmerDimValue))
                        spName = spName.Replace(LoxoneSpNameCommandDimmerDimValue, PDRes.GetString("Loxone." + LoxoneSpNameCommandDimmerDimValue));
                    else if (spName.EndsWith(LoxoneSpNameCommandDimmerDimValue255))
                        spName = spName.Replace(LoxoneSpNameCommandDimmerDimValue255, PDRes.GetString("Loxone." + LoxoneSpNameCommandDimmerDimValue255));

                    else if (spName.EndsWith(LoxoneSpNameCommandFanSetModeMode))
                        spName = spName.Replace(LoxoneSpNameCommandFanSetModeMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandFanSetModeMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandFanSetModeDuration))
                        spName = spName.Replace(LoxoneSpNameCommandFanSetModeDuration, PDRes.GetString("Loxone." + LoxoneSpNameCommandFanSetModeDuration));
                    else if (spName.EndsWith(LoxoneSpNameCommandFanSetMode2Duration))
                        spName = spName.Replace(LoxoneSpNameCommandFanSetMode2Duration, PDRes.GetString("Loxone." + LoxoneSpNameCommandFanSetMode2Duration));
                    else if (spName.EndsWith(LoxoneSpNameCommandFanSetMode2Speed))
                        spName = spName.Replace(LoxoneSpNameCommandFanSetMode2Speed, PDRes.GetString("Loxone." + LoxoneSpNameCommandFanSetMode2Speed));
                    else if (spName.EndsWith(LoxoneSpNameCommandFanSetMode2VentMode))
                        spName = spName.Replace(LoxoneSpNameCommandFanSetMode2VentMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandFanSetMode2VentMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandFanSetMode2HeatExchanger))
                        spName = spName.Replace(LoxoneSpNameCommandFanSetMode2HeatExchanger, PDRes.GetString("Loxone." + LoxoneSpNameCommandFanSetMode2HeatExchanger));
                    else if (spName.EndsWith(LoxoneSpNameCommandFanSetMode2Trigger))
                        spName = spName.Replace(LoxoneSpNameCommandFanSetMode2Trigger, PDRes.GetString("Loxone." + LoxoneSpNameCommandFanSetMode2Trigger));

                    else if (spName.EndsWith(LoxoneSpNameCommandGateOpenClose))
                        spName = spName.Replace(LoxoneSpNameCommandGateOpenClose, PDRes.GetString("Loxone." + LoxoneSpNameCommandGateOpenClose));

                    else if (spName.EndsWith(LoxoneSpNameHourcounterReset))
                        spName = spName.Replace(LoxoneSpNameHourcounterReset, PDRes.GetString("Loxone." + LoxoneSpNameHourcounterReset));
                    else if (spName.EndsWith(LoxoneSpNameHourcounterResetAll))
                        spName = spName.Replace(LoxoneSpNameHourcounterResetAll, PDRes.GetString("Loxone." + LoxoneSpNameHourcounterResetAll));

                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2OverrideMode))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2OverrideMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2OverrideMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2OverrideDuration))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2OverrideDuration, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2OverrideDuration));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2OverrideManualTemp))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2OverrideManualTemp, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2OverrideManualTemp));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2OverrideStartStop))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2OverrideStartStop, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2OverrideStartStop));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2SetComfortTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2SetComfortTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2SetComfortTemperature));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2SetComfortTolerance))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2SetComfortTolerance, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2SetComfortTolerance));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2SetAbsentMinTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2SetAbsentMinTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2SetAbsentMinTemperature));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2SetAbsentMaxTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2SetAbsentMaxTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2SetAbsentMaxTemperature));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2SetManualTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2SetManualTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2SetManualTemperature));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2SetOperatingMode))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2SetOperatingMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2SetOperatingMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCV2SetComfortModeTemperatur))
                        spName = spName.Replace(LoxoneSpNameCommandIRCV2SetComfortModeTemperatur, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCV2SetComfortModeTemperatur));

                    else if (spName.EndsWith(LoxoneSpNameCommandIRCSetOperatingMode))
                        spName = spName.Replace(LoxoneSpNameCommandIRCSetOperatingMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCSetOperatingMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCSetServiceMode))
                        spName = spName.Replace(LoxoneSpNameCommandIRCSetServiceMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCSetServiceMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCStartStopTimer))
                        spName = spName.Replace(LoxoneSpNameCommandIRCStartStopTimer, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCStartStopTimer));
                    else if (spName.EndsWith(LoxoneSpNameCommandIRCSetTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandIRCSetTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandIRCSetTemperature));

                    else if (spName.EndsWith(LoxoneSpNameCommandIntercomAnswer))
                        spName = spName.Replace(LoxoneSpNameCommandIntercomAnswer, PDRes.GetString("Loxone." + LoxoneSpNameCommandIntercomAnswer));

                    else if (spName.EndsWith(LoxoneSpNameCommandJalousieFullUp))
                        spName = spName.Replace(LoxoneSpNameCommandJalousieFullUp, PDRes.GetString("Loxone." + LoxoneSpNameCommandJalousieFullUp));
                    else if (spName.EndsWith(LoxoneSpNameCommandJalousieFullDown))
                        spName = spName.Replace(LoxoneSpNameCommandJalousieFullDown, PDRes.GetString("Loxone." + LoxoneSpNameCommandJalousieFullDown));
                    else if (spName.EndsWith(LoxoneSpNameCommandJalousieUp))
                        spName = spName.Replace(LoxoneSpNameCommandJalousieUp, PDRes.GetString("Loxone." + LoxoneSpNameCommandJalousieUp));
                    else if (spName.EndsWith(LoxoneSpNameCommandJalousieDown))
                        spName = spName.Replace(LoxoneSpNameCommandJalousieDown, PDRes.GetString("Loxone." + LoxoneSpNameCommandJalousieDown));
                    else if (spName.EndsWith(LoxoneSpNameCommandJalousieShade))
                        spName = spName.Replace(LoxoneSpNameCommandJalousieShade, PDRes.GetString("Loxone." + LoxoneSpNameCommandJalousieShade));
                    else if (spName.EndsWith(LoxoneSpNameCommandJalousieAuto))
                        spName = spName.Replace(LoxoneSpNameCommandJalousieAuto, PDRes.GetString("Loxone." + LoxoneSpNameCommandJalousieAuto));

                    else if (spName.EndsWith(LoxoneSpNameCommandNfcCodeTouchTriggerOutput))
                        spName = spName.Replace(LoxoneSpNameCommandNfcCodeTouchTriggerOutput, PDRes.GetString("Loxone." + LoxoneSpNameCommandNfcCodeTouchTriggerOutput));

                    else if (spName.EndsWith(LoxoneSpNameCommandLCV2SetMood))
                        spName = spName.Replace(LoxoneSpNameCommandLCV2SetMood, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCV2SetMood));
                    else if (spName.EndsWith(LoxoneSpNameCommandLCV2AddMood))
                        spName = spName.Replace(LoxoneSpNameCommandLCV2AddMood, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCV2AddMood));
                    else if (spName.EndsWith(LoxoneSpNameCommandLCV2RemoveMood))
                        spName = spName.Replace(LoxoneSpNameCommandLCV2RemoveMood, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCV2RemoveMood));
                    else if (spName.EndsWith(LoxoneSpNameCommandLCV2NextMood))
                        spName = spName.Replace(LoxoneSpNameCommandLCV2NextMood, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCV2NextMood));
                    else if (spName.EndsWith(LoxoneSpNameCommandLCV2PreviousMood))
                        spName = spName.Replace(LoxoneSpNameCommandLCV2PreviousMood, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCV2PreviousMood));

                    else if (spName.EndsWith(LoxoneSpNameCommandLCOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandLCOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandLCSceneCall))
                        spName = spName.Replace(LoxoneSpNameCommandLCSceneCall, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCSceneCall));
                    else if (spName.EndsWith(LoxoneSpNameCommandILCNextScene))
                        spName = spName.Replace(LoxoneSpNameCommandILCNextScene, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCNextScene));
                    else if (spName.EndsWith(LoxoneSpNameCommandILCPreviousScene))
                        spName = spName.Replace(LoxoneSpNameCommandILCPreviousScene, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCPreviousScene));

                    else if (spName.EndsWith(LoxoneSpNameCommandLCRGBOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandLCRGBOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCRGBOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandLCRGBCallScene))
                        spName = spName.Replace(LoxoneSpNameCommandLCRGBCallScene, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCRGBCallScene));
                    else if (spName.EndsWith(LoxoneSpNameCommandLCRGBSaveScene))
                        spName = spName.Replace(LoxoneSpNameCommandLCRGBSaveScene, PDRes.GetString("Loxone." + LoxoneSpNameCommandLCRGBSaveScene));

                    else if (spName.EndsWith(LoxoneSpNameCommandMeterReset))
                        spName = spName.Replace(LoxoneSpNameCommandMeterReset, PDRes.GetString("Loxone." + LoxoneSpNameCommandMeterReset));

                    else if (spName.EndsWith(LoxoneSpNameCommandPoolCoverOpenClose))
                        spName = spName.Replace(LoxoneSpNameCommandPoolCoverOpenClose, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolCoverOpenClose));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolSetOperatingMode))
                        spName = spName.Replace(LoxoneSpNameCommandPoolSetOperatingMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolSetOperatingMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolSetTempMode))
                        spName = spName.Replace(LoxoneSpNameCommandPoolSetTempMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolSetTempMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolEcoOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandPoolEcoOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolEcoOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolTargetTemp))
                        spName = spName.Replace(LoxoneSpNameCommandPoolTargetTemp, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolTargetTemp));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolFilter))
                        spName = spName.Replace(LoxoneSpNameCommandPoolFilter, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolFilter));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolBackwash))
                        spName = spName.Replace(LoxoneSpNameCommandPoolBackwash, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolBackwash));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolCirculate))
                        spName = spName.Replace(LoxoneSpNameCommandPoolCirculate, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolCirculate));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolDrain))
                        spName = spName.Replace(LoxoneSpNameCommandPoolDrain, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolDrain));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolValvePosition))
                        spName = spName.Replace(LoxoneSpNameCommandPoolValvePosition, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolValvePosition));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolDrainValveOpenClose))
                        spName = spName.Replace(LoxoneSpNameCommandPoolDrainValveOpenClose, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolDrainValveOpenClose));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolPumpOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandPoolPumpOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolPumpOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolReset))
                        spName = spName.Replace(LoxoneSpNameCommandPoolReset, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolReset));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolChildLockOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandPoolChildLockOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolChildLockOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolDelayTime))
                        spName = spName.Replace(LoxoneSpNameCommandPoolDelayTime, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolDelayTime));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolFilterTime))
                        spName = spName.Replace(LoxoneSpNameCommandPoolFilterTime, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolFilterTime));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolBackwashTime))
                        spName = spName.Replace(LoxoneSpNameCommandPoolBackwashTime, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolBackwashTime));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolRinseTime))
                        spName = spName.Replace(LoxoneSpNameCommandPoolRinseTime, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolRinseTime));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolCirculateTime))
                        spName = spName.Replace(LoxoneSpNameCommandPoolCirculateTime, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolCirculateTime));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolDrainTime))
                        spName = spName.Replace(LoxoneSpNameCommandPoolDrainTime, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolDrainTime));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolAproveHeatingOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandPoolAproveHeatingOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolAproveHeatingOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolAproveCoolingOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandPoolAproveCoolingOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolAproveCoolingOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolSkipDelay))
                        spName = spName.Replace(LoxoneSpNameCommandPoolSkipDelay, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolSkipDelay));
                    else if (spName.EndsWith(LoxoneSpNameCommandPoolAckError))
                        spName = spName.Replace(LoxoneSpNameCommandPoolAckError, PDRes.GetString("Loxone." + LoxoneSpNameCommandPoolAckError));

                    else if (spName.EndsWith(LoxoneSpNameCommandPushButtonOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandPushButtonOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandPushButtonOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandPushButtonPulse))
                        spName = spName.Replace(LoxoneSpNameCommandPushButtonPulse, PDRes.GetString("Loxone." + LoxoneSpNameCommandPushButtonPulse));

                    else if (spName.EndsWith(LoxoneSpNameCommandRadioReset))
                        spName = spName.Replace(LoxoneSpNameCommandRadioReset, PDRes.GetString("Loxone." + LoxoneSpNameCommandRadioReset));
                    else if (spName.EndsWith(LoxoneSpNameCommandRadioId))
                        spName = spName.Replace(LoxoneSpNameCommandRadioId, PDRes.GetString("Loxone." + LoxoneSpNameCommandRadioId));

                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteMode))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteOn))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteOn, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteOn));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteOff))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteMute))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteMute, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteMute));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemotePlay))
                        spName = spName.Replace(LoxoneSpNameCommandRemotePlay, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemotePlay));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemotePause))
                        spName = spName.Replace(LoxoneSpNameCommandRemotePause, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemotePause));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteStop))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteStop, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteStop));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteRewind))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteRewind, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteRewind));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemotePrevious))
                        spName = spName.Replace(LoxoneSpNameCommandRemotePrevious, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemotePrevious));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteNext))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteNext, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteNext));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteForward))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteForward, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteForward));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteMenu))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteMenu, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteMenu));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteInfo))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteInfo, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteInfo));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteExit))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteExit, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteExit));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteGuide))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteGuide, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteGuide));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteVolPlus))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteVolPlus, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteVolPlus));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteVolMinus))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteVolMinus, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteVolMinus));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemotePrgMinus))
                        spName = spName.Replace(LoxoneSpNameCommandRemotePrgMinus, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemotePrgMinus));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemotePrgPlus))
                        spName = spName.Replace(LoxoneSpNameCommandRemotePrgPlus, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemotePrgPlus));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteReturn))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteReturn, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteReturn));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteBtnRed))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteBtnRed, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteBtnRed));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteBtnBlue))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteBtnBlue, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteBtnBlue));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteBtnYellow))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteBtnYellow, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteBtnYellow));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteBtnGreen))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteBtnGreen, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteBtnGreen));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteDirOk))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteDirOk, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteDirOk));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteDirUp))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteDirUp, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteDirUp));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteDirDown))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteDirDown, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteDirDown));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteDirLeft))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteDirLeft, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteDirLeft));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteDirRight))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteDirRight, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteDirRight));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteDigit))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteDigit, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteDigit));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteNumber))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteNumber, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteNumber));
                    else if (spName.EndsWith(LoxoneSpNameCommandRemoteReset))
                        spName = spName.Replace(LoxoneSpNameCommandRemoteReset, PDRes.GetString("Loxone." + LoxoneSpNameCommandRemoteReset));

                    else if (spName.EndsWith(LoxoneSpNameCommandSaunaOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandSaunaOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandSaunaOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandSaunaFanOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandSaunaFanOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandSaunaFanOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandSaunaSetTemperature))
                        spName = spName.Replace(LoxoneSpNameCommandSaunaSetTemperature, PDRes.GetString("Loxone." + LoxoneSpNameCommandSaunaSetTemperature));
                    else if (spName.EndsWith(LoxoneSpNameCommandSaunaSetHumidity))
                        spName = spName.Replace(LoxoneSpNameCommandSaunaSetHumidity, PDRes.GetString("Loxone." + LoxoneSpNameCommandSaunaSetHumidity));
                    else if (spName.EndsWith(LoxoneSpNameCommandSaunaSetMode))
                        spName = spName.Replace(LoxoneSpNameCommandSaunaSetMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandSaunaSetMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandSaunaNextState))
                        spName = spName.Replace(LoxoneSpNameCommandSaunaNextState, PDRes.GetString("Loxone." + LoxoneSpNameCommandSaunaNextState));
                    else if (spName.EndsWith(LoxoneSpNameCommandSaunaStartTimer))
                        spName = spName.Replace(LoxoneSpNameCommandSaunaStartTimer, PDRes.GetString("Loxone." + LoxoneSpNameCommandSaunaStartTimer));

                    else if (spName.EndsWith(LoxoneSpNameCommandSliderPosition))
                        spName = spName.Replace(LoxoneSpNameCommandSliderPosition, PDRes.GetString("Loxone." + LoxoneSpNameCommandSliderPosition));

                    else if (spName.EndsWith(LoxoneSpNameCommandSmokeAlarmMute))
                        spName = spName.Replace(LoxoneSpNameCommandSmokeAlarmMute, PDRes.GetString("Loxone." + LoxoneSpNameCommandSmokeAlarmMute));
                    else if (spName.EndsWith(LoxoneSpNameCommandSmokeAlarmQuit))
                        spName = spName.Replace(LoxoneSpNameCommandSmokeAlarmQuit, PDRes.GetString("Loxone." + LoxoneSpNameCommandSmokeAlarmQuit));
                    else if (spName.EndsWith(LoxoneSpNameCommandSmokeAlarmServiceMode))
                        spName = spName.Replace(LoxoneSpNameCommandSmokeAlarmServiceMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandSmokeAlarmServiceMode));

                    else if (spName.EndsWith(LoxoneSpNameCommandSwitchOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandSwitchOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandSwitchOnOff));

                    else if (spName.EndsWith(LoxoneSpNameCommandTimedSwitchOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandTimedSwitchOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandTimedSwitchOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandTimedSwitchPulse))
                        spName = spName.Replace(LoxoneSpNameCommandTimedSwitchPulse, PDRes.GetString("Loxone." + LoxoneSpNameCommandTimedSwitchPulse));

                    else if (spName.EndsWith(LoxoneSpNameCommandUDLRDUpOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandUDLRDUpOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandUDLRDUpOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandUDLRDPulseUp))
                        spName = spName.Replace(LoxoneSpNameCommandUDLRDPulseUp, PDRes.GetString("Loxone." + LoxoneSpNameCommandUDLRDPulseUp));
                    else if (spName.EndsWith(LoxoneSpNameCommandUDLRDDownOnOff))
                        spName = spName.Replace(LoxoneSpNameCommandUDLRDDownOnOff, PDRes.GetString("Loxone." + LoxoneSpNameCommandUDLRDDownOnOff));
                    else if (spName.EndsWith(LoxoneSpNameCommandUDLRDPulseDown))
                        spName = spName.Replace(LoxoneSpNameCommandUDLRDPulseDown, PDRes.GetString("Loxone." + LoxoneSpNameCommandUDLRDPulseDown));

                    else if (spName.EndsWith(LoxoneSpNameCommandUDLRAValue))
                        spName = spName.Replace(LoxoneSpNameCommandUDLRAValue, PDRes.GetString("Loxone." + LoxoneSpNameCommandUDLRAValue));

                    else if (spName.EndsWith(LoxoneSpNameCommandValueSelectorValue))
                        spName = spName.Replace(LoxoneSpNameCommandValueSelectorValue, PDRes.GetString("Loxone." + LoxoneSpNameCommandValueSelectorValue));

                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetTimerIntervall))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetTimerIntervall, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetTimerIntervall));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetTimerSpeed))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetTimerSpeed, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetTimerSpeed));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetTimerMode))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetTimerMode, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetTimerMode));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetTimerProfile))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetTimerProfile, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetTimerProfile));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetTimerTrigger))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetTimerTrigger, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetTimerTrigger));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetAbsenceMin))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetAbsenceMin, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetAbsenceMin));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetAbsenceMax))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetAbsenceMax, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetAbsenceMax));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetPresenceMin))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetPresenceMin, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetPresenceMin));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationSetPresenceMax))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationSetPresenceMax, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationSetPresenceMax));
                    else if (spName.EndsWith(LoxoneSpNameCommandVentilationAckFilterChange))
                        spName = spName.Replace(LoxoneSpNameCommandVentilationAckFilterChange, PDRes.GetString("Loxone." + LoxoneSpNameCommandVentilationAckFilterChange));

                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerV2Color))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerV2Color, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerV2Color));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerV2Sequence))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerV2Sequence, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerV2Sequence));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerV2SequenceColorIndex))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerV2SequenceColorIndex, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerV2SequenceColorIndex));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerColor))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerColor, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerColor));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerFavorites))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerFavorites, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerFavorites));

                    else if (spName.EndsWith(LoxoneSpNameStateDimmerPosition))
                        spName = spName.Replace(LoxoneSpNameStateDimmerPosition, PDRes.GetString("Loxone." + LoxoneSpNameStateDimmerPosition));
                    else if (spName.EndsWith(LoxoneSpNameStateDimmerMin))
                        spName = spName.Replace(LoxoneSpNameStateDimmerMin, PDRes.GetString("Loxone." + LoxoneSpNameStateDimmerMin));
                    else if (spName.EndsWith(LoxoneSpNameStateDimmerMax))
                        spName = spName.Replace(LoxoneSpNameStateDimmerMax, PDRes.GetString("Loxone." + LoxoneSpNameStateDimmerMax));
                    else if (spName.EndsWith(LoxoneSpNameStateDimmerStep))
                        spName = spName.Replace(LoxoneSpNameStateDimmerStep, PDRes.GetString("Loxone." + LoxoneSpNameStateDimmerStep));

                    else if (spName.EndsWith(LoxoneSpNameStateGatePosition))
                        spName = spName.Replace(LoxoneSpNameStateGatePosition, PDRes.GetString("Loxone." + LoxoneSpNameStateGatePosition));
                    else if (spName.EndsWith(LoxoneSpNameStateGateActive))
                        spName = spName.Replace(LoxoneSpNameStateGateActive, PDRes.GetString("Loxone." + LoxoneSpNameStateGateActive));
                    else if (spName.EndsWith(LoxoneSpNameStateGatePreventOpen))
                        spName = spName.Replace(LoxoneSpNameStateGatePreventOpen, PDRes.GetString("Loxone." + LoxoneSpNameStateGatePreventOpen));
                    else if (spName.EndsWith(LoxoneSpNameStateGatePreventClose))
                        spName = spName.Replace(LoxoneSpNameStateGatePreventClose, PDRes.GetString("Loxone." + LoxoneSpNameStateGatePreventClose));

                    else if (spName.EndsWith(LoxoneSpNameStateInfoOnlyDigitalValue))
                        spName = spName.Replace(LoxoneSpNameStateInfoOnlyDigitalValue, PDRes.GetString("Loxone." + LoxoneSpNameStateInfoOnlyDigitalValue));

                    else if (spName.EndsWith(LoxoneSpNameStateJalousieUp))
                        spName = spName.Replace(LoxoneSpNameStateJalousieUp, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieUp));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieDown))
                        spName = spName.Replace(LoxoneSpNameStateJalousieDown, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieDown));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousiePosition))
                        spName = spName.Replace(LoxoneSpNameStateJalousiePosition, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousiePosition));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieShadePosition))
                        spName = spName.Replace(LoxoneSpNameStateJalousieShadePosition, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieShadePosition));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieSafetyActive))
                        spName = spName.Replace(LoxoneSpNameStateJalousieSafetyActive, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieSafetyActive));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieAutoAllowed))
                        spName = spName.Replace(LoxoneSpNameStateJalousieAutoAllowed, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieAutoAllowed));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieAutoActive))
                        spName = spName.Replace(LoxoneSpNameStateJalousieAutoActive, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieAutoActive));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieLocked))
                        spName = spName.Replace(LoxoneSpNameStateJalousieLocked, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieLocked));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieHasEndPosition))
                        spName = spName.Replace(LoxoneSpNameStateJalousieHasEndPosition, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieHasEndPosition));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieMode))
                        spName = spName.Replace(LoxoneSpNameStateJalousieMode, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieMode));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieLearningStep))
                        spName = spName.Replace(LoxoneSpNameStateJalousieLearningStep, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieLearningStep));
                    else if (spName.EndsWith(LoxoneSpNameStateJalousieInfoText))
                        spName = spName.Replace(LoxoneSpNameStateJalousieInfoText, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousieInfoText));

                    else if (spName.EndsWith(LoxoneSpNameStateLightControllerActiveScene))
                        spName = spName.Replace(LoxoneSpNameStateLightControllerActiveScene, PDRes.GetString("Loxone." + LoxoneSpNameStateLightControllerActiveScene));
                    else if (spName.EndsWith(LoxoneSpNameStateLightControllerSceneList))
                        spName = spName.Replace(LoxoneSpNameStateLightControllerSceneList, PDRes.GetString("Loxone." + LoxoneSpNameStateLightControllerSceneList));
                    else if (spName.EndsWith(LoxoneSpNameStateLightControllerV2ActiveMoods))
                        spName = spName.Replace(LoxoneSpNameStateLightControllerV2ActiveMoods, PDRes.GetString("Loxone." + LoxoneSpNameStateLightControllerV2ActiveMoods));
                    else if (spName.EndsWith(LoxoneSpNameStateLightControllerV2MoodList))
                        spName = spName.Replace(LoxoneSpNameStateLightControllerV2MoodList, PDRes.GetString("Loxone." + LoxoneSpNameStateLightControllerV2MoodList));
                    else if (spName.EndsWith(LoxoneSpNameStateLightControllerV2FavoriteMoods))
                        spName = spName.Replace(LoxoneSpNameStateLightControllerV2FavoriteMoods, PDRes.GetString("Loxone." + LoxoneSpNameStateLightControllerV2FavoriteMoods));
                    else if (spName.EndsWith(LoxoneSpNameStateLightControllerV2AdditionalMoods))
                        spName = spName.Replace(LoxoneSpNameStateLightControllerV2AdditionalMoods, PDRes.GetString("Loxone." + LoxoneSpNameStateLightControllerV2AdditionalMoods));

                    else if (spName.EndsWith(LoxoneSpNameStateLightsceneRGBActiveScene))
                        spName = spName.Replace(LoxoneSpNameStateLightsceneRGBActiveScene, PDRes.GetString("Loxone." + LoxoneSpNameStateLightsceneRGBActiveScene));
                    else if (spName.EndsWith(LoxoneSpNameStateLightsceneRGBColor))
                        spName = spName.Replace(LoxoneSpNameStateLightsceneRGBColor, PDRes.GetString("Loxone." + LoxoneSpNameStateLightsceneRGBColor));

                    else if (spName.EndsWith(LoxoneSpNameStatePushbuttonActive))
                        spName = spName.Replace(LoxoneSpNameStatePushbuttonActive, PDRes.GetString("Loxone." + LoxoneSpNameStatePushbuttonActive));

                    else if (spName.EndsWith(LoxoneSpNameStateSwitchActive))
                        spName = spName.Replace(LoxoneSpNameStateSwitchActive, PDRes.GetString("Loxone." + LoxoneSpNameStateSwitchActive));

                    else if (spName.EndsWith(LoxoneSpNameStateJalousiePosition255))
                        spName = spName.Replace(LoxoneSpNameStateJalousiePosition255, PDRes.GetString("Loxone." + LoxoneSpNameStateJalousiePosition255));
                    else if (spName.EndsWith(LoxoneSpNameStateDimmerDim255))
                        spName = spName.Replace(LoxoneSpNameStateDimmerDim255, PDRes.GetString("Loxone." + LoxoneSpNameStateDimmerDim255));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerHsvRgbR))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerHsvRgbR, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerHsvRgbR));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerHsvRgbG))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerHsvRgbG, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerHsvRgbG));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerHsvRgbB))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerHsvRgbB, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerHsvRgbB));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerHsvH))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerHsvH, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerHsvH));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerHsvS))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerHsvS, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerHsvS));
                    else if (spName.EndsWith(LoxoneSpNameStateColorPickerHsvV))
                        spName = spName.Replace(LoxoneSpNameStateColorPickerHsvV, PDRes.GetString("Loxone." + LoxoneSpNameStateColorPickerHsvV));

                    // This runs whenever the name contained '#', even if no id, folder or suffix
                    // matched. In that case the display name is the internal name unchanged, '#'
                    // separators included.
                    spinf.DisplayName = spName;
                    // spro is null when no shared property was registered under the original
                    // internal name. In that case only the info object receives the display name.
                    // Otherwise both objects get the same string.
                    if (spro != null)
                        spro.DisplayName = spName;
                }
            }

        }
        
        
    }


}
