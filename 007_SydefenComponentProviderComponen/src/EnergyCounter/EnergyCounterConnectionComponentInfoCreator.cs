/*
 * Builds the connection description for an energy counter component: a six-column table, with the
 * column layout recorded twice (as ColumnInfo entries in ColumnList and as typed DataColumns in
 * DPs), and one row for each shared property it can resolve. Create first defines the columns. It
 * then walks the component's channels, its main power channels, the distinct channel groups and
 * finally its static shared properties, adding a row for each one. For the channels and main power
 * channels, internal property names are built per channel and looked up on the component through
 * two helpers. A row is added only when the lookup succeeds, and every row lists its values in
 * column order: Name, Group, MainPowerLine, SPID, SpType, ChannelName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.DataPackets;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.Configurations;
using Sydefen.ComponentUtils.EventTypes;
using Sydefen.ComponentUtils.Properties.AbstractProperty;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Utility;
using Sydefen.Definitions.FunctionPart;
using Sydefen.ComponentUtils.Properties;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.EnergyCounter;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    /// <summary>
    /// Holds no state, and every member shown is static, so each call to Create builds a fresh
    /// ConnectionComponentInfo and shares nothing with other calls.
    /// </summary>
    public class EnergyCounterConnectionComponentInfoCreator
    {
        /// <summary>
        /// Returns the filled table for one component. The lst list is read only inside
        /// GetDisplayName, which is called only for static shared properties. If the component has
        /// none, lst.Value is never evaluated and the lazy list is never created.
        /// </summary>
        public static ConnectionComponentInfo Create(EnergyCounterComponent cmsc, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // Post-increment hands out positions 0 to 5 to the six columns in the order they are
            // added below. That same order is the positional order every Rows.Add call in this
            // class relies on, so inserting or moving a column means changing all of those calls.
            int columnPosition = 0;
            // Each column is added as a ColumnInfo and then as a matching DataColumn. Both lists
            // must stay in step: ColumnList describes the layout, while DPs holds the data.
            cci.ColumnList.Add(new ColumnInfo(columnPosition++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn colName = new DataColumn();
            colName.Caption = Resources.DPTViewRes.DPTVIEW_NAME_NAME;
            colName.ColumnName = "Name";
            colName.ReadOnly = true;
            colName.DataType = typeof(System.String);
            cci.DPs.Columns.Add(colName);

            cci.ColumnList.Add(new ColumnInfo(columnPosition++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_GROUP, true, true, true, null));
            DataColumn colGroup = new DataColumn();
            colGroup.Caption = Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_GROUP;
            colGroup.ColumnName = "Group";
            colGroup.ReadOnly = true;
            colGroup.DataType = typeof(System.String);
            cci.DPs.Columns.Add(colGroup);

            cci.ColumnList.Add(new ColumnInfo(columnPosition++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_MAIN_POWER_LINE, true, true, true, null));
            DataColumn colMainPowerLine = new DataColumn();
            colMainPowerLine.Caption = Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_MAIN_POWER_LINE;
            colMainPowerLine.ColumnName = "MainPowerLine";
            colMainPowerLine.ReadOnly = true;
            colMainPowerLine.DataType = typeof(System.String);
            cci.DPs.Columns.Add(colMainPowerLine);

            // Unlike the others, this column's caption is the literal "SPID" and not a resource
            // string. Its DataColumn is typed SharedPropertyID, so rows store the identifier
            // object itself, and every row added below supplies a SPID from the property it found.
            cci.ColumnList.Add(new ColumnInfo(columnPosition++, Int32.MaxValue, "SPID", false, false, false, null));
            DataColumn colID = new DataColumn();
            colID.Caption = "SPID";
            colID.ColumnName = "SPID";
            colID.ReadOnly = true;
            colID.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(colID);

            cci.ColumnList.Add(new ColumnInfo(columnPosition++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_SP_TYPE, true, false, false, null));
            DataColumn colSpName = new DataColumn();
            colSpName.Caption = Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_SP_TYPE;
            colSpName.ColumnName = "SpType";
            colSpName.ReadOnly = true;
            colSpName.DataType = typeof(System.String);
            cci.DPs.Columns.Add(colSpName);

            cci.ColumnList.Add(new ColumnInfo(columnPosition++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_CHANNEL_NAME, true, false, false, null));
            DataColumn colChannelName = new DataColumn();
            colChannelName.Caption = Resources.DPTViewRes.DPTVIEW_ENERGYCOUNTER_CHANNEL_NAME;
            colChannelName.ColumnName = "ChannelName";
            colChannelName.ReadOnly = true;
            colChannelName.DataType = typeof(System.String);
            cci.DPs.Columns.Add(colChannelName);

            // Collects each distinct channel group name in first-seen order. Duplicates are
            // filtered with List.Contains, which is a linear check. This list drives the group
            // rows added after the main power channels.
            List<string> groupNames = new List<string>();
            foreach (EnergyCounterChannel chan in cmsc._Property_Channels.Values)
            {
                if (!groupNames.Contains(chan.Group))
                    groupNames.Add(chan.Group);

                // Stays "n.a." when no main power channel has an ID equal to the channel's
                // MainPowerLineId. The break keeps the first match if several channels share that
                // ID.
                string sMainPowerLine = "n.a.";
                foreach (MainPowerChannel cpow in cmsc._Property_MainPowerChannels.Values)
                {
                    if (cpow.ID == chan.MainPowerLineId)
                    {
                        sMainPowerLine = cpow.Name;
                        break;
                    }
                }


                // The power line type picks the phase-specific properties. L1, L2 and L3 each try
                // six names for their own phase. L1L2L3 and L1L2L3N try all eighteen, phase by
                // phase. A type matching none of these branches gets no phase rows, but still gets
                // the common properties below. A name with no matching shared property is skipped
                // silently inside AddExtraSPChannel.
                string sExtraName;
                if (chan.PowerLineType == PowerLineType.L1)
                {
                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpCurrent_L1");
                    // The resource text passed here serves two purposes: it ends up as the row's
                    // SpType value, and it is the suffix TranslateDynSPName appends to the display
                    // name.
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixCurrent_L1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpPowerL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixPowerL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumPowerL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxPowerL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgPowerL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgPowerL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumCurrentL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxCurrentL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgCurrentL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgCurrentL1"), sMainPowerLine);
                }
                else if (chan.PowerLineType == PowerLineType.L2)
                {
                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpCurrent_L2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixCurrent_L2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpPowerL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixPowerL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumPowerL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxPowerL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgPowerL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgPowerL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumCurrentL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxCurrentL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgCurrentL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgCurrentL2"), sMainPowerLine);
                }
                else if (chan.PowerLineType == PowerLineType.L3)
                {
                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpCurrent_L3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixCurrent_L3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpPowerL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixPowerL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumPowerL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxPowerL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgPowerL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgPowerL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumCurrentL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxCurrentL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgCurrentL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgCurrentL3"), sMainPowerLine);
                }
                else if (chan.PowerLineType == PowerLineType.L1L2L3 || chan.PowerLineType == PowerLineType.L1L2L3N)
                {
                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpCurrent_L1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixCurrent_L1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpPowerL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixPowerL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumPowerL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxPowerL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgPowerL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgPowerL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumCurrentL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxCurrentL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgCurrentL1");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgCurrentL1"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpCurrent_L2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixCurrent_L2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpPowerL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixPowerL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumPowerL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxPowerL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgPowerL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgPowerL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumCurrentL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxCurrentL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgCurrentL2");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgCurrentL2"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpCurrent_L3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixCurrent_L3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpPowerL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixPowerL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumPowerL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxPowerL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgPowerL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgPowerL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpMaximumCurrentL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMaxCurrentL3"), sMainPowerLine);

                    sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpAvgCurrentL3");
                    AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixAvgCurrentL3"), sMainPowerLine);
                }
                // Properties tried for every channel whatever its power line type: limits,
                // overload warnings, resets, energy counters, cos phi and on-time values. These
                // are seventeen lookups per channel in addition to the phase-specific ones.
                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpLowerLimit");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixLowerCurrentLimitExceeded"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpUpperLimit");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixUpperCurrentLimitExceeded"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOverload");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixLineOverCurrentWarning"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpLowerLimitPower");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixLowerPowerLimitExceeded"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpUpperLimitPower");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixUpperPowerLimitExceeded"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOverloadPower");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixLineOverPowerWarning"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpResetMaxAvgPower");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixResetMaxAvgPower"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpResetMaxAvgCurrent");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixResetMaxAvgCurrent"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpEnergy");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixEnergyConsumption"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpEnergyPartial");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixEnergyPartialConsumption"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpCosPhi");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixCosPhi"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpResetConsumptionCounter");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixResetConsumptionCounter"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpResetConsumptionPartialCounter");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixResetPartialConsumptionCounter"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpResetOnTime");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixResetOnTime"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpResetPartialOnTime");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixResetPartialOnTime"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOnTimeHours");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixOnTimeHours"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOnTimeTimespan");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixOnTimeTimepan"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOnTimeThresholdReached");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixOnTimeThresholdReached"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOnTimePartialHours");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixOnTimePartialHours"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOnTimePartialTimespan");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixOnTimePartialTimespan"), sMainPowerLine);

                sExtraName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpOnTimePartialThresholdReached");
                AddExtraSPChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixOnTimePartialThresholdReached"), sMainPowerLine);

            }
            // Main power channels are handled after all channel rows. Each one tries nine internal
            // names built by GetSpNameFromMainPower. These strings must match the internal names
            // the component registered exactly, or the lookup returns null and no row is added.
            foreach (MainPowerChannel chan in cmsc._Property_MainPowerChannels.Values)
            {
                string sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerViltageL1N");
                // The row gets "n.a." as its group, and this main power channel's name goes into
                // both the MainPowerLine and ChannelName columns; see AddExtraSPMainPowerChannel.
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerL1N"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerViltageL2N");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerL2N"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerViltageL3N");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerL3N"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerViltageL1L2");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerL1L2"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerViltageL2L3");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerL2L3"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerViltageL3L1");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerL3L1"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerPhaseSumL1");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerSumL1"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerPhaseSumL2");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerSumL2"));

                sExtraName = HelperFunctions.GetSpNameFromMainPower(chan.Name, "DynSpMainPowerPhaseSumL3");
                AddExtraSPMainPowerChannel(sExtraName, cmsc, cci, chan, PDRes.GetString("EnergyCounter.ChannelSuffixMainPowerSumL3"));
            }
            // Each distinct group can contribute up to two rows, one for the combined property and
            // one for the partial combined property, and each row is added only if the property
            // exists. These rows come after all the channel and main power rows.
            foreach (string group in groupNames)
            {
                SharedProperty spcombined = cmsc.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup(group, "DynSpGroupCombined"));
                if (spcombined != null)
                {
                    // The row name is the translated group label, a space, the group name, a
                    // space, and the translated suffix. For a group "A" this gives "<group text> A
                    // <combined text>". The group name also fills the Group column, and the
                    // columns without a meaningful value get "n.a.".
                    cci.DPs.Rows.Add(PDRes.GetString("EnergyCounter.Group") + " " + group + " " + PDRes.GetString("EnergyCounter.GroupCombined"), group, "n.a.", spcombined.SPID, "n.a.", "n.a.");
                }
                spcombined = cmsc.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup(group, "DynSpGroupCombinedPartial"));
                if (spcombined != null)
                {
                    cci.DPs.Rows.Add(PDRes.GetString("EnergyCounter.Group") + " " + group + " " + PDRes.GetString("EnergyCounter.GroupCombinedPartial"), group, "n.a.", spcombined.SPID, "n.a.", "n.a.");
                }
            }
            // A non-generic enumerator over all of the component's shared properties. Each item is
            // cast to SharedProperty, so any other item type would throw an InvalidCastException.
            // Only static properties produce rows here, so dynamic properties appear only through
            // the name lookups above.
            IEnumerator enumSP = cmsc.GetSharedProperties();
            while (enumSP.MoveNext())
            {
                SharedProperty spSystem = (SharedProperty)enumSP.Current;
                if (spSystem.IsStatic)
                {
                    // Static rows take their name from the shared property info list, and get
                    // "n.a." in every descriptive column. These are the last rows added before the
                    // table is returned.
                    string sDisplayName = GetDisplayName(spSystem.SPID, lst);
                    cci.DPs.Rows.Add(sDisplayName, "n.a.", "n.a.", spSystem.SPID, "n.a.", "n.a.");
                }
            }
            return cci;
        }

        /// <summary>
        /// Finds the first info entry whose SPID equals spid. The first call anywhere reads
        /// lst.Value, which creates the list; later calls reuse it. When nothing matches, the text
        /// "&lt;Not found&gt;" is returned, so a static property is listed even without a display
        /// name.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sdisplayName = "<Not found>";
            // The match relies on SharedPropertyID equality through ==, so how that type compares
            // determines which entry is found.
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
                sdisplayName = spi.DisplayName;
            return sdisplayName;
        }

        /// <summary>
        /// Looks up the channel property by its internal name and adds nothing when the component
        /// has no such property, which lets Create try every possible name for every channel. A
        /// found property becomes a row with the translated name, the channel's group, the resolved
        /// main power line name, the property's SPID, the suffix text as SpType, and the channel's
        /// own name.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, EnergyCounterComponent cmsc, ConnectionComponentInfo cci, EnergyCounterChannel chan, string sExtraName, string mainPowerLine)
        {
            SharedProperty spgCurrentL1 = cmsc.GetSharedPropertyByInternalName(sSPName);
            if (spgCurrentL1 != null)
            {
                cci.DPs.Rows.Add(TranslateDynSPName(sSPName, sExtraName), chan.Group, mainPowerLine, spgCurrentL1.SPID, sExtraName, chan.Name);
            }
        }

        /// <summary>
        /// Same lookup-then-add pattern as AddExtraSPChannel, for main power channels. These rows
        /// have no group, so Group is "n.a.". The main power channel's name fills both the
        /// MainPowerLine and ChannelName columns, and the suffix text goes into SpType.
        /// </summary>
        private static void AddExtraSPMainPowerChannel(string sSPName, EnergyCounterComponent cmsc, ConnectionComponentInfo cci, MainPowerChannel chan, string sExtraName)
        {
            SharedProperty spgCurrentL1 = cmsc.GetSharedPropertyByInternalName(sSPName);
            if (spgCurrentL1 != null)
            {
                cci.DPs.Rows.Add(TranslateDynSPName(sSPName, sExtraName), "n.a.", chan.Name, spgCurrentL1.SPID, sExtraName, chan.Name);
            }
        }

        /// <summary>
        /// Builds a readable row name. It keeps the part of SPName before its last '#' and then
        /// appends a space and the given text. Despite its name, ResKey receives text already
        /// resolved through PDRes.GetString, not a key. For example, "Pump#DynSpEnergy" becomes
        /// "Pump" followed by a space and the suffix. A name without '#' is kept whole, and "a#b#c"
        /// keeps "a#b". A null ResKey leaves only a trailing space, because string concatenation
        /// treats null as empty.
        /// </summary>
        private static string TranslateDynSPName(string SPName, string ResKey)
        {
            string returnName = string.Empty;
            try
            {
                // Using the last '#' lets earlier '#' characters survive in the kept part.
                int indexHashPos = SPName.LastIndexOf("#");
                if (indexHashPos != -1)
                {
                    returnName = SPName.Substring(0, indexHashPos);
                }
                else
                {
                    returnName = SPName;
                }
                returnName = returnName + " " + ResKey;
            }
            catch (Exception exp)
            {
                // Any exception is logged and swallowed. The fallback is the raw SPName with no
                // suffix, so a row still gets a name instead of the table build failing.
                SimpleTrace.Error(exp.ToString());
                returnName = SPName;
            }
            return returnName;
        }

}
}
