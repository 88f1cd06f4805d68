/*
 * Builds the data-point table that lists a DigitalStrom component's shared properties for a
 * connection view. Create first sets up eight column descriptions with matching DataTable columns.
 * It then goes through the component's user-defined actions and states, its channels, its meters
 * and finally its static shared properties. For each candidate it builds an internal SP name with
 * DigitalStromSPNameHelper and passes it to one of the AddExtra helpers, which look the name up on
 * the component and append a row only when a property of that name exists. Every row holds eight
 * values in the column order Name, Zone, Zone ID, Device, Device ID, Group, SPType, SPID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.ComponentInformation;
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    /// <summary>
    /// Stateless helper: it has no fields, each call builds a fresh ConnectionComponentInfo and
    /// hands it back to the caller, so nothing is carried between calls.
    /// </summary>
    public class DigitalStromConnectionComponentInfoCreator
    {
        /// <summary>
        /// Every Rows.Add below passes its eight values by position, so the order in which columns
        /// are added here must match all helpers; moving or adding a column means changing each
        /// Rows.Add call. The lazy list is read only in GetDisplayName, so its value is first
        /// created when the first static shared property is reached, and not at all if there is
        /// none.
        /// </summary>
        public static ConnectionComponentInfo Create(DigitalStromComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // position is post-incremented once per ColumnInfo, giving indices 0 to 7 in the same
            // order in which the DataColumns are added to DPs, so index n of ColumnList describes
            // column n of the table.
            int position = 0;
            // The name column passes false as its first flag, unlike the six descriptive columns
            // after it; the SPID column further down passes false for all three flags.
            cci.ColumnList.Add(
                new ColumnInfo(position++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME,
                    false, true, true, null));

            // Each ColumnInfo is paired with a DataColumn that has the same caption text, while
            // ColumnName is a fixed key. ReadOnly only blocks edits to rows already in the table;
            // Rows.Add can still fill the column for new rows.
            DataColumn col = new DataColumn();
            col.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            col.ColumnName = "Name";
            col.ReadOnly = true;
            col.DataType = typeof(string);
            cci.DPs.Columns.Add(col);

            cci.ColumnList.Add(new ColumnInfo(position++, Int32.MaxValue,
                DPTViewRes.DPTVIEW_DIGITALSTROM_ZONE, true,
                true, true,
                null));

            // Zone column: filled with the channel's zone name, "n.a." for rows without a zone, or
            // null for user-defined action and state rows.
            DataColumn col1 = new DataColumn();
            col1.Caption = DPTViewRes.DPTVIEW_DIGITALSTROM_ZONE;
            col1.ColumnName = "Zone";
            col1.ReadOnly = true;
            col1.DataType = typeof(string);
            cci.DPs.Columns.Add(col1);

            cci.ColumnList.Add(new ColumnInfo(position++, Int32.MaxValue,
                DPTViewRes.DPTVIEW_DIGITALSTROM_ZONE_ID, true,
                true, true,
                null));

            // Zone ID is the only numeric descriptive column; rows that belong to no zone put -1
            // here and user-defined action and state rows put null, so a zero here only comes from
            // a zone 0 channel row.
            DataColumn col2 = new DataColumn();
            col2.Caption = DPTViewRes.DPTVIEW_DIGITALSTROM_ZONE_ID;
            col2.ColumnName = "Zone ID";
            col2.ReadOnly = true;
            col2.DataType = typeof(Int32);
            cci.DPs.Columns.Add(col2);

            cci.ColumnList.Add(new ColumnInfo(position++, Int32.MaxValue,
                DPTViewRes.DPTVIEW_DIGITALSTROM_DEVICE, true, true,
                true,
                null));

            // Device and Device ID carry the channel's device values on device rows and "n.a." on
            // zone, group, meter and static rows.
            DataColumn col3 = new DataColumn();
            col3.Caption = DPTViewRes.DPTVIEW_DIGITALSTROM_DEVICE;
            col3.ColumnName = "Device";
            col3.ReadOnly = true;
            col3.DataType = typeof(string);
            cci.DPs.Columns.Add(col3);

            cci.ColumnList.Add(new ColumnInfo(position++, Int32.MaxValue,
                DPTViewRes.DPTVIEW_DIGITALSTROM_DEVICE_ID, true,
                true, true,
                null));

            // Device ID is typed as string, unlike Zone ID, so chan.DeviceID and the "n.a."
            // placeholder both fit into it.
            DataColumn col4 = new DataColumn();
            col4.Caption = DPTViewRes.DPTVIEW_DIGITALSTROM_DEVICE_ID;
            col4.ColumnName = "Device ID";
            col4.ReadOnly = true;
            col4.DataType = typeof(string);
            cci.DPs.Columns.Add(col4);

            cci.ColumnList.Add(new ColumnInfo(position++, Int32.MaxValue,
                DPTViewRes.DPTVIEW_DIGITALSTROM_GROUP, true,
                true,
                true,
                null));
            // Group column: the group value from the channel's dictionary on group and device
            // rows, the group key as text on group sensor rows, a fixed category text on
            // user-defined rows, or an empty string.
            DataColumn col5 = new DataColumn();
            col5.Caption = DPTViewRes.DPTVIEW_DIGITALSTROM_GROUP;
            col5.ColumnName = "Group";
            col5.ReadOnly = true;
            col5.DataType = typeof(string);
            cci.DPs.Columns.Add(col5);

            cci.ColumnList.Add(new ColumnInfo(position++, Int32.MaxValue,
                DPTViewRes.DPTVIEW_DIGITALSTROM_SPTYPE, true,
                true, true,
                null));

            // SPType: the localized suffix text for most rows, "n.a." for scene rows, the sensor
            // type text for group sensor rows, and the action or state name for user-defined rows.
            DataColumn col6 = new DataColumn();
            col6.Caption = DPTViewRes.DPTVIEW_DIGITALSTROM_SPTYPE;
            col6.ColumnName = "SPType";
            col6.ReadOnly = true;
            col6.DataType = typeof(string);
            cci.DPs.Columns.Add(col6);

            cci.ColumnList.Add(new ColumnInfo(position++, Int32.MaxValue,
                "SPID", false, false,
                false,
                null));

            // The SPID column stores the SharedPropertyID object itself, which ties each row back
            // to the component's property; it is always the last value passed to Rows.Add.
            DataColumn col7 = new DataColumn();
            col7.Caption = "SPID";
            col7.ColumnName = "SPID";
            col7.ReadOnly = true;
            col7.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(col7);

            // Each user-defined action is tried under two names, one built with no suffix and one
            // with "Name"; each name becomes a row only if the component has a property of that
            // name.
            foreach (DigitalStromUserDefinedAction action in component._Property_Actions.Values)
            {
                string actionSpName = DigitalStromSPNameHelper.GetUserDefinedActionSpName(action.UdaName, action.UdaId, null);
                string actionIsRunningSpName = DigitalStromSPNameHelper.GetUserDefinedActionSpName(action.UdaName, action.UdaId, "Name");
                AddExtraSPChannel_UserDefinedActions(actionSpName, action.UdaName, component, cci);
                AddExtraSPChannel_UserDefinedActions(actionIsRunningSpName, action.UdaName, component, cci);
            }

            // Each user-defined state is tried under four names: no suffix, "Text", "Name" and
            // "Value". Both user-defined loops leave the zone and device columns null and put a
            // fixed category text in Group and the action or state name in SPType.
            foreach (DigitalStromUserDefinedState state in component._Property_UserDefinedStates.Values)
            {
                string stateSpName = DigitalStromSPNameHelper.GetUserDefinedStateSpName(state.UdsName, state.UdsDisplayName, null);
                string stateTextSpName = DigitalStromSPNameHelper.GetUserDefinedStateSpName(state.UdsName, state.UdsDisplayName, "Text");
                string stateNameSpName = DigitalStromSPNameHelper.GetUserDefinedStateSpName(state.UdsName, state.UdsDisplayName, "Name");
                string stateValueSpName = DigitalStromSPNameHelper.GetUserDefinedStateSpName(state.UdsName, state.UdsDisplayName, "Value");
                AddExtraSPChannel_UserDefinedStates(stateSpName, state.UdsName, component, cci);
                AddExtraSPChannel_UserDefinedStates(stateTextSpName, state.UdsName, component, cci);
                AddExtraSPChannel_UserDefinedStates(stateNameSpName, state.UdsName, component, cci);
                AddExtraSPChannel_UserDefinedStates(stateValueSpName, state.UdsName, component, cci);
            }

            // foundStuff maps a zone ID to the group IDs already handled in that zone. A zone's
            // key is added the first time any channel of that zone is seen, which emits the zone
            // rows once. A group ID is added the first time it appears within that zone, which
            // emits the group rows once, however many channels share that zone or group.
            Dictionary<int, List<int>> foundStuff = new Dictionary<int, List<int>>();
            foreach (DigitalStromChannel chan in component._Property_Channels.Values)
            {
                // Zone 0 gets no zone, group or device rows. The only thing tried for it is the
                // sensor SP of a Group-type channel that contains group key 0. Because of the
                // continue, the rest of the loop body only sees channels with a non-zero zone ID.
                if (chan.ZoneId == 0)
                {
                    if (chan.ChannelType == ChannelTypes.Group && chan.Groups.ContainsKey(0))
                    {
                        // This row goes through AddExtraZoneSPChannel, so it carries the channel's
                        // zone name and zone ID 0, with "n.a." for the device fields and an empty
                        // group.
                        var spName = DigitalStromSPNameHelper.GetAppartmentGroupSensorSpNameChannelName(chan, "_SpSuffixSensorValue");
                        AddExtraZoneSPChannel(spName, "digitalStrom.SpSuffixSensorValue", component, cci, chan);
                    }

                    continue;
                }

                // Runs for the first channel seen in each zone. Every zone row below takes its
                // zone name from that channel; later channels of the same zone only add groups and
                // device rows.
                if (!foundStuff.ContainsKey(chan.ZoneId))
                {
                    foundStuff.Add(chan.ZoneId, new List<int>());

                    // Zone command SPs: save, call, call-out, undo, increase and decrease. The
                    // resource key passed alongside each name supplies the translated text for
                    // both Name and SPType.
                    string sSP = DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                        "_SAVE_SCENE");
                    AddExtraZoneSPChannel(sSP, "digitalStrom.SpSuffixSaveScene", component, cci,
                        chan);

                    sSP = DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                        "_CALL_SCENE");
                    AddExtraZoneSPChannel(sSP, "digitalStrom.SpSuffixCallScene", component, cci,
                        chan);

                    sSP = DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                        "_CALL_SCENE_OUT");
                    AddExtraZoneSPChannel(sSP, "digitalStrom.SpSuffixCallSceneOut", component, cci, chan);

                    sSP = DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                        "_UNDO_SCENE");
                    AddExtraZoneSPChannel(sSP, "digitalStrom.SpSuffixUndoScene", component, cci,
                        chan);

                    sSP = DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                        "_INCREASE");
                    AddExtraZoneSPChannel(sSP, "digitalStrom.SpSuffixIncrease", component, cci,
                        chan);
                    
                    sSP = DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                        "_DECREASE");
                    AddExtraZoneSPChannel(sSP, "digitalStrom.SpSuffixDecrease", component, cci,
                        chan);

                    // With scene SPs enabled, each new zone is probed for 128 scene indices (0 to
                    // 127) under three names each, so up to 384 lookups per zone. In
                    // AddExtraZoneSceneSPChannel, state names keep their raw text while call and
                    // save names get a localized segment.
                    if (component._Property_CreateSceneSps)
                    {
                        for (int i = 0; i < 128; i++)
                        {
                            sSP = DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i);
                            AddExtraZoneSceneSPChannel(sSP, "SpecificScenesState", component, cci, chan);
                            
                            sSP = DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i);
                            AddExtraZoneSceneSPChannel(sSP, "CallSpecificScenes", component, cci, chan);
                            
                            sSP = DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i);
                            AddExtraZoneSceneSPChannel(sSP, "SaveSpecificScenes", component, cci, chan);
                        }
                    }

                    // Sensor and heating SPs of the zone: four sensor values, six heating values,
                    // then eight control modes tried under three different name builders (control
                    // values, mode state and mode trigger).
                    if (chan.ZoneId != 0)
                    {
                        sSP = DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SpSuffixTemperature");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Sensor_Temperature", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SpSuffixHumidity");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Sensor_Humidity", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SpSuffixBrightness");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Sensor_Brightness", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SpSuffixCO2");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Sensor_CO2", component, cci, chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SP_SUFFIX_Heating_ControlMode");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlMode", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SP_SUFFIX_Heating_ControlState");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlState", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SP_SUFFIX_Heating_OperationMode");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_OperationMode", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SP_SUFFIX_Heating_Temperature");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_Temperature", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SP_SUFFIX_Heating_NominalTemperature");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_NominalTemperature", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            "SP_SUFFIX_Heating_ControlValue");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlValue", component, cci,
                            chan);

                        // Control-value names for the eight modes. The two blocks that follow use
                        // the same eight resource keys, so all three sets show the same translated
                        // suffix and differ only in their internal SP names.
                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeComfort");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeComfort", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeCooling");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeCooling", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeCoolingOff", component,
                            cci, chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeEconomy");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeEconomy", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeHoliday");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeHoliday", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeNight");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeNight", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeNotUsed");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeNotUsed", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeOff");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeOff", component, cci,
                            chan);

                        // The same eight modes again, this time with names from the mode-state
                        // builder.
                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeComfort");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeComfort", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeCooling");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeCooling", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeCoolingOff", component,
                            cci, chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeEconomy");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeEconomy", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeHoliday");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeHoliday", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeNight");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeNight", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeNotUsed");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeNotUsed", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeOff");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeOff", component, cci,
                            chan);

                        // The same eight modes a third time, with names from the mode-trigger
                        // builder.
                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeComfort");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeComfort", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeCooling");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeCooling", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeCoolingOff", component,
                            cci, chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeEconomy");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeEconomy", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeHoliday");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeHoliday", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeNight");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeNight", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeNotUsed");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeNotUsed", component, cci,
                            chan);

                        sSP = DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(
                            chan.ZoneName, chan.ZoneId, "SP_SUFFIX_Heating_ControlModeOff");
                        AddExtraZoneSPChannel(sSP, "digitalStrom.SP_SUFFIX_Heating_ControlModeOff", component, cci,
                            chan);
                    }
                }

                // Group keys are longs and are cast to int for the foundStuff check. The key is
                // the group ID; the dictionary value chan.Groups[id] goes into the name builders
                // and, through the helpers, into the Group column.
                foreach (long id in chan.Groups.Keys)
                {
                    int groupID = (int) id;
                    // foundStuff[chan.ZoneId] always exists here, because the zone key was added
                    // above for this channel or an earlier channel of the same zone.
                    if (!foundStuff[chan.ZoneId].Contains(groupID))
                    {
                        foundStuff[chan.ZoneId].Add(groupID);

                        // Group command SPs mirror the zone commands: save, call, call-out, undo,
                        // increase and decrease, each built from zone name, zone ID, group value
                        // and group ID.
                        string sSP = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            chan.Groups[id],
                            groupID, "_SAVE_SCENE");
                        AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixSaveScene", component, cci,
                            chan, groupID);

                        sSP = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            chan.Groups[id], groupID,
                            "_CALL_SCENE");
                        AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixCallScene", component, cci,
                            chan, groupID);

                        sSP = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            chan.Groups[id], groupID,
                            "_CALL_SCENE_OUT");
                        AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixCallSceneOut", component, cci, chan, groupID);

                        sSP = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            chan.Groups[id], groupID,
                            "_UNDO_SCENE");
                        AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixUndoScene", component, cci,
                            chan, groupID);

                        sSP = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            chan.Groups[id], groupID,
                            "_INCREASE");
                        AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixIncrease", component, cci,
                            chan, groupID);
                        
                        sSP = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(chan.ZoneName, chan.ZoneId,
                            chan.Groups[id], groupID,
                            "_DECREASE");
                        AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixDecrease", component, cci,
                            chan, groupID);

                        // Each new group is probed for 128 scene indices. Scene-name SPs are tried
                        // only for indices 0 to 63, so a group yields at most 64 name rows but up
                        // to 128 rows each for state, call and save. All of them go through
                        // AddExtraGroupSPChannel, which puts the group's dictionary value into the
                        // Group column.
                        if (component._Property_CreateSceneSps)
                        {
                            for (int i = 0; i < 128; i++)
                            {
                                if (i <= 63)
                                {
                                    sSP = DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[id], groupID, i);
                                    AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixSceneName", component, cci, chan, groupID);
                                }
                                
                                sSP = DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[id], groupID, i);
                                AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixSceneState", component, cci, chan, groupID);
                                
                                sSP = DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[id], groupID, i);
                                AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixCallScene", component, cci, chan, groupID);

                                sSP = DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[id], groupID, i);
                                AddExtraGroupSPChannel(sSP, "digitalStrom.SpSuffixSaveScene", component, cci, chan, groupID);
                            }
                        }
                    }

                    // Because groupID comes from the channel's own keys, this lookup finds the
                    // entry, and group holds that group's value for the device rows below. The
                    // device block therefore runs once per group: a device channel in two groups
                    // gets each device row twice, each time with a different Group value, and a
                    // channel with no groups gets no device rows.
                    chan.Groups.TryGetValue(groupID, out var group);

                    // Device SPs: on/off, increase, decrease, the scene commands, value and
                    // update-scene-values, plus consumption and power. Each name is built from the
                    // channel itself, so zone and group do not affect the internal name.
                    if (chan.ChannelType == ChannelTypes.Device)
                    {
                        string sSP =
                            DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_ON/OFF");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixOnOff", component, cci, chan, group);

                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_INCREASE");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixIncrease", component, cci, chan, group);
                        
                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_DECREASE");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixDecrease", component, cci, chan, group);
                        
                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_SAVE_SCENE");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixSaveScene", component, cci, chan, group);

                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_CALL_SCENE");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixCallScene", component, cci, chan, group);

                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_CALL_SCENE_OUT");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixCallSceneOut", component, cci, chan, group);

                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_UNDO_SCENE");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixUndoScene", component, cci, chan, group);

                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_VALUE");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixValue", component, cci, chan, group);
                        
                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_UPDATE_SCENE_VALUES");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixUpdateSceneValues", component, cci, chan, group);

                        // The angle SP is tried only when the channel's group keys include 2.
                        if (chan.Groups.ContainsKey(2))
                        {
                            sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_ANGLE");
                            AddExtraSPChannel(sSP, "digitalStrom.SpSuffixAngle", component, cci, chan, group);
                        }

                        // Consumption and power rows use their own resource keys for the
                        // translated label, just like the other device SPs.
                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_Consumption[kWh]");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixDeviceConsumption", component, cci, chan, group);

                        sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_Power[W]");
                        AddExtraSPChannel(sSP, "digitalStrom.SpSuffixDevicePower", component, cci, chan, group);

                        // Two rows per sensor index, a sensor value and an alternative. When
                        // SensorTypes has exactly NoOfSensors entries, indices whose type byte is
                        // 253 or 62 are skipped. For example, NoOfSensors 3 with types [a, 253, b]
                        // gives rows for indices 0 and 2. When the counts differ, every index is
                        // tried and the short-circuit keeps SensorTypes[i] from being read at all.
                        for (int i = 0; i < chan.NoOfSensors; i++)
                        {
                            if (chan.SensorTypes.Count != chan.NoOfSensors ||
                                (chan.SensorTypes[i] != 253 && chan.SensorTypes[i] != 62))
                            {
                                sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_Sensor_" + i.ToString());
                                AddExtraSPChannelSensorValue(sSP, i, "digitalStrom.SpSuffixDeviceSensor", component, cci, chan, group);

                                sSP = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(chan, "_SensorAlternative_" + i.ToString());
                                AddExtraSPChannelSensorValue(sSP, i, "digitalStrom.SpSuffixDeviceSensorAlternative", component, cci, chan, group);

                            }
                        }

                        // Device scene SPs use their own flag, separate from the zone and group
                        // scene flag, and probe indices 0 to 127 under three names each.
                        if (component._Property_CreateDeviceSpecificSceneSPs)
                        {
                            for (int i = 0; i < 128; i++)
                            {
                                sSP = DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(chan, i);
                                AddExtraDeviceSceneSPChannel(sSP, "SpecificScenesState", component, cci, chan, group);

                                sSP = DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(chan, i);
                                AddExtraDeviceSceneSPChannel(sSP, "CallSpecificScenes", component, cci, chan, group);

                                sSP = DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(chan, i);
                                AddExtraDeviceSceneSPChannel(sSP, "SaveSpecificScenes", component, cci, chan, group);
                            }
                        }
                    }
                }

                // Group-type channels (only non-zero zones reach here) get one sensor row. Its
                // sensor type is the first SensorTypes entry, or 0 when the list is empty. Its
                // Group column holds the first enumerated group key as text, or an empty string
                // when the channel has no groups.
                if (chan.ChannelType == ChannelTypes.Group)
                {
                    string sSP =
                        DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(chan, "_SpSuffixSensorValue");
                    byte sensorType1 = 0;
                    if (chan.SensorTypes.Count > 0)
                    {
                        sensorType1 = chan.SensorTypes[0];
                    }

                    // This sensor type text fills the SPType column and is also passed to
                    // TranslateDynSpName in the place where the other callers pass a resource key.
                    var sensorTypeString = component.GetSensorTypeString((DeviceSensorTypes) sensorType1);

                    int groupID = -1;
                    if (chan.Groups.Count > 0)
                    {
                        // ElementAt(0) takes the first key in the dictionary's enumeration order;
                        // the value is later written as plain text, not as the group's dictionary
                        // value.
                        groupID = (int) chan.Groups.ElementAt(0).Key;
                    }

                    string gIDs = "";
                    if (groupID != -1)
                    {
                        gIDs = groupID.ToString();
                    }

                    // The lookup is done inline here rather than through a helper, because this
                    // row's Group and SPType values differ from those the helpers write.
                    SharedProperty sp = component.GetSharedPropertyByInternalName(sSP);
                    if (sp != null)
                    {
                        cci.DPs.Rows.Add(TranslateDynSpName(sSP, sensorTypeString),
                            chan.ZoneName, chan.ZoneId, chan.DeviceName, chan.DeviceID,
                            gIDs, sensorTypeString, sp.SPID);
                    }
                }
            }


            // Each meter ID is tried for an energy SP and a consumption SP. Meter rows carry no
            // zone, device or group, so AddExtraMeterSP fills those columns with "n.a.", -1 and an
            // empty string.
            foreach (string meterDSUID in component._Property_Channels.Meters)
            {
                string sSP = DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meterDSUID, "_Energy");
                AddExtraMeterSP(sSP, "digitalStrom.SpSuffixMeterEnergy", component, cci);
                
                sSP = DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meterDSUID, "_Consumption");
                AddExtraMeterSP(sSP, "digitalStrom.SpSuffixMeterConsumption", component, cci);
            }

            // Walks all shared properties of the component through the non-generic enumerator and
            // lists only the static ones; the cast assumes every element is a SharedProperty.
            // These rows have no zone or device and carry "n.a." and -1.
            IEnumerator spEnumerator = component.GetSharedProperties();
            while (spEnumerator.MoveNext())
            {
                SharedProperty sp = (SharedProperty) spEnumerator.Current;
                if (sp.IsStatic)
                {
                    
                    // The display name comes from the lazy info list, keyed by SPID, so the list
                    // is built on the first static property found here.
                    string displayName = GetDisplayName(sp.SPID, lst);
                    
                    // SaveScene and CallScene are the only static names that get a translated Name
                    // and SPType. Any other static property shows its display name in both
                    // columns, which is "<Not found>" when the list has no entry for its SPID.
                    if (sp.Name == "SaveScene")
                    {
                        cci.DPs.Rows.Add(
                            TranslateDynSpName(displayName, "digitalStrom.SpSuffixSaveScene"),
                            "n.a.", -1, "n.a.", "n.a.",
                            "", PDRes.GetString("digitalStrom.SpSuffixSaveScene"),
                            sp.SPID);
                    }
                    else if (sp.Name == "CallScene")

                    {
                        cci.DPs.Rows.Add(
                            TranslateDynSpName(displayName, "digitalStrom.SpSuffixCallScene"),
                            "n.a.", -1, "n.a.", "n.a.",
                            "", PDRes.GetString("digitalStrom.SpSuffixCallScene"),
                            sp.SPID);
                    }
                    else
                    {
                        cci.DPs.Rows.Add(
                            displayName,
                            "n.a.", -1, "n.a.", "n.a.",
                            "", displayName,
                            sp.SPID);
                    }
                }
            }

            return cci;
        }

        /// <summary>
        /// Returns the display name of the first list entry whose SPID equals spid; reading
        /// lst.Value here is what creates the list on first use. The "&lt;Not found&gt;"
        /// placeholder is returned when no entry matches.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string displayName = "<Not found>";
            SharedPropertyInfo spi=lst.Value.Find(x => x.SPID == spid);
            if (spi!= null)
            {
                displayName = spi.DisplayName;
            }
            return displayName;
        }


        /// <summary>
        /// Adds a row for a user-defined action SP only if the component has a property of that
        /// internal name. The raw internal name, without translation, goes into the Name column.
        /// </summary>
        private static void AddExtraSPChannel_UserDefinedActions(string sSPName, string actionName,
            DigitalStromComponent component, ConnectionComponentInfo cci)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(sSPName, null, null, null, null, "User Defined Actions", actionName, sp.SPID);
            }
        }

        /// <summary>
        /// Same as the action helper, but the Group column holds the state category text and SPType
        /// holds the state name.
        /// </summary>
        private static void AddExtraSPChannel_UserDefinedStates(string sSPName, string stateName,
            DigitalStromComponent component, ConnectionComponentInfo cci)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(sSPName, null, null, null, null, "User Defined States", stateName, sp.SPID);
            }
        }

        /// <summary>
        /// Device-level row: zone and device values come from the channel, Group gets the value
        /// passed by the caller, and both Name and SPType use the translated suffix of
        /// suffixResKey.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, DigitalStromComponent component,
            ConnectionComponentInfo cci, DigitalStromChannel chan, string group)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey),
                    chan.ZoneName, chan.ZoneId, chan.DeviceName, chan.DeviceID,
                    group,
                    PDRes.GetString(suffixResKey),
                    sp.SPID);
            }
        }

        /// <summary>
        /// Like AddExtraSPChannel, but it appends the sensor index and type. For index 1 with a
        /// type byte that is a defined DeviceSensorTypes member, the Name ends with " 1 (" plus the
        /// component's text for that type plus ")". A byte that is not a defined member is shown as
        /// its number. SPType gets only the resource text plus the index.
        /// </summary>
        private static void AddExtraSPChannelSensorValue(string sSPName, int index, string suffixResKey,
            DigitalStromComponent component,
            ConnectionComponentInfo cci, DigitalStromChannel chan, string group)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            byte type = 0;
            string strSensorType = "";
            // When SensorTypes has no entry at this index, no type suffix is added. This happens
            // when the Create loop runs with a list whose length differs from NoOfSensors.
            if (chan.SensorTypes.Count > index)
            {
                type = chan.SensorTypes[index];
                bool isStrSensorType = Enum.IsDefined(typeof(DeviceSensorTypes), (int) type);
                if (isStrSensorType)
                {
                    DeviceSensorTypes deviceSensorType = (DeviceSensorTypes) type;
                    strSensorType = " (" + component.GetSensorTypeString(deviceSensorType) + ")";
                }
                else
                {
                    strSensorType = " (" + type + ")";
                }
            }

            if (sp != null)
            {
                cci.DPs.Rows.Add(
                    TranslateDynSpName(sSPName, suffixResKey) + " " + index.ToString() + strSensorType,
                    chan.ZoneName, chan.ZoneId, chan.DeviceName, chan.DeviceID,
                    group,
                    PDRes.GetString(suffixResKey) + " " + index.ToString(),
                    sp.SPID);
            }
        }


        /// <summary>
        /// Zone scene row: the Name is the internal name itself. Only the call and save folders
        /// replace their folder text with a localized part; state names stay unchanged. Replace
        /// changes every occurrence of that text, and SPType and the device fields are "n.a.".
        /// </summary>
        private static void AddExtraZoneSceneSPChannel(string sSPName, string folder, DigitalStromComponent component,
            ConnectionComponentInfo cci, DigitalStromChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                string action = sSPName;
                if (folder == "CallSpecificScenes")
                {
                    action = sSPName.Replace("CallSpecificScenes", PDRes.GetString("digitalStrom.SP_PartCallScenes"));
                }
                else if (folder == "SaveSpecificScenes")
                {
                    action = sSPName.Replace("SaveSpecificScenes", PDRes.GetString("digitalStrom.SP_PartSaveScenes"));
                }

                cci.DPs.Rows.Add(action,
                    chan.ZoneName, chan.ZoneId, "n.a.", "n.a.",
                    "",
                    "n.a.",
                    sp.SPID);
            }
        }

        /// <summary>
        /// Device scene row with the same renaming rule as the zone variant, but it also fills the
        /// device fields and the group value passed by the caller.
        /// </summary>
        private static void AddExtraDeviceSceneSPChannel(string sSPName, string folderPostfix,
            DigitalStromComponent component,
            ConnectionComponentInfo cci, DigitalStromChannel chan, string group)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                string action = sSPName;
                if (folderPostfix == "CallSpecificScenes")
                {
                    action = sSPName.Replace("CallSpecificScenes", PDRes.GetString("digitalStrom.SP_PartCallScenes"));
                }
                else if (folderPostfix == "SaveSpecificScenes")
                {
                    action = sSPName.Replace("SaveSpecificScenes", PDRes.GetString("digitalStrom.SP_PartSaveScenes"));
                }

                cci.DPs.Rows.Add(action,
                    chan.ZoneName, chan.ZoneId, chan.DeviceName, chan.DeviceID,
                    group, "n.a.", sp.SPID);
            }
        }


        /// <summary>
        /// Zone-level row: zone name and ID come from the channel, the device fields are "n.a." and
        /// the group is empty; the name and SPType are translated through suffixResKey.
        /// </summary>
        private static void AddExtraZoneSPChannel(string sSPName, string suffixResKey, DigitalStromComponent component,
            ConnectionComponentInfo cci, DigitalStromChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), chan.ZoneName,
                    chan.ZoneId, "n.a.", "n.a.",
                    "",
                    PDRes.GetString(suffixResKey),
                    sp.SPID);
            }
        }

        /// <summary>
        /// Meter row: it has no zone, device or group, so it uses "n.a.", -1 and an empty string.
        /// </summary>
        private static void AddExtraMeterSP(string sSPName, string suffixResKey, DigitalStromComponent component,
            ConnectionComponentInfo cci)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), "n.a.", -1, "n.a.", "n.a.",
                    "",
                    PDRes.GetString(suffixResKey),
                    sp.SPID);
            }
        }

        /// <summary>
        /// Group-level row: the Group column reads chan.Groups[groupId]. Callers pass a key taken
        /// from this channel's own dictionary, so the lookup finds an entry.
        /// </summary>
        private static void AddExtraGroupSPChannel(string sSPName, string suffixResKey,
            DigitalStromComponent component,
            ConnectionComponentInfo cci, DigitalStromChannel chan, int groupId)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), chan.ZoneName,
                    chan.ZoneId, "n.a.", "n.a.",
                    chan.Groups[groupId],
                    PDRes.GetString(suffixResKey),
                    sp.SPID);
            }
        }


        /// <summary>
        /// Keeps everything up to and including the last '#' of spName and appends the translated
        /// text for resKey. For example, "A#B#C" keeps "A#B#" and the resource text replaces "C".
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string newSPName;
            try
            {
                // With no '#', LastIndexOf returns -1 and Substring(0, -1) throws
                // ArgumentOutOfRangeException. A null spName throws as well. Both are caught
                // below, traced, and the untranslated name is returned, so a row is still added in
                // those cases.
                var indexOfHash = spName.LastIndexOf("#", StringComparison.Ordinal);
                newSPName = spName.Substring(0, indexOfHash) + "#";
                newSPName += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                newSPName = spName;
            }

            return newSPName;
        }
    }
}
