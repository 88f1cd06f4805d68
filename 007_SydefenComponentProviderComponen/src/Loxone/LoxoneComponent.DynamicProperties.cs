/*
 * Registers this component's shared properties from the Loxone structure JSON held on
 * _Property_Controls and builds LoxoneIdSpNameMap, which maps a UUID to the SP names created for
 * it. InitDynamicProperties runs in three passes. The first parses the JSON and adds name and type
 * SPs for every room, plus name, type and color SPs for each category used by a control in that
 * room. The second passes every top-level parsed control to AddControlsWithSubcontrols, which
 * fills _AllControls. The third walks _Property_Controls: it adds name, value and type-specific
 * command SPs for each control, then adds state SPs for controls found in _AllControls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Loxone;
using Sydefen.Utils;
using Newtonsoft.Json;
using static Sydefen.Component.Definitions.Communication.SharedProperty;

namespace Sydefen.ComponentProvider.Components.Loxone
{
    public partial class LoxoneComponent : SydefenComponent
    {
        /// <summary>
        /// Rebuilds the dynamic shared properties and LoxoneIdSpNameMap from the current
        /// StructureJson and control set. Errors for a single control are logged and do not stop
        /// later controls. If the JSON does not parse, no room or category SPs are created, but
        /// controls still get their name, value and command SPs.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base class registers its own properties first, and the Loxone-specific
            // properties are added after them.
            base.InitDynamicProperties();


            // The map is rebuilt from scratch on every call. Both the control loop and the state
            // loop append to an existing list when a UUID is already a key, so without this Clear
            // a second call would add every SP name to the lists a second time.
            LoxoneIdSpNameMap.Clear();

            // Receives the parsed structure, or null when parsing yields no structure. Both later
            // structure-dependent blocks test for null separately.
            Sydefen.Definitions.Loxone.StructureFile structureFile;
            // Receives Parse's error text. Nothing in this method reads it; failure is detected
            // only through structureFile being null.
            string errorString;
            // Parses the raw JSON kept on _Property_Controls. The same object also supplies the
            // control set used by the category and control loops, so the structure and the control
            // list come from one source.
            Sydefen.Definitions.Loxone.StructureFile.Parse(this._Property_Controls.StructureJson, out errorString, out structureFile);

            // Room and category SPs need the parsed Rooms dictionary, so this whole block is
            // skipped when parsing failed.
            if (structureFile != null)
            {
                // Iterates room UUIDs only. The room SP names are built from the UUID and a suffix
                // key, not from the room's display name, so renaming a room does not change its SP
                // names.
                foreach (var roomUUID in structureFile.Rooms.Keys)
                {
                    // Name SP for the room, typed string. HelperFunctions.GetRoomSpName combines
                    // the room UUID with the suffix key given here.
                    base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetRoomSpName(roomUUID, "SpNameSuffixName"), typeof(string));
                    // Type SP for the room, also typed string, built from the same UUID with a
                    // different suffix key.
                    base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetRoomSpName(roomUUID, "SpNameSuffixType"), typeof(string));

                    // A list rather than a set is used to collect distinct category UUIDs for this
                    // room. It keeps them in the order they are first seen, and the Contains check
                    // below prevents duplicates.
                    List<string> categoryUUIDs = new List<string>();

                    // Category SPs are derived from the controls actually placed in the room, not
                    // from a category list in the structure. A category that no control in this
                    // room uses gets no SP for this room.
                    foreach (var control in this._Property_Controls.Values)
                    {
                        // Matches the control's room against the room being processed. The
                        // comparison is ordinal string equality, so a UUID differing only in case
                        // would not match.
                        if (control.RoomUUID.Equals(roomUUID))
                        {
                            // Linear lookup on each control. For example, controls A(C1), B(C1),
                            // D("") and E(C2) in one room produce the list [C1, "", C2].
                            if (!categoryUUIDs.Contains(control.CategoryUUID))
                            {
                                // The first occurrence is recorded, so a category shared by
                                // several controls in the room yields one set of SPs.
                                categoryUUIDs.Add(control.CategoryUUID);
                            }
                        }
                    }

                    // The category SP names combine room and category UUIDs, so the same category
                    // used in two rooms gets two separate sets of three SPs.
                    foreach (var categoryUUID in categoryUUIDs)
                    {
                        // An empty category UUID is collected but produces no SPs. In the example
                        // above, [C1, "", C2] creates 6 category SPs, and with the room's 2 that
                        // makes 8 SPs for the room.
                        if (categoryUUID != "")
                        {
                            // Category name SP, typed string, keyed by both the room and the
                            // category UUID.
                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetCategorySpName(roomUUID, categoryUUID, "SpNameSuffixName"), typeof(string));
                            // Category type SP, typed string.
                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetCategorySpName(roomUUID, categoryUUID, "SpNameSuffixType"), typeof(string));
                            // Category color SP, typed string. Categories get this third SP, but
                            // rooms receive only name and type.
                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetCategorySpName(roomUUID, categoryUUID, "SpNameSuffixColor"), typeof(string));
                        }
                    }
                }
            }



            
            // Checked again because the room block above may have been skipped for the same
            // reason. _AllControls must be filled before the control loop, since the state SPs are
            // looked up in it.
            if (structureFile != null)
            {
                // Only the top-level Controls of the parsed structure are passed in. The helper
                // receives the target dictionary and adds to it.
                foreach (var control in structureFile.Controls.Values)
                {
                    // The later state pass finds a control only by a UUID key in _AllControls. A
                    // control whose UUID this helper does not store will get no state SPs.
                    AddControlsWithSubcontrols(control, this._AllControls);
                }
            }


            // This pass runs whether or not parsing succeeded, because it reads _Property_Controls
            // directly.
            foreach (var control in this._Property_Controls.Values)
            {
                // Each control is wrapped separately. An exception logs the control's name and
                // moves on to the next control, but SPs already added for the failing control are
                // kept.
                try
                {

                    // A control's own UUID maps to its value SP name. If the same UUID was already
                    // added, for example as a state UUID of an earlier control, the name is
                    // appended rather than replacing the existing entry.
                    if (!LoxoneIdSpNameMap.ContainsKey(control.UUID))
                    {
                        // Starts a new one-element list for the first SP name seen for this UUID.
                        LoxoneIdSpNameMap.Add(control.UUID, new List<string> { HelperFunctions.GetControlSpName(control, "SpNameSuffixValue") });
                    }
                    else
                    {
                        // Appends a further SP name to an existing entry, so one UUID can resolve
                        // to several SPs.
                        LoxoneIdSpNameMap[control.UUID].Add(HelperFunctions.GetControlSpName(control, "SpNameSuffixValue"));
                    }

                    // Every control gets a string name SP, whatever its type.
                    base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlSpName(control, "SpNameSuffixName"), typeof(string));
                    // Every control also gets a value SP typed double. This is the same name that
                    // was just stored in LoxoneIdSpNameMap.
                    base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlSpName(control, "SpNameSuffixValue"), typeof(double));
                    // The type is lowercased and compared for full equality in each branch, so
                    // matching ignores case. Because the equality is exact, "colorpicker" cannot
                    // match "colorpickerv2", and the branch order does not matter. A type with no
                    // branch gets only its name and value SPs. Each command SP passes null, the
                    // accepted value types and SPHandler_Command, so all commands share one
                    // handler.
                    if (control.Type.ToLower().Equals("alarm"))
                    {
                        //ChangeLoxoneAlarmProperty cmd=on/off&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmOnOff"), null, new Type[] { typeof(bool), typeof(byte) }, SPHandler_Command);
                        //InputAlarmProperty cmd = alarm & delayongeneral & pwd = pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmDelayedOn"), null, new Type[] { typeof(bool), typeof(byte) }, SPHandler_Command);
                        //InputAlarmProperty cmd = quit & pwd = pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmQuit"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //InputAlarmProperty cmd = movdetection & value = 0 / 1 & pwd = pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmMovementOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("alarmclock"))
                    {
                        //AlarmClockProcessed cmd=snooze&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockSnooze"), null, new Type[] { typeof(object), typeof(byte) }, SPHandler_Command);
                        //AlarmClockProcessed cmd=dismiss&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockDismiss"), null, new Type[] { typeof(object), typeof(byte) }, SPHandler_Command);
                        //AlarmClockProcessed cmd=off/on&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //AlarmClockMgrProcessed cmd=prepduration/5&pwd=pwd&value=prepduration
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockPrepDuration"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //AlarmClockMgrProcessed cmd=ringduration/5&pwd=pwd&value=ringduration
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockRingDuration"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //AlarmClockMgrProcessed cmd=snoozeduration/5&pwd=pwd&value=snoozeduration
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockSnoozeDuration"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //AlarmClockMgrProcessed cmd=beep/5&pwd=pwd&value=beep
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockBeepOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //AlarmClockMgrProcessed cmd=brightnessinactive/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockBrightnessInactive"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //AlarmClockMgrProcessed cmd=brightnessactive/5&pwd=pwd&value=1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockBrightnessActive"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("audiozone"))
                    {
                        //AudioZoneProcessed cmd=volume/5&pwd=pwd&value=volume
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneVolume"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=volumeStep/5&pwd=pwd&value=step
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneVolumeStep"), null, new Type[] { typeof(sbyte) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=previous/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZonePrevious"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=next/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneNext"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=play/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZonePlay"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=pause/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZonePause"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=shuffle/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneShuffle"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=repeat/5&pwd=pwd&value=mode
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneRepeat"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=off/on/5&pwd=pwd&value=on/off
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=wakeup/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneWakeup"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=standby/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneStandby"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //AudioZoneProcessed cmd=source/5&pwd=pwd&value=source
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneSource"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("carcharger"))
                    {
                        //ChangeCarCharger cmd=on/off&pwd=pwd&value=ON/Off
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ChangeCarCharger cmd=limit-mode/5&pwd=pwd&value=Limit-mode
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerLimitMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ChangeCarCharger cmd=limit/5&pwd=pwd&value=Limit in Watt
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerLimit"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ChangeCarCharger cmd=profile/5&pwd=pwd&value=Profile
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerProfile"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("climatecontroller"))
                    {
                        //ClimateController cmd=resetMaintenanceTrigger/5 &pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerResetMainenance"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //ClimateController cmd=setServiceMode/5&pwd=password&value=1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerSetServiceMode"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ClimateController cmd=ventilation/5&pwd=password&value=1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerVentilation"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ClimateController cmd=automode/5&pwd=password&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerAutomode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ClimateController cmd=setHeatingBoundary/5&pwd=password&value=boundary
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerSetHeatingBoundary"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ClimateController cmd=setCoolingBoundary/5&pwd=password&value=boundary
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerSetCoolingBoundary"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("colorpickerv2"))
                    {
                        //ColorPickerV2 cmd=brightness/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightness"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPickerV2 cmd=brightness255/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightness255"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPickerV2 cmd=hsvhue/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetHsvHue"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ColorPickerV2 cmd=hsvsaturation/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetHsvSaturation"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPickerV2 cmd=hsvvalue/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetHsvValue"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPickerV2 cmd=lumitechbrightness/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightnessBrightness"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPickerV2 cmd=lumitechtemperature/5&pwd=pwd&value=temp
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightnessTemperature"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ColorPickerV2 cmd=hsvrgb/5&pwd=pwd&value=red
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetR"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPickerV2 cmd=hsvrgb/5&pwd=pwd&value=green
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetG"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPickerV2 cmd=hsvrgb/5&pwd=pwd&value=blue
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetB"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("colorpicker"))
                    {
                        //ColorPicker cmd=on/off&pwd=pwd&value=ON
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ColorPicker cmd=hsvhue/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerSetHsvHue"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ColorPicker cmd=hsvsaturation/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerSetHsvSaturation"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPicker cmd=hsvvalue/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerSetHsvValue"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPicker cmd=lumitechbrightness/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerLumitechSetBrightnessBrightness"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPicker cmd=lumitechtemperature/5&pwd=pwd&value=temp
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerLumitechSetBrightnessTemperature"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ColorPicker cmd=hsvrgb/5&pwd=pwd&value=red
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetR"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPicker cmd=hsvrgb/5&pwd=pwd&value=green
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetG"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ColorPicker cmd=hsvrgb/5&pwd=pwd&value=blue
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetB"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("dimmer"))
                    {
                        //ChangeDimmer cmd=on/off&pwd=pwd&value=Position
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandDimmerOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //DimmerDigital cmd=dim/5&pwd=pwd&value=Position
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandDimmerDimValue"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //DimmerDigital cmd=dim255/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandDimmerDimValue255"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("fancontroller"))
                    {
                        //ChangeFanController cmd=Mode1&pwd=pwd&value=Mode
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetModeMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ChangeFanController cmd=Mode1&pwd=pwd&value=Duration
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetModeDuration"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ChangeFanController cmd=Mode2&pwd=pwd&value=Duration
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2Duration"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ChangeFanController cmd=Mode2&pwd=pwd&value=Speed
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2Speed"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //ChangeFanController cmd=Mode2&pwd=pwd&value=Vent.Mode
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2VentMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ChangeFanController cmd=Mode2&pwd=pwd&value=HeatExchanger
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2HeatExchanger"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //ChangeFanController cmd=Mode2&pwd=pwd&value=Trigger
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2Trigger"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("gate"))
                    {
                        //ChangeGate cmd=openclose&value=0/1&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandGateOpenClose"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("hourcounter"))
                    {
                        //HourCounterProcessingCommand cmd=reset/5&pwd=pwd&value=Reset
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameHourcounterReset"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //HourCounterProcessingCommand cmd=resetAll/5&pwd=pwd&value=ResetAll
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameHourcounterResetAll"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("intelligentroomcontrollerv2"))
                    {
                        //IntelligentRoomController cmd=overridemode/5&pwd=pwd&value=Operating Mode (0/1/2/3)
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //IntelligentRoomController cmd=overrideduration/5&pwd=pwd&value=Override Duration[in min]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideDuration"), null, new Type[] { typeof(uint) }, SPHandler_Command);
                        //IntelligentRoomController cmd=ovrdmantemp/5&pwd=pwd&value=Override manual temperature [in C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideManualTemp"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //IntelligentRoomController cmd=ovrdstartstop/5&pwd=pwd&value=ON(1)/OFF(0)
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideStartStop"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //IntelligentRoomController cmd=ovrdcomforttemp/5&pwd=pwd&value=Override Comfort temperature [in C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetComfortTemperature"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //IntelligentRoomController cmd=ovrdcomforttol/5&pwd=pwd&value=Override comfort tolerance[in C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetComfortTolerance"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //IntelligentRoomController cmd=ovrdabsentmintemp/5&pwd=pwd&value=override absent min. temperature[in C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetAbsentMinTemperature"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //IntelligentRoomController cmd=ovrdabsentmaxtemp/5&pwd=pwd&value=override absent max. temperature[in C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetAbsentMaxTemperature"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //IntelligentRoomController cmd=ovrdmanualtemp/5&pwd=pwd&value=override manual temperature[in C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetManualTemperature"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //IntelligentRoomController cmd=operatingmode/5&pwd=pwd&value=Operating Mode(4/5/6/7)
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetOperatingMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //IntelligentRoomController cmd=comforttemp/5&pwd=pwd&value=comfortTemp[in C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetComfortModeTemperatur"), null, new Type[] { typeof(float) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("intelligentroomcontroller"))
                    {
                        //IRCMgrProcessed cmd=operatingmode/5&pwd=pwd&value=Operating Mode(4/5/6/7)
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCSetOperatingMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //IRCMgrProcessed cmd=servicemode/5&pwd=pwd&value=ServiceMod(0/1/9)
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCSetServiceMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //IRCMgrProcessed cmd=ovrdstartstop/5&pwd=pwd&value=ON(1)/OFF(0)
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCStartStopTimer"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //IRCMgrProcessed cmd=temperature/5&pwd=pwd&value=Override temperature [in °C]
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCSetTemperature"), null, new Type[] { typeof(float) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("intercom"))
                    {
                        //IntercomProcessed cmd=answer/pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIntercomAnswer"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("jalousie"))
                    {
                        //ChangeJalousie cmd=fullup value=0/1&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieFullUp"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //ChangeJalousie cmd=fulldown value=0/1&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieFullDown"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //ChangeJalousie cmd=up value=0/1&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieUp"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ChangeJalousie cmd=down value=0/1&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieDown"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ChangeJalousie cmd=shade value=0/1&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieShade"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //ChangeJalousie cmd=auto value=1&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieAuto"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("nfccodetouch"))
                    {
                        //NfcWSProcessed cmd=TriggerOutput&pwd=pwd&value=Code
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandNfcCodeTouchTriggerOutput"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("lightcontrollerv2"))
                    {
                        //LightControllerV2 cmd=setmood/5&pwd=pwd&value=Number
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2SetMood"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //LightControllerV2 cmd=addmood/5&pwd=pwd&value=Number
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2AddMood"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //LightControllerV2 cmd=removemood/5&pwd=pwd&value=Number
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2RemoveMood"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //LightControllerV2 cmd=nextmood/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2NextMood"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //LightControllerV2 cmd=previousmood/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2PreviousMood"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("lightcontroller"))
                    {
                        //LightControllerProcessed cmd=onoff/5&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //LightControllerProcessed cmd=sceneCall/5&pwd=pwd&value=Number
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCSceneCall"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        // Next-scene command for the lightcontroller type. It is typed object,
                        // like the other commands here that take no meaningful value.
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandILCNextScene"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        // Previous-scene command for the same controller, also typed object.
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandILCPreviousScene"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("lightscenergb"))
                    {
                        //SceneRGBControllerProcessed cmd=onoff/5&pwd=pwd&value=0/1/2/3
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCRGBOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //SceneRGBControllerProcessed cmd=callScene/5&pwd=pwd&value=number
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCRGBCallScene"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        // Save-scene command for lightscenergb, typed byte to carry the scene
                        // number, in the same way as the call-scene command above.
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCRGBSaveScene"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("meter"))
                    {
                        //MeterProcessed cmd=reset/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandMeterReset"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("poolcontroller"))
                    {
                        //PoolProcessed cmd=openclose&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolCoverOpenClose"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PoolProcessed cmd=setoperatingmode&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolSetOperatingMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //PoolProcessed cmd=settempmode&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolSetTempMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //PoolProcessed cmd=onoff&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolEcoOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PoolProcessed cmd=settemp&pwd=pwd&value=temp
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolTargetTemp"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //PoolProcessed cmd=filter&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolFilter"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //PoolProcessed cmd=backwash&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolBackwash"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //PoolProcessed cmd=circulate&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolCirculate"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //PoolProcessed cmd=drain&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDrain"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //PoolProcessed cmd=setvalveposition&pwd=pwd&value=position
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolValvePosition"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //PoolProcessed cmd=pumpOnOff&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolPumpOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PoolProcessed cmd=setdrainvalve&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDrainValveOpenClose"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PoolProcessed cmd=reset&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolReset"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //PoolProcessed cmd=childlock&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolChildLockOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PoolProcessed cmd=setdelaytime&pwd=pwd&value=time
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDelayTime"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //PoolProcessed cmd=setfiltertime&pwd=pwd&value=time
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolFilterTime"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //PoolProcessed cmd=setbackwashtime&pwd=pwd&value=time
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolBackwashTime"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //PoolProcessed cmd=setrinsetime&pwd=pwd&value=time
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolRinseTime"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //PoolProcessed cmd=setcirculatetime&pwd=pwd&value=time
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolCirculateTime"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //PoolProcessed cmd=setdraintime&pwd=pwd&value=time
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDrainTime"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //PoolProcessed cmd=onoff&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolAproveHeatingOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PoolProcessed cmd=onoff&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolAproveHeatingOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PoolProcessed cmd=skipdelay&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolSkipDelay"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //PoolProcessed cmd=ackerror&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolAckError"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("pushbutton"))
                    {
                        //ChangePushbutton cmd=on/off&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPushButtonOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //PushbuttonPulse cmd=Pulse&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPushButtonPulse"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("radio"))
                    {
                        //radioProcessed cmd=reset&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRadioReset"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //radioProcessed cmd=id&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRadioId"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                    }
                    else if(control.Type.ToLower().Equals("remote"))
                    {
                        //RemoteProcessed cmd=mode/5&pwd=pwd&value=mode
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //RemoteProcessed cmd=on/5value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteOn"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=off/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteOff"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=mute/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteMute"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=play/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePlay"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=pause/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePause"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=stop/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteStop"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=rewind/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteRewind"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=previous/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePrevious"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=next/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteNext"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=forward/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteForward"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=menu/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteMenu"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=info/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteInfo"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=exit/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteExit"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=guide/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteGuide"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=volplus/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteVolPlus"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=volminus/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteVolMinus"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=prgminus/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePrgMinus"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=prgplus/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePrgPlus"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=return/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteReturn"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=btnred/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnRed"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=btnblue/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnBlue"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=btnyellow/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnYellow"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=btngreen/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnGreen"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=dirok/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirOk"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=dirup/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirUp"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=dirdown/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirDown"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=dirleft/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirLeft"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=dirright/5&value=0&pwd=pwd
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirRight"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //RemoteProcessed cmd=digit/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDigit"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //RemoteProcessed cmd=number/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteNumber"), null, new Type[] { typeof(uint) }, SPHandler_Command);
                        //RemoteProcessed cmd=reset/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteReset"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("sauna"))
                    {
                        //SaunaStatus cmd=onoff&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //SaunaStatus cmd=fanonoff&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaFanOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //SaunaStatus cmd=temperature/5&pwd=pwd&value=temp
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaSetTemperature"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //SaunaStatus cmd=humidity/5&pwd=pwd&value=humi
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaSetHumidity"), null, new Type[] { typeof(float) }, SPHandler_Command);
                        //SaunaStatus cmd=setmode&pwd=pwd&value=mode
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaSetMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //SaunaStatus cmd=nextstate/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaNextState"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //SaunaStatus cmd=starttimer/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaStartTimer"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("slider"))
                    {
                        //SliderProcessed cmd=slider&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSliderPosition"), null, new Type[] { typeof(float) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("smokealarm"))
                    {
                        //SmokeAlarmProcessed cmd=mute&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSmokeAlarmMute"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //SmokeAlarmProcessed cmd=quit&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSmokeAlarmQuit"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //SmokeAlarmProcessed cmd=servicemode&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSmokeAlarmServiceMode"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("switch"))
                    {
                        //ChangeSwitch cmd=on/off&pwd=pwd&value=Off
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSwitchOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("timedswitch"))
                    {
                        //ChangeTimedSwitch cmd=on/off&pwd=pwd&value=Off
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandTimedSwitchOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //InputTimedSwitch cmd=pulse& pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandTimedSwitchPulse"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("updownleftrightdigital"))
                    {
                        //ButtonUDLRDProcessed cmd=up/5&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDUpOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ButtonUDLRDProcessed cmd=upPulse/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDPulseUp"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //ButtonUDLRDProcessed cmd=down/5&pwd=pwd&value=0/1
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDDownOnOff"), null, new Type[] { typeof(bool) }, SPHandler_Command);
                        //ButtonUDLRDProcessed cmd=downPulse/5&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDPulseDown"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("updownleftrightanalog"))
                    {
                        //ButtonUDLRAProcessed cmd=value/5&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRAValue"), null, new Type[] { typeof(float) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("valueselector"))
                    {
                        //ValueSelectorProcessed cmd=value&pwd=pwd&value=value
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandValueSelectorValue"), null, new Type[] { typeof(float) }, SPHandler_Command);
                    }
                    else if (control.Type.ToLower().Equals("ventilation"))
                    {
                        //Ventilation cmd=settimerintervall&pwd=pwd&value=TimerIntervall
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerIntervall"), null, new Type[] { typeof(ushort) }, SPHandler_Command);
                        //Ventilation cmd=settimerspeed&pwd=pwd&value=TimerSpeed
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerSpeed"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //Ventilation cmd=settimermode&pwd=pwd&value=TimerMode
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerMode"), null, new Type[] { typeof(byte) }, SPHandler_Command);
                        //Ventilation cmd=settimerprofile&pwd=pwd&value=Profile
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerProfile"), null, new Type[] { typeof(sbyte) }, SPHandler_Command);
                        //Ventilation cmd=settimertrigger&pwd=pwd&value=Trigger
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerTrigger"), null, new Type[] { typeof(object) }, SPHandler_Command);
                        //Ventilation cmd=settimerabsencemin&pwd=pwd&value=AbsenceMin
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetAbsenceMin"), null, new Type[] { typeof(int) }, SPHandler_Command);
                        //Ventilation cmd=settimerabsencemax&pwd=pwd&value=AbsenceMax
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetAbsenceMax"), null, new Type[] { typeof(int) }, SPHandler_Command);
                        //Ventilation cmd=settimerpresencemin&pwd=pwd&value=presenceMin
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetPresenceMin"), null, new Type[] { typeof(int) }, SPHandler_Command);
                        //Ventilation cmd=settimerpresencemax&pwd=pwd&value=presencemax
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetPresenceMax"), null, new Type[] { typeof(int) }, SPHandler_Command);
                        //Ventilation cmd=ackFilterChange&pwd=pwd&value=0
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationAckFilterChange"), null, new Type[] { typeof(object) }, SPHandler_Command);
                    }

                    // State SPs come from the parsed structure's control entry, not from
                    // _Property_Controls. A control absent from _AllControls keeps only its name,
                    // value and command SPs.
                    if(this._AllControls.ContainsKey(control.UUID))
                    {
                        // From here on, loxoneControl.Type is taken from this structure entry,
                        // while the SP names are still built from the control in
                        // _Property_Controls.
                        var loxoneControl = this._AllControls[control.UUID];
                        // State keys are iterated as dynamic. Each key names a state, and its
                        // value is either a single UUID string or a list.
                        foreach (dynamic state in loxoneControl.States.States.Keys)
                        {
                            // A state named "sensors" in any case is skipped entirely, so none of
                            // its UUIDs enter LoxoneIdSpNameMap.
                            if (!state.ToLower().Equals("sensors"))
                            {
                                // The state's value is dynamic because its runtime shape decides
                                // which branch below handles it.
                                dynamic entry = loxoneControl.States.States[state];
                                // The type check is exact. A string value is treated as one state
                                // UUID. A value that is neither string nor exactly List<object>
                                // creates no SP and raises no error.
                                if(entry.GetType()==typeof(string))
                                {
                                    // The state's UUID string becomes both the map key and part of
                                    // the SP name.
                                    String uuid = Convert.ToString(entry);
                                    // If the state UUID is already a key, for example because two
                                    // controls reference it, the new control's state SP name is
                                    // appended to the same list.
                                    if (!LoxoneIdSpNameMap.ContainsKey(uuid))
                                    {
                                        // The name depends on both the control and the state UUID,
                                        // so the same state UUID under two controls gives two
                                        // different SP names.
                                        LoxoneIdSpNameMap.Add(uuid, new List<string> { HelperFunctions.GetControlStatesSpName(control, uuid) });
                                    }
                                    else
                                    {
                                        // Appends this control's state SP name to the UUID's
                                        // existing list.
                                        LoxoneIdSpNameMap[uuid].Add(HelperFunctions.GetControlStatesSpName(control, uuid));
                                    }
                                    // Single-UUID state SPs are typed object. List entries below
                                    // are typed String instead.
                                    base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, uuid), typeof(object));
                                    // Exact, case-sensitive match on the state key, unlike the
                                    // lowercased "sensors" check above. This extra block runs only
                                    // after the color state SP itself has been added.
                                    if(state == "color")
                                    {
                                        // The control type is checked on the structure entry and
                                        // matches both color picker variants, so both get the same
                                        // derived RGB and HSV SPs.
                                        if(loxoneControl.Type.ToLower().Equals("colorpicker") || loxoneControl.Type.ToLower().Equals("colorpickerv2"))
                                        {
                                            // Derived red component SP, typed byte. The derived
                                            // names come from fixed suffix keys rather than UUIDs,
                                            // so they never enter LoxoneIdSpNameMap.
                                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbR"), typeof(byte));
                                            // Derived green component SP, typed byte.
                                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbG"), typeof(byte));
                                            // Derived blue component SP, typed byte.
                                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbB"), typeof(byte));
                                            // Hue is typed ushort rather than byte because HSV hue
                                            // runs to 360, which is above byte's maximum of 255.
                                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvH"), typeof(ushort));
                                            // Saturation SP, typed byte.
                                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvS"), typeof(byte));
                                            // Value (brightness) SP, typed byte, completing the
                                            // six derived color SPs.
                                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvV"), typeof(byte));
                                        }
                                    }
                                    // A dimmer's position state also gets a byte-typed 0–255
                                    // companion SP, alongside the object-typed position SP added
                                    // above.
                                    if(state == "position" && loxoneControl.Type.ToLower().Equals("dimmer"))
                                    {
                                        // This companion is named by suffix key, so it is not
                                        // reachable through LoxoneIdSpNameMap.
                                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateDimmerDim255"), typeof(byte));
                                    }
                                    // A jalousie's position state gets the same kind of byte-typed
                                    // 255 companion. Both conditions test the state key exactly,
                                    // so "Position" would not match.
                                    if (state == "position" && loxoneControl.Type.ToLower().Equals("jalousie"))
                                    {
                                        // This companion is likewise not added to
                                        // LoxoneIdSpNameMap.
                                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, "SpNameStateJalousiePosition255"), typeof(byte));
                                    }
                                }
                                else if(entry.GetType() == typeof(List<object>))
                                {
                                    // Only an exact List<object> reaches this branch. Each item is
                                    // then checked on its own.
                                    List<object> entryList = (List<object>)entry;
                                    // Each string item in the list becomes its own state SP. For a
                                    // list of two UUIDs, two map keys and two SPs are created.
                                    foreach (object entryItem in entryList)
                                    {
                                        // An item-level try means one failing entry logs and the
                                        // remaining items of the list are still processed.
                                        try
                                        {
                                            // Items that are not strings are skipped without
                                            // logging.
                                            if (entryItem.GetType() == typeof(String))
                                            {
                                                // Converts the item to its UUID text, which is used
                                                // in the same way as a single-UUID state.
                                                String uuid = Convert.ToString(entryItem);

                                                // Follows the same add-or-append rule as the
                                                // single-UUID case, so duplicates across controls
                                                // accumulate in one list.
                                                if (!LoxoneIdSpNameMap.ContainsKey(uuid))
                                                {
                                                    // Creates the first list entry for this state UUID.
                                                    LoxoneIdSpNameMap.Add(uuid, new List<string> { HelperFunctions.GetControlStatesSpName(control, uuid) });
                                                }
                                                else
                                                {
                                                    // Appends to the UUID's existing list.
                                                    LoxoneIdSpNameMap[uuid].Add(HelperFunctions.GetControlStatesSpName(control, uuid));
                                                }

                                                // List-item state SPs are typed String, while
                                                // single-UUID state SPs are typed object.
                                                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetControlStatesSpName(control, uuid), typeof(String));
                                            }
                                        }
                                        catch
                                        {
                                            // Logs with the control's name and swallows the error,
                                            // so the loop continues with the next list item.
                                            SimpleTrace.Error("Loxone - InitDynamicProperties - error processing SP creation for channel " + control.Name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch(Exception)
                {
                    // Catches anything thrown while handling this control, including during state
                    // processing outside the inner try. It logs the control's name and continues
                    // with the next control.
                    SimpleTrace.Error("Loxone - InitDynamicProperties - error processing SP creation for channel " + control.Name);
                }
            }
        }
    }
}
