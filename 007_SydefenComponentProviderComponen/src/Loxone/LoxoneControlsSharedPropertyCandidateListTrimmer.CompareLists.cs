/*
 * Compares an old and a new list of control candidates. Where a matched control has moved to
 * another room or category, it renames that control's shared properties in the bag, and it reports
 * which candidates were dropped or added. Each old candidate is looked up in the new list. For a
 * matched pair whose room or category differ, the old candidate is first updated from the new one.
 * Then two name lists are built side by side from clones of both controls: the name and value
 * suffixes, the command names chosen by control type, and the names derived from the control's
 * states. Names that differ at the same position are renamed in the bag at once, or queued in a
 * table for SwapNames when the target name is already in use. Unmatched old candidates go to
 * RemoveCandidates, and new candidates absent from the old list go to NewCandidates.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Loxone;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace Sydefen.ComponentProvider.Components.Loxone
{
    public partial class LoxoneControlsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Returns nothing; all results are side effects on the candidates, the two output lists
        /// and the bag. NewCandidates and RemoveCandidates are only appended to, never cleared, so
        /// the caller's earlier contents stay. The two dictionaries hold the full control records
        /// of the old and new configuration keyed by UUID. They supply the states used for
        /// state-based names. A UUID missing from one of them only means that side gets no state
        /// names.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            Dictionary<string, Control> allOldControls,
            Dictionary<string, Control> allNewControls)
        {


            // Holds renames whose target name already exists in the bag, keyed by the property's
            // current name. Assigning through the indexer replaces an existing key, so a second
            // pending rename for the same name keeps only the later one. The table is filled only
            // by pairs whose room or category changed, and it is applied once, after the whole old
            // list has been walked.
            Hashtable swapCandidates = new Hashtable();

            // The enumerator is non-generic, so each element is cast to ISharedPropertyCandidate
            // below. That cast sits outside the try, so an element of another type would end the
            // whole method rather than just one pair.
            var enumerator = oldList.GetSharedPropertyCandidateListEnumerator();

            // Each old candidate is visited once, until MoveNext returns false. CopyFrom further
            // down changes the contents of candidates in oldList but does not add or remove list
            // entries while the loop runs.
            while (enumerator.MoveNext())
            {
                var oldCandidate = (ISharedPropertyCandidate)enumerator.Current;
                // GetCandidate returns the new list's counterpart of this old candidate. A null
                // result means the control has no match in the new configuration, and the else
                // branch at the end sends it to RemoveCandidates instead of comparing it.
                var newCandidate = newList.GetCandidate(oldCandidate);

                // A matched candidate is either compared and possibly renamed, or, when room and
                // category are unchanged, left exactly as it was. Only unmatched candidates reach
                // RemoveCandidates.
                if (newCandidate != null)
                {
                    // These are two parallel name lists. oldSPList holds names computed from the
                    // old control and newSPList names from the new one, built through the same
                    // sequence of steps. Index i in both is meant to denote the same property
                    // before and after the move. They stay empty unless room or category differ.
                    StringList oldSPList = new StringList();
                    StringList newSPList = new StringList();

                    // These casts assume every candidate in both lists is a control of this type.
                    // Casting an interface reference creates no new object, so oldCtr is the same
                    // instance as oldCandidate and is affected by the CopyFrom call below.
                    var oldCtr = (LoxoneControl)oldCandidate;
                    var newCtr = (LoxoneControl)newCandidate;

                    // Room and category are read before CopyFrom runs, so the comparison sees the
                    // values the old control had, not the ones it is about to receive from the new
                    // candidate.
                    var oldRoom = oldCtr.RoomUUID;
                    var newRoom = newCtr.RoomUUID;

                    var oldCategory = oldCtr.CategoryUUID;
                    var newCategory = newCtr.CategoryUUID;

                    // Only a changed room or category triggers renaming. Controls that changed in
                    // other ways keep their shared property names. These comparisons run outside
                    // the try and accept a null room or category UUID on either side.
                    var checkRoom = !object.Equals(oldRoom, newRoom);
                    var checkCategory = !object.Equals(oldCategory, newCategory);

                    // Both clones are taken before CopyFrom changes the old candidate. Every name
                    // on the old side is then computed from oldCtrClone rather than from oldCtr,
                    // which keeps the old names tied to the object as it was before the copy. The
                    // clones are made for every matched pair, even when the rename block below is
                    // skipped.
                    LoxoneControl oldCtrClone = (LoxoneControl)oldCtr.Clone();
                    LoxoneControl newCtrClone = (LoxoneControl)newCtr.Clone();

                    // Example: a control whose room UUID changed but whose category did not gives
                    // checkRoom true and checkCategory false, so it enters the block. A control
                    // with both unchanged skips it entirely. CopyFrom is then never called for it,
                    // and no names are built or compared.
                    if (checkRoom || checkCategory)
                    {
                        // An exception anywhere in this block ends work on this pair only; the
                        // outer loop continues with the next candidate. The exception can come
                        // from the copy, a name helper, an unexpected state shape or a bag call.
                        // Renames already applied to the bag before the exception stay applied,
                        // and swaps already placed in swapCandidates stay queued for SwapNames.
                        try
                        {

                            // The old candidate takes over the new candidate's data here, so when
                            // this method returns, moved controls in the old list carry their new
                            // room and category. This happens before any name is built, which is
                            // why the old side reads from the clone and not from oldCtr.
                            oldCandidate.CopyFrom(newCandidate);

                            // Every control of any type starts its list with these two entries.
                            // Positions 0 and 1 therefore always pair the old and new name and
                            // value properties, and the type-specific command names follow from
                            // index 2 on.
                            oldSPList.Add(HelperFunctions.GetControlSpName(oldCtrClone, "SpNameSuffixName"));
                            oldSPList.Add(HelperFunctions.GetControlSpName(oldCtrClone, "SpNameSuffixValue"));

                            // The type string is lower-cased and compared exactly with fixed
                            // lower-case words, so matching ignores case, and at most one branch
                            // runs per control. Example: an alarm adds 4 entries here, so its list
                            // holds 6 names, indexes 0 to 5, before any state names. A type
                            // matched by no branch adds no command names at all.
                            if (oldCtrClone.Type.ToLower().Equals("alarm"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmDelayedOn"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmQuit"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmMovementOnOff"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("alarmclock"))
                            {
                                // An alarm clock adds 9 command names, which occupy indexes 2 to
                                // 10 after the two suffix entries.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockSnooze"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockDismiss"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockPrepDuration"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockRingDuration"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockSnoozeDuration"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockBeepOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockBrightnessInactive"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAlarmClockBrightnessActive"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("audiozone"))
                            {
                                // An audio zone adds 12 command names, indexes 2 to 13, before the
                                // state names are appended.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneVolume"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneVolumeStep"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZonePrevious"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneNext"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZonePlay"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZonePause"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneShuffle"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneRepeat"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneWakeup"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneStandby"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandAudioZoneSource"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("carcharger"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandCarChargerOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandCarChargerLimitMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandCarChargerLimit"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandCarChargerProfile"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("climatecontroller"))
                            {
                                // A climate controller adds 6 command names, so its state names
                                // start at index 8.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandClimateCotrolerResetMainenance"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandClimateCotrolerSetServiceMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandClimateCotrolerVentilation"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandClimateCotrolerAutomode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandClimateCotrolerSetHeatingBoundary"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandClimateCotrolerSetCoolingBoundary"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("colorpickerv2"))
                            {
                                // The color picker v2 branch ends with the same three HsvRgb set
                                // keys as the plain color picker branch below. Both types
                                // therefore pass identical key strings to the helper for those
                                // three entries, though at different positions: 7 to 9 for v2 and
                                // 8 to 10 for the plain picker.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerV2SetBrightness"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerV2SetBrightness255"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerV2SetHsvHue"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerV2SetHsvSaturation"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerV2SetHsvValue"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerV2SetBrightnessBrightness"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerV2SetBrightnessTemperature"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerHsvRgbSetR"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerHsvRgbSetG"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerHsvRgbSetB"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("colorpicker"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerSetHsvHue"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerSetHsvSaturation"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerSetHsvValue"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerLumitechSetBrightnessBrightness"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerLumitechSetBrightnessTemperature"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerHsvRgbSetR"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerHsvRgbSetG"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandColorPickerHsvRgbSetB"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("dimmer"))
                            {
                                // Dimmer example: 3 command names at indexes 2 to 4, then state
                                // names from index 5. A string state keyed position adds two
                                // entries, its own name and the 255 variant, at whatever point the
                                // dictionary reaches that key.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandDimmerOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandDimmerDimValue"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandDimmerDimValue255"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("fancontroller"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandFanSetModeMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandFanSetModeDuration"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandFanSetMode2Duration"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandFanSetMode2Speed"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandFanSetMode2VentMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandFanSetMode2HeatExchanger"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandFanSetMode2Trigger"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("gate"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandGateOpenClose"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("hourcounter"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameHourcounterReset"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameHourcounterResetAll"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("intelligentroomcontrollerv2"))
                            {
                                // The v2 room controller's 11 names and the older room
                                // controller's 4 names come from separate branches. The exact
                                // match keeps the two type strings apart even though one begins
                                // with the other.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2OverrideMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2OverrideDuration"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2OverrideManualTemp"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2OverrideStartStop"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2SetComfortTemperature"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2SetComfortTolerance"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2SetAbsentMinTemperature"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2SetAbsentMaxTemperature"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2SetManualTemperature"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2SetOperatingMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCV2SetComfortModeTemperatur"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("intelligentroomcontroller"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCSetOperatingMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCSetServiceMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCStartStopTimer"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIRCSetTemperature"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("intercom"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandIntercomAnswer"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("jalousie"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandJalousieFullUp"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandJalousieFullDown"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandJalousieUp"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandJalousieDown"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandJalousieShade"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandJalousieAuto"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("nfccodetouch"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandNfcCodeTouchTriggerOutput"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("lightcontrollerv2"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCV2SetMood"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCV2AddMood"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCV2RemoveMood"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCV2NextMood"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCV2PreviousMood"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("lightcontroller"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCSceneCall"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandILCNextScene"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandILCPreviousScene"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("lightscenergb"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCRGBOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCRGBCallScene"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandLCRGBSaveScene"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("meter"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandMeterReset"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("poolcontroller"))
                            {
                                // The pool controller adds 23 names, indexes 2 to 24. It is the
                                // second longest command list here after the remote.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolCoverOpenClose"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolSetOperatingMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolSetTempMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolEcoOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolTargetTemp"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolFilter"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolBackwash"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolCirculate"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolDrain"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolValvePosition"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolPumpOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolDrainValveOpenClose"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolReset"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolDelayTime"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolFilterTime"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolBackwashTime"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolRinseTime"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolCirculateTime"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolDrainTime"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolAproveHeatingOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolAproveHeatingOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolSkipDelay"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPoolAckError"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("pushbutton"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPushButtonOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandPushButtonPulse"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("radio"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRadioReset"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRadioId"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("remote"))
                            {
                                // The remote adds 32 command names, indexes 2 to 33, so its state
                                // names begin at index 34.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteOn"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteMute"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemotePlay"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemotePause"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteStop"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteRewind"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemotePrevious"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteNext"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteForward"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteMenu"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteInfo"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteExit"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteGuide"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteVolPlus"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteVolMinus"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemotePrgMinus"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemotePrgPlus"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteReturn"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteBtnRed"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteBtnBlue"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteBtnYellow"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteBtnGreen"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteDirOk"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteDirUp"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteDirDown"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteDirLeft"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteDirRight"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteDigit"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteNumber"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandRemoteReset"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("sauna"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSaunaOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSaunaFanOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSaunaSetTemperature"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSaunaSetHumidity"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSaunaSetMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSaunaNextState"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSaunaStartTimer"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("slider"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSliderPosition"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("smokealarm"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSmokeAlarmMute"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSmokeAlarmQuit"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSmokeAlarmServiceMode"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("switch"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandSwitchOnOff"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("timedswitch"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandTimedSwitchOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandTimedSwitchPulse"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("updownleftrightdigital"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandUDLRDUpOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandUDLRDPulseUp"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandUDLRDDownOnOff"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandUDLRDPulseDown"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("updownleftrightanalog"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandUDLRAValue"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("valueselector"))
                            {
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandValueSelectorValue"));
                            }
                            else if (oldCtrClone.Type.ToLower().Equals("ventilation"))
                            {
                                // Ventilation is the last type branch with 10 names. A type not
                                // listed in any branch falls through with only the two suffix
                                // names before the state names.
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetTimerIntervall"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetTimerSpeed"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetTimerMode"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetTimerProfile"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetTimerTrigger"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetAbsenceMin"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetAbsenceMax"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetPresenceMin"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationSetPresenceMax"));
                                oldSPList.Add(HelperFunctions.GetControlCommandsSpName(oldCtrClone, "SpNameCommandVentilationAckFilterChange"));
                            }

                            // State names come from the full control record in allOldControls,
                            // looked up by the clone's UUID, not from the candidate itself. If the
                            // UUID is not a key there, no state names are added for the old side,
                            // and the old list ends after the command names.
                            Control relatedOldControl = null;
                            // Membership is checked first, so the indexer on the next line is only
                            // reached for a key that is present.
                            if (allOldControls.Keys.Contains(oldCtrClone.UUID))
                            {
                                relatedOldControl = allOldControls[oldCtrClone.UUID];

                                // States.States is cast to a string-keyed dictionary of objects.
                                // Each key is a state name, and its value is either a single
                                // string or a list of values that the helper turns into property
                                // names. Entries are taken in the dictionary's enumeration order.
                                // The new side walks its own dictionary the same way, so
                                // positional pairing relies on both records listing the same
                                // states in the same order.
                                foreach (string state in ((Dictionary<string, object>)relatedOldControl.States.States).Keys)
                                {
                                    // A key equal to sensors in any letter case is skipped
                                    // entirely, so that state contributes no names even if it
                                    // holds strings.
                                    if (!state.ToLower().Equals("sensors"))
                                    {
                                        var state_ = ((Dictionary<string, object>)relatedOldControl.States.States)[state];

                                        // Only values whose runtime type is exactly string or
                                        // exactly List<object> produce names. Numbers, nested
                                        // dictionaries and lists of other element types are passed
                                        // over without a trace. A null value would throw on
                                        // GetType and land in the catch, abandoning this pair.
                                        if (state_.GetType() == typeof(string))
                                        {
                                            // The helper receives the state's value, not its key,
                                            // together with the clone. The resulting name
                                            // therefore depends on what the state entry holds.
                                            oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, (string)state_));

                                            // Unlike the sensors check, the tests against color
                                            // and position here are case-sensitive. For a color
                                            // picker of either kind whose color state is a string,
                                            // six extra names follow the state's own name: three
                                            // RGB and three HSV components. That state yields
                                            // seven entries in total.
                                            if (state == "color")
                                            {
                                                // The type checked here comes from the dictionary
                                                // record, not from the clone that drove the command
                                                // branches above.
                                                if (relatedOldControl.Type.ToLower().Equals("colorpicker") || relatedOldControl.Type.ToLower().Equals("colorpickerv2"))
                                                {
                                                    oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateColorPickerHsvRgbR"));
                                                    oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateColorPickerHsvRgbG"));
                                                    oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateColorPickerHsvRgbB"));
                                                    oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateColorPickerHsvH"));
                                                    oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateColorPickerHsvS"));
                                                    oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateColorPickerHsvV"));
                                                }
                                            }

                                            // A string position state adds a 255 variant right
                                            // after its own name for a dimmer, and the next check
                                            // does the same for a jalousie. For any other type a
                                            // position state yields just one name.
                                            if (state == "position" && relatedOldControl.Type.ToLower().Equals("dimmer"))
                                            {
                                                oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateDimmerDim255"));
                                            }

                                            if (state == "position" && relatedOldControl.Type.ToLower().Equals("jalousie"))
                                            {
                                                oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, "SpNameStateJalousiePosition255"));
                                            }
                                        }
                                        else if (state_.GetType() == typeof(List<object>))
                                        {
                                            // For a list value, each string element becomes one
                                            // name in list order, and non-string elements are
                                            // skipped. A list of three strings and one number
                                            // therefore adds three entries.
                                            var lOl = (List<object>)state_;

                                            foreach (var loliO in lOl)
                                            {
                                                if (loliO.GetType() == typeof(string))
                                                {
                                                    oldSPList.Add(HelperFunctions.GetControlStatesSpName(oldCtrClone, (string)loliO));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The new side repeats the same steps on newCtrClone in the same
                            // order: two suffix names, then the type's commands, then the state
                            // names. Keeping the two sequences identical is what lets the
                            // comparison loop pair names by index. A name added to only one side
                            // would shift every later pair by one.
                            newSPList.Add(HelperFunctions.GetControlSpName(newCtrClone, "SpNameSuffixName"));
                            newSPList.Add(HelperFunctions.GetControlSpName(newCtrClone, "SpNameSuffixValue"));

                            // The type here is the new control's. When old and new types differ,
                            // entries at the same positions come from different branches.
                            if (newCtrClone.Type.ToLower().Equals("alarm"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmDelayedOn"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmQuit"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmMovementOnOff"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("alarmclock"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockSnooze"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockDismiss"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockPrepDuration"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockRingDuration"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockSnoozeDuration"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockBeepOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockBrightnessInactive"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAlarmClockBrightnessActive"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("audiozone"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneVolume"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneVolumeStep"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZonePrevious"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneNext"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZonePlay"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZonePause"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneShuffle"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneRepeat"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneWakeup"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneStandby"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandAudioZoneSource"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("carcharger"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandCarChargerOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandCarChargerLimitMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandCarChargerLimit"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandCarChargerProfile"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("climatecontroller"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandClimateCotrolerResetMainenance"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandClimateCotrolerSetServiceMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandClimateCotrolerVentilation"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandClimateCotrolerAutomode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandClimateCotrolerSetHeatingBoundary"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandClimateCotrolerSetCoolingBoundary"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("colorpickerv2"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerV2SetBrightness"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerV2SetBrightness255"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerV2SetHsvHue"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerV2SetHsvSaturation"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerV2SetHsvValue"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerV2SetBrightnessBrightness"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerV2SetBrightnessTemperature"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerHsvRgbSetR"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerHsvRgbSetG"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerHsvRgbSetB"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("colorpicker"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerSetHsvHue"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerSetHsvSaturation"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerSetHsvValue"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerLumitechSetBrightnessBrightness"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerLumitechSetBrightnessTemperature"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerHsvRgbSetR"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerHsvRgbSetG"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandColorPickerHsvRgbSetB"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("dimmer"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandDimmerOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandDimmerDimValue"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandDimmerDimValue255"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("fancontroller"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandFanSetModeMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandFanSetModeDuration"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandFanSetMode2Duration"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandFanSetMode2Speed"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandFanSetMode2VentMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandFanSetMode2HeatExchanger"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandFanSetMode2Trigger"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("gate"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandGateOpenClose"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("hourcounter"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameHourcounterReset"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameHourcounterResetAll"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("intelligentroomcontrollerv2"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2OverrideMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2OverrideDuration"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2OverrideManualTemp"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2OverrideStartStop"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2SetComfortTemperature"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2SetComfortTolerance"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2SetAbsentMinTemperature"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2SetAbsentMaxTemperature"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2SetManualTemperature"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2SetOperatingMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCV2SetComfortModeTemperatur"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("intelligentroomcontroller"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCSetOperatingMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCSetServiceMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCStartStopTimer"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIRCSetTemperature"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("intercom"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandIntercomAnswer"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("jalousie"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandJalousieFullUp"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandJalousieFullDown"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandJalousieUp"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandJalousieDown"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandJalousieShade"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandJalousieAuto"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("nfccodetouch"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandNfcCodeTouchTriggerOutput"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("lightcontrollerv2"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCV2SetMood"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCV2AddMood"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCV2RemoveMood"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCV2NextMood"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCV2PreviousMood"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("lightcontroller"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCSceneCall"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandILCNextScene"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandILCPreviousScene"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("lightscenergb"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCRGBOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCRGBCallScene"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandLCRGBSaveScene"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("meter"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandMeterReset"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("poolcontroller"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolCoverOpenClose"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolSetOperatingMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolSetTempMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolEcoOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolTargetTemp"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolFilter"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolBackwash"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolCirculate"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolDrain"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolValvePosition"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolPumpOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolDrainValveOpenClose"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolReset"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolDelayTime"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolFilterTime"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolBackwashTime"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolRinseTime"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolCirculateTime"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolDrainTime"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolAproveHeatingOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolAproveHeatingOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolSkipDelay"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPoolAckError"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("pushbutton"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPushButtonOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandPushButtonPulse"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("radio"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRadioReset"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRadioId"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("remote"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteOn"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteMute"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemotePlay"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemotePause"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteStop"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteRewind"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemotePrevious"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteNext"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteForward"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteMenu"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteInfo"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteExit"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteGuide"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteVolPlus"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteVolMinus"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemotePrgMinus"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemotePrgPlus"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteReturn"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteBtnRed"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteBtnBlue"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteBtnYellow"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteBtnGreen"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteDirOk"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteDirUp"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteDirDown"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteDirLeft"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteDirRight"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteDigit"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteNumber"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandRemoteReset"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("sauna"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSaunaOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSaunaFanOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSaunaSetTemperature"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSaunaSetHumidity"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSaunaSetMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSaunaNextState"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSaunaStartTimer"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("slider"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSliderPosition"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("smokealarm"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSmokeAlarmMute"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSmokeAlarmQuit"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSmokeAlarmServiceMode"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("switch"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandSwitchOnOff"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("timedswitch"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandTimedSwitchOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandTimedSwitchPulse"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("updownleftrightdigital"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandUDLRDUpOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandUDLRDPulseUp"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandUDLRDDownOnOff"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandUDLRDPulseDown"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("updownleftrightanalog"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandUDLRAValue"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("valueselector"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandValueSelectorValue"));
                            }
                            else if (newCtrClone.Type.ToLower().Equals("ventilation"))
                            {
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetTimerIntervall"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetTimerSpeed"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetTimerMode"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetTimerProfile"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetTimerTrigger"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetAbsenceMin"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetAbsenceMax"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetPresenceMin"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationSetPresenceMax"));
                                newSPList.Add(HelperFunctions.GetControlCommandsSpName(newCtrClone, "SpNameCommandVentilationAckFilterChange"));
                            }

                            // The variable named relatedOldControl is reused here for the record
                            // taken from allNewControls. From this point it refers to the new
                            // configuration, including in the type checks for the color and
                            // position extras below.
                            relatedOldControl = null;
                            // A new UUID missing from allNewControls leaves the new list without
                            // state names, just as on the old side.
                            if (allNewControls.Keys.Contains(newCtrClone.UUID))
                            {
                                relatedOldControl = allNewControls[newCtrClone.UUID];

                                // The same sensors skip, value-type filter and color or position
                                // extras apply here as on the old side, with the new record's type
                                // deciding the extras.
                                foreach (string state in ((Dictionary<string, object>)relatedOldControl.States.States).Keys)
                                {
                                    if (!state.ToLower().Equals("sensors"))
                                    {
                                        var state_ = ((Dictionary<string, object>)relatedOldControl.States.States)[state];

                                        if (state_.GetType() == typeof(string))
                                        {
                                            newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, (string)state_));

                                            if (state == "color")
                                            {
                                                if (relatedOldControl.Type.ToLower().Equals("colorpicker") || relatedOldControl.Type.ToLower().Equals("colorpickerv2"))
                                                {
                                                    newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateColorPickerHsvRgbR"));
                                                    newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateColorPickerHsvRgbG"));
                                                    newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateColorPickerHsvRgbB"));
                                                    newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateColorPickerHsvH"));
                                                    newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateColorPickerHsvS"));
                                                    newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateColorPickerHsvV"));
                                                }
                                            }

                                            if (state == "position" && relatedOldControl.Type.ToLower().Equals("dimmer"))
                                            {
                                                newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateDimmerDim255"));
                                            }

                                            if (state == "position" && relatedOldControl.Type.ToLower().Equals("jalousie"))
                                            {
                                                newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, "SpNameStateJalousiePosition255"));
                                            }
                                        }
                                        else if (state_.GetType() == typeof(List<object>))
                                        {
                                            // List values on the new side also yield one name per
                                            // string element, in list order.
                                            var lOl = (List<object>)state_;

                                            foreach (var loliO in lOl)
                                            {
                                                if (loliO.GetType() == typeof(string))
                                                {
                                                    newSPList.Add(HelperFunctions.GetControlStatesSpName(newCtrClone, (string)loliO));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Pairs the two lists position by position over the old list's length.
                            // Example: both lists hold 5 names, and only indexes 0 and 1 differ;
                            // two renames are attempted and indexes 2 to 4 are left alone. Entries
                            // on the new side beyond the old list's count are not visited.
                            for (int i = 0; i < oldSPList.Count; i++)
                            {
                                // Equal names at a position mean the property keeps its name and
                                // nothing is done for that index.
                                if (oldSPList[i] != newSPList[i])
                                {
                                    var oldKey = oldSPList[i];
                                    var newKey = newSPList[i];

                                    // The bag is searched by the old internal name that the old
                                    // side just computed. The property found supplies the SPID and
                                    // the current Name used by both the queued swap and the direct
                                    // rename.
                                    var spop = spbag.GetSharedPropertyByInternalName(oldKey);

                                    // When no property carries the old name, nothing is renamed at
                                    // this index; a warning is traced and the loop moves on to the
                                    // next position.
                                    if (spop != null)
                                    {
                                        // If the bag already reports a property named newKey, the
                                        // rename is not applied here but recorded for SwapNames
                                        // after the old-list loop, where all such pending renames
                                        // are handled together. Otherwise the property is renamed
                                        // on the spot.
                                        if (spbag.ExistSharedProperty(newKey))
                                        {
                                            // The swap record carries the property's id, its
                                            // current name and the name it should end up with.
                                            var swap = SwapCandidate.Create(spop.SPID, spop.Name, newKey);

                                            // Keyed by the current name, so a later pending rename
                                            // of a property with the same name in this call
                                            // replaces this one.
                                            swapCandidates[spop.Name] = swap;
                                        }
                                        else
                                        {
                                            // The direct rename takes effect immediately, while
                                            // the loop is still running, unlike the queued swaps
                                            // that wait for SwapNames.
                                            spbag.ChangeSharedPropertyName(spop.SPID, spop.Name, newKey);
                                        }
                                    }
                                    else
                                    {
                                        // A missing property is only reported; the remaining
                                        // positions are still compared.
                                        SimpleTrace.Warning("Shared Property not found: " + oldKey);
                                    }
                                }
                            }

                        }
                        catch (System.Exception ex)
                        {
                            // The name in the message is read from oldCtrClone, the object taken
                            // before CopyFrom ran. Only ex.Message is logged, and the exception is
                            // not rethrown, so the caller gets no signal that this pair failed.
                            SimpleTrace.Error("Loxone Trimmer - Compare Error for " + oldCtrClone.Name + ": " + ex.Message);
                        }
                    }
                }
                else
                {
                    // Unmatched old candidates are only appended to RemoveCandidates. They stay in
                    // oldList, and none of their shared properties are renamed or deleted here.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Runs once, after every old candidate has been handled, with all renames that were
            // queued because their target name was taken. It is called even when the table is
            // empty. It is outside any try, so an exception from it leaves the method before
            // NewCandidates is filled.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidates);

            // Second pass, this time over the new list, to find additions; the enumerator variable
            // is reused for the new list's enumerator.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();

            while (enumerator.MoveNext())
            {
                // The same non-generic cast as in the first loop, again outside any try.
                var candidate = (ISharedPropertyCandidate)enumerator.Current;
                // Contains runs against the old list after CopyFrom has updated its matched
                // candidates, so those candidates already carry their new data when compared. A
                // new candidate that Contains does not find in the old list counts as an addition.
                if (!oldList.Contains(candidate))
                {
                    // Additions are appended after anything the caller already placed in
                    // NewCandidates, in the new list's enumeration order.
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
