/*
 * Builds a table of Phillips Hue shared properties for a component: one row per property that the
 * component actually has, tagged with the lamp, sensor, group or scene it belongs to. Create first
 * defines eleven columns twice, once as ColumnInfo entries and once as typed DataColumns, in the
 * same order. It then walks the component's channels, sensors, groups and scenes, asks the
 * component for each expected internal property name, and adds a row through one of the AddExtraSP
 * helpers when the property exists. Static shared properties are appended last, with their display
 * names looked up in the lazily built info list. Every row is positional, so its values must
 * follow the column order set up at the top of Create.
 */
using System;
using System.Data;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Resources;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    /// <summary>
    /// Stateless helper: all members are static and every call to Create builds and returns a fresh
    /// ConnectionComponentInfo.
    /// </summary>
    public class PhillipsHueConnectionComponentInfoCreator
    {
        #region Methods

        #region public

        /// <summary>
        /// Returns the filled info; lst is only evaluated if the component exposes at least one
        /// static shared property, so a component without static properties never forces the lazy
        /// list to be built.
        /// </summary>
        public static ConnectionComponentInfo Create(PhillipsHueComponent component, Lazy<SharedPropertyInfoList> lst)
        {

            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Post-incremented for every column, so the eleven ColumnInfo entries get positions 0
            // to 10 in the order they are added, matching the DataColumn order in DPs.
            int iPosition = 0;

            // Each column is registered twice, as a ColumnInfo describing it and as a DataColumn
            // in DPs; adding, removing or reordering a column means changing both and every
            // Rows.Add call, which fills cells purely by position.
            cci.ColumnList.Add(
                new ColumnInfo(iPosition++, int.MaxValue,
                    Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn column = new DataColumn();
            column.Caption = Resources.DPTViewRes.DPTVIEW_NAME_NAME;
            column.ColumnName = "Name";
            // ReadOnly only blocks later edits of a row; values passed to Rows.Add are still
            // stored when the row is created.
            column.ReadOnly = true;
            column.DataType = typeof(string);
            cci.DPs.Columns.Add(column);



            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNAME, true, true, true, null));
            DataColumn columnLightName = new DataColumn();
            columnLightName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNAME;
            columnLightName.ColumnName = "LightName";
            columnLightName.ReadOnly = true;
            columnLightName.DataType = typeof(string);
            cci.DPs.Columns.Add(columnLightName);


            // Number columns are typed int, so rows put -1 here when the row is not about a lamp;
            // a non-numeric value in this position would make Rows.Add throw.
            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNUMBER, true, true, true, null));
            DataColumn columnLightNumber = new DataColumn();
            columnLightNumber.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNUMBER;
            columnLightNumber.ColumnName = "LightNumber";
            columnLightNumber.ReadOnly = true;
            columnLightNumber.DataType = typeof(int);
            cci.DPs.Columns.Add(columnLightNumber);


            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNAME, true, true, true, null));
            DataColumn columnSensorName = new DataColumn();
            columnSensorName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNAME;
            columnSensorName.ColumnName = "SensorName";
            columnSensorName.ReadOnly = true;
            columnSensorName.DataType = typeof(string);
            cci.DPs.Columns.Add(columnSensorName);

            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNUMBER, true, true, true, null));
            DataColumn columnSensorNumber = new DataColumn();
            columnSensorNumber.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNUMBER;
            columnSensorNumber.ColumnName = "SensorNumber";
            columnSensorNumber.ReadOnly = true;
            columnSensorNumber.DataType = typeof(int);
            cci.DPs.Columns.Add(columnSensorNumber);

            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNAME, true, true, true, null));
            DataColumn columnGroupName = new DataColumn();
            columnGroupName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNAME;
            columnGroupName.ColumnName = "GroupName";
            columnGroupName.ReadOnly = true;
            columnGroupName.DataType = typeof(string);
            cci.DPs.Columns.Add(columnGroupName);

            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNUMBER, true, true, true, null));
            DataColumn columnGroupNumber = new DataColumn();
            columnGroupNumber.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNUMBER;
            columnGroupNumber.ColumnName = "GroupNumber";
            columnGroupNumber.ReadOnly = true;
            columnGroupNumber.DataType = typeof(int);
            cci.DPs.Columns.Add(columnGroupNumber);

            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENENAME, true, true, true, null));
            DataColumn columnSceneName = new DataColumn();
            columnSceneName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENENAME;
            columnSceneName.ColumnName = "SceneName";
            columnSceneName.ReadOnly = true;
            columnSceneName.DataType = typeof(string);
            cci.DPs.Columns.Add(columnSceneName);

            // SceneId is a string column, unlike the other id columns, so scene rows store the
            // scene's id text and the other rows store "n.a.".
            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENEID, true, true, true, null));
            DataColumn columnSceneId = new DataColumn();
            columnSceneId.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENEID;
            columnSceneId.ColumnName = "SceneId";
            columnSceneId.ReadOnly = true;
            columnSceneId.DataType = typeof(string);
            cci.DPs.Columns.Add(columnSceneId);

            cci.ColumnList.Add(new ColumnInfo(iPosition++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_DEVICETYPE, true, true, true, null));
            DataColumn columnType = new DataColumn();
            columnType.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_DEVICETYPE;
            columnType.ColumnName = "Type";
            columnType.ReadOnly = true;
            columnType.DataType = typeof(string);
            cci.DPs.Columns.Add(columnType);

            // The SPID column comes last and holds the SharedPropertyID each row refers to; it is
            // the only column whose three flags are all false.
            cci.ColumnList.Add(
                new ColumnInfo(iPosition++, int.MaxValue,
                    "SPID", false, false, false, null));
            DataColumn columnSPID = new DataColumn();
            columnSPID.Caption = "SPID";
            columnSPID.ColumnName = "SPID";
            columnSPID.ReadOnly = true;
            columnSPID.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(columnSPID);

            #region extra column rows
            // Per channel, 19 property names are always tried and 10 more only for colour-capable
            // channels; any name the component does not have is skipped inside AddExtraSPChannel,
            // so the row count can be smaller than the names tried.
            foreach (PhillipsHueChannel ch in component._Property_Channels.Values)
            {
                // The internal name is built from the channel name and a fixed suffix, while the
                // second argument is a resource key for the localized suffix shown in the Name
                // column.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "ONOFF"), "PhillipsHue.SPSuffix_OnOff", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "BRIGHTNESS"), "PhillipsHue.SPSuffix_Brightness", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampStateColorTemperature"), "PhillipsHue.SpNameSuffixLampStateColorTemperature", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SP_NAME_SUFFIX_ONOFF_STATUS"), "PhillipsHue.SPSuffix_OnOffState", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "BRIGHTNESS_STATUS"), "PhillipsHue.SPSuffix_BrightnessState", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampStateColorTemperature_Status"), "PhillipsHue.SpNameSuffixLampStateColorTemperatureState", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampStateAlert"), "PhillipsHue.SpNameSuffixLampStateAlert", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampStateLastEffect"), "PhillipsHue.SpNameSuffixLampStateLastEffect", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampStateColorMode"), "PhillipsHue.SpNameSuffixLampStateColorMode", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampStateReachable"), "PhillipsHue.SpNameSuffixLampStateReachable", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampType"), "PhillipsHue.SpNameSuffixLampType", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampCommonModelId"), "PhillipsHue.SpNameSuffixLampCommonModelId", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampCommonManufacturerName"), "PhillipsHue.SpNameSuffixLampCommonManufacturerName", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampCommonSwVersion"), "PhillipsHue.SpNameSuffixLampCommonSwVersion", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampCommonUniqueId"), "PhillipsHue.SpNameSuffixLampCommonUniqueId", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampAlertLSelect"), "PhillipsHue.SpNameSuffixLampAlertLSelect", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampAlertNone"), "PhillipsHue.SpNameSuffixLampAlertNone", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampAlertSelect"), "PhillipsHue.SpNameSuffixLampAlertSelect", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLampEffectColorloop"), "PhillipsHue.SpNameSuffixLampEffectColorloop", component, cci, ch);

                #region only if color is supported
                // Colour-related properties are looked up only when the channel reports colour
                // support; for other channels these names are never queried.
                if (ch.SupportColor)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "HUE"), "PhillipsHue.SPSuffix_Hue", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SATTURATION"), "PhillipsHue.SPSuffix_Saturation", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "Red"), "PhillipsHue.SPSuffix_Red", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "Green"), "PhillipsHue.SPSuffix_Green", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "Blue"), "PhillipsHue.SPSuffix_Blue", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "HUE_STATUS"), "PhillipsHue.SPSuffix_HueState", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SATTURATION_STATUS"), "PhillipsHue.SPSuffix_SaturationState", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "StatusRed"), "PhillipsHue.SPSuffix_RedState", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "StatusGreen"), "PhillipsHue.SPSuffix_GreenState", component, cci, ch);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "StatusBlue"), "PhillipsHue.SPSuffix_BlueState", component, cci, ch);
                }
                #endregion

            }

            // Each sensor gets at most one type-specific block from the if/else chain, then the
            // common model, manufacturer, software-version and unique-id properties unless its
            // type is Unknown.
            foreach (PhillipsHueSensor se in component._Property_Sensors.Values)
            {

                #region Sensor-type-Specific SPs

                // A sensor type matching none of these branches gets no type-specific rows but
                // still reaches the common block below.
                if (se.SensorType == SensorTypes.ZLLSwitch)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "TapButton1"), "PhillipsHue.SPSuffix_Tap1", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "TapButton2"), "PhillipsHue.SPSuffix_Tap2", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "TapButton3"), "PhillipsHue.SPSuffix_Tap3", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "TapButton4"), "PhillipsHue.SPSuffix_Tap4", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.ZLLDimmer)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorDimmswitchOnShortReleased"), "PhillipsHue.SpNameSuffixSensorDimmswitchOnShortReleased", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorDimmswitchOffShortReleased"), "PhillipsHue.SpNameSuffixSensorDimmswitchOffShortReleased", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorDimmswitchOnLongReleased"), "PhillipsHue.SpNameSuffixSensorDimmswitchOnLongReleased", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorDimmswitchOffLongReleased"), "PhillipsHue.SpNameSuffixSensorDimmswitchOffLongReleased", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "DimmSwitchButtonIncrease"), "PhillipsHue.SPSuffix_DimmSwitchIncrease", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "DimmSwitchButtonDecrease"), "PhillipsHue.SPSuffix_DimmSwitchDecrease", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "DimmSwitchBattery"), "PhillipsHue.SPSuffix_DimmSwitchBattery", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.ZLLPresence)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorZLLPresence_Sensitivity"), "PhillipsHue.SpNameSuffixSensorZLLPresence_Sensitivity", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorZLLPresence_SensitivityMax"), "PhillipsHue.SpNameSuffixSensorZLLPresence_SensitivityMax", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorZLLPresence_Presence"), "PhillipsHue.SpNameSuffixSensorZLLPresence_Presence", component, cci, se);                   
                }
                else if (se.SensorType == SensorTypes.ZLLTemperature)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorZLLTemperature_Temperature"), "PhillipsHue.SpNameSuffixSensorZLLTemperature_Temperature", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.ZLLLightLevel || se.SensorType == SensorTypes.ZGPSwitch)
                {
                    // Both ZLLLightLevel and ZGPSwitch sensors are looked up with the same three
                    // light-level property names.
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorLightLevel_LightLevel"), "PhillipsHue.SpNameSuffixSensorLightLevel_LightLevel", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorLightLevel_Dark"), "PhillipsHue.SpNameSuffixSensorLightLevel_Dark", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorLightLevel_Daylight"), "PhillipsHue.SpNameSuffixSensorLightLevel_Daylight", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.CLIPOpenClose)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCLIPOpenClose_Open"), "PhillipsHue.SpNameSuffixSensorCLIPOpenClose_Open", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.CLIPPresence)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCLIPPresence_Presence"), "PhillipsHue.SpNameSuffixSensorCLIPPresence_Presence", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.CLIPTemperature)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCLIPTemperature_Temperature"), "PhillipsHue.SpNameSuffixSensorCLIPTemperature_Temperature", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.CLIPHumidity)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCLIPHumidity_Humidity"), "PhillipsHue.SpNameSuffixSensorCLIPHumidity_Humidity", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.Daylight)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorDaylight_Daylight"), "PhillipsHue.SpNameSuffixSensorDaylight_Daylight", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.CLIPGenericFlag)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCLIPGenericFlag_Flag"), "PhillipsHue.SpNameSuffixSensorCLIPGenericFlag_Flag", component, cci, se);
                }
                else if (se.SensorType == SensorTypes.CLIPGenericStatus)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCLIPGenericStatus_Status"), "PhillipsHue.SpNameSuffixSensorCLIPGenericStatus_Status", component, cci, se);
                }
                #endregion

                #region Common
                // Unknown is the only type excluded here, so every other type, including ones with
                // no branch above, is checked for the four common properties.
                if (se.SensorType != SensorTypes.Unknown)
                {
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCommonModelId"), "PhillipsHue.SPSuffix_CommonModelId", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCommonManufacturerName"), "PhillipsHue.SPSuffix_CommonManufacturerName", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCommonSwVersion"), "PhillipsHue.SPSuffix_CommonSwVersion", component, cci, se);
                    AddExtraSPSensor(HelperFunctions.GetSpNameFromSensorName(se.Name, "SpNameSuffixSensorCommonUniqueId"), "PhillipsHue.SPSuffix_CommonUniqueId", component, cci, se);
                }
                #endregion

            }

            // Each group tries the same 29 property names; as with channels, only those the
            // component actually has produce rows.
            foreach (PhillipsHueGroup gr in component._Property_Groups.Values)
            {

                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsOnOff_"), "PhillipsHue.SPSuffix_OnOff", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsBrightness_"), "PhillipsHue.SPSuffix_Brightness", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsHue_"), "PhillipsHue.SPSuffix_Hue", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsSatturation_"), "PhillipsHue.SPSuffix_Saturation", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsRed_"), "PhillipsHue.SPSuffix_Red", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsGreen_"), "PhillipsHue.SPSuffix_Green", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsBlue_"), "PhillipsHue.SPSuffix_Blue", component, cci, gr);
                // Several group properties reuse the lamp resource keys, so the displayed suffix
                // for a group property can be the same text as for the lamp property.
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupStateColorTemperature"), "PhillipsHue.SpNameSuffixLampStateColorTemperature", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsOnOffState_"), "PhillipsHue.SPSuffix_OnOffState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsBrightnessState_"), "PhillipsHue.SPSuffix_BrightnessState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsHueState_"), "PhillipsHue.SPSuffix_HueState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsSatturationState_"), "PhillipsHue.SPSuffix_SaturationState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsRedState"), "PhillipsHue.SPSuffix_RedState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsGreenState"), "PhillipsHue.SPSuffix_GreenState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsBlueState"), "PhillipsHue.SPSuffix_BlueState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupStateColorTemperatureState"), "PhillipsHue.SpNameSuffixLampStateColorTemperatureState", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupStateAlert"), "PhillipsHue.SpNameSuffixLampStateAlert", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupStateLastEffect"), "PhillipsHue.SpNameSuffixLampStateLastEffect", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupStateColorMode"), "PhillipsHue.SpNameSuffixGroupStateColorMode", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupAlertLSelect"), "PhillipsHue.SpNameSuffixGroupAlertLSelect", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupAlertNone"), "PhillipsHue.SpNameSuffixGroupAlertNone", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupAlertSelect"), "PhillipsHue.SpNameSuffixGroupAlertSelect", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupEffectColorloop"), "PhillipsHue.SpNameSuffixGroupEffectColorloop", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsIncreaseBrightness"), "PhillipsHue.SpNameSuffixGroupsIncreaseBrightness", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsIncreaseHue"), "PhillipsHue.SpNameSuffixGroupsIncreaseHue", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupsIncreaseSatturation"), "PhillipsHue.SpNameSuffixGroupsIncreaseSatturation", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupName"), "PhillipsHue.SpNameSuffixGroupName", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupLights"), "PhillipsHue.SpNameSuffixGroupLights", component, cci, gr);
                AddExtraSPGroup(HelperFunctions.GetSpNameFromGroupName(gr.Name, "SpNameSuffixGroupType"), "PhillipsHue.SpNameSuffixGroupType", component, cci, gr);
            }

            // Scenes contribute at most one row each, for the scene-call property.
            foreach (PhillipsHueScene sc in component._Property_Scenes.Values)
            {
                AddExtraSPScene(HelperFunctions.GetSpNameFromSceneName(sc.Name, "SpNameSuffixSceneCall"), "PhillipsHue.SpNameSuffixSceneCall", component, cci, sc);
            }

            // Static shared properties are appended after all dynamic rows, so they always appear
            // at the end of the table.
            var enu = component.GetSharedProperties();
            while (enu.MoveNext())
            {
                // The enumerator's Current is cast to SharedProperty, so an element of another
                // type would throw InvalidCastException and stop Create.
                var shProp = (SharedProperty)enu.Current;
                if (shProp.IsStatic)
                {
                    // The display name comes from the info list rather than from a channel,
                    // sensor, group or scene, and falls back to "<Not found>" when the SPID is not
                    // listed.
                    var displayName = GetDisplayName(shProp.SPID, lst);
                    // Static rows have no owner, so every owner and Type cell gets "n.a." and
                    // every int cell -1, keeping all eleven values in column order.
                    cci.DPs.Rows.Add(displayName, "n.a.", -1, "n.a.", -1, "n.a.", -1, "n.a.", "n.a.", "n.a.", shProp.SPID);
                }
            }

            #endregion extra column rows

            // The returned info holds only the column definitions and the rows added above; no
            // further setup is done on it here.
            return cci;
        }

        #endregion public

        #region private

        /// <summary>
        /// This method find the proper display name. It will search the lst param.
        /// </summary>
        /// <param name="spidMemberValue">The SPID to search for</param>
        /// <param name="lst">The display text list</param>
        /// <returns>The display text</returns>
        private static string GetDisplayName(SharedPropertyID spidMemberValue, Lazy<SharedPropertyInfoList> lst)
        {
            // Fallback returned when lst has no entry for the SPID.
            string sRetVal = "<Not found>";

            // Reading lst.Value creates the list on the first call and reuses it afterwards; the
            // entry whose SPID equals the requested one supplies the display name.
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spidMemberValue);
            if (spi != null)
                sRetVal = spi.DisplayName;

            return sRetVal;
        }

        /// <summary>
        /// Adds an extra sp to the shared property A property sheet for better overview
        /// </summary>
        /// <param name="sSPName">internal name of the shared property</param>
        /// <param name="suffixResKey">resource key of the displayed suffix</param>
        /// <param name="component">the component</param>
        /// <param name="cci">the connection component info to fill</param>
        /// <param name="chan">the lamp channel</param>
        private static void AddExtraSPChannel(
            string sSPName, string suffixResKey,
            PhillipsHueComponent component,
            ConnectionComponentInfo cci,
            PhillipsHueChannel chan)
        {
            // A null result means the component has no property with this internal name, and the
            // lamp row is silently skipped.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // Lamp rows fill only the lamp name and number; the sensor, group and scene cells
                // get the "n.a." and -1 placeholders, and the Type cell gets the localized "Lamps"
                // text.
                cci.DPs.Rows.Add(
                    TranslateDynSpName(sSPName, suffixResKey),
                    chan.LampName, chan.Number,
                    "n.a.", -1,
                    "n.a.", -1,
                    "n.a.", "n.a.",
                    PDRes.GetString("PhillipsHue.Lamps"),
                    sp.SPID);
            }
        }

        /// <summary>
        /// Adds an extra sp to the shared property A property sheet for better overview
        /// </summary>
        /// <param name="sSPName">internal name of the shared property</param>
        /// <param name="suffixResKey">resource key of the displayed suffix</param>
        /// <param name="component">the component</param>
        /// <param name="cci">the connection component info to fill</param>
        /// <param name="sensor">the sensor</param>
        private static void AddExtraSPSensor(
            string sSPName, string suffixResKey,
            PhillipsHueComponent component,
            ConnectionComponentInfo cci,
            PhillipsHueSensor sensor)
        {
            // A null result means the component has no property with this internal name, and the
            // sensor row is silently skipped.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // Sensor rows leave the lamp cells as placeholders, fill the sensor name and
                // number in the third and fourth positions, and set Type to the localized
                // "Sensors" text.
                cci.DPs.Rows.Add(
                    TranslateDynSpName(sSPName, suffixResKey),
                    "n.a.", -1,
                    sensor.SensorName, sensor.Number,
                    "n.a.", -1,
                    "n.a.", "n.a.",
                    PDRes.GetString("PhillipsHue.Sensors"),
                    sp.SPID);
            }
        }

        /// <summary>
        /// Adds an extra sp to the shared property A property sheet for better overview
        /// </summary>
        /// <param name="sSPName">internal name of the shared property</param>
        /// <param name="suffixResKey">resource key of the displayed suffix</param>
        /// <param name="component">the component</param>
        /// <param name="cci">the connection component info to fill</param>
        /// <param name="group">the group</param>
        private static void AddExtraSPGroup(
            string sSPName, string suffixResKey,
            PhillipsHueComponent component,
            ConnectionComponentInfo cci,
            PhillipsHueGroup group)
        {
            // A null result means the component has no property with this internal name, and the
            // group row is silently skipped.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // Group rows fill only the fifth and sixth positions, the group name and number,
                // and set Type to the localized "Groups" text.
                cci.DPs.Rows.Add(
                    TranslateDynSpName(sSPName, suffixResKey),
                    "n.a.", -1,
                    "n.a.", -1,
                    group.GroupsName, group.Number,
                    "n.a.", "n.a.",
                    PDRes.GetString("PhillipsHue.Groups"),
                    sp.SPID);
            }
        }

        /// <summary>
        /// Adds an extra sp to the shared property A property sheet for better overview
        /// </summary>
        /// <param name="sSPName">internal name of the shared property</param>
        /// <param name="suffixResKey">resource key of the displayed suffix</param>
        /// <param name="component">the component</param>
        /// <param name="cci">the connection component info to fill</param>
        /// <param name="scene">the scene</param>
        private static void AddExtraSPScene(
            string sSPName, string suffixResKey,
            PhillipsHueComponent component,
            ConnectionComponentInfo cci,
            PhillipsHueScene scene)
        {
            // A null result means the component has no property with this internal name, and the
            // scene row is silently skipped.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // Scene rows put the scene name and its string id in the SceneName and SceneId
                // positions, leave all three int columns at -1, and set Type to the localized
                // "Scenes" text.
                cci.DPs.Rows.Add(
                    TranslateDynSpName(sSPName, suffixResKey),
                    "n.a.", -1,
                    "n.a.", -1,
                    "n.a.", -1,
                    scene.SceneName, scene.SceneId,
                    PDRes.GetString("PhillipsHue.Scenes"),
                    sp.SPID);
            }
        }

        /// <summary>
        /// translate resource key
        /// </summary>
        /// <param name="spName">spName</param>
        /// <param name="resKey">resKey</param>
        /// <returns>translated spName</returns>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string sTranslatedSpName;

            try
            {
                // $FHEM#fhem_Name#LAMPE_1 -> $FHEM#fhem_Name#On-Off
                int iIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
                // Keeps everything up to and including the last '#' and drops the part after it;
                // with no '#' in spName, LastIndexOf gives -1 and Substring(0, -1) throws, which
                // the catch below handles.
                sTranslatedSpName = spName.Substring(0, iIndex) + "#";
                // Appends the localized text for resKey in place of the dropped part, so the
                // prefix of the internal name is kept but the trailing segment becomes readable
                // text.
                sTranslatedSpName += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // Any failure, such as a name without '#' or a null name, is logged and the
                // untranslated internal name is used, so a bad name never stops the table from
                // being built.
                SimpleTrace.Error(ex.ToString());
                sTranslatedSpName = spName;
            }

            // Result is either the prefix plus the translated suffix, or spName unchanged if
            // translation failed.
            return sTranslatedSpName;
        }

        #endregion private

        #endregion

    }
}
