/*
 * Builds the data point table for an OCPP component: a ConnectionComponentInfo whose ColumnList
 * describes five columns and whose DPs DataTable gets one row per shared property found. Create
 * first defines the columns. For every channel of the component it then builds candidate internal
 * property names: channel-wide ones, per-index status, transaction and meter ones, and command
 * names. Each candidate goes to AddExtraSPChannel, which adds a row only when the component really
 * has a property of that name and uses TranslateDynSpName for the display text. Static properties
 * are appended last, with names resolved through GetDisplayName from the lazily built info list.
 * Row values are positional, so the column order set up here must match the argument order of
 * every Rows.Add call.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.OCPP.Calendar;
using Sydefen.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// DPTView connection table definition
    /// </summary>
    public class OCPPConnectionComponentInfoCreator
    {
        #region Public and Internal methods

        /// <summary>
        /// Creates the ConnectionComponentInfo; Used for indicate which Datapoints are available for a component and can be changed in the GUI Datapoint Management
        /// </summary>
        /// <param name="component">Owner of the data</param>
        /// <param name="lst">List of property informations registered for the component</param>
        /// <returns>Definition of the supported Datapoints</returns>
        public static ConnectionComponentInfo Create(OCPPComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // Starts empty and is passed to AddExtraSPChannel as cci, so all rows from every
            // channel and the static properties end up in this one DPs table.
            ConnectionComponentInfo res = new ConnectionComponentInfo();

            // Gives each ColumnInfo its position: the post-increment yields 0 for Name, 1 for
            // ChannelName, 2 for StationId, 3 for SpType and 4 for SPID, the same order in which
            // the DataColumns are added to DPs.
            int columnCounter = 0;

            // Each column is registered twice, once as ColumnInfo metadata with a localized
            // caption and once as a DataColumn in DPs, and both lists are built in the same order.
            res.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn dataColumn;
            // The variable is reused, but every block creates a new DataColumn instance because a
            // DataColumn can belong to only one table and cannot be added twice.
            dataColumn = new DataColumn();
            dataColumn.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dataColumn.ColumnName = "Name";
            // ReadOnly still lets Rows.Add set the value when a row is created; it only rejects
            // later edits of that cell.
            dataColumn.ReadOnly = true;
            dataColumn.DataType = typeof(string);
            res.DPs.Columns.Add(dataColumn);

            // Filled with chan.Name for channel rows and with an empty string for static
            // properties.
            res.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, DPTViewRes.DPTVIEW_CHANNEL_NAME, false, true, true, null));
            dataColumn = new DataColumn();
            dataColumn.Caption = DPTViewRes.DPTVIEW_CHANNEL_NAME;
            dataColumn.ColumnName = "ChannelName";
            dataColumn.ReadOnly = true;
            dataColumn.DataType = typeof(string);
            res.DPs.Columns.Add(dataColumn);

            // StationId and SpType pass true as the fourth ColumnInfo argument where Name and
            // ChannelName pass false; this column is filled with chan.StationId, or "n.a." for
            // static properties.
            res.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, DPTViewRes.DPTVIEW_OCPP_STATIONID, true, true, true, null));
            dataColumn = new DataColumn();
            dataColumn.Caption = DPTViewRes.DPTVIEW_OCPP_STATIONID;
            dataColumn.ColumnName = "StationId";
            dataColumn.ReadOnly = true;
            dataColumn.DataType = typeof(string);
            res.DPs.Columns.Add(dataColumn);

            // Holds the localized suffix text chosen in AddExtraSPChannel, or "n.a." for static
            // properties.
            res.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, DPTViewRes.DPTVIEW_SPTYPE, true, true, true, null));
            dataColumn = new DataColumn();
            dataColumn.Caption = DPTViewRes.DPTVIEW_SPTYPE;
            dataColumn.ColumnName = "SpType";
            dataColumn.ReadOnly = true;
            dataColumn.DataType = typeof(string);
            res.DPs.Columns.Add(dataColumn);

            // Id of SP will be selected and SPID will be given through the event to AddDp-Method
            res.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, "SPID", false, false, false, null));

            // Typed as SharedPropertyID rather than string, so each row keeps the id object
            // itself; every Rows.Add call passes sp.SPID as the fifth value.
            dataColumn = new DataColumn();
            dataColumn.Caption = "SPID";
            dataColumn.ColumnName = "SPID";
            dataColumn.ReadOnly = true;
            dataColumn.DataType = typeof(SharedPropertyID);
            res.DPs.Columns.Add(dataColumn);

            
            // For each channel, candidate internal names are built from the channel name plus
            // fixed suffixes; many candidates may not exist on a given component, which is
            // harmless because AddExtraSPChannel skips names without a matching shared property.
            foreach (OCPPChannel chan in component._Property_Channels.Values)
            {
                // Channel-wide properties pass -1 as the index argument, while the per-index loops
                // below pass i. The second argument is the resource key used both for the SpType
                // text and, through TranslateDynSpName, for the display name.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixMessages", -1), "OCPP.SpNameSuffixMessages", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixSendMessage", -1), "OCPP.SpNameSuffixSendMessage", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixDefinedStationId", -1), "OCPP.SpNameSuffixDefinedStationId", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixStationOnOff", -1), "OCPP.SpNameSuffixStationOnOff", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixDisableBackend", -1), "OCPP.SpNameSuffixDisableBackend", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixOverrideBackendLocalAuthorization", -1), "OCPP.SpNameSuffixOverrideBackendLocalAuthorization", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixAuthorizationActive", -1), "OCPP.SpNameSuffixAuthorizationActive", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixHistory", -1), "OCPP.SpNameSuffixHistory", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixNumberOfConnectors", -1), "OCPP.SpNameSuffixNumberOfConnectors", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixConnected", -1), "OCPP.SpNameSuffixConnected", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixBackendConnected", -1), "OCPP.SpNameSuffixBackendConnected", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixCalendarEditor", -1), "OCPP.SpSuffixCalendarEditor", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixLastIdAccepted", -1), "OCPP.SpNameSuffixLastIdAccepted", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixLastIdRejected", -1), "OCPP.SpNameSuffixLastIdRejected", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixFwVersion", -1), "OCPP.SpNameSuffixFwVersion", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixMeterType", -1), "OCPP.SpNameSuffixMeterType", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixVendor", -1), "OCPP.SpNameSuffixVendor", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixModel", -1), "OCPP.SpNameSuffixModel", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixSerial", -1), "OCPP.SpNameSuffixSerial", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixHeartbeat", -1), "OCPP.SpNameSuffixHeartbeat", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixDataTransferRequest", -1), "OCPP.SpNameSuffixDataTransferRequest", component, res, chan);



                // Runs from 0 up to and including NumberOfConenctors, so a channel with 2
                // connectors is probed for indexes 0, 1 and 2; the 36 status suffixes below are
                // tried for each index, giving 108 lookups in that case.
                for (int i = 0; i <= chan.NumberOfConenctors; i++)
                {
                    // GetStatusSpNameFromChannelName takes the index before the suffix, unlike
                    // GetSpNameFromChannelName, where the index is the last argument.
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatus"), "OCPP.SpNameSuffixStatus", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusNumber"), "OCPP.SpNameSuffixStatusNumber", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusNumberOcpp"), "OCPP.SpNameSuffixStatusNumberOcpp", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusChargingCombined"), "OCPP.SpNameSuffixStatusChargingCombined", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusAvailable"), "OCPP.SpNameSuffixStatusAvailable", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusCharging"), "OCPP.SpNameSuffixStatusCharging", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusFaulted"), "OCPP.SpNameSuffixStatusFaulted", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusFinishing"), "OCPP.SpNameSuffixStatusFinishing", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusPreparing"), "OCPP.SpNameSuffixStatusPreparing", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusReserved"), "OCPP.SpNameSuffixStatusReserved", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusSuspendedEV"), "OCPP.SpNameSuffixStatusSuspendedEV", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusSuspendedEVSE"), "OCPP.SpNameSuffixStatusSuspendedEVSE", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusUnavailable"), "OCPP.SpNameSuffixStatusUnavailable", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusPlugState"), "OCPP.SpNameSuffixStatusPlugState", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusPlugStateConnectedAndClosed"), "OCPP.SpNameSuffixStatusPlugStateConnectedAndClosed", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusPlugStateNotConnected"), "OCPPSpNameSuffixStatusPlugStateNotConnected", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCode"), "OCPP.SpNameSuffixStatusErrorCode", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorInfo"), "OCPP.SpNameSuffixStatusErrorInfo", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeConnectorLockFailure"), "OCPP.SpNameSuffixStatusErrorCodeConnectorLockFailure", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "EVCommunicationError"), "OCPP.SpNameSuffixStatusErrorCodeEVCommunicationError", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeGroundFailure"), "OCPP.SpNameSuffixStatusErrorCodeGroundFailure", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeHighTemperature"), "OCPP.SpNameSuffixStatusErrorCodeHighTemperature", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeInternalError"), "OCPP.SpNameSuffixStatusErrorCodeInternalError", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeLocalListConflict"), "OCPP.SpNameSuffixStatusErrorCodeLocalListConflict", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeNoError"), "OCPP.SpNameSuffixStatusErrorCodeNoError", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeOtherError"), "OCPP.SpNameSuffixStatusErrorCodeOtherError", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeOverCurrentFailure"), "OCPP.SpNameSuffixStatusErrorCodeOverCurrentFailure", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeOverVoltage"), "OCPP.SpNameSuffixStatusErrorCodeOverVoltage", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodePowerMeterFailure"), "OCPP.SpNameSuffixStatusErrorCodePowerMeterFailure", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodePowerSwitchFailure"), "OCPP.SpNameSuffixStatusErrorCodePowerSwitchFailure", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeReaderFailure"), "OCPP.SpNameSuffixStatusErrorCodeReaderFailure", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeResetFailure"), "OCPP.SpNameSuffixStatusErrorCodeResetFailure", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeUnderVoltage"), "OCPP.SpNameSuffixStatusErrorCodeUnderVoltage", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusErrorCodeWeakSignal"), "OCPP.SpNameSuffixStatusErrorCodeWeakSignal", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusVendorErrorCode"), "OCPP.SpNameSuffixStatusVendorErrorCode", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetStatusSpNameFromChannelName(chan.Name, i, "SpNameSuffixStatusVendorId"), "OCPP.SpNameSuffixStatusVendorId", component, res, chan);
                }

                // Second pass over the same inclusive index range, this time for transaction and
                // meter-value properties.
                for (int i = 0; i <= chan.NumberOfConenctors; i++)
                {
                    // Transaction properties are probed only for indexes 1 and above, so index 0
                    // gets meter-value rows but never transaction rows.
                    if (i > 0)
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "TransactionId", i), "OCPP.TransactionId", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "TransactionEnergyAtStart", i), "OCPP.TransactionEnergyAtStart", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "TransactionEnergyAtEnd", i), "OCPP.TransactionEnergyAtEnd", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "TransactionEnergyTransfered", i), "OCPP.TransactionEnergyTransfered", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "LastTransactionTimestamp", i), "OCPP.LastTransactionTimestamp", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "FirstTransactionTimestamp", i), "OCPP.FirstTransactionTimestamp", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "TotalEnergyMeter", i), "OCPP.TotalEnergyMeter", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "TotalEnergyMeterReset", i), "OCPP.ResetTotalEnergyMeter", component, res, chan);
                    }

                    // Enum.GetNames yields every declared name of SampledValuePhase, and each of
                    // the 22 measurands below is tried for each phase name and index; with 2
                    // connectors and P phase names that is 3 × P × 22 lookups per channel.
                    foreach (string phase in Enum.GetNames(typeof(SampledValuePhase)))
                    {
                        // The measurand part of the name comes from the enum member's ToString,
                        // while the resource key is a separate literal, so renaming an enum member
                        // changes the looked-up property name but not the caption key.
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Current_Export.ToString()), "OCPP.Current_Export", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Current_Import.ToString()), "OCPP.Current_Import", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Current_Offered.ToString()), "OCPP.Current_Offered", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Active_Export_Interval.ToString()), "OCPP.Energy_Active_Export_Interval", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Active_Export_Register.ToString()), "OCPP.Energy_Active_Export_Register", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Active_Import_Interval.ToString()), "OCPP.Energy_Active_Import_Interval", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Active_Import_Register.ToString()), "OCPP.Energy_Active_Import_Register", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Reactive_Export_Interval.ToString()), "OCPP.Energy_Reactive_Export_Interval", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Reactive_Export_Register.ToString()), "OCPP.Energy_Reactive_Export_Register", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Reactive_Import_Interval.ToString()), "OCPP.Energy_Reactive_Import_Interval", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Energy_Reactive_Import_Register.ToString()), "OCPP.Energy_Reactive_Import_Register", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Frequency.ToString()), "OCPP.Frequency", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Power_Active_Export.ToString()), "OCPP.Power_Active_Export", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Power_Active_Import.ToString()), "OCPP.Power_Active_Import", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Power_Factor.ToString()), "OCPP.Power_Factor", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Power_Offered.ToString()), "OCPP.Power_Offered", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Power_Reactive_Export.ToString()), "OCPP.Power_Reactive_Export", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Power_Reactive_Import.ToString()), "OCPP.Power_Reactive_Import", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.RPM.ToString()), "OCPP.RPM", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.SoC.ToString()), "OCPP.SoC", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Temperature.ToString()), "OCPP.Temperature", component, res, chan);
                        AddExtraSPChannel(HelperFunctions.GetMeterSpNameFromChannelName(chan.Name, i, phase, SampledValueMeasurand.Voltage.ToString()), "OCPP.Voltage", component, res, chan);
                    }
                }

                // Static commands
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestClearCache", -1), "OCPP.SpNameSuffixRequestClearCache", component, res, chan);
                // Like the channel-wide block at the top, these command properties are probed once
                // per channel with index -1, not once per connector.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestGetLocalListVersion", -1), "OCPP.SpNameSuffixRequestGetLocalListVersion", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixLocalListVersion", -1), "OCPP.SpNameSuffixLocalListVersion", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestResetHard", -1), "OCPP.SpNameSuffixRequestResetHard", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestResetSoft", -1), "OCPP.SpNameSuffixRequestResetSoft", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestClearProfiles", -1), "OCPP.SpNameSuffixRequestClearProfiles", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestSendLocalList", -1), "OCPP.SpNameSuffixRequestSendLocalList", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestFWUpdate", -1), "OCPP.SpNameSuffixRequestFWUpdate", component, res, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixFWUpdateStatus", -1), "OCPP.SpNameSuffixFWUpdateStatus", component, res, chan);

                // Command with connector number
                for (int i = 0; i <= chan.NumberOfConenctors; i++)
                {
                    // Per-index commands again cover index 0 through NumberOfConenctors inclusive,
                    // so index 0 is probed here too, unlike the transaction block.
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestUnlockConnector", i), "OCPP.SpNameSuffixRequestUnlockConnector", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequesttSetAvailable", i), "OCPP.SpNameSuffixRequesttSetAvailable", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestCancelReservation", i), "OCPP.SpNameSuffixRequestCancelReservation", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestReserveNowSetId", i), "OCPP.SpNameSuffixRequestReserveNowSetId", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestReserveNow", i), "OCPP.SpNameSuffixRequestReserveNow", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestRemoteStartTransaction", i), "OCPP.SpNameSuffixRequestRemoteStartTransaction", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestRemoteStopTransaction", i), "OCPP.SpNameSuffixRequestRemoteStopTransaction", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixSetMaxCurrent", i), "OCPP.SpNameSuffixSetMaxCurrent", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixDlm", i), "OCPP.SpNameSuffixDlm", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixChargePowerPlot", i), "OCPP.SpNameSuffixChargePowerPlot", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixChargePowerPlotHttp", i), "OCPP.SpNameSuffixChargePowerPlotHttp", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestTemoraryForceFreeCharge", i), "OCPP.SpNameSuffixRequestTemoraryForceFreeCharge", component, res, chan);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpNameSuffixRequestCompositeSchedule", i), "OCPP.SpNameSuffixRequestCompositeSchedule", component, res, chan);
                }

            }

            // filling of the datatable itself
            // static SP
            IEnumerator iE = component.GetSharedProperties();
            // Static properties are handled after all channel rows, so they appear at the end of
            // DPs; the non-generic enumerator from GetSharedProperties is walked once with
            // MoveNext and Current.
            while (iE.MoveNext())
            {
                // Current is typed as object; the cast throws InvalidCastException if the
                // enumeration yields anything that is not a SharedProperty.
                SharedProperty sp = (SharedProperty)iE.Current;

                // Only static properties get a row here; non-static ones get a row only through
                // the AddExtraSPChannel calls above.
                if (sp.IsStatic)
                {
                    // The name comes from the registered info list, not from TranslateDynSpName.
                    // This is the only place GetDisplayName is called, so the Lazy list is built
                    // only when the component has at least one static property.
                    string displayName = GetDisplayName(sp.SPID, lst);

                    // Static rows belong to no channel, so ChannelName is empty and StationId and
                    // SpType hold the literal "n.a."; values follow the column order Name,
                    // ChannelName, StationId, SpType, SPID.
                    res.DPs.Rows.Add(
                        displayName,
                        "",
                        "n.a.",
                        "n.a.",
                        sp.SPID);
                }
            }

            // A component with no channels and no static properties still gets all five columns,
            // with zero rows.
            return res;
        }

        /// <summary>
        /// Resolves the display name of a property id from the registered info list; reading
        /// lst.Value creates that list on first use.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Fallback text for an id with no matching info entry, so a static property still gets
            // a visible name in its row.
            string displayName = "<Not found>";

            // Matching uses the == operator of SharedPropertyID against each entry's SPID.
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);

            // A null result means no entry matched, so the fallback text is returned.
            if (spi != null)
                displayName = spi.DisplayName;

            return displayName;
        }

        /// <summary>
        /// Adds one row to cci.DPs for the property whose internal name is sSPName and tags it with
        /// the channel's name and StationId. Calling it with a name the component does not have
        /// does nothing, which is why Create can probe every possible suffix and index.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, OCPPComponent component, ConnectionComponentInfo cci, OCPPChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            // A null lookup adds no row and reports nothing, so a mistyped suffix or resource key
            // simply produces no row.
            if (sp != null)
            {
                // PDRes turns the key into the localized text stored in the SpType column.
                string postfix = PDRes.GetString(suffixResKey);

                // Both null and empty text count as missing, so the SpType column holds either the
                // localized text or the raw key string.
                if (string.IsNullOrEmpty(postfix))
                {
                    postfix = suffixResKey; // taking direct object name resource for SPs which have no suffix
                }

                // Argument order must match the DataColumns added in Create: display name, channel
                // name, station id, type text, then the SPID object.
                cci.DPs.Rows.Add(
                    TranslateDynSpName(sSPName, suffixResKey),
                    chan.Name,
                    chan.StationId,
                    postfix,
                    sp.SPID);
            }

        }

        /// <summary>
        /// Builds the display name by replacing everything from the last underscore onward with "#"
        /// plus the localized text of resKey. For example "Box_A_Heartbeat" with resource text
        /// "Heartbeat signal" becomes "Box_A#Heartbeat signal". A name without any underscore, or
        /// an empty key, is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string newSpName = spName;
            try
            {
                // A null or empty key leaves the internal name as it is.
                if (!string.IsNullOrEmpty(resKey))
                {
                    // Ordinal search for the last underscore only, so underscores earlier in the
                    // name stay in the result.
                    int lastInd = spName.LastIndexOf("_", StringComparison.Ordinal);
                    if (lastInd >= 0)
                    {
                        // The character at lastInd is the underscore itself; Substring(0, lastInd)
                        // drops it together with the suffix that follows.
                        newSpName = spName.Substring(0, lastInd) + "#";
                        // If GetString returns null, the concatenation appends nothing and the
                        // name ends in "#".
                        newSpName += PDRes.GetString(resKey);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during translation is only traced; the untranslated name is then
                // used, so AddExtraSPChannel still adds its row.
                SimpleTrace.Error(e.ToString());
                newSpName = spName;
            }

            // Returns either the translated form or spName unchanged.
            return newSpName;
        }


        #endregion
    }
}
