/*
 * Builds the connection description for a Koubachi component: a list of column definitions plus a
 * DataTable whose rows name the component's connectable shared properties. Create sets up seven
 * columns, then walks the component's channels. For each device or plant channel it passes a
 * series of per-channel property keys to AddExtraSPChannel, which adds rows only for properties
 * the component actually has. Plant rows are repeated once per device linked to the plant. Static
 * shared properties are added last, named through the lazily loaded SharedPropertyInfoList by
 * GetDisplayName. Every row array written here must follow the column order fixed at the start of
 * Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Sydefen.Resources;
using Sydefen.Component.Definitions.Communication;
using System.ComponentModel;
using System.ComponentModel.Design;
using CircuitCalculator;
using Sydefen.Exceptions;
using Sydefen.DataPackets.LayerCommunication;
using Sydefen.Definitions.Messages.Component;
using Sydefen.Component.Definitions.Configuration;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentUtils.Managers.Components;
using Sydefen.Definitions.Messages.Layer;
using Sydefen.Definitions.Custom.Components;
using Sydefen.Definitions.Custom.Configurations;
using Sydefen.Component.Definitions.Components.General;
using Sydefen.Layer.Communication.Definitions.Messages.Components;
using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Communication;
using Sydefen.DataPackets.ComponentCommunication;
using Sydefen.Component.Definitions.Resources;
using Sydefen.Definitions.Custom.Components.Communication;
using Sydefen.Component.Definitions.General;
using Sydefen.Component.Definitions.Components.Avr;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.CYTEZA.Datatypes;
using Sydefen.CYTEZA.Utils;
using Cyteza.Falcon;
using Sydefen.Definitions.Event;
using Sydefen.Definitions.Koubachi;
//using Sydefen.Common.Extensions; // holds nothing; a namespace Sydefen.Common would hide Sydefen.Definitions.Common from the components that name it as Common

namespace Sydefen.ComponentProvider.Components.Koubachi
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share nothing except the arguments passed
    /// in.
    /// </summary>
    public class KoubachiConnectionComponentInfoCreator
    {
        /// <summary>
        /// Returns a new ConnectionComponentInfo on each call. The lst value is only evaluated if
        /// at least one static shared property is found, because GetDisplayName is the only place
        /// that reads lst.Value. A component with no static properties never triggers loading of
        /// the info list.
        /// </summary>
        public static ConnectionComponentInfo Create(KoubachiComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // Create fills both the ColumnList and the DPs table of this fresh object; nothing is
            // reused between calls.
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Running column index: each ColumnInfo takes the next value, so the seven columns get
            // indices 0 through 6, in the same order as the DataColumns added beside them.
            // Inserting a column means shifting every later index and every object array passed to
            // Rows.Add below.
            int iCounter=0;

            // Each column is declared twice, once as a ColumnInfo in ColumnList and once as a
            // DataColumn in DPs, and the two must stay in step. This first column differs from the
            // next five only in its first flag being false.
            cci.ColumnList.Add(new ColumnInfo(iCounter++,Int32.MaxValue,DPTViewRes.DPTVIEW_NAME_NAME,false, true, true));
            // Column 0 holds the shown property name: the output of TranslateDynSPName for channel
            // rows, or of GetDisplayName for static rows.
            DataColumn dc_devname = new DataColumn();
            dc_devname.Caption= DPTViewRes.DPTVIEW_NAME_NAME;
            dc_devname.ColumnName = "Name";
            dc_devname.ReadOnly = true;
            dc_devname.DataType = typeof(string);
            cci.DPs.Columns.Add(dc_devname);

            // Column 1 holds the channel's own Name; static rows leave it empty.
            cci.ColumnList.Add(new ColumnInfo(iCounter++,Int32.MaxValue,DPTViewRes.DPTVIEW_KOUBACHI_CHANNEL_NAME,true, true, true));
            DataColumn dc_channelname = new DataColumn();
            dc_channelname.Caption= DPTViewRes.DPTVIEW_KOUBACHI_CHANNEL_NAME;
            dc_channelname.ColumnName = "ChannelName";
            dc_channelname.ReadOnly = true;
            dc_channelname.DataType = typeof(string);
            cci.DPs.Columns.Add(dc_channelname);

            // Column 2 holds the suffix text passed to AddExtraSPChannel as sExtraName, that is,
            // the PDRes string rather than the internal property name. Static rows leave it empty.
            cci.ColumnList.Add(new ColumnInfo(iCounter++,Int32.MaxValue,DPTViewRes.DPTVIEW_KOUBACHI_SPTYPE,true, true, true));
            DataColumn dc_sptype = new DataColumn();
            dc_sptype.Caption= DPTViewRes.DPTVIEW_KOUBACHI_SPTYPE;
            dc_sptype.ColumnName = "SpType";
            dc_sptype.ReadOnly = true;
            dc_sptype.DataType = typeof(string);
            cci.DPs.Columns.Add(dc_sptype);

            // Column 3 holds ChannelType.ToString(), so it stores the enum member name, such as
            // DEVICE or PLANT.
            cci.ColumnList.Add(new ColumnInfo(iCounter++,Int32.MaxValue,DPTViewRes.DPTVIEW_KOUBACHI_CHANNEL_TYPE,true, true, true));
            DataColumn dc_channeltype = new DataColumn();
            dc_channeltype.Caption= DPTViewRes.DPTVIEW_KOUBACHI_CHANNEL_TYPE;
            dc_channeltype.ColumnName = "ChannelType";
            dc_channeltype.ReadOnly = true;
            dc_channeltype.DataType = typeof(string);
            cci.DPs.Columns.Add(dc_channeltype);

            // Column 4 is typed string. Device rows put the channel's own DeviceId here. Plant
            // rows put one associated device ID per row, or an empty string when no device is
            // linked.
            cci.ColumnList.Add(new ColumnInfo(iCounter++, Int32.MaxValue, DPTViewRes.DPTVIEW_KOUBACHI_DEVICE_ID, true, true, true));
            DataColumn dc_channeldeviceid = new DataColumn();
            dc_channeldeviceid.Caption = DPTViewRes.DPTVIEW_KOUBACHI_DEVICE_ID;
            dc_channeldeviceid.ColumnName = "DeviceId";
            dc_channeldeviceid.ReadOnly = true;
            dc_channeldeviceid.DataType = typeof(string);
            cci.DPs.Columns.Add(dc_channeldeviceid);

            // Column 5 is Int64. Only plant rows store a real plant ID here; device rows and
            // static rows write 0.
            cci.ColumnList.Add(new ColumnInfo(iCounter++, Int32.MaxValue, DPTViewRes.DPTVIEW_KOUBACHI_PLANT_ID, true, true, true));
            DataColumn dc_channelplantid = new DataColumn();
            dc_channelplantid.Caption = DPTViewRes.DPTVIEW_KOUBACHI_PLANT_ID;
            dc_channelplantid.ColumnName = "PlantId";
            dc_channelplantid.ReadOnly = true;
            dc_channelplantid.DataType = typeof(Int64);
            cci.DPs.Columns.Add(dc_channelplantid);

            // Column 6 carries the SharedPropertyID itself and is the one value that ties a row
            // back to the component's property. Its ColumnInfo passes false for all three flags,
            // unlike the visible columns above.
            cci.ColumnList.Add(new ColumnInfo(iCounter++,Int32.MaxValue, "SPID", false, false, false));
            DataColumn dc_spid = new DataColumn();
            dc_spid.Caption= "SPID";
            dc_spid.ColumnName = "SPID";
            dc_spid.ReadOnly = true;
            dc_spid.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
            cci.DPs.Columns.Add(dc_spid);

            // Channels whose type is neither DEVICE nor PLANT match neither branch and add no
            // rows.
            foreach(KoubachiChannel channel in component._Property_Channels.Values)
            {
                if(channel.ChannelType == ChannelType.DEVICE)
                {
                    // Each pair of lines builds the internal shared-property name from the channel
                    // name, a fixed key and the channel type, then hands it to AddExtraSPChannel
                    // with the suffix text. That method silently skips names the component has no
                    // property for, so trying a key costs only a lookup. Every device channel is
                    // tried with these fourteen keys.
                    string sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevAssociatedSince", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_ASSOCIATED_SINCE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevId", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_ID"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevLastTransmission", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LAST_TRANSMISSION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevLightPollingInterval", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LIGHT_POLLING_INTERVAL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevLightReadingTime", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LIGHT_READING_TIME"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevLightSiValue", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LIGHT_SI_VALUE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevNextTransmission", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_NEXT_TRANSMISSION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevProductType", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_PRODUCT_TYPE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevSoilmoistureReadingTime", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOILMOISTURE_READING_TIME"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevSoilmoistureSiValue", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOILMOISTURE_SI_VALUE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevTemperaturePollingInterval", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_TEMPERATURE_POLLING_INTERVAL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevTemperatureReadingTime", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_TEMPERATURE_READING_TIME"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevTemperatureSiValue", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_TEMPERATURE_SI_VALUE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevVirtualBatteryLevel", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_VIRTUAL_BAT_LEVEL"));

                    // Product-dependent extras: S_1000_B adds the two soil-temperature keys, and
                    // CONNECTOR_ADDITIONAL_SENSOR adds those two plus two IR keys. A device
                    // channel is therefore tried with 14, 16 or 18 keys.
                    if(channel.ProductType == ProductType.S_1000_B ||
                       channel.ProductType == ProductType.CONNECTOR_ADDITIONAL_SENSOR)
                    {
                        sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevSoilTemperatureValue", channel.ChannelType);
                        AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOIL_TEMPERATURE_VALUE"));
                        sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevSoilTemperatureReadingTime", channel.ChannelType);
                        AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOIL_TEMPERATURE_READING_TIME"));
                        // Nested inside the soil-temperature branch, so the IR keys reach only
                        // CONNECTOR_ADDITIONAL_SENSOR and never S_1000_B.
                        if(channel.ProductType == ProductType.CONNECTOR_ADDITIONAL_SENSOR )
                        {
                            sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevIrValue", channel.ChannelType);
                            AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_IR_VALUE"));
                            sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DevIrReadingTime", channel.ChannelType);
                            AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_DEV_IR_READING_TIME"));
                        }
                    }
                }
                else if (channel.ChannelType == ChannelType.PLANT)
                {
                    // Plant channels are tried with seventy keys: the plant data keys first, then
                    // the Task keys. Each property found can yield several rows, one per device
                    // associated with this plant, as decided in AddExtraSPChannel.
                    string sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantCreated", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_CREATED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantDeviceAssociated", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_DEVICE_ASSOCIATED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantFertilizerId", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_FERTILIZER_ID"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantFertilizerType", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_FERTILIZER_TYPE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantId", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_ID"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantLastFertilizerAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_FERTILIZER_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantLastMistAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_MIST_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantLastPhoto", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_PHOTO"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantLastWaterAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_WATER_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantLocation", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LOACTION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantName", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NAME"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantNextFertilizerAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NEXT_FERTILIZER_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantNextMistAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NEXT_MIST_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantNextWaterAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NEXT_WATER_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantNote", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NOTE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantPlantTypeFamilyId", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_PLANTTYPE_FAMILYID"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantPotColor", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_POT_COLOR"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantPotColorHex", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_POT_COLOR_HEX"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantPotShape", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_POT_SHAPE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantUpdatedAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_UPDATED_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantUserId", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_USER_ID"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmCalibrationCheckPending", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_CAL_CHECK_PENDING"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmCalibrationInProgress", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_CAL_IN_PROGRESS"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmCalibrationStartPending", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_CAL_START_PENDING"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmFertilizerInstruction", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_FERTILIZER_INSTRUCTION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmFertilizerLevel", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_FERTILIZER_LEVEL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmFertilizerPending", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_FERTILIZER_PENDING"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLastCalibrationCheckAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LAST_CAL_CHECK_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLastWaterSource", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LAST_WATER_SOURCE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLightAdvice", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_ADVICE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLightAnalysingUntil", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_ANALYSING_UNTIL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLightHint", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_HINT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLightInstruction", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_INSTRUCTION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLightLevel", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_LEVEL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmLightPending", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_PENDING"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmMistInstruction", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_MIST_INSTRUCTION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmMistLevel", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_MIST_LEVEL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmMistPending", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_MIST_PENDING"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmNextCalibrationCheckAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_NEXT_CAL_CHECK_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmPreCalibrated", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_PRECAL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmTemperatureAdvice", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_ADVICE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmTemperatureAnalysingUntil", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_ANALYSING_UNTIL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmTemperatureHint", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_HINT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmTemperatureInstruction", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_INSTRUCTION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmTemperatureLevel", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_LEVEL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmTemperaturePending", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_PENDING"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmWateranalysingUntil", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_ANALYSING_UNTIL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmWaterCycle", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_CYCLE"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmWaterInstruction", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_INSTRUCTION"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmWaterLevel", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_LEVEL"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantVdmWaterPending", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_PENDING"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantWcdCalibrationCheckedAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_WCD_CAL_CHECKED_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantWcdCalibrationEndedAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_WCD_CAL_ENDED_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "PlantWcdCalibrationStartedAt", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_WCD_CAL_STARTED_AT"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskCalIsDry", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_IS_DRY"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskCalIsNotDry", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_IS_NOT_DRY"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskCalRestarted", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_RESTARTED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskCalWatered", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_WATERED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskFertilizeChanged", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_FERTILIZE_CHANGED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskFertilizePerformed", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_FERTILIZE_PERFORMED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskFertilizeSkipped", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_FERTILIZE_SKIPPED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskPutIntoLight", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_LIGHT_PUT_INTO_LIGHT_PERFORMED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskPutIntoShade", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_LIGHT_PUT_INTO_SHADE_PERFORMED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskMistChanged", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_MIST_CHANGED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskMistPerformed", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_MIST_PERFORMED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskMistSkipped", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_MIST_SKIPPED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskCoolPlant", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_TEMPERATURE_COOL_PLANT_PERFORMED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskHeatPlant", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_TEMPERATURE_HEAT_PLANT_PERFORMED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskWaterChanged", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_WATER_CHANGED"));
                    sCh = HelperFunctions.GetSpNameFromChannelName(channel.Name, "TaskWaterPerformed", channel.ChannelType);
                    AddExtraSPChannel(sCh, component, cci, channel, PDRes.GetString("Koubachi.SP_SUFFIX_TASK_WATER_PERFORMED"));
                }
            }

            // Second pass over all of the component's shared properties, independent of the
            // channels. Only static properties produce rows here, so the per-channel properties
            // appear only through the loop above.
            IEnumerator ienumerator = component.GetSharedProperties();
            while (ienumerator.MoveNext())
            {
                // The non-generic enumerator yields object, so this cast throws
                // InvalidCastException if an element is not a SharedProperty.
                SharedProperty sharedProperty = (SharedProperty)ienumerator.Current;
                if (sharedProperty.IsStatic)
                {
                    // The first call reaching here forces the Lazy list to load; later calls reuse
                    // the loaded value. An exception thrown while loading propagates out of
                    // Create.
                    string spName = GetDisplayName(sharedProperty.SPID, lst);
                    // Static rows have no channel. They write empty strings for channel name,
                    // suffix and type, and 0 for device and plant ID, keeping the seven-value
                    // column order.
                    cci.DPs.Rows.Add(new object[] { spName, "", "", "", 0, 0, sharedProperty.SPID });
                }
            }

            // Rows come out in insertion order: channel rows follow the enumeration order of the
            // channel collection, and static rows come after all of them.
            return cci;
        }

        /// <summary>
        /// Resolves a SharedPropertyID to the display name from the shared info list by matching
        /// the SPID field.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Fallback text used when the SPID has no entry, so a missing definition yields a
            // visible placeholder row instead of an exception.
            string result = "<Not found>";
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if(spi != null)
            {
                result = spi.DisplayName;
            }

            return result;
        }

        /// <summary>
        /// Adds zero, one or several rows for one internal property name on one channel. Create
        /// calls it only for DEVICE and PLANT channels, so the else branches here treat every
        /// non-device channel as a plant. sExtraName serves both as the SpType cell and as the
        /// suffix appended to the shown name.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, KoubachiComponent cmsc, ConnectionComponentInfo cci, KoubachiChannel chan, string sExtraName)
        {
            // Looks up the property by internal name. A null result means the component has no
            // property for this channel and key, and the method returns without adding anything.
            SharedProperty sp = cmsc.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // s0 is filled only for devices, while iPlantId and lst_s1 are filled only for
                // plants. The other kind keeps the defaults of empty string, 0 and an empty list.
                string s0 = "";
                long iPlantId = 0;
                List<string> lst_s1 = new List<string>();
                if (chan.ChannelType == ChannelType.DEVICE)
                {
                    // Device rows carry their own device ID. The plant ID stays 0, even though a
                    // device channel may list plant IDs.
                    s0 = chan.DeviceId.ToString();
                }
                else
                {
                    // This plant's ID is written into the PlantId column of every row produced for
                    // it.
                    iPlantId = chan.PlantId;
                    // Reverse lookup: collects every device channel whose PlantIds contains this
                    // plant's ID. The scan runs on each call, so for a plant channel it repeats
                    // once for every key tried.
                    foreach (KoubachiChannel cur in cmsc._Property_Channels.Values)
                    {
                        if (cur.ChannelType == ChannelType.DEVICE)
                        {
                            // The Contains check on lst_s1 drops duplicates when two device
                            // channels report the same DeviceId, so each device ID appears at most
                            // once per property. For example, plant 42 linked from devices "A",
                            // "B" and a second "A" gives lst_s1 = ["A", "B"].
                            if(cur.PlantIds.Contains(iPlantId) && !lst_s1.Contains(cur.DeviceId))
                            {
                                lst_s1.Add(cur.DeviceId);
                            }
                        }
                    }
                }
                if (chan.ChannelType == ChannelType.DEVICE)
                {
                    // One row per device property: shown name, channel name, suffix, "DEVICE",
                    // device ID, 0 and the SPID.
                    cci.DPs.Rows.Add(new object[] { TranslateDynSPName(sSPName, sExtraName), chan.Name, sExtraName, chan.ChannelType.ToString(), s0, 0, sp.SPID });
                }
                else
                {
                    // A plant with associated devices gets the same name, suffix and SPID repeated
                    // once per device, differing only in DeviceId. With lst_s1 = ["A", "B"] and
                    // plant 42, this gives two rows with DeviceId "A" and "B", both with PlantId
                    // 42.
                    if (lst_s1.Count > 0)
                    {
                        // Row order follows the order in which the device channels were enumerated
                        // above.
                        foreach (string curDevId in lst_s1)
                        {
                            cci.DPs.Rows.Add(new object[] { TranslateDynSPName(sSPName, sExtraName), chan.Name, sExtraName, chan.ChannelType.ToString(), curDevId, iPlantId, sp.SPID });
                        }
                    }
                    else
                    {
                        // A plant with no associated device still gets exactly one row, with an
                        // empty DeviceId, so its properties stay listed.
                        cci.DPs.Rows.Add(new object[] { TranslateDynSPName(sSPName, sExtraName), chan.Name, sExtraName, chan.ChannelType.ToString(), "", iPlantId, sp.SPID });
                    }
                }
            }
        }

        /// <summary>
        /// Builds the shown name by cutting the internal name at its last '#' and appending ResKey.
        /// Callers pass ResKey as the already resolved suffix text, not a resource key.
        /// </summary>
        private static string TranslateDynSPName(string SPName, string ResKey)
        {
            string tmp = string.Empty;
            try
            {
                // LastIndexOf keeps everything before the final '#': "a#b#c" keeps "a#b" before
                // the suffix is added. A '#' at index 0 leaves an empty prefix, so the result is
                // just the suffix.
                int iPos = SPName.LastIndexOf("#");
                if (iPos != -1)
                {
                    tmp = SPName.Substring(0, iPos);
                }
                else
                {
                    // With no '#' at all, the whole internal name is kept and the suffix is
                    // appended to it.
                    tmp = SPName;
                }
                // String concatenation treats a null ResKey as empty, so this line alone does not
                // throw.
                tmp = tmp + ResKey;
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a null SPName at LastIndexOf, is logged through
                // SimpleTrace. The untranslated name is then returned, which is null when SPName
                // was null.
                SimpleTrace.Error(ex.ToString());
                tmp = SPName;
            }
            return tmp;
        }     
    }
}
