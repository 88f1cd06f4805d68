/*
 * Builds the table that a connection view shows for a Loxone component: one row per shared
 * property, holding its display name, Loxone name, room, category, control type and property ID.
 * Create first defines six matching columns. It then walks the rooms and their categories from the
 * parsed structure JSON, then each control's name, value, type-specific command and state
 * channels, and finally the component's static properties. AddExtraSPChannel adds every row except
 * the static ones: it turns ids into readable names through the component's LoxoneIdNameMappings
 * and adds a row only when the component has a shared property with the computed internal name.
 * GetDisplayName reads display names from the lazily built shared property info list that is
 * passed down from the caller.
 */
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Loxone;
using Sydefen.Resources;
using System;
using System.Linq;
using System.Text;

namespace Sydefen.ComponentProvider.Components.Loxone
{
    /// <summary>
    /// Has only static members and keeps no state between calls, so each Create call builds a fresh
    /// ConnectionComponentInfo from the component's current controls, mappings and shared
    /// properties.
    /// </summary>
    public class LoxoneConnectionComponentInfoCreator
    {
        /// <summary>
        /// component supplies the controls, the structure JSON, the id-to-name mappings and the
        /// shared properties that rows are matched against. lst is read only through
        /// GetDisplayName. allControls maps control UUIDs to the runtime controls whose States
        /// drive the state rows, so a control with no entry there gets no state rows. Rows come out
        /// in a fixed order: room and category rows, then controls in enumeration order, then
        /// static properties.
        /// </summary>
        public static ConnectionComponentInfo Create(LoxoneComponent component, Lazy<SharedPropertyInfoList> lst, Dictionary<string,Control> allControls)
        {
            // Every column and row is added to this one object, which is returned unchanged in
            // structure once all loops have run.
            var info = new ConnectionComponentInfo();
            // Post-incremented once per ColumnInfo, so the six columns get ids 0 to 5 in the order
            // they are added. That is the same order as the DataTable columns and as the values in
            // each row array.
            var ColumnIdCounter = 0;

            // Each column is declared twice, as a ColumnInfo in ColumnList and as a DataColumn in
            // DPs. Both lists must keep the same order, because rows are added as positional
            // object arrays: index 0 fills Name, index 5 fills SPID. Inserting a column here
            // without changing every row array would shift all values by one.
            info.ColumnList.Add(new ColumnInfo(ColumnIdCounter++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            // ReadOnly on a DataColumn forbids changing a value after its row is in the table.
            // Values supplied through Rows.Add are still accepted, and that is the only way this
            // method fills cells.
            var c0 = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_NAME_NAME,
                ColumnName = "Name",
                ReadOnly = true,
                DataType = typeof(string),
            };
            info.DPs.Columns.Add(c0);

            // The column name is "LoxonName" as written, so any code that reads this column by
            // ColumnName must use that exact spelling.
            info.ColumnList.Add(new ColumnInfo(ColumnIdCounter++, Int32.MaxValue, DPTViewRes.DPTVIEW_LOXONE_NAME, false, true, true, null));
            var c1 = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_LOXONE_NAME,
                ColumnName = "LoxonName",
                ReadOnly = true,
                DataType = typeof(string),
            };
            info.DPs.Columns.Add(c1);

            // Room, Category and ControlType pass true as the fourth ColumnInfo argument, while
            // Name, LoxonName and SPID pass false. Otherwise the five resource-captioned columns
            // share the same arguments apart from id and caption.
            info.ColumnList.Add(new ColumnInfo(ColumnIdCounter++, Int32.MaxValue, DPTViewRes.DPTVIEW_LOXONE_ROOM, true, true, true, null));
            var c2 = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_LOXONE_ROOM,
                ColumnName = "Room",
                ReadOnly = true,
                DataType = typeof(string),
            };
            info.DPs.Columns.Add(c2);
        
            info.ColumnList.Add(new ColumnInfo(ColumnIdCounter++, Int32.MaxValue, DPTViewRes.DPTVIEW_LOXONE_CATEGORY, true, true, true, null));
            var c3 = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_LOXONE_CATEGORY,
                ColumnName = "Category",
                ReadOnly = true,
                DataType = typeof(string),
            };
            info.DPs.Columns.Add(c3);

