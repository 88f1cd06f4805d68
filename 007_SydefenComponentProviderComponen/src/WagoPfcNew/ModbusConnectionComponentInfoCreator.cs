/*
 * Builds a ConnectionComponentInfo that lists the Modbus points of a WagoPfcNew component as table
 * rows. Nine columns are declared twice, once as ColumnInfo entries and once as DataTable columns
 * in the same order. Rows come first from the channels, whose expected point names are derived
 * from the channel name, an item index and a bit, and then from the component's static shared
 * properties. AddExtraSPChannel adds a row only when a derived name resolves to a point, so
 * expected names without a point are skipped silently.
 */
using System;
using System.Collections;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.BasicDataTypes;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Modbus;
using Sydefen.ComponentModel.Facade;
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Base;
using Sydefen.Resources;


namespace Sydefen.ComponentProvider.Components.WagoPfcNew
{
    public class ModbusConnectionComponentInfoCreator
    {
        /// <summary>
        /// Every row array must follow the column order Name, ChannelName, DeviceId,
        /// RegisterAddress, Function, DataType, ItemIndex, BitIndex, SPID; adding or moving a
        /// column means changing both declarations and every row array below.
        /// </summary>
        public static ConnectionComponentInfo Create(WagoPfcNewComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo rv = new ConnectionComponentInfo();
            // columnIndex++ numbers the ColumnInfo entries 0 to 8 in declaration order, matching
            // the position of each DataColumn.
            int columnIndex = 0;
            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn colName = new DataColumn();
            colName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            colName.ColumnName = "Name";
            colName.ReadOnly = true;
            colName.DataType = typeof(System.String);
            rv.DPs.Columns.Add(colName);

            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME, true, true, true, null));
            DataColumn colChName = new DataColumn();
            colChName.Caption = DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME;
            colChName.ColumnName = "ChannelName";
            colChName.ReadOnly = true;
            colChName.DataType = typeof(System.String);
            rv.DPs.Columns.Add(colChName);

            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID, true, true, true, null));
            DataColumn colChId = new DataColumn();
            colChId.Caption = DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID;
            colChId.ColumnName = "DeviceId";
            colChId.ReadOnly = true;
            colChId.DataType = typeof(System.String);
            rv.DPs.Columns.Add(colChId);

            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, false, true, true, null));
            DataColumn colChAdd = new DataColumn();
            colChAdd.Caption = DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS;
            colChAdd.ColumnName = "RegisterAddress";
            colChAdd.ReadOnly = true;
            colChAdd.DataType = typeof(System.String);
            rv.DPs.Columns.Add(colChAdd);

            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_FUNCTION, true, true, true, null));
            DataColumn colFunc = new DataColumn();
            colFunc.Caption = DPTViewRes.DPTVIEW_MODBUS_FUNCTION;
            colFunc.ColumnName = "Function";
            colFunc.ReadOnly = true;
            colFunc.DataType = typeof(System.String);
            rv.DPs.Columns.Add(colFunc);

            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE, true, true, true, null));
            DataColumn colFormat = new DataColumn();
            colFormat.Caption = DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE;
            colFormat.ColumnName = "DataType";
            colFormat.ReadOnly = true;
            colFormat.DataType = typeof(System.String);
            rv.DPs.Columns.Add(colFormat);

            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX, true, true, true, null));
            DataColumn colItemIndex = new DataColumn();
            colItemIndex.Caption = DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX;
            colItemIndex.ColumnName = "ItemIndex";
            colItemIndex.ReadOnly = true;
            // ItemIndex and BitIndex are the only int columns; rows pass null there when the index
            // does not apply.
            colItemIndex.DataType = typeof(int);
            rv.DPs.Columns.Add(colItemIndex);

            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX, true, true, true, null));
            DataColumn colBitIndex = new DataColumn();
            colBitIndex.Caption = DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX;
            colBitIndex.ColumnName = "BitIndex";
            colBitIndex.ReadOnly = true;
            colBitIndex.DataType = typeof(int);
            rv.DPs.Columns.Add(colBitIndex);

            // SPID is the only column declared with all three ColumnInfo flags false; it carries
            // each row's point identifier.
            rv.ColumnList.Add(new ColumnInfo(columnIndex++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn colSPID = new DataColumn();
            colSPID.Caption = "SPID";
            colSPID.ColumnName = "SPID";
            colSPID.ReadOnly = true;
            colSPID.DataType = typeof(SharedPropertyID);
            rv.DPs.Columns.Add(colSPID);

            foreach (ModbusChannel item in component._Property_Channels.Values)
            {
                // Float03 and Float04 are tested first, so such channels get one point named after
                // the channel whatever their Count or bit-access setting, with no factor or unit
                // points.
                if (item.ValueType == ModbusValueTypes.Float03 || item.ValueType == ModbusValueTypes.Float04)
                {
                    string itemSpName = item.Name;
                    AddExtraSPChannel(itemSpName, component, rv, item, null, null);
                }
                else if (!item.IsBitAccess())
                {
                    // A single-item channel uses the bare name for its value point and index 0 for
                    // its factor and unit names, while ItemIndex in the row stays null.
                    if (item.Count == 1)
                    {
                        string itemSpName = item.Name;
                        AddExtraSPChannel(itemSpName, component, rv, item, null, null);
                        AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(itemSpName, 0), component, rv, item, null, null);
                        AddExtraSPChannel(HelperFunctions.GetUnitSpName(itemSpName, 0), component, rv, item, null, null);
                    }
                    else
                    {
                        // Example: Count 3 gives items 1 to 3, each probed for value, factor and
                        // unit names, so up to 9 rows with ItemIndex 1, 2 or 3.
                        for (int i = 1; i <= item.Count; i++)
                        {
                            string itemSpName = HelperFunctions.GetMultiCountChannelName(item.Name, i);
                            AddExtraSPChannel(itemSpName, component, rv, item, i, null);
                            AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(itemSpName, i), component, rv, item, i, null);
                            AddExtraSPChannel(HelperFunctions.GetUnitSpName(itemSpName, i), component, rv, item, i, null);
                        }
                    }
                }
                else
                {
                    if (item.Count == 1)
                    {
                        // Bit-access channels get one probe per bit 0 to 15; with Count 1 the
                        // row's ItemIndex is null and BitIndex is the bit.
                        for (int bit = 0; bit < 16; bit++)
                        {
                            string sChannelName = HelperFunctions.GetBitAccessChannelName(item.Name, bit);
                            AddExtraSPChannel(sChannelName, component, rv, item, null, bit);
                        }
                    }
                    else
                    {
                        // Example: Count 2 probes 2 × 16 = 32 names, with itemIndex 1 to 2 and bit
                        // 0 to 15.
                        for (int itemIndex = 1; itemIndex <= item.Count; itemIndex++)
                        {
                            for (int bit = 0; bit < 16; bit++)
                            {
                                string sChannelName = HelperFunctions.GetMultiCountBitAccessChannelName(item.Name, itemIndex, bit);
                                AddExtraSPChannel(sChannelName, component, rv, item, itemIndex, bit);
                            }
                        }
                    }
                }
            }

            IEnumerator en = component.GetSharedProperties();
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty)en.Current;
                // Static points have no channel, so their rows get empty strings in the channel
                // columns and null for both indices.
                if (sp.IsStatic)
                {
                    string displayName = GetDisplayName(sp.SPID, lst);
                    rv.DPs.Rows.Add(new object[] { displayName, "", "", "", "", "", null, null, sp.SPID });
                }
            }

            return rv;
        }

        /// <summary>
        /// Returns the DisplayName of the entry whose SPID equals spid, or the placeholder text
        /// when none matches. Reading lst.Value builds the lazy list on first use, so a component
        /// without static points never builds it.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string rv = "<Not found>";
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
                rv = spi.DisplayName;
            return rv;
        }

        /// <summary>
        /// The channel columns come from chan whichever derived name was probed, so the value,
        /// factor and unit rows of one item show the same channel data.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, WagoPfcNewComponent component, ConnectionComponentInfo cci, ModbusChannel chan, int? itemIndex, int? bitIndex)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { sSPName, chan.Name, chan.DeviceID, chan.Address, chan.Function, chan.ValueType, itemIndex, bitIndex, sp.SPID });
            }
        }

    }

}
