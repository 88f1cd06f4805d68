/*
 * Builds the datapoint table for a Tesla energy component's connection as a
 * ConnectionComponentInfo. Its ColumnList and its DPs DataTable first get three matching columns:
 * Name, DeviceId and SPID. Create then walks every channel and looks up, for a fixed list of
 * suffixes, the shared property whose internal name is "<channel name>#_<suffix>". Each property
 * found becomes a row through AddExtraSPChannel, named by TranslateDynSPName as the channel name
 * plus a localized resource string. Last, every static shared property of the component is added
 * with its display name from the lazy info list and an empty device id. Rows are added only after
 * the columns exist and must supply values in column order.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.TeslaEnergy;

namespace Sydefen.ComponentProvider.Components.TeslaEnergy
{
    /// <summary>
    /// Holds no state: all members are static, and each call to Create builds a new result only
    /// from its arguments.
    /// </summary>
    public class TeslaEnergyConnectionComponentInfoCreator
    {
        /// <summary>
        /// Columns are defined before any row because DataTable rows are positional: each object[]
        /// added later maps to Name, DeviceId and SPID in that order. The lazy info list is forced
        /// (lst.Value) only inside GetDisplayName, which runs only for static shared properties. A
        /// component with no static property therefore never builds that list.
        /// </summary>
        public static ConnectionComponentInfo Create(TeslaEnergyComponent TeslaEnergyc, Lazy<SharedPropertyInfoList> lst)
        {
            // ColumnList and DPs are used here without being created, so the constructor must
            // supply both non-null.
            ConnectionComponentInfo item = new ConnectionComponentInfo();

            #region Columns

            // Each ColumnInfo is paired with the DataColumn added right after it, and its first
            // argument (0, 1, 2) matches that column's position in DPs. Adding, removing or
            // reordering a column means changing the ColumnInfo list, the DataColumns and every
            // object[] row below together.
            item.ColumnList.Add(new ColumnInfo(0, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            // This is a read-only string column for the row's display name. Its caption reuses the
            // resource text given to the ColumnInfo above, so both header definitions match.
            DataColumn NameColumn = new DataColumn();
            NameColumn.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            NameColumn.ColumnName = "Name";
            NameColumn.ReadOnly = true;
            NameColumn.DataType = typeof(string);
            item.DPs.Columns.Add(NameColumn);

            // Holds the device id of the channel a row came from. The static shared properties
            // added at the end put an empty string here.
            item.ColumnList.Add(new ColumnInfo(1, int.MaxValue, DPTViewRes.DPTVIEW_CMS_DEVICE_ID, false, true, true, null));
            DataColumn DeviceIdColumn = new DataColumn();
            DeviceIdColumn.Caption = DPTViewRes.DPTVIEW_CMS_DEVICE_ID;
            DeviceIdColumn.ColumnName = "DeviceId";
            DeviceIdColumn.ReadOnly = true;
            DeviceIdColumn.DataType = typeof(string);
            item.DPs.Columns.Add(DeviceIdColumn);

            // The SPID column takes a literal caption instead of a resource string. Its three
            // boolean flags are all false, where the Name and DeviceId columns pass false, true,
            // true.
            item.ColumnList.Add(new ColumnInfo(2, int.MaxValue, "SPID", false, false, false, null));
            DataColumn SPIDColumn = new DataColumn();
            SPIDColumn.Caption = "SPID";
            SPIDColumn.ColumnName = "SPID";
            SPIDColumn.ReadOnly = true;
            // The column is typed as SharedPropertyID, so every row must supply an SPID value of
            // that type.
            SPIDColumn.DataType = typeof(SharedPropertyID);
            item.DPs.Columns.Add(SPIDColumn);

            #endregion


            // Each channel gets one block of rows, in the order the Values collection enumerates;
            // within a block, rows follow the order of the calls below. Every channel tries the
            // same suffixes. Each suffix is joined to the channel name with the "#_" separator
            // that TranslateDynSPName later splits on. Each resource key is "TeslaEnergy." plus
            // the same suffix without the "#_".
            foreach (TeslaEnergyChannel channel in TeslaEnergyc._Property_Channels.Values)
            {
                //Config
                AddExtraSPChannel(channel.Name + "#_Config_ProtocolVersion", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_ProtocolVersion"));
                // GetSharedPropertyByInternalName matches the built name exactly. A suffix spelled
                // even slightly differently from the name the component registered gives no row
                // and no error, so change a suffix and its resource key only together with the
                // registered name.
                AddExtraSPChannel(channel.Name + "#_Config_NumBlocks", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_NumBlocks"));
                AddExtraSPChannel(channel.Name + "#_Config_FirmwareVersion", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_FirmwareVersion"));
                AddExtraSPChannel(channel.Name + "#_Config_Serial", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_Serial"));
                AddExtraSPChannel(channel.Name + "#_Config_NumBatMeters", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_NumBatMeters"));
                AddExtraSPChannel(channel.Name + "#_Config_NumSiteMeters", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_NumSiteMeters"));
                AddExtraSPChannel(channel.Name + "#_Config_NumGenMeters", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_NumGenMeters"));
                AddExtraSPChannel(channel.Name + "#_Config_NumLoadMeters", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_NumLoadMeters"));
                AddExtraSPChannel(channel.Name + "#_Config_NumBusMeters", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_NumBusMeters"));
                AddExtraSPChannel(channel.Name + "#_Config_MaxChargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_MaxChargePower"));
                AddExtraSPChannel(channel.Name + "#_Config_MaxDischargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_MaxDischargePower"));
                AddExtraSPChannel(channel.Name + "#_Config_MaxApparentPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_MaxApparentPower"));
                AddExtraSPChannel(channel.Name + "#_Config_Energs", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Config_Energs"));
                // The Status_ suffixes come right after the Config_ ones, so each channel's rows
                // show Config entries first, then Status entries, then the meter groups.
                AddExtraSPChannel(channel.Name + "#_Status_CommandSource", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_CommandSource"));
                AddExtraSPChannel(channel.Name + "#_Status_BatteryTargetP", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_BatteryTargetP"));
                AddExtraSPChannel(channel.Name + "#_Status_BatteryTargetQ", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_BatteryTargetQ"));
                AddExtraSPChannel(channel.Name + "#_Status_FullChargeEnergy", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_FullChargeEnergy"));
                AddExtraSPChannel(channel.Name + "#_Status_NominalEnergy", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_NominalEnergy"));
                AddExtraSPChannel(channel.Name + "#_Status_EnergyRemainingAtFullPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_EnergyRemainingAtFullPower"));
                AddExtraSPChannel(channel.Name + "#_Status_MaxChargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_MaxChargePower"));
                AddExtraSPChannel(channel.Name + "#_Status_MaxDischargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_MaxDischargePower"));
                AddExtraSPChannel(channel.Name + "#_Status_MaxApparentPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_MaxApparentPower"));
                AddExtraSPChannel(channel.Name + "#_Status_Island", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_Island"));
                AddExtraSPChannel(channel.Name + "#_Status_AvailableBlocks", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_AvailableBlocks"));
                AddExtraSPChannel(channel.Name + "#_Status_SmartInverterPdelta", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_SmartInverterPdelta"));
                AddExtraSPChannel(channel.Name + "#_Status_SmartInverterQdelta", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_SmartInverterQdelta"));
                AddExtraSPChannel(channel.Name + "#_Status_EnergyToBeChargedAtFullPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Status_EnergyToBeChargedAtFullPower"));
                // Six meter groups follow, each trying the same eight quantities. Battery and site
                // meters use the Power3PH, ReactivePower3Ph and ApparentPower3Ph spellings, and
                // the other four groups use plain Power, ReactivePower and ApparentPower. Each
                // must match the registered internal name character for character, including case.
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_Power3PH", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_Power3PH"));
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_ReactivePower3Ph", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_ReactivePower3Ph"));
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_ApparentPower3Ph", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_ApparentPower3Ph"));
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_AcVoltage", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_AcVoltage"));
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_AcCurrent", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_AcCurrent"));
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_AcFrequency", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_AcFrequency"));
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_RealEnergyExported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_RealEnergyExported"));
                AddExtraSPChannel(channel.Name + "#_BatteryMeter_RealEnergyImported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BatteryMeter_RealEnergyImported"));
                // The SiteMeter_ group repeats the battery meter's eight suffixes with the same
                // 3PH/3Ph spellings.
                AddExtraSPChannel(channel.Name + "#_SiteMeter_Power3PH", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_Power3PH"));
                AddExtraSPChannel(channel.Name + "#_SiteMeter_ReactivePower3Ph", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_ReactivePower3Ph"));
                AddExtraSPChannel(channel.Name + "#_SiteMeter_ApparentPower3Ph", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_ApparentPower3Ph"));
                AddExtraSPChannel(channel.Name + "#_SiteMeter_AcVoltage", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_AcVoltage"));
                AddExtraSPChannel(channel.Name + "#_SiteMeter_AcCurrent", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_AcCurrent"));
                AddExtraSPChannel(channel.Name + "#_SiteMeter_AcFrequency", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_AcFrequency"));
                AddExtraSPChannel(channel.Name + "#_SiteMeter_RealEnergyExported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_RealEnergyExported"));
                AddExtraSPChannel(channel.Name + "#_SiteMeter_RealEnergyImported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteMeter_RealEnergyImported"));
                // Starting with LoadMeter_, the meter groups drop the 3PH/3Ph endings for their
                // power entries.
                AddExtraSPChannel(channel.Name + "#_LoadMeter_Power", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_Power"));
                AddExtraSPChannel(channel.Name + "#_LoadMeter_ReactivePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_ReactivePower"));
                AddExtraSPChannel(channel.Name + "#_LoadMeter_ApparentPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_ApparentPower"));
                AddExtraSPChannel(channel.Name + "#_LoadMeter_AcVoltage", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_AcVoltage"));
                AddExtraSPChannel(channel.Name + "#_LoadMeter_AcCurrent", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_AcCurrent"));
                AddExtraSPChannel(channel.Name + "#_LoadMeter_AcFrequency", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_AcFrequency"));
                AddExtraSPChannel(channel.Name + "#_LoadMeter_RealEnergyExported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_RealEnergyExported"));
                AddExtraSPChannel(channel.Name + "#_LoadMeter_RealEnergyImported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.LoadMeter_RealEnergyImported"));
                // The SolarMeter_ group has the same eight suffixes as the load meter group.
                AddExtraSPChannel(channel.Name + "#_SolarMeter_Power", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_Power"));
                AddExtraSPChannel(channel.Name + "#_SolarMeter_ReactivePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_ReactivePower"));
                AddExtraSPChannel(channel.Name + "#_SolarMeter_ApparentPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_ApparentPower"));
                AddExtraSPChannel(channel.Name + "#_SolarMeter_AcVoltage", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_AcVoltage"));
                AddExtraSPChannel(channel.Name + "#_SolarMeter_AcCurrent", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_AcCurrent"));
                AddExtraSPChannel(channel.Name + "#_SolarMeter_AcFrequency", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_AcFrequency"));
                AddExtraSPChannel(channel.Name + "#_SolarMeter_RealEnergyExported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_RealEnergyExported"));
                AddExtraSPChannel(channel.Name + "#_SolarMeter_RealEnergyImported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SolarMeter_RealEnergyImported"));
                // The BusMeter_ group has the same eight suffixes as the load meter group.
                AddExtraSPChannel(channel.Name + "#_BusMeter_Power", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_Power"));
                AddExtraSPChannel(channel.Name + "#_BusMeter_ReactivePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_ReactivePower"));
                AddExtraSPChannel(channel.Name + "#_BusMeter_ApparentPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_ApparentPower"));
                AddExtraSPChannel(channel.Name + "#_BusMeter_AcVoltage", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_AcVoltage"));
                AddExtraSPChannel(channel.Name + "#_BusMeter_AcCurrent", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_AcCurrent"));
                AddExtraSPChannel(channel.Name + "#_BusMeter_AcFrequency", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_AcFrequency"));
                AddExtraSPChannel(channel.Name + "#_BusMeter_RealEnergyExported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_RealEnergyExported"));
                AddExtraSPChannel(channel.Name + "#_BusMeter_RealEnergyImported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.BusMeter_RealEnergyImported"));
                // The GeneratorMeter_ group is the last meter group. It is tried with the
                // generator meter prefix even though the count entry above uses NumGenMeters.
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_Power", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_Power"));
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_ReactivePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_ReactivePower"));
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_ApparentPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_ApparentPower"));
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_AcVoltage", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_AcVoltage"));
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_AcCurrent", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_AcCurrent"));
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_AcFrequency", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_AcFrequency"));
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_RealEnergyExported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_RealEnergyExported"));
                AddExtraSPChannel(channel.Name + "#_GeneratorMeter_RealEnergyImported", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GeneratorMeter_RealEnergyImported"));
                // The Real_, DirectReal_ and RealPower_ suffixes are tried next, and only those
                // the component registered produce rows.
                AddExtraSPChannel(channel.Name + "#_Real_Mode", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Real_Mode"));
                AddExtraSPChannel(channel.Name + "#_Real_AlwaysActive", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Real_AlwaysActive"));
                AddExtraSPChannel(channel.Name + "#_Real_PeakPowerMode", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Real_PeakPowerMode"));
                AddExtraSPChannel(channel.Name + "#_DirectReal_Power", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.DirectReal_Power"));
                AddExtraSPChannel(channel.Name + "#_DirectReal_Heartbeat", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.DirectReal_Heartbeat"));
                AddExtraSPChannel(channel.Name + "#_DirectReal_Timeout", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.DirectReal_Timeout"));
                AddExtraSPChannel(channel.Name + "#_RealPower_RampUp", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.RealPower_RampUp"));
                AddExtraSPChannel(channel.Name + "#_RealPower_RampDown", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.RealPower_RampDown"));
                // The SiteControl_ and GoToEnergy_ groups both contain EnergyTarget, ChargePower
                // and DischargePower. The group prefix keeps their internal names distinct, so
                // each can match its own shared property.
                AddExtraSPChannel(channel.Name + "#_SiteControl_MinPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteControl_MinPower"));
                AddExtraSPChannel(channel.Name + "#_SiteControl_MaxPower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteControl_MaxPower"));
                AddExtraSPChannel(channel.Name + "#_SiteControl_EnergyTarget", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteControl_EnergyTarget"));
                AddExtraSPChannel(channel.Name + "#_SiteControl_ChargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteControl_ChargePower"));
                AddExtraSPChannel(channel.Name + "#_SiteControl_DischargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteControl_DischargePower"));
                AddExtraSPChannel(channel.Name + "#_SiteControl_MaxRampRate", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.SiteControl_MaxRampRate"));
                AddExtraSPChannel(channel.Name + "#_GoToEnergy_EnergyTarget", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GoToEnergy_EnergyTarget"));
                AddExtraSPChannel(channel.Name + "#_GoToEnergy_ChargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GoToEnergy_ChargePower"));
                AddExtraSPChannel(channel.Name + "#_GoToEnergy_DischargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.GoToEnergy_DischargePower"));
                // The Reactive_, DirectReactive_ and ReactivePower_ suffixes follow the same
                // pattern as the real power entries above.
                AddExtraSPChannel(channel.Name + "#_Reactive_Mode", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Reactive_Mode"));
                AddExtraSPChannel(channel.Name + "#_DirectReactive_Q", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.DirectReactive_Q"));
                AddExtraSPChannel(channel.Name + "#_DirectReactive_Heartbet", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.DirectReactive_Heartbet"));
                AddExtraSPChannel(channel.Name + "#_DirectReactive_Timeout", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.DirectReactive_Timeout"));
                AddExtraSPChannel(channel.Name + "#_ReactivePower_RampUp", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.ReactivePower_RampUp"));
                AddExtraSPChannel(channel.Name + "#_ReactivePower_RampDown", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.ReactivePower_RampDown"));
                AddExtraSPChannel(channel.Name + "#_VoltageControl_VRef", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltageControl_VRef"));
                // The four PFMode_ suffixes are tried in charge, charge-lead, discharge,
                // discharge-lead order, and that order becomes the row order.
                AddExtraSPChannel(channel.Name + "#_PFMode_PfCharge", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.PFMode_PfCharge"));
                AddExtraSPChannel(channel.Name + "#_PFMode_PfChargeLEead", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.PFMode_PfChargeLEead"));
                AddExtraSPChannel(channel.Name + "#_PFMode_PfDischarge", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.PFMode_PfDischarge"));
                AddExtraSPChannel(channel.Name + "#_PFMode_PfDischargeLead", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.PFMode_PfDischargeLead"));
                AddExtraSPChannel(channel.Name + "#_VoltageSupport_Active", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltageSupport_Active"));
                // The VoltVar V1..V4 and Q1..Q4 suffixes are tried in interleaved pairs, so rows
                // come out V1, Q1, V2, Q2 and so on, not grouped by letter.
                AddExtraSPChannel(channel.Name + "#_VoltVar_V1", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_V1"));
                AddExtraSPChannel(channel.Name + "#_VoltVar_Q1", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_Q1"));
                AddExtraSPChannel(channel.Name + "#_VoltVar_V2", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_V2"));
                AddExtraSPChannel(channel.Name + "#_VoltVar_Q2", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_Q2"));
                AddExtraSPChannel(channel.Name + "#_VoltVar_V3", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_V3"));
                AddExtraSPChannel(channel.Name + "#_VoltVar_Q3", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_Q3"));
                AddExtraSPChannel(channel.Name + "#_VoltVar_V4", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_V4"));
                AddExtraSPChannel(channel.Name + "#_VoltVar_Q4", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.VoltVar_Q4"));
                // FreqSupport_ has eight suffixes, and they produce rows in the order listed.
                AddExtraSPChannel(channel.Name + "#_FreqSupport_Active", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_Active"));
                AddExtraSPChannel(channel.Name + "#_FreqSupport_FreqLow", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_FreqLow"));
                AddExtraSPChannel(channel.Name + "#_FreqSupport_FreqHigh", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_FreqHigh"));
                AddExtraSPChannel(channel.Name + "#_FreqSupport_FreqLowDelta", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_FreqLowDelta"));
                AddExtraSPChannel(channel.Name + "#_FreqSupport_FreqHighDelta", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_FreqHighDelta"));
                AddExtraSPChannel(channel.Name + "#_FreqSupport_FreqHysteresis", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_FreqHysteresis"));
                AddExtraSPChannel(channel.Name + "#_FreqSupport_PowerLowDelta", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_PowerLowDelta"));
                AddExtraSPChannel(channel.Name + "#_FreqSupport_PowerHighDelta", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.FreqSupport_PowerHighDelta"));
                // Shutdown has no group part, so its internal name is just the channel name plus
                // "#_Shutdown". TranslateDynSPName still cuts at "#_", and the row name becomes
                // the channel name plus the resource text.
                AddExtraSPChannel(channel.Name + "#_Shutdown", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Shutdown"));
                AddExtraSPChannel(channel.Name + "#_HeatMode_HeatForEnergy", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.HeatMode_HeatForEnergy"));
                AddExtraSPChannel(channel.Name + "#_HeatMode_MinChargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.HeatMode_MinChargePower"));
                AddExtraSPChannel(channel.Name + "#_HeatMode_MinDischargePower", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.HeatMode_MinDischargePower"));
                // The Island_ suffixes include Island_Mode, which is separate from the
                // Status_Island entry above, so each needs its own registered property.
                AddExtraSPChannel(channel.Name + "#_Island_Mode", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Island_Mode"));
                AddExtraSPChannel(channel.Name + "#_Island_Frequency", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Island_Frequency"));
                AddExtraSPChannel(channel.Name + "#_Island_FreqSlope", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Island_FreqSlope"));
                AddExtraSPChannel(channel.Name + "#_Island_Voltage", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Island_Voltage"));
                AddExtraSPChannel(channel.Name + "#_Island_VoltageSlope", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Island_VoltageSlope"));
                // The Alert_ suffixes are the last ones tried, so alert rows close each channel's
                // block before the next channel starts.
                AddExtraSPChannel(channel.Name + "#_Alert_MeterComm", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Alert_MeterComm"));
                AddExtraSPChannel(channel.Name + "#_Alert_Battery", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Alert_Battery"));
                AddExtraSPChannel(channel.Name + "#_Alert_Limits", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Alert_Limits"));
                AddExtraSPChannel(channel.Name + "#_Alert_Commandtimeout", TeslaEnergyc, item, channel, PDRes.GetString("TeslaEnergy.Alert_Commandtimeout"));
            }

            // This second pass runs after all channels. The component's shared properties come
            // through a non-generic IEnumerator, so each element is cast explicitly, and an
            // element of another type would throw InvalidCastException.
            IEnumerator enumerator = TeslaEnergyc.GetSharedProperties();
            while (enumerator.MoveNext())
            {
                SharedProperty sp = (SharedProperty)enumerator.Current;

                // Only static shared properties get a row here. Other properties appear in the
                // table only if a channel suffix above matched their internal name.
                if (sp.IsStatic)
                {
                    // An SPID missing from the info list still gets a row, named "<Not found>",
                    // rather than being skipped.
                    string sName = GetDisplayName(sp.SPID, lst);
                    // The empty DeviceId marks these rows as not coming from any channel. The SPID
                    // goes into the SharedPropertyID-typed column unchanged.
                    item.DPs.Rows.Add(new object[] { sName, "", sp.SPID });
                }
            }

            return item;
        }

        /// <summary>
        /// Looks the SPID up in the lazily built info list and returns the matching entry's
        /// DisplayName. With no match it returns the placeholder "&lt;Not found&gt;", and a match
        /// whose DisplayName is null gives null. The first access to lst.Value builds the list, so
        /// the first static property pays that cost.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string res = "<Not found>";

            // Each call searches the list again; nothing is cached between calls. Comparison uses
            // SharedPropertyID's == operator.
            SharedPropertyInfo spi = lst.Value.Find(xp => xp.SPID == spid);
            if (spi != null)
            {
                res = spi.DisplayName;
            }

            return res;
        }

        /// <summary>
        /// Adds one row for a channel-scoped shared property when the component has one with
        /// internal name sSPName. If the lookup returns null, nothing is added and nothing is
        /// logged, which is how suffixes with no matching property are skipped. The row carries the
        /// translated name, the channel's DeviceID and the property's SPID, in the column order
        /// Create set up.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, TeslaEnergyComponent cmsc, ConnectionComponentInfo cci, TeslaEnergyChannel chan, string sExtraName)
        {
            SharedProperty spDeviceInfo = cmsc.GetSharedPropertyByInternalName(sSPName);
            if (spDeviceInfo != null)
            {
                // sExtraName is the resource text Create passed in. In the row name it replaces
                // everything from the last "#_" onward.
                cci.DPs.Rows.Add(new object[] { TranslateDynSPName(sSPName, sExtraName), chan.DeviceID, spDeviceInfo.SPID });
            }
        }

        /// <summary>
        /// Turns an internal name into a display name by keeping the part before the last "#_" and
        /// appending ResKey, which Create fills with a PDRes.GetString result. For example,
        /// "Ch1#_Shutdown" has its last "#_" at index 3, giving the prefix "Ch1" and the result
        /// "Ch1" plus the resource text. No separator is inserted, so any space must come from the
        /// resource text.
        /// </summary>
        private static string TranslateDynSPName(string SPName, string ResKey)
        {
            string res = String.Empty;

            try
            {
                // LastIndexOf keeps a channel name whole even if it contains "#_". For
                // "A#_B#_Shutdown" the cut is at index 4, leaving "A#_B".
                int iPos = SPName.LastIndexOf("#_");
                if (iPos != -1)
                {
                    res = SPName.Substring(0, iPos);
                }
                else
                {
                    // Without a separator the whole name is kept, and the resource text is
                    // appended to it.
                    res = SPName;
                }
                // Concatenating a null ResKey adds nothing, so a null resource string leaves only
                // the prefix.
                res += ResKey;
            }
            catch (Exception ex)
            {
                // A null SPName makes LastIndexOf throw. The exception is traced with its full
                // text and the method still returns, so one bad name does not stop the table from
                // being built.
                SimpleTrace.Error(ex.ToString());
                // The fallback is the raw internal name, without the resource text.
                res = SPName;
            }
            return res;
        }
    }
}
