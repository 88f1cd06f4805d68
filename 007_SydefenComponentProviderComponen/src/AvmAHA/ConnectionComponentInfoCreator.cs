/*
 * Builds the table a connection view shows for an AVM AHA component. The table has four columns:
 * Name, ChannelName, SpType and SPID. Each DataColumn is paired with a ColumnInfo entry whose
 * index matches its position. Rows come from two passes. First, for each channel, shared
 * properties are looked up by internal names derived from suffix keys, gated by the functions the
 * channel supports. Second, every static shared property of the component is appended under a
 * display name taken from the lazily loaded info list. Properties that cannot be resolved produce
 * no row, so the table holds only properties that actually exist on the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.AvmAHA;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Tasks;
using Sydefen.Definitions.Values;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.AvmAHA
{
    // Inside the namespace, so it comes before the namespace Sydefen.ComponentProvider.Components.Functions.
    using Functions = Sydefen.Definitions.AvmAHA.Functions;
    /// <summary>
    /// Stateless helper: every member is static and nothing is kept between calls.
    /// </summary>
    public class ConnectionComponentInfoCreator 
    {
        /// <summary>
        /// Returns a new ConnectionComponentInfo on each call. The lazy info list is only forced
        /// once a static shared property is met, so a component with none never loads it.
        /// </summary>
        public static ConnectionComponentInfo Create(AvmAHAComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // The index is post-incremented with each ColumnInfo, so the entries get 0, 1, 2 and 3
            // in the same order as the DataColumns added to DPs. Reordering one list without the
            // other would misalign the view's descriptors with the data columns.
            int iColumnIndex = 0;
            cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

            DataColumn colName = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_NAME_NAME, 
                ColumnName = "Name",
                ReadOnly = true,
                DataType = typeof(string)
            };

            // The order in which columns are added fixes the positional order of every Rows.Add
            // call below: name, channel name, type, SPID.
            cci.DPs.Columns.Add(colName);

            cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_CHANNEL_NAME, true, true, true));
            DataColumn colChannelName = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_CHANNEL_NAME,
                ColumnName = "ChannelName",
                ReadOnly = true,
                DataType = typeof(string)
            };
            cci.DPs.Columns.Add(colChannelName);

            cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_SPTYPE, true, true, true));
            DataColumn colSpType = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_SPTYPE,
                ColumnName = "SpType",
                ReadOnly = true,
                DataType = typeof(string)
            };
            cci.DPs.Columns.Add(colSpType);
            
            // Unlike the three text columns, the SPID column uses a literal caption and passes
            // false for all three ColumnInfo flags.
            cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, Int32.MaxValue, "SPID", false, false, false));
            // The column is typed as SharedPropertyID, so each row holds the ID object itself
            // rather than its text.
            DataColumn colSPID = new DataColumn
            {
                Caption = "SPID",
                ColumnName = "SPID",
                ReadOnly = true,
                DataType = typeof(SharedPropertyID)
            };
            cci.DPs.Columns.Add(colSPID);

            // Channels are visited in the order of the dictionary's Values, and each channel's
            // rows appear in the order of the calls below. The first seven suffix keys are
            // requested for every channel whatever functions it supports. A lookup that finds
            // nothing is skipped silently in AddExtraSPChannel.
            foreach (Channel chan in component._Property_Channels.Values)
            {
                // The same key string serves twice: as input to build the internal property name,
                // and as the SpType cell text. The type column therefore shows the raw suffix key,
                // not a translated label.
                AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixFwVersion"), component, cci, chan, "SpNameSuffixFwVersion");

                AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixManufacturer"), component, cci, chan, "SpNameSuffixManufacturer");

                AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixName"), component, cci, chan, "SpNameSuffixName");

                AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixProductName"), component, cci, chan, "SpNameSuffixProductName");

                AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixPresent"), component, cci, chan, "SpNameSuffixPresent");

                AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixBatteryPercentage"), component, cci, chan, "SpNameSuffixBatteryPercentage");

                AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixBatteryLow"), component, cci, chan, "SpNameSuffixBatteryLow");
                // Switch and SwitchableOutlet are exclusive branches. A channel reporting both
                // gets the six Switch rows, and the outlet's state and command rows are not added
                // a second time.
                if (chan.SupportsFunction(Functions.Switch))
                {
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchState"), component, cci, chan, "SpNameSuffixSwitchState");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchMode"), component, cci, chan, "SpNameSuffixSwitchMode");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchLock"), component, cci, chan, "SpNameSuffixSwitchLock");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchDeviceLock"), component, cci, chan, "SpNameSuffixSwitchDeviceLock");


                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchCommandToggle"), component, cci, chan, "SpNameSuffixSwitchCommandToggle");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchCommandOnOff"), component, cci, chan, "SpNameSuffixSwitchCommandOnOff");
                }
                else if (chan.SupportsFunction(Functions.SwitchableOutlet))
                {
                    // The outlet branch adds only the state, toggle and on/off command rows, a
                    // subset of the Switch branch.
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchState"), component, cci, chan, "SpNameSuffixSwitchState");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchCommandToggle"), component, cci, chan, "SpNameSuffixSwitchCommandToggle");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchCommandOnOff"), component, cci, chan, "SpNameSuffixSwitchCommandOnOff");
                }

                // From here on, each function check is a separate if. A channel can collect rows
                // from several groups, for example level control plus power meter plus temperature
                // sensor.
                if (chan.SupportsFunction(Functions.LevelControl))
                {

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixLevelControlLevel"), component, cci, chan, "SpNameSuffixLevelControlLevel");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixLevelControlLevelPercentage"), component, cci, chan, "SpNameSuffixLevelControlLevelPercentage");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchCommandSetLevel"), component, cci, chan, "SpNameSuffixSwitchCommandSetLevel");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixSwitchCommandSetLevelPercentage"), component, cci, chan, "SpNameSuffixSwitchCommandSetLevelPercentage");
                }

                if (chan.SupportsFunction(Functions.PowerMeter))
                {                   
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixPowermeterEnergy"), component, cci, chan, "SpNameSuffixPowermeterEnergy");
                    
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixPowermeterPower"), component, cci, chan, "SpNameSuffixPowermeterPower");
                    
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixPowermeterVoltage"), component, cci, chan, "SpNameSuffixPowermeterVoltage");

                }

                if (chan.SupportsFunction(Functions.TemperatureSensor))
                {
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixTemperaturesensorTemp"), component, cci, chan, "SpNameSuffixTemperaturesensorTemp");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixTemperaturesensorOffset"), component, cci, chan, "SpNameSuffixTemperaturesensorOffset");
                }

                if (chan.SupportsFunction(Functions.Hkr))
                {
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrCurrentTemperature"), component, cci, chan, "SpNameSuffixHkrCurrentTemperature");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrSetTemperature"), component, cci, chan, "SpNameSuffixHkrSetTemperature");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrComfortTemperature"), component, cci, chan, "SpNameSuffixHkrComfortTemperature");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrAbsenkTemperature"), component, cci, chan, "SpNameSuffixHkrAbsenkTemperature");


                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrWindowOpenActive"), component, cci, chan, "SpNameSuffixHkrWindowOpenActive");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrWindowOpenActiveEndtime"), component, cci, chan, "SpNameSuffixHkrWindowOpenActiveEndtime");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrBoostActive"), component, cci, chan, "SpNameSuffixHkrBoostActive");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrBoostActiveEndtime"), component, cci, chan, "SpNameSuffixHkrBoostActiveEndtime");


                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrHolidayActive"), component, cci, chan, "SpNameSuffixHkrHolidayActive");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrSummerActive"), component, cci, chan, "SpNameSuffixHkrSummerActive");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrLock"), component, cci, chan, "SpNameSuffixHkrLock");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrDeviceLock"), component, cci, chan, "SpNameSuffixHkrDeviceLock");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrErrorCode"), component, cci, chan, "SpNameSuffixHkrErrorCode");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrNextChangeEndtime"), component, cci, chan, "SpNameSuffixHkrNextChangeEndtime");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrNextChangeTemperature"), component, cci, chan, "SpNameSuffixHkrNextChangeTemperature");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrCommandSetBoost"), component, cci, chan, "SpNameSuffixHkrCommandSetBoost");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrCommandSetTemperature"), component, cci, chan, "SpNameSuffixHkrCommandSetTemperature");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHkrCommandSetWindowOpen"), component, cci, chan, "SpNameSuffixHkrCommandSetWindowOpen");
                }

                if (chan.SupportsFunction(Functions.SwitchButton))
                {
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixHumidity"), component, cci, chan, "SpNameSuffixHumidity");

                    // Sub-items are numbered from 1 up to and including NumberOfSubitems; zero or
                    // a negative count adds no button rows. Each index is passed to the indexed
                    // overload to form a distinct internal name. For example, with 2 sub-items
                    // this loop can add up to 10 rows, two per key. Those rows carry the same
                    // unindexed key in SpType and differ only in the Name column.
                    for (int i = 1; i <= chan.NumberOfSubitems; i++)
                    {
                        AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixButtonPressedTrigger",i), component, cci, chan, "SpNameSuffixButtonPressedTrigger");

                        AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixButtonPressedTimestamp", i), component, cci, chan, "SpNameSuffixButtonPressedTimestamp");

                        AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixButtonId", i), component, cci, chan, "SpNameSuffixButtonId");

                        AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixButtonIdentifier", i), component, cci, chan, "SpNameSuffixButtonIdentifier");

                        AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixButtonName", i), component, cci, chan, "SpNameSuffixButtonName");
                    }
                }

                if (chan.SupportsFunction(Functions.ColorLamp))
                {
                    // The colour lamp keys go through the indexed overload with index 0 passed
                    // explicitly, a value the button loop above never uses because it starts at 1.
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampSupportedModes", 0), component, cci, chan, "SpNameSuffixColorLampSupportedModes");
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampCurrentMode", 0), component, cci, chan, "SpNameSuffixColorLampCurrentMode");
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampHue", 0), component, cci, chan, "SpNameSuffixColorLampHue");
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampSaturation", 0), component, cci, chan, "SpNameSuffixColorLampSaturation");
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampTemperature", 0), component, cci, chan, "SpNameSuffixColorLampTemperature");

                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampCommandHue", 0), component, cci, chan, "SpNameSuffixColorLampCommandHue");
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampCommandSaturation", 0), component, cci, chan, "SpNameSuffixColorLampCommandSaturation");
                    AddExtraSPChannel(chan.GetSpNameFromChannelName("SpNameSuffixColorLampCommandTemperature", 0), component, cci, chan, "SpNameSuffixColorLampCommandTemperature");
                }
            }

            // This second pass walks all shared properties through a non-generic enumerator and
            // keeps only the static ones. Their rows follow all per-channel rows.
            IEnumerator spEn = component.GetSharedProperties();
            while (spEn.MoveNext())
            {
                // The cast assumes the enumerator yields SharedProperty objects; any other element
                // type throws InvalidCastException here.
                SharedProperty sp = (SharedProperty)spEn.Current;

                if (sp.IsStatic)
                {
                    // Static rows use the display name from the info list and leave the channel
                    // and type cells as empty strings, not nulls.
                    string sName = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(sName, "", "", sp.SPID);
                }
            }
            
            return cci;
        }

        /// <summary>
        /// Uses the info list's Find with a predicate comparing SPIDs and takes the first match. If
        /// none is found, "&lt;Not found&gt;" is returned so the name cell still gets a visible
        /// value. Calling lst.Value loads the list on first use.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sDisplayName = "<Not found>";
            SharedPropertyInfo spInfo = lst.Value.Find(x => x.SPID == spid);

            if (spInfo != null)
            {
                sDisplayName = spInfo.DisplayName;
            }

            return sDisplayName;
        }


        /// <summary>
        /// Adds a row only when the component resolves the internal name to a shared property; a
        /// null result adds nothing and raises no error. The Name cell receives the internal name
        /// itself, not a display name, alongside the channel name, the suffix key and the
        /// property's SPID.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, AvmAHAComponent component, ConnectionComponentInfo cci, Channel chan,  string spType)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                cci.DPs.Rows.Add(sSPName, chan.Name, spType, sp.SPID);
            }

        }
    }
}