            info.ColumnList.Add(new ColumnInfo(ColumnIdCounter++, Int32.MaxValue, DPTViewRes.DPTVIEW_LOXONE_CONTROLTYPE, true, true, true, null));
            var c4 = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_LOXONE_CONTROLTYPE,
                ColumnName = "ControlType",
                ReadOnly = true,
                DataType = typeof(string),
            };
            info.DPs.Columns.Add(c4);

            // Unlike the other columns, SPID takes a literal caption instead of a resource string
            // and passes false for all three trailing boolean arguments.
            info.ColumnList.Add(new ColumnInfo(ColumnIdCounter++, Int32.MaxValue, "SPID", false, false, false, null));
            var c5 = new DataColumn
            {
                Caption = "SPID",
                ColumnName = "SPID",
                ReadOnly = true,
                DataType = typeof(SharedPropertyID),
            };
            // The column is typed as SharedPropertyID, so the last element of every row array must
            // be a SharedPropertyID or a value the DataTable can convert to one; otherwise
            // Rows.Add throws.
            info.DPs.Columns.Add(c5);

            string message;
            StructureFile structureFile;
            // Only whether structureFile comes back non-null matters below. With a null result the
            // room and category rows are skipped. The per-control rows further down are still
            // built, because they come from component._Property_Controls and not from this parse.
            StructureFile.Parse(component._Property_Controls.StructureJson, out message, out structureFile);

            if (structureFile != null)
            {
                // Rows are built from Rooms.Keys only; the room values are not read. Each key
                // serves as both the Loxone name and the room id. For key "r1", LoxonName shows
                // mappings["r1"] or "r1", while Room shows mappings["<r1>"] or "<r1>", because
                // AddExtraSPChannel brackets room ids before the lookup.
                foreach (var keyRoom in structureFile.Rooms.Keys)
                {
                    var k = keyRoom;
                    // Adds two room-level channels, one built with the name suffix and one with
                    // the type suffix. The "n.a." passed as control type is not empty, so it
                    // reaches the ControlType column as is unless the mappings contain "n.a." as a
                    // key.
                    AddExtraSPChannel(HelperFunctions.GetRoomSpName(keyRoom, "SpNameSuffixName"), "Loxone.SpNameSuffixName", component, info, k, k, "n.a.", "n.a.", lst);
                    AddExtraSPChannel(HelperFunctions.GetRoomSpName(keyRoom, "SpNameSuffixType"), "Loxone.SpNameSuffixType", component, info, k, k, "n.a.", "n.a.", lst);

                    // Collects the distinct category UUIDs used by controls in this room, in
                    // first-seen order. The match is an exact, case-sensitive Equals on RoomUUID,
                    // so a control counts for a room only if its string equals the key.
                    var catList = new List<string>();
                    // This pass only gathers category ids and adds no rows; the control rows come
                    // from the separate loop after the rooms.
                    foreach (var control in component._Property_Controls.Values)
                    {
                        if (control.RoomUUID.Equals(keyRoom) && (!catList.Contains(control.CategoryUUID)))
                        {
                            catList.Add(control.CategoryUUID);
                        }
                    }
                    foreach (var keyCategory in catList)
                    {
                        // Controls without a category contribute an empty string to catList. That
                        // entry is skipped here, so no category rows are built for it. Only the
                        // empty string is filtered; a null entry would pass this check.
                        if (keyCategory != "")
                        {
                            // Adds three channels for each room and category pair: name, type and
                            // color. The category UUID fills both the LoxonName and Category
                            // arguments, and the empty control type shows as "n.a.". Because the
                            // same category can appear in several rooms, its channels are looked
                            // up once per room under room-specific names.
                            AddExtraSPChannel(HelperFunctions.GetCategorySpName(keyRoom, keyCategory, "SpNameSuffixName"), "Loxone.SpNameSuffixName", component, info, keyCategory, k, keyCategory, "", lst);
                            AddExtraSPChannel(HelperFunctions.GetCategorySpName(keyRoom, keyCategory, "SpNameSuffixType"), "Loxone.SpNameSuffixType", component, info, keyCategory, k, keyCategory, "", lst);
                            AddExtraSPChannel(HelperFunctions.GetCategorySpName(keyRoom, keyCategory, "SpNameSuffixColor"), "Loxone.SpNameSuffixColor", component, info, keyCategory, k, keyCategory, "", lst);
                        }
                    }
                }
            }
            // Each control runs inside its own try. An exception for one control logs its Name and
            // moves on to the next, and rows already added for that control stay in the table.
            foreach (var control in component._Property_Controls.Values)
            {
                try
                {
                    // Every control gets a name channel and a value channel regardless of its
                    // type, before any type-specific command channels.
                    AddExtraSPChannel(HelperFunctions.GetControlSpName(control, "SpNameSuffixName"),  "Loxone.SpNameSuffixName", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    AddExtraSPChannel(HelperFunctions.GetControlSpName(control, "SpNameSuffixValue"), "Loxone.SpNameSuffixValue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);

                    // The chain compares the lower-cased Type with whole strings, so matching
                    // ignores case but must cover the full name: "AlarmClock" reaches the
                    // alarmclock branch, not the alarm one. At most one branch runs per control.
                    // Types with no branch get only name, value and state rows. A null Type throws
                    // on ToLower and lands in the catch below.
                    if (control.Type.ToLower().Equals("alarm"))
                    {
                        // Four alarm command channels. As in every branch, each lookup adds a row
                        // only if the component actually has a property with the resulting
                        // internal name.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmOnOff"), "Loxone.SpNameCommandAlarmOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmDelayedOn"), "Loxone.SpNameCommandAlarmDelayedOn", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmQuit"), "Loxone.SpNameCommandAlarmQuit", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmMovementOnOff"), "Loxone.SpNameCommandAlarmMovementOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("alarmclock"))
                    {
                        // Nine alarm clock command channels, so an alarm clock control yields at
                        // most eleven rows before its state rows are counted.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockSnooze"), "Loxone.SpNameCommandAlarmClockSnooze", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockDismiss"), "Loxone.SpNameCommandAlarmClockDismiss", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockOnOff"), "Loxone.SpNameCommandAlarmClockOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockPrepDuration"), "Loxone.SpNameCommandAlarmClockPrepDuration", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockRingDuration"), "Loxone.SpNameCommandAlarmClockRingDuration", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockSnoozeDuration"), "Loxone.SpNameCommandAlarmClockSnoozeDuration", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockBeepOnOff"), "Loxone.SpNameCommandAlarmClockBeepOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockBrightnessInactive"), "Loxone.SpNameCommandAlarmClockBrightnessInactive", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAlarmClockBrightnessActive"), "Loxone.SpNameCommandAlarmClockBrightnessActive", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("audiozone"))
                    {
                        // Twelve audio zone command channels, covering volume, track navigation,
                        // playback modes, power and source selection.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneVolume"), "Loxone.SpNameCommandAudioZoneVolume", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneVolumeStep"), "Loxone.SpNameCommandAudioZoneVolumeStep", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZonePrevious"), "Loxone.SpNameCommandAudioZonePrevious", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneNext"), "Loxone.SpNameCommandAudioZoneNext", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZonePlay"), "Loxone.SpNameCommandAudioZonePlay", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZonePause"), "Loxone.SpNameCommandAudioZonePause", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneShuffle"), "Loxone.SpNameCommandAudioZoneShuffle", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneRepeat"), "Loxone.SpNameCommandAudioZoneRepeat", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneOnOff"), "Loxone.SpNameCommandAudioZoneOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneWakeup"), "Loxone.SpNameCommandAudioZoneWakeup", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneStandby"), "Loxone.SpNameCommandAudioZoneStandby", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandAudioZoneSource"), "Loxone.SpNameCommandAudioZoneSource", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("carcharger"))
                    {
                        // Four car charger command channels.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerOnOff"), "Loxone.SpNameCommandCarChargerOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerLimitMode"), "Loxone.SpNameCommandCarChargerLimitMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerLimit"), "Loxone.SpNameCommandCarChargerLimit", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandCarChargerProfile"), "Loxone.SpNameCommandCarChargerProfile", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("climatecontroller"))
                    {
                        // Six climate controller command channels. Each name string is used
                        // verbatim to build the internal name, so changing one here alone would
                        // make the lookup miss and silently drop that row.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerResetMainenance"), "Loxone.SpNameCommandClimateCotrolerResetMainenance", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerSetServiceMode"), "Loxone.SpNameCommandClimateCotrolerSetServiceMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerVentilation"), "Loxone.SpNameCommandClimateCotrolerVentilation", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerAutomode"), "Loxone.SpNameCommandClimateCotrolerAutomode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerSetHeatingBoundary"), "Loxone.SpNameCommandClimateCotrolerSetHeatingBoundary", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandClimateCotrolerSetCoolingBoundary"), "Loxone.SpNameCommandClimateCotrolerSetCoolingBoundary", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("colorpickerv2"))
                    {
                        // Ten colorpickerv2 command channels. The three HsvRgbSet R, G and B names
                        // are shared with the colorpicker branch, while the brightness and HSV
                        // names are specific to each type.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightness255"), "Loxone.SpNameCommandColorPickerV2SetBrightness255", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightness"), "Loxone.SpNameCommandColorPickerV2SetBrightness", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetHsvHue"), "Loxone.SpNameCommandColorPickerV2SetHsvHue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetHsvSaturation"), "Loxone.SpNameCommandColorPickerV2SetHsvSaturation", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetHsvValue"), "Loxone.SpNameCommandColorPickerV2SetHsvValue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightnessBrightness"), "Loxone.SpNameCommandColorPickerV2SetBrightnessBrightness", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerV2SetBrightnessTemperature"), "Loxone.SpNameCommandColorPickerV2SetBrightnessTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetR"), "Loxone.SpNameCommandColorPickerHsvRgbSetR", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetG"), "Loxone.SpNameCommandColorPickerHsvRgbSetG", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetB"), "Loxone.SpNameCommandColorPickerHsvRgbSetB", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("colorpicker"))
                    {
                        // Nine colorpicker command channels. The last three reuse the same R, G
                        // and B names as colorpickerv2.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerOnOff"), "Loxone.SpNameCommandColorPickerOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerSetHsvHue"), "Loxone.SpNameCommandColorPickerSetHsvHue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerSetHsvSaturation"), "Loxone.SpNameCommandColorPickerSetHsvSaturation", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerSetHsvValue"), "Loxone.SpNameCommandColorPickerSetHsvValue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerLumitechSetBrightnessBrightness"), "Loxone.SpNameCommandColorPickerLumitechSetBrightnessBrightness", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerLumitechSetBrightnessTemperature"), "Loxone.SpNameCommandColorPickerLumitechSetBrightnessTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetR"), "Loxone.SpNameCommandColorPickerHsvRgbSetR", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetG"), "Loxone.SpNameCommandColorPickerHsvRgbSetG", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandColorPickerHsvRgbSetB"), "Loxone.SpNameCommandColorPickerHsvRgbSetB", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("dimmer"))
                    {
                        // Three dimmer command channels. The 255 variant is a separate property
                        // from the plain dim value.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandDimmerOnOff"), "Loxone.SpNameCommandDimmerOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandDimmerDimValue"), "Loxone.SpNameCommandDimmerDimValue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandDimmerDimValue255"), "Loxone.SpNameCommandDimmerDimValue255", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("fancontroller"))
                    {
                        // Seven fan controller command channels, split into a SetMode group and a
                        // SetMode2 group.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetModeMode"), "Loxone.SpNameCommandFanSetModeMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetModeDuration"), "Loxone.SpNameCommandFanSetModeDuration", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2Duration"), "Loxone.SpNameCommandFanSetMode2Duration", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2Speed"), "Loxone.SpNameCommandFanSetMode2Speed", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2VentMode"), "Loxone.SpNameCommandFanSetMode2VentMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2HeatExchanger"), "Loxone.SpNameCommandFanSetMode2HeatExchanger", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandFanSetMode2Trigger"), "Loxone.SpNameCommandFanSetMode2Trigger", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("gate"))
                    {
                        // Gate controls get a single open/close command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandGateOpenClose"), "Loxone.SpNameCommandGateOpenClose", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("hourcounter"))
                    {
                        // These two names lack the "Command" part that most other branches use,
                        // but they still go through GetControlCommandsSpName like the rest.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameHourcounterResetAll"), "Loxone.SpNameHourcounterResetAll", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameHourcounterReset"), "Loxone.SpNameHourcounterReset", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("intelligentroomcontrollerv2"))
                    {
                        // Eleven command channels for the second intelligent room controller type.
                        // The exact-match compare keeps these controls out of the
                        // intelligentroomcontroller branch below.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideMode"), "Loxone.SpNameCommandIRCV2OverrideMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideDuration"), "Loxone.SpNameCommandIRCV2OverrideDuration", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideManualTemp"), "Loxone.SpNameCommandIRCV2OverrideManualTemp", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2OverrideStartStop"), "Loxone.SpNameCommandIRCV2OverrideStartStop", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetComfortTemperature"), "Loxone.SpNameCommandIRCV2SetComfortTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetComfortTolerance"), "Loxone.SpNameCommandIRCV2SetComfortTolerance", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetAbsentMinTemperature"), "Loxone.SpNameCommandIRCV2SetAbsentMinTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetAbsentMaxTemperature"), "Loxone.SpNameCommandIRCV2SetAbsentMaxTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetManualTemperature"), "Loxone.SpNameCommandIRCV2SetManualTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetOperatingMode"), "Loxone.SpNameCommandIRCV2SetOperatingMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCV2SetComfortModeTemperatur"), "Loxone.SpNameCommandIRCV2SetComfortModeTemperatur", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("intelligentroomcontroller"))
                    {
                        // Four command channels for the first intelligent room controller type.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCSetOperatingMode"), "Loxone.SpNameCommandIRCSetOperatingMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCSetServiceMode"), "Loxone.SpNameCommandIRCSetServiceMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCStartStopTimer"), "Loxone.SpNameCommandIRCStartStopTimer", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIRCSetTemperature"), "Loxone.SpNameCommandIRCSetTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("intercom"))
                    {
                        // Intercom controls get a single answer command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandIntercomAnswer"), "Loxone.SpNameCommandIntercomAnswer", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("jalousie"))
                    {
                        // Six jalousie command channels. The position state adds one more derived
                        // row in the state section below.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieFullUp"), "Loxone.SpNameCommandJalousieFullUp", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieFullDown"), "Loxone.SpNameCommandJalousieFullDown", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieUp"), "Loxone.SpNameCommandJalousieUp", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieDown"), "Loxone.SpNameCommandJalousieDown", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieShade"), "Loxone.SpNameCommandJalousieShade", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandJalousieAuto"), "Loxone.SpNameCommandJalousieAuto", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("nfccodetouch"))
                    {
                        // Adds a single trigger-output command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandNfcCodeTouchTriggerOutput"), "Loxone.SpNameCommandNfcCodeTouchTriggerOutput", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("lightcontrollerv2"))
                    {
                        // Five mood command channels for the second light controller type.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2SetMood"), "Loxone.SpNameCommandLCV2SetMood", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2AddMood"), "Loxone.SpNameCommandLCV2AddMood", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2RemoveMood"), "Loxone.SpNameCommandLCV2RemoveMood", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2NextMood"), "Loxone.SpNameCommandLCV2NextMood", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCV2PreviousMood"), "Loxone.SpNameCommandLCV2PreviousMood", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("lightcontroller"))
                    {
                        // Four command channels for the first light controller type.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCOnOff"), "Loxone.SpNameCommandLCOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCSceneCall"), "Loxone.SpNameCommandLCSceneCall", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandILCNextScene"), "Loxone.SpNameCommandLCNextScene", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandILCPreviousScene"), "Loxone.SpNameCommandLCPreviousScene", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("lightscenergb"))
                    {
                        // Three light scene RGB command channels.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCRGBOnOff"), "Loxone.SpNameCommandLCRGBOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCRGBCallScene"), "Loxone.SpNameCommandLCRGBCallScene", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandLCRGBSaveScene"), "Loxone.SpNameCommandLCRGBSaveScene", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("meter"))
                    {
                        // Meter controls get a single reset command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandMeterReset"), "Loxone.SpNameCommandMeterReset", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("poolcontroller"))
                    {
                        // Twenty-four pool controller command channels, the second largest set
                        // after remote.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolCoverOpenClose"), "Loxone.SpNameCommandPoolCoverOpenClose", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolSetOperatingMode"), "Loxone.SpNameCommandPoolSetOperatingMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolSetTempMode"), "Loxone.SpNameCommandPoolSetTempMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolEcoOnOff"), "Loxone.SpNameCommandPoolEcoOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolTargetTemp"), "Loxone.SpNameCommandPoolTargetTemp", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolFilter"), "Loxone.SpNameCommandPoolFilter", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolBackwash"), "Loxone.SpNameCommandPoolBackwash", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolCirculate"), "Loxone.SpNameCommandPoolCirculate", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDrain"), "Loxone.SpNameCommandPoolDrain", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolValvePosition"), "Loxone.SpNameCommandPoolValvePosition", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDrainValveOpenClose"), "Loxone.SpNameCommandPoolDrainValveOpenClose", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolPumpOnOff"), "Loxone.SpNameCommandPoolPumpOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolReset"), "Loxone.SpNameCommandPoolReset", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolChildLockOnOff"), "Loxone.SpNameCommandPoolChildLockOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDelayTime"), "Loxone.SpNameCommandPoolDelayTime", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolFilterTime"), "Loxone.SpNameCommandPoolFilterTime", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolBackwashTime"), "Loxone.SpNameCommandPoolBackwashTime", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolRinseTime"), "Loxone.SpNameCommandPoolRinseTime", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolCirculateTime"), "Loxone.SpNameCommandPoolCirculateTime", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolDrainTime"), "Loxone.SpNameCommandPoolDrainTime", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolAproveHeatingOnOff"), "Loxone.SpNameCommandPoolAproveHeatingOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolAproveCoolingOnOff"), "Loxone.SpNameCommandPoolAproveCoolingOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolSkipDelay"), "Loxone.SpNameCommandPoolSkipDelay", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPoolAckError"), "Loxone.SpNameCommandPoolAckError", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("pushbutton"))
                    {
                        // Two push button command channels, one for on/off and one for pulse.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPushButtonOnOff"), "Loxone.SpNameCommandPushButtonOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandPushButtonPulse"), "Loxone.SpNameCommandPushButtonPulse", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("radio"))
                    {
                        // Two radio command channels.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRadioReset"), "Loxone.SpNameCommandRadioReset", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRadioId"), "Loxone.SpNameCommandRadioId", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("remote"))
                    {
                        // Thirty-two remote command channels. A remote control can therefore yield
                        // up to thirty-four rows from name, value and commands before its states
                        // are added.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteMode"), "Loxone.SpNameCommandRemoteMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteOn"), "Loxone.SpNameCommandRemoteOn", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteOff"), "Loxone.SpNameCommandRemoteOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteMute"), "Loxone.SpNameCommandRemoteMute", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePlay"), "Loxone.SpNameCommandRemotePlay", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePause"), "Loxone.SpNameCommandRemotePause", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteStop"), "Loxone.SpNameCommandRemoteStop", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteRewind"), "Loxone.SpNameCommandRemoteRewind", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePrevious"), "Loxone.SpNameCommandRemotePrevious", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteNext"), "Loxone.SpNameCommandRemoteNext", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteForward"), "Loxone.SpNameCommandRemoteForward", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteMenu"), "Loxone.SpNameCommandRemoteMenu", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteInfo"), "Loxone.SpNameCommandRemoteInfo", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteExit"), "Loxone.SpNameCommandRemoteExit", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteGuide"), "Loxone.SpNameCommandRemoteGuide", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteVolPlus"), "Loxone.SpNameCommandRemoteVolPlus", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteVolMinus"), "Loxone.SpNameCommandRemoteVolMinus", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePrgMinus"), "Loxone.SpNameCommandRemotePrgMinus", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemotePrgPlus"), "Loxone.SpNameCommandRemotePrgPlus", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteReturn"), "Loxone.SpNameCommandRemoteReturn", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnRed"), "Loxone.SpNameCommandRemoteBtnRed", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnBlue"), "Loxone.SpNameCommandRemoteBtnBlue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnYellow"), "Loxone.SpNameCommandRemoteBtnYellow", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteBtnGreen"), "Loxone.SpNameCommandRemoteBtnGreen", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirOk"), "Loxone.SpNameCommandRemoteDirOk", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirUp"), "Loxone.SpNameCommandRemoteDirUp", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirDown"), "Loxone.SpNameCommandRemoteDirDown", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirLeft"), "Loxone.SpNameCommandRemoteDirLeft", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDirRight"), "Loxone.SpNameCommandRemoteDirRight", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteDigit"), "Loxone.SpNameCommandRemoteDigit", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteNumber"), "Loxone.SpNameCommandRemoteNumber", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandRemoteReset"), "Loxone.SpNameCommandRemoteReset", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("sauna"))
                    {
                        // Seven sauna command channels.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaOnOff"), "Loxone.SpNameCommandSaunaOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaFanOnOff"), "Loxone.SpNameCommandSaunaFanOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaSetTemperature"), "Loxone.SpNameCommandSaunaSetTemperature", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaSetHumidity"), "Loxone.SpNameCommandSaunaSetHumidity", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaSetMode"), "Loxone.SpNameCommandSaunaSetMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaNextState"), "Loxone.SpNameCommandSaunaNextState", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSaunaStartTimer"), "Loxone.SpNameCommandSaunaStartTimer", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("slider"))
                    {
                        // Slider controls get a single position command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSliderPosition"), "Loxone.SpNameCommandSliderPosition", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("smokealarm"))
                    {
                        // Three smoke alarm command channels.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSmokeAlarmMute"), "Loxone.SpNameCommandSmokeAlarmMute", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSmokeAlarmQuit"), "Loxone.SpNameCommandSmokeAlarmQuit", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSmokeAlarmServiceMode"), "Loxone.SpNameCommandSmokeAlarmServiceMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("switch"))
                    {
                        // Switch controls get a single on/off command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandSwitchOnOff"), "Loxone.SpNameCommandSwitchOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("timedswitch"))
                    {
                        // Two timed switch command channels, on/off and pulse.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandTimedSwitchOnOff"), "Loxone.SpNameCommandTimedSwitchOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandTimedSwitchPulse"), "Loxone.SpNameCommandTimedSwitchPulse", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("updownleftrightdigital"))
                    {
                        // Four command channels for the digital up/down/left/right type: an on/off
                        // and a pulse channel each for up and down.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDUpOnOff"), "Loxone.SpNameCommandUDLRDUpOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDPulseUp"), "Loxone.SpNameCommandUDLRDPulseUp", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDDownOnOff"), "Loxone.SpNameCommandUDLRDDownOnOff", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRDPulseDown"), "Loxone.SpNameCommandUDLRDPulseDown", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("updownleftrightanalog"))
                    {
                        // The analog up/down/left/right type gets a single value command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandUDLRAValue"), "Loxone.SpNameCommandUDLRAValue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("valueselector"))
                    {
                        // Value selectors get a single value command channel.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandValueSelectorValue"), "Loxone.SpNameCommandValueSelectorValue", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }
                    else if (control.Type.ToLower().Equals("ventilation"))
                    {
                        // Ten ventilation command channels.
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerIntervall"), "Loxone.SpNameCommandVentilationSetTimerIntervall", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerSpeed"), "Loxone.SpNameCommandVentilationSetTimerSpeed", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerMode"), "Loxone.SpNameCommandVentilationSetTimerMode", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerProfile"), "Loxone.SpNameCommandVentilationSetTimerProfile", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetTimerTrigger"), "Loxone.SpNameCommandVentilationSetTimerTrigger", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetAbsenceMin"), "Loxone.SpNameCommandVentilationSetAbsenceMin", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetAbsenceMax"), "Loxone.SpNameCommandVentilationSetAbsenceMax", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetPresenceMin"), "Loxone.SpNameCommandVentilationSetPresenceMin", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationSetPresenceMax"), "Loxone.SpNameCommandVentilationSetPresenceMax", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                        AddExtraSPChannel(HelperFunctions.GetControlCommandsSpName(control, "SpNameCommandVentilationAckFilterChange"), "Loxone.SpNameCommandVentilationAckFilterChange", component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                    }

                    // State rows need the runtime control from allControls, looked up by UUID. A
                    // control missing from that dictionary keeps only its name, value and command
                    // rows.
                    if (allControls.ContainsKey(control.UUID))
                    {
                        var roControl = allControls[control.UUID];
                        // Each state key of the runtime control produces rows. The only exception
                        // is "sensors", which is compared case-insensitively and skipped entirely.
                        foreach (var key in roControl.States.States.Keys)
                        {
                            if (!key.ToLower().Equals("sensors"))
                            {
                                // A null state value makes the GetType call below throw. The outer
                                // catch then logs it and abandons the rest of this control's
                                // states, while rows already added stay.
                                var stateValue = roControl.States.States[key];
                                // The type check is exact, so only a plain string or exactly
                                // List<object> is handled; numbers and other collection types add
                                // no row. The string value, not the key, is passed to
                                // GetControlStatesSpName, so the state's value is what the
                                // internal name is built from.
                                if (stateValue.GetType() == typeof(string))
                                {
                                    var value = Convert.ToString(stateValue);
                                    var name = value;
                                    // The second argument prefers the mapped name for the value
                                    // and falls back to the value itself. For value "u1" with a
                                    // mapping "u1" to "Light", "Light" is passed; without a
                                    // mapping, "u1" is passed.
                                    if (component.LoxoneIdNameMappings.ContainsKey(value))
                                    {
                                        name = component.LoxoneIdNameMappings[value];
                                    }
                                    AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, value), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                    // The key is compared case-sensitively here, unlike the
                                    // "sensors" check, so a key "Color" would not trigger the
                                    // derived rows. For both color picker types, one color state
                                    // can yield up to seven rows: the state itself plus R, G, B
                                    // and H, S, V.
                                    if (key == "color")
                                    {
                                        if (roControl.Type.ToLower().Equals("colorpicker") || roControl.Type.ToLower().Equals("colorpickerv2"))
                                        {
                                            // The six derived channels are built from fixed names,
                                            // not from the state value. They are added even when
                                            // the lookup for the state value itself found no
                                            // property.
                                            AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbR"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                            AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbG"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                            AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbB"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                            AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvH"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                            AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvS"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                            AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvV"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                        }
                                    }
                                    // A "position" state adds one derived 255 row on a dimmer, and
                                    // the check below does the same on a jalousie. A control has
                                    // one Type, so at most one of the two runs.
                                    if (key == "position" && roControl.Type.ToLower().Equals("dimmer"))
                                    {
                                        AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateDimmerDim255"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                    }
                                    if (key == "position" && roControl.Type.ToLower().Equals("jalousie"))
                                    {
                                        AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, "SpNameStateJalousiePosition255"), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                    }
                                }
                                else if (stateValue.GetType() == typeof(List<object>))
                                {
                                    // List states are expanded item by item. Each string item
                                    // becomes its own state channel, non-string items are skipped,
                                    // and the inner try keeps one failing item from stopping the
                                    // rest of the list.
                                    var stateValueList = (List<object>)stateValue;
                                    foreach (var item in stateValueList)
                                    {
                                        try
                                        {
                                            // A null item throws on GetType and is handled by the
                                            // catch below. The loop then continues with the next
                                            // item.
                                            if (item.GetType() == typeof(string))
                                            {
                                                var value = Convert.ToString(item);
                                                var name = value;
                                                if (component.LoxoneIdNameMappings.ContainsKey(value))
                                                {
                                                    name = component.LoxoneIdNameMappings[value];
                                                }
                                                AddExtraSPChannel(HelperFunctions.GetControlStatesSpName(control, value), name, component, info, control.LoxoneName, control.RoomUUID, control.CategoryUUID, control.Type, lst);
                                            }
                                        }
                                        catch
                                        {
                                            // The text matches the outer catch, so a log entry
                                            // alone does not show whether a single list item or a
                                            // whole control failed.
                                            SimpleTrace.Error("Loxone - InitDynamicProperties - error processing SP creation for channel " + control.Name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Reached for any exception in this control's name, value, command or state
                    // handling. Logging the control's Name is the only trace, and processing
                    // continues with the next control.
                    SimpleTrace.Error("Loxone - InitDynamicProperties - error processing SP creation for channel " + control.Name);
                }
            }

            // Static shared properties are appended last, with "n.a." in all four descriptive
            // columns because they are not tied to a Loxone control. Properties that are not
            // static are skipped here.
            var props = component.GetSharedProperties();
            while (props.MoveNext())
            {
                // Current is cast explicitly, so an element of another type would throw
                // InvalidCastException. Unlike the control loop, this loop has no catch, so such
                // an exception leaves Create.
                SharedProperty element = (SharedProperty)props.Current;
                if (element.IsStatic)
                {
                    var target = GetDisplayName(element.SPID, lst);
                    // The array follows the same six-column order as in AddExtraSPChannel, but
                    // without the id-to-name mapping step.
                    info.DPs.Rows.Add(new object[] { target, "n.a.", "n.a.", "n.a.", "n.a.", element.SPID });
                }
            }

            // The caller receives the columns and all rows together; no column or row is removed
            // after being added.
            return info;
        }

        /// <summary>
        /// lst.Value builds the list on first access if it does not exist yet and returns the same
        /// instance afterwards, so all rows read one shared list. Find gets a predicate on SPID. A
        /// null result puts the placeholder "&lt;Not found&gt;" into the Name column instead of
        /// throwing.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            var idName = "<Not found>";
            SharedPropertyInfo foundSharedPropertyInfo = lst.Value.Find(x => x.SPID == spid);
            if (foundSharedPropertyInfo != null)
            {
                idName = foundSharedPropertyInfo.DisplayName;
            }
            return idName;
        }

        /// <summary>
        /// Normalizes the four descriptive values, maps ids to names, then adds a row only if
        /// sSPName names a shared property of the component. When GetSharedPropertyByInternalName
        /// yields null, the channel is dropped without any log entry, which is why a control can
        /// produce fewer rows than lookups. Reassigning the string parameters leaves the caller's
        /// values unchanged.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, LoxoneComponent component, ConnectionComponentInfo cci, string loxoneName, string roomid, string categoryid, string controlType, Lazy<SharedPropertyInfoList> lst)
        {
            // Room ids are wrapped in angle brackets before the mapping lookup, so mapping keys
            // for rooms must include the brackets. Roomid "abc" becomes "<abc>", and Room shows
            // mappings["<abc>"] if present, otherwise "<abc>". A null or empty id becomes "n.a."
            // without brackets.
            if (string.IsNullOrEmpty(roomid))
            {
                roomid = "n.a.";
            }
            else
            {
                roomid = "<" + roomid + ">";
            }

            // Category ids follow the same rule as room ids: empty becomes "n.a.", and anything
            // else becomes "<id>" before the lookup.
            if (string.IsNullOrEmpty(categoryid))
            {
                categoryid = "n.a.";
            }
            else
            {
                categoryid = "<" + categoryid + ">";
            }

            // Names and types are not wrapped. An empty value becomes "n.a.", and any other value
            // is looked up as is; for example, control type "Switch" is replaced only if the
            // mappings contain the key "Switch".
            if (string.IsNullOrEmpty(loxoneName))
            {
                loxoneName = "n.a.";
            }
            if (string.IsNullOrEmpty(controlType))
            {
                controlType = "n.a.";
            }
            // The lookups run after normalization, so a mapping keyed "n.a." would also replace
            // the placeholders. A room id and a category id that are equal map to the same name.
            if (component.LoxoneIdNameMappings.ContainsKey(roomid))
            {
                roomid = component.LoxoneIdNameMappings[roomid];
            }
            if (component.LoxoneIdNameMappings.ContainsKey(categoryid))
            {
                categoryid = component.LoxoneIdNameMappings[categoryid];
            }
            if (component.LoxoneIdNameMappings.ContainsKey(loxoneName))
            {
                loxoneName = component.LoxoneIdNameMappings[loxoneName];
            }
            if (component.LoxoneIdNameMappings.ContainsKey(controlType))
            {
                controlType = component.LoxoneIdNameMappings[controlType];
            }

            // Looks up the shared property by internal name; only a hit adds a row.
            SharedProperty spElem = component.GetSharedPropertyByInternalName(sSPName);
            if (spElem != null)
            {
                // The Name column shows the display name from the info list, or "<Not found>" when
                // the list has no entry for this SPID.
                var target = GetDisplayName(spElem.SPID, lst);

                // The array must follow the six-column order defined in Create. The SPID object
                // goes into the SharedPropertyID-typed last column.
                cci.DPs.Rows.Add(new object[] { target, loxoneName, roomid, categoryid, controlType, spElem.SPID });
            }
        }

        /// <summary>
        /// Keeps spName up to its last "#" and appends the resource text for resKey. For "abc#old"
        /// with a resource text "New", the result is "abc#New".
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string res;
            try
            {
                // If spName contains no "#", LastIndexOf returns -1 and Substring(0, -1) throws
                // ArgumentOutOfRangeException. The catch below then returns spName unchanged. A
                // null spName also ends in the catch.
                int start = spName.LastIndexOf("#", StringComparison.Ordinal);
                res = spName.Substring(0, start) + "#";
                // PDRes.GetString runs inside the try, so if it throws, the result also falls back
                // to the untouched spName.
                res += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // Logs the full exception text, so both the exception type and its stack trace are
                // recorded.
                SimpleTrace.Error(ex.ToString());
                res = spName;
            }
            return res;
        }
    }
}
