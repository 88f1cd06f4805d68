/*
 * Builds a ConnectionComponentInfo that lists the shared properties of a HomeConnect component as
 * rows of a six-column DataTable, so each can be shown with its device data, a readable
 * description and its SPID. Create first defines the columns. It then walks every channel. For
 * each state, setting, command, event, program and option the channel reports as supported, it
 * builds an internal property name and hands it to AddExtraSPChannel, either directly or through
 * AddProgramSps and AddOptionSps. AddExtraSPChannel appends a row only when the component really
 * has a property of that name, and resolves the description from resources with fallbacks. Static
 * properties are appended last, named through GetDisplayName from the lazily built
 * SharedPropertyInfoList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.HomeConnect;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    /// <summary>
    /// Has no fields and only static members, so every call works solely on the objects its caller
    /// passes in and keeps nothing between calls.
    /// </summary>
    public class HomeConnectConnectionComponentInfoCreator
    {
        /// <summary>
        /// Returns a new info object on each call; the component's channels and shared properties
        /// are only read, and all rows go into the local cci. lst.Value is read only when a static
        /// property is found, so the info list is never forced into existence for a component
        /// without static properties. A null component throws NullReferenceException when its
        /// channels are read.
        /// </summary>
        public static ConnectionComponentInfo Create(HomeConnectComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // DPs and ColumnList are used straight away, so the ConnectionComponentInfo
            // constructor must create both; rows go into DPs, while ColumnList only describes the
            // columns.
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // Postfix increments hand out 0 through 5, so each ColumnInfo's order index equals the
            // position of the DataColumn added just before it; inserting a column means inserting
            // its ColumnInfo at the same place and index.
            int nOrderIndex = 0;

            // The column order set here fixes the layout of every row:
            // DataRowCollection.Add(object[]) assigns values by position, so the arrays built in
            // AddExtraSPChannel and in the static-property loop must list SpName, DeviceName,
            // DeviceId, DeviceType, DatapointType and SPID in exactly this order.
            var pProp = new System.Data.DataColumn();
            pProp.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            pProp.ColumnName = "SpName";
            // ReadOnly only blocks edits to rows already in the table; values supplied when a row
            // is added are still accepted, so the Rows.Add calls below work on these columns.
            pProp.ReadOnly = true;
            // Type.GetType with the full name resolves to typeof(string); the other text columns
            // are typed the same way.
            pProp.DataType = System.Type.GetType("System.String");
            cci.DPs.Columns.Add(pProp);
            // The name column passes false as its first flag where the device columns pass true,
            // and the SPID column passes false for all three; int.MaxValue is passed the same way
            // for every column.
            cci.ColumnList.Add(new ColumnInfo(nOrderIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

            // pProp receives a fresh DataColumn for each column because a DataColumn can belong to
            // only one table and cannot be added twice.
            pProp = new System.Data.DataColumn();
            pProp.Caption = DPTViewRes.DPTVIEW_HOMECONNECT_DEVICENAME;
            pProp.ColumnName = "DeviceName";
            pProp.ReadOnly = true;
            pProp.DataType = System.Type.GetType("System.String");
            cci.DPs.Columns.Add(pProp);
            cci.ColumnList.Add(new ColumnInfo(nOrderIndex++, int.MaxValue, DPTViewRes.DPTVIEW_HOMECONNECT_DEVICENAME, true, true, true, null));

            pProp = new System.Data.DataColumn();
            pProp.Caption = DPTViewRes.DPTVIEW_HOMECONNECT_DEVICEID;
            pProp.ColumnName = "DeviceId";
            pProp.ReadOnly = true;
            pProp.DataType = System.Type.GetType("System.String");
            cci.DPs.Columns.Add(pProp);
            cci.ColumnList.Add(new ColumnInfo(nOrderIndex++, int.MaxValue, DPTViewRes.DPTVIEW_HOMECONNECT_DEVICEID, true, true, true, null));

            pProp = new System.Data.DataColumn();
            pProp.Caption = DPTViewRes.DPTVIEW_HOMECONNECT_DEVICETYPE;
            pProp.ColumnName = "DeviceType";
            pProp.ReadOnly = true;
            pProp.DataType = System.Type.GetType("System.String");
            cci.DPs.Columns.Add(pProp);
            cci.ColumnList.Add(new ColumnInfo(nOrderIndex++, int.MaxValue, DPTViewRes.DPTVIEW_HOMECONNECT_DEVICETYPE, true, true, true, null));

            // DatapointType holds the description that AddExtraSPChannel derives from resources or
            // from the raw suffix, not a type name; static rows put "n.a." here.
            pProp = new System.Data.DataColumn();
            pProp.Caption = DPTViewRes.DPTVIEW_HOMECONNECT_DATAPOINTTYPE;
            pProp.ColumnName = "DatapointType";
            pProp.ReadOnly = true;
            pProp.DataType = System.Type.GetType("System.String");
            cci.DPs.Columns.Add(pProp);
            cci.ColumnList.Add(new ColumnInfo(nOrderIndex++, int.MaxValue, DPTViewRes.DPTVIEW_HOMECONNECT_DATAPOINTTYPE, true, true, true, null));
            
            pProp = new System.Data.DataColumn();
            pProp.Caption = "SPID";
            pProp.ColumnName = "SPID";
            pProp.ReadOnly = true;
            // Typed as SharedPropertyID rather than string, so each row stores the property's id
            // value itself instead of a text form.
            pProp.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
            cci.DPs.Columns.Add(pProp);
            // SPID is registered last and uses its literal caption instead of a resource string.
            cci.ColumnList.Add(new ColumnInfo(nOrderIndex++, int.MaxValue, "SPID", false, false, false, null));

            // Rows are grouped per channel in the order this loop visits the channel collection.
            // Within a channel they follow the order online, states, settings, settings state,
            // commands, events, programs, options, and finally active-program progress. Any
            // candidate name the component lacks is dropped inside AddExtraSPChannel, so listing
            // an extra suffix costs only a lookup.
            foreach (HomeConnectChannel chan in component._Property_Channels.Values)
            {
                // Online has no Supports check, so the row appears whenever the component has a
                // property under this name; this call passes null where every other call passes a
                // group marker.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix_Online", null), component, cci, chan, "SpNameSuffix_Online");
                // Each state block tests the channel with SupportsState and builds the name with
                // the "<States>" marker. The same suffix then goes to AddExtraSPChannel, which
                // turns it into the resource key: "SpNameSuffix.State.Common.DoorState" becomes
                // "HomeConnect.SpNameSuffix_State_Common_DoorState".
                if (chan.SupportsState("SpNameSuffix.State.Common.BatteryChargingState"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.BatteryChargingState", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.BatteryChargingState");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.BatteryLevel"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.BatteryLevel", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.BatteryLevel");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.CameraState"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.CameraState", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.CameraState");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.ChargingConnection"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.ChargingConnection", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.ChargingConnection");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.DoorState"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.DoorState", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.DoorState");
                }
                // The Open, Closed and Locked checks are independent of the DoorState check above,
                // so a channel may get any combination of these rows, each under its own suffix
                // and description.
                if (chan.SupportsState("SpNameSuffix.State.Common.DoorState.Open"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.DoorState.Open", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.DoorState.Open");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.DoorState.Closed"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.DoorState.Closed", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.DoorState.Closed");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.DoorState.Locked"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.DoorState.Locked", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.DoorState.Locked");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.LocalControlActive"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.LocalControlActive", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.LocalControlActive");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.OperationState"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.OperationState", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.OperationState");
                }
                // These OperationState enum values are passed without the SpNameSuffix prefix, so
                // both the name lookup and the resource key use the raw enum text; Run, for
                // example, looks up "HomeConnect.BSH_Common_EnumType_OperationState_Run".
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.Aborting"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.Aborting", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.Aborting");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.ActionRequired"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.ActionRequired", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.ActionRequired");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.DelayedStart"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.DelayedStart", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.DelayedStart");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.Error"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.Error", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.Error");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.Finished"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.Finished", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.Finished");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.Inactive"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.Inactive", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.Inactive");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.Pause"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.Pause", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.Pause");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.Ready"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.Ready", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.Ready");
                }
                if (chan.SupportsState("BSH.Common.EnumType.OperationState.Run"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.EnumType.OperationState.Run", "<States>"), component, cci, chan, "BSH.Common.EnumType.OperationState.Run");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.RemoteControlActive"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.RemoteControlActive", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.RemoteControlActive");
                }
                if (chan.SupportsState("SpNameSuffix.State.Common.RemoteControlStartAllowed"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Common.RemoteControlStartAllowed", "<States>"), component, cci, chan, "SpNameSuffix.State.Common.RemoteControlStartAllowed");
                }
                // Appliance-specific oven and cleaning robot states follow the same pattern; a
                // channel that does not report them simply gets no row.
                if (chan.SupportsState("SpNameSuffix.State.Oven.CurrentCavityTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.Oven.CurrentCavityTemperature", "<States>"), component, cci, chan, "SpNameSuffix.State.Oven.CurrentCavityTemperature");
                }
                if (chan.SupportsState("SpNameSuffix.State.CleaningRobot.DustBoxInserted"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.CleaningRobot.DustBoxInserted", "<States>"), component, cci, chan, "SpNameSuffix.State.CleaningRobot.DustBoxInserted");
                }
                if (chan.SupportsState("SpNameSuffix.State.CleaningRobot.LastSelectedMap"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.CleaningRobot.LastSelectedMap", "<States>"), component, cci, chan, "SpNameSuffix.State.CleaningRobot.LastSelectedMap");
                }
                if (chan.SupportsState("SpNameSuffix.State.CleaningRobot.Lifted"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.CleaningRobot.Lifted", "<States>"), component, cci, chan, "SpNameSuffix.State.CleaningRobot.Lifted");
                }
                if (chan.SupportsState("SpNameSuffix.State.CleaningRobot.Lost"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<States>"), component, cci, chan, "SpNameSuffix.State.CleaningRobot.Lost");
                }
                // Settings are tested with SupportsSetting and named with the "<Settings>" marker
                // here. The same list is repeated further down with "<SettingsState>", so a
                // supported setting can produce two rows, one per marker. Both rows carry the same
                // description because they pass the same suffix.
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOn"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.PowerStateOn");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOff"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.PowerStateOff");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateStandby"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.TemperatureUnit"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit");
                }
                // Fridge, freezer, chiller and wine compartment setpoints each have their own
                // suffix, so every compartment a channel supports gets a separate row.
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.EcoMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.VacationMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.FreshMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<Settings>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode");
                }
                // NameOfMap1 to NameOfMap3 are checked one by one rather than in a loop, so
                // another map number needs its own block both here and in the "<SettingsState>"
                // list below.
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<Settings>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap");
                }
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<Settings>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1");
                }
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<Settings>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2");
                }
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<Settings>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3");
                }
                if (chan.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.Lighting"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<Settings>"), component, cci, chan, "SpNameSuffix.Cooking.Common.Setting.Lighting");
                }
                if (chan.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.LightingBrightness"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<Settings>"), component, cci, chan, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightColor"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<Settings>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor");
                }
                // Second pass over the settings, this time with the "<SettingsState>" marker.
                // PowerState itself appears only in this pass, while its On, Off and Standby
                // variants appear in both passes.
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerState"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.PowerState");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOn"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.PowerStateOn");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateOff"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.PowerStateOff");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.PowerStateStandby"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.TemperatureUnit"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.EcoMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.VacationMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode");
                }
                if (chan.SupportsSetting("SpNameSuffix.Refrigeration.Common.Setting.FreshMode"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode");
                }
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<SettingsState>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap");
                }
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<SettingsState>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1");
                }
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<SettingsState>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2");
                }
                if (chan.SupportsSetting("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<SettingsState>"), component, cci, chan, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3");
                }
                if (chan.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.Lighting"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Cooking.Common.Setting.Lighting");
                }
                if (chan.SupportsSetting("SpNameSuffix.Cooking.Common.Setting.LightingBrightness"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<SettingsState>"), component, cci, chan, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightColor"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor");
                }
                if (chan.SupportsSetting("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<SettingsState>"), component, cci, chan, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor");
                }
                // Commands are checked with SupportsCommand and named with the "<Commands>"
                // marker.
                if (chan.SupportsCommand("SpNameSuffix.BSH.Common.Command.PauseProgram"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Command.PauseProgram", "<Commands>"), component, cci, chan, "SpNameSuffix.BSH.Common.Command.PauseProgram");
                }
                if (chan.SupportsCommand("SpNameSuffix.BSH.Common.Command.ResumeProgram"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffix.BSH.Common.Command.ResumeProgram", "<Commands>"), component, cci, chan, "SpNameSuffix.BSH.Common.Command.ResumeProgram");
                }
                // Events reuse SupportsCommand for the check but take the "<Events>" marker, and
                // their suffixes carry no SpNameSuffix prefix, so the resource key is built from
                // the raw event key.
                if (chan.SupportsCommand("BSH.Common.Event.ProgramAborted"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.Event.ProgramAborted", "<Events>"), component, cci, chan, "BSH.Common.Event.ProgramAborted");
                }
                if (chan.SupportsCommand("BSH.Common.Event.ProgramFinished"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.Event.ProgramFinished", "<Events>"), component, cci, chan, "BSH.Common.Event.ProgramFinished");
                }
                if (chan.SupportsCommand("BSH.Common.Event.AlarmClockElapsed"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.Event.AlarmClockElapsed", "<Events>"), component, cci, chan, "BSH.Common.Event.AlarmClockElapsed");
                }
                if (chan.SupportsCommand("Cooking.Oven.Event.PreheatFinished"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "Cooking.Oven.Event.PreheatFinished", "<Events>"), component, cci, chan, "Cooking.Oven.Event.PreheatFinished");
                }
                if (chan.SupportsCommand("ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty", "<Events>"), component, cci, chan, "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty");
                }
                if (chan.SupportsCommand("ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty", "<Events>"), component, cci, chan, "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty");
                }
                if (chan.SupportsCommand("ConsumerProducts.CoffeeMaker.Event.DripTrayFull"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "ConsumerProducts.CoffeeMaker.Event.DripTrayFull", "<Events>"), component, cci, chan, "ConsumerProducts.CoffeeMaker.Event.DripTrayFull");
                }
                if (chan.SupportsCommand("Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer", "<Events>"), component, cci, chan, "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer");
                }
                if (chan.SupportsCommand("Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator", "<Events>"), component, cci, chan, "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator");
                }
                if (chan.SupportsCommand("Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer", "<Events>"), component, cci, chan, "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer");
                }
                if (chan.SupportsCommand("ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter", "<Events>"), component, cci, chan, "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter");
                }
                if (chan.SupportsCommand("ConsumerProducts.CleaningRobot.Event.RobotIsStuck"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "ConsumerProducts.CleaningRobot.Event.RobotIsStuck", "<Events>"), component, cci, chan, "ConsumerProducts.CleaningRobot.Event.RobotIsStuck");
                }
                if (chan.SupportsCommand("ConsumerProducts.CleaningRobot.Event.DockingStationNotFound"))
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound", "<Events>"), component, cci, chan, "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound");
                }
                // The program, direct option, option key and option value lists come from
                // SharedPropertyNames. Each entry is tried against the channel, and entries the
                // channel lacks add nothing.
                foreach (string sSPNameSuffix in SharedPropertyNames.ProgramSpNames)
                {
                    AddProgramSps(component, cci, chan, sSPNameSuffix);
                }
                // Only direct options pass true and so get the extra _MIN and _MAX rows; option
                // keys and option values below pass false.
                foreach (string sSPNameSuffix in SharedPropertyNames.DirectOptionSpNames)
                {
                    AddOptionSps(component, cci, chan, sSPNameSuffix, true);
                }
                foreach (string sSPNameSuffix in SharedPropertyNames.OptionKeysSpNames)
                {
                    AddOptionSps(component, cci, chan, sSPNameSuffix, false);
                }
                foreach (string sSPNameSuffix in SharedPropertyNames.OptionValuesSpNames)
                {
                    AddOptionSps(component, cci, chan, sSPNameSuffix, false);
                }
                // Progress, elapsed time, remaining time and duration under "<ActivePrograms>" are
                // added without any Supports check, so they appear only where the component holds
                // a property of that name. AddExtraSPChannel replaces hyphens as well as dots, so
                // the "-ProgState" part becomes "_ProgState" in the resource key.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.Option.ProgramProgress-ProgState", "<ActivePrograms>"), component, cci, chan, "BSH.Common.Option.ProgramProgress-ProgState");
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.Option.ElapsedProgramTime-ProgState", "<ActivePrograms>"), component, cci, chan, "BSH.Common.Option.ElapsedProgramTime-ProgState");
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.Option.RemainingProgramTime-ProgState", "<ActivePrograms>"), component, cci, chan, "BSH.Common.Option.RemainingProgramTime-ProgState");
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "BSH.Common.Option.Duration-ProgState", "<ActivePrograms>"), component, cci, chan, "BSH.Common.Option.Duration-ProgState");
            }

            // Add static channels

            System.Collections.IEnumerator enumSps = component.GetSharedProperties();
            // GetSharedProperties returns a non-generic enumerator, so each Current is cast to
            // SharedProperty; an element of another type would throw InvalidCastException here.
            while (enumSps.MoveNext())
            {
                SharedProperty sp = (SharedProperty)enumSps.Current;
                // Only static properties are added in this loop; they have no channel, so the four
                // device and description columns get "n.a.".
                if (sp.IsStatic)
                {
                    // Static rows show the display name from the info list, or "<Not found>",
                    // whereas channel rows show the internal name that was used for the lookup.
                    string sSPName = GetDisplayName(sp.SPID, lst);
                    // Six values in column order, with SPID kept as the SharedPropertyID object to
                    // match the column type.
                    cci.DPs.Rows.Add(new object[] { sSPName, "n.a.", "n.a.", "n.a.", "n.a.", sp.SPID });
                }
            }
            
            // Rows come back in insertion order: all channel rows grouped by channel, then the
            // static rows.
            return cci;
        }

        /// <summary>
        /// Adds up to six rows for one program suffix, one per program group marker, but only when
        /// the channel's Programms map has that suffix as a key. Each row is still dropped if the
        /// component has no property under the built name. All six calls pass the same suffix, so
        /// the rows share one description.
        /// </summary>
        public static void AddProgramSps(HomeConnectComponent component, ConnectionComponentInfo cci, HomeConnectChannel ch, string spsuffix)
        {
            // When the channel has no such program, none of the six names is even tried.
            if (ch.Programms.ContainsKey(spsuffix))
            {
                // The four list markers come first, then "<ProgramsSelect>" and "<ProgramsStart>",
                // and the rows keep that order in the table.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<SelectablePrograms>"), component, cci, ch, spsuffix);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<StartablePrograms>"), component, cci, ch, spsuffix);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ActivePrograms>"), component, cci, ch, spsuffix);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<SelectedPrograms>"), component, cci, ch, spsuffix);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramsSelect>"), component, cci, ch, spsuffix);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramsStart>"), component, cci, ch, spsuffix);
            }
        }

        /// <summary>
        /// Adds the rows for one program option suffix, and does nothing when SupportsProgramOption
        /// is false. The part after the last '#' is matched against known option keys to decide
        /// whether the ProgramOptions and ProgramOptionsAvailable rows are tried. The
        /// ProgramOptionsState row is always tried, and addMinMax adds the _MIN and _MAX rows.
        /// </summary>
        public static void AddOptionSps(HomeConnectComponent component, ConnectionComponentInfo cci, HomeConnectChannel ch, string spsuffix, bool addMinMax)
        {
            if (ch.SupportsProgramOption(spsuffix))
            {
                System.Type valueType = typeof(bool);
                System.Type spType = typeof(object);
                // LastIndexOf returns -1 when there is no '#'; after the increment below that
                // becomes 0, which the nIndex > 0 test reads as no prefix, so the whole suffix is
                // kept. Example: "P#BSH.Common.Option.Duration" gives 1, then 2, and Substring(2,
                // 26) yields "BSH.Common.Option.Duration".
                int nIndex = spsuffix.LastIndexOf("#");
                string sOption = spsuffix;
                nIndex++;
                // A '#' in the last position makes nIndex equal to the length, and Substring then
                // returns an empty string, which matches no branch below and keeps the default
                // flags.
                if (nIndex > 0)
                {
                    sOption = spsuffix.Substring(nIndex, spsuffix.Length - nIndex);
                }
                // These defaults apply to an option that matches no branch and does not contain
                // ".Option.": the ProgramOptions row is tried but ProgramOptionsAvailable is not.
                // Each option named below keeps ProgramOptions and also turns on
                // ProgramOptionsAvailable.
                bool bValueInProgramOptions = true;
                bool bHasAdditionalValues = false;
                // Coffee Maker
                if (sOption.Equals("ConsumerProducts.CoffeeMaker.Option.FillQuantity"))
                {
                    // FillQuantity and the common timing and temperature options set both flags
                    // the same way, so they get the ProgramOptions and ProgramOptionsAvailable
                    // rows.
                    valueType = spType = typeof(int);
                    bHasAdditionalValues = true;
                }
                // Common
                else if (sOption.Equals("BSH.Common.Option.StartInRelative"))
                {
                    valueType = spType = typeof(int);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("Cooking.Oven.Option.SetpointTemperature"))
                {
                    valueType = spType = typeof(int);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("BSH.Common.Option.Duration"))
                {
                    valueType = spType = typeof(int);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("BSH.Common.Option.FinishInRelative"))
                {
                    valueType = spType = typeof(int);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("Cooking.Oven.Option.FastPreHeat"))
                {
                    // FastPreHeat and the dishwasher and hood options end with the same flags as
                    // the options above; only the ".Option." catch-all below leads to a different
                    // set of rows.
                    valueType = spType = typeof(bool);
                    bHasAdditionalValues = true; 
                }
                // Dishcare
                else if (sOption.Equals("Dishcare.Dishwasher.Option.BrillianceDry"))
                {
                    valueType = spType = typeof(bool);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("Dishcare.Dishwasher.Option.HygienePlus"))
                {
                    valueType = spType = typeof(bool);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("Dishcare.Dishwasher.Option.IntensivZone"))
                {
                    valueType = spType = typeof(bool);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("Dishcare.Dishwasher.Option.VarioSpeedPlus"))
                {
                    valueType = spType = typeof(bool);
                    bHasAdditionalValues = true;
                }
                else if (sOption.Equals("Cooking.Common.Option.Hood.Boost"))
                {
                    valueType = spType = typeof(bool);
                    bHasAdditionalValues = true;
                }
                // string based
                else if (sOption.Contains(".Option."))
                {
                    // Any other key containing ".Option." counts as text-valued, so its
                    // ProgramOptions row is not tried and only the state and available rows are.
                    // The named options are tested first, so the order of these branches decides
                    // which rule a key falls under.
                    valueType = typeof(string);
                    bValueInProgramOptions = false;
                    bHasAdditionalValues = true;
                }

                // The ProgramOptionsState row is tried for every supported option, whatever the
                // flags say.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptionsState>"), component, cci, ch, spsuffix);
                // Skipped only for text options from the ".Option." branch.
                if (bValueInProgramOptions)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptions>"), component, cci, ch, spsuffix);
                }
                // Tried for every option matched by a branch above, whether numeric, boolean or
                // text; only options that fall through every branch skip it.
                if (bHasAdditionalValues)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptionsAvailable>"), component, cci, ch, spsuffix);
                }
                if (addMinMax)
                {
                    // The _MIN and _MAX names use the "<ProgramOptions>" marker, but the plain
                    // suffix is passed for the description, so both rows carry the option's own
                    // description rather than one naming the bound.
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix + "_MIN", "<ProgramOptions>"), component, cci, ch, spsuffix);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix + "_MAX", "<ProgramOptions>"), component, cci, ch, spsuffix);
                }
            }
        }

        /// <summary>
        /// Returns the display name for an SPID from the info list, or "&lt;Not found&gt;" when no
        /// entry matches. Reading lst.Value builds the list on first use, and later calls reuse the
        /// same instance.
        /// </summary>
        private static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sData = "<Not found>";

            // SPIDs are compared with ==, so the match depends on how SharedPropertyID defines
            // that operator.
            SharedPropertyInfo info = lst.Value.Find(x => { return x.SPID == spid; });
            // When Find yields null, the placeholder text is kept.
            if (info != null)
            {
                sData = info.DisplayName;
            }

            return sData;
        }

        /// <summary>
        /// Appends one row for sSPName if the component has a shared property with that internal
        /// name, and does nothing otherwise. Every caller relies on this silent skip instead of
        /// checking names itself. spNameSuffix only feeds the description column, through resource
        /// lookups with two fallbacks.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, HomeConnectComponent component, ConnectionComponentInfo cci, 
                                              HomeConnectChannel chan, string spNameSuffix)
        {
            // A null result is the only reason a candidate is dropped; nothing here checks whether
            // the table already holds the name, so two calls with the same name add two rows.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // The whole suffix is tried first as a resource key, with both dots and hyphens
                // turned into underscores: "BSH.Common.Option.Duration-ProgState" looks up
                // "HomeConnect.BSH_Common_Option_Duration_ProgState".
                string sDescription = PDRes.GetString("HomeConnect." + spNameSuffix.Replace(".", "_").Replace("-", "_"));
                if (string.IsNullOrEmpty(sDescription))
                {
                    // Fallback for compound suffixes: starting empty means the '#' separator is
                    // only placed between parts that were found.
                    sDescription = "";
                    if (spNameSuffix.Contains("#"))
                    {
                        // Each '#'-separated part is looked up on its own, with dots replaced but
                        // hyphens kept. For "A.B#C.D" the keys are "HomeConnect.A_B" and
                        // "HomeConnect.C_D". If both resolve, to X and Y, the description is
                        // "X#Y"; if only the second resolves, it is just "Y".
                        var arrSplit = spNameSuffix.Split('#');
                        foreach (var suffix in arrSplit)
                        {
                            var sTemp = PDRes.GetString("HomeConnect." + suffix.Replace(".", "_"));
                            if (!string.IsNullOrEmpty(sTemp))
                            {
                                if (!string.IsNullOrEmpty(sDescription))
                                {
                                    sDescription += "#";
                                }
                                sDescription += sTemp;
                            }
                        }
                    }
                }
                // If no resource matched, the raw suffix is shown, so the DatapointType column is
                // never empty for a non-empty suffix.
                if (string.IsNullOrEmpty(sDescription))
                {
                    sDescription = spNameSuffix;
                }
                // Device name, id and type come from the channel and are the same for every row of
                // that channel; the values follow the column order set up in Create.
                cci.DPs.Rows.Add(new object[] { sSPName, chan.DeviceName, chan.DeviceId, chan.DeviceType, sDescription, sp.SPID });
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' of spName and replaces the rest with
        /// the resource text for resKey: "X#Y" with a resource text of "Z" gives "X#Z". Any
        /// exception, including the one Substring throws for index -1 when there is no '#', is
        /// traced and the name is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string sTranslated;
            try
            {
                // Ordinal comparison makes the search a plain character match, independent of the
                // current culture.
                var nIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
                sTranslated = spName.Substring(0, nIndex) + "#";
                // If the resource lookup yields null, the concatenation adds nothing and the
                // result ends in the '#'.
                sTranslated += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // The full exception text goes to the trace; the caller never sees the failure,
                // only the untranslated name.
                SimpleTrace.Error(ex.ToString());
                sTranslated = spName;
            }

            return sTranslated;
        }
    }
}
