/*
 * Builds a ConnectionComponentInfo that describes the data points of a Modbus component. It first
 * sets up a table of nine read-only columns, each paired with a ColumnInfo entry at the same
 * index, and then adds one row per shared property. Rows for channels come first: each channel is
 * expanded into candidate internal names, and only the names the component actually has are kept.
 * Static shared properties follow, named through the lazily loaded info list. Create is the public
 * entry point, and its two helpers do the lookups for each name.
 */
using System;
using System.Collections;
using Sydefen.Component.Definitions.Communication;
using System.Data;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using PDRes = Sydefen.Resources.DPTViewRes;
using System.Collections.Generic;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.Components.ModbusGeneric
{
    public class ModbusGenericConnectionComponentInfoCreator
    {

        /// <summary>
        /// lst is only read inside GetDisplayName, so the info list is loaded only when the
        /// component has at least one static shared property.
        /// </summary>
        public static ConnectionComponentInfo Create(ModbusGenericComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // i numbers the ColumnInfo entries. Each entry is added right before its DataColumn,
            // so entry i describes column i of DPs.
            int i = 0;

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_NAME_NAME, false, true, true));

            IEnumerator ie;

            DataColumn col1 = new DataColumn();
            col1.Caption = PDRes.DPTVIEW_NAME_NAME;
            col1.ColumnName = "Name";
            col1.ReadOnly = true;
            col1.DataType = typeof(string);
            cci.DPs.Columns.Add(col1);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MODBUS_CHANNELNAME, true, true, true));

            DataColumn col2 = new DataColumn();
            col2.Caption = PDRes.DPTVIEW_MODBUS_CHANNELNAME;
            col2.ColumnName = "ChannelName";
            col2.ReadOnly = true;
            col2.DataType = typeof(string);
            cci.DPs.Columns.Add(col2);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MODBUS_DEVICE_ID, true, true, true));

            DataColumn col3 = new DataColumn();
            col3.Caption = PDRes.DPTVIEW_MODBUS_DEVICE_ID;
            col3.ColumnName = "DeviceId";
            col3.ReadOnly = true;
            col3.DataType = typeof(string);
            cci.DPs.Columns.Add(col3);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, false, true, true));

            DataColumn col4 = new DataColumn();
            col4.Caption = PDRes.DPTVIEW_MODBUS_REGISTER_ADDRESS;
            col4.ColumnName = "RegisterAddress";
            col4.ReadOnly = true;
            col4.DataType = typeof(string);
            cci.DPs.Columns.Add(col4);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MODBUS_FUNCTION, true, true, true));

            DataColumn col5 = new DataColumn();
            col5.Caption = PDRes.DPTVIEW_MODBUS_FUNCTION;
            col5.ColumnName = "Function";
            col5.ReadOnly = true;
            col5.DataType = typeof(string);
            cci.DPs.Columns.Add(col5);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MODBUS_DATA_TYPE, true, true, true));

            DataColumn col6 = new DataColumn();
            col6.Caption = PDRes.DPTVIEW_MODBUS_DATA_TYPE;
            col6.ColumnName = "DataType";
            col6.ReadOnly = true;
            col6.DataType = typeof(string);
            cci.DPs.Columns.Add(col6);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MODBUS_ITEM_INDEX, true, true, true));

            // ItemIndex and BitIndex are int columns. Rows not tied to one array item or bit get
            // null here, such as static properties and single-count channels.
            DataColumn col7 = new DataColumn();
            col7.Caption = PDRes.DPTVIEW_MODBUS_ITEM_INDEX;
            col7.ColumnName = "ItemIndex";
            col7.ReadOnly = true;
            col7.DataType = typeof(int);
            cci.DPs.Columns.Add(col7);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MODBUS_BIT_INDEX, true, true, true));

            DataColumn col8 = new DataColumn();
            col8.Caption = PDRes.DPTVIEW_MODBUS_BIT_INDEX;
            col8.ColumnName = "BitIndex";
            col8.ReadOnly = true;
            col8.DataType = typeof(int);
            cci.DPs.Columns.Add(col8);

            // SPID is the last column. Rows are added by position, both in AddExtraSPChannel and
            // in the static loop below, so adding or reordering a column means changing both
            // Rows.Add calls.
            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, "SPID", false, false, false));

            DataColumn colSPID = new DataColumn();
            colSPID.Caption = "SPID";
            colSPID.ColumnName = "SPID";
            colSPID.ReadOnly = true;
            colSPID.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(colSPID);

            // Each channel is expanded into the internal names its shared properties may carry.
            // AddExtraSPChannel drops names the component does not have, so the loops below can
            // simply try every candidate.
            foreach (ModbusChannel c in component._Property_Channels.Values)
            {
                // Date and time channels produce at most one row, under the plain channel name,
                // with no factor or unit companions and no indexes.
                if (c.ValueType == ModbusValueTypes.MODBUS_Date ||
                    c.ValueType == ModbusValueTypes.MODBUS_Time)
                {
                    string sSPName = c.Name;
                    AddExtraSPChannel(sSPName, component, cci, c, null, null);
                }
                else if (!c.IsBitAccess())
                {
                    // A single-count channel uses its plain name for the value and index 0 to
                    // derive the factor and unit names. Its item index stays null.
                    if (c.Count == 1)
                    {
                        string sSPName = c.Name;
                        AddExtraSPChannel(sSPName, component, cci, c, null, null);
                        
                        // The factor and unit names are derived from the value name just computed,
                        // so that name must be built first.
                        var sSPNameFactor = HelperFunctions.GetFactorValueSpName(sSPName, 0);
                        AddExtraSPChannel(sSPNameFactor, component, cci, c, null, null);

                        var sSPNameUnit = HelperFunctions.GetUnitSpName(sSPName, 0);
                        AddExtraSPChannel(sSPNameUnit, component, cci, c, null, null);
                    }
                    else
                    {
                        // Items are numbered from 1. For Count 3 this tries 3 value names, 3
                        // factor names and 3 unit names, nine in all, each tagged with its item
                        // number. A Count of 0 or below yields no rows, because the loop never
                        // runs.
                        for (int l = 1; l <= c.Count; l++)
                        {
                            string sSPName = HelperFunctions.GetMultiCountChannelName(c.Name, l);
                            AddExtraSPChannel(sSPName, component, cci, c, l, null);

                            var sSPNameFactor = HelperFunctions.GetFactorValueSpName(sSPName, l);
                            AddExtraSPChannel(sSPNameFactor, component, cci, c, l, null);

                            var sSPNameUnit = HelperFunctions.GetUnitSpName(sSPName, l);
                            AddExtraSPChannel(sSPNameUnit, component, cci, c, l, null);
                        }
                    }
                }
                else
                {
                    if (c.Count == 1)
                    {
                        // Bit-access channels get one candidate per bit, 0 to 15, of the register,
                        // with no factor or unit names.
                        for (int bit = 0; bit < 16; bit++)
                        {
                            string sSPName = HelperFunctions.GetBitAccessChannelName(c.Name, bit);
                            AddExtraSPChannel(sSPName, component, cci, c, null, bit);
                        }
                    }
                    else
                    {
                        // With several items, every item gets its own 16 bit names, so Count 2
                        // tries 32 names, each tagged with both item and bit.
                        for (int l = 1; l <= c.Count; l++)
                        {
                            for (int bit = 0; bit < 16; bit++)
                            {
                                string sSPName = HelperFunctions.GetMultiCountBitAccessChannelName(c.Name, l, bit);
                                AddExtraSPChannel(sSPName, component, cci, c, l, bit);
                            }
                        }
                    }
                }
            }

            // Static shared properties are appended after all channel rows. They carry only the
            // display name and SPID, and their channel cells stay empty.
            ie = component.GetSharedProperties();
            while (ie.MoveNext())
            {
                SharedProperty sp = (SharedProperty)ie.Current;
                if (sp.IsStatic)
                {
                    var displayName = GetDisplayName(sp.SPID, lst);

                    // add NOT renamed SharedProperty
                    cci.DPs.Rows.Add(displayName, "", "", "", "", "", null, null, sp.SPID);
                }
            }
            return cci;
        }

        /// <summary>
        /// Finds the info entry with the same SPID; reading lst.Value loads the list on first use.
        /// Falls back to the literal "&lt;Not found&gt;" when no entry matches.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string displayName = "<Not found>";
            SharedPropertyInfo rntspi = lst.Value.Find(x => x.SPID == spid);
            if (rntspi != null)
            {
                displayName = rntspi.DisplayName;
            }
            return displayName;

        }

        /// <summary>
        /// Adds a row only when the component holds a shared property with this internal name, so
        /// missing candidates are skipped silently. The row copies the channel's settings and the
        /// given item and bit indexes.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, ModbusGenericComponent component, ConnectionComponentInfo cci, ModbusChannel chan, int? itemIndex, int? bitIndex)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(sSPName, chan.Name, chan.DeviceID, chan.Address, chan.Function, chan.ValueType, itemIndex, bitIndex, sp.SPID);
            }
        }
    }
}
