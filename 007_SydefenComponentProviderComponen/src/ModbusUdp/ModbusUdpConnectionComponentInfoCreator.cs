/*
 * Builds the data point table shown for a Modbus UDP connection component. Create defines nine
 * columns twice: once as ColumnInfo entries numbered by a running counter, and once as typed
 * DataColumns in cci.DPs. It then adds one row per shared property found for each channel, and
 * finally one row per static shared property. AddExtraSPChannel supplies channel rows only when
 * the component has a property with the expected internal name. GetDisplayName supplies the static
 * rows with a name from the lazily built info list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Modbus;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.ModbusUdp
{
    public class ModbusUdpConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(ModbusUdpComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
#pragma warning disable S1121 // Assignments should not be made from within sub-expressions
            // i numbers the ColumnInfo entries 0 to 8, in the order the DataColumns are added. The
            // S1121 suppression around it covers the i++ inside each argument list.
            int i = 0;

            //Add Columns
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
            // The DataColumn order fixes the layout of every row array below: Name, ChannelName,
            // DeviceId, RegisterAddress, Function, DataType, ItemIndex, BitIndex, SPID. Adding or
            // moving a column means changing both object arrays in this file to match.
            DataColumn dc = new DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(string);
            cci.DPs.Columns.Add(dc);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME, true, true, true));
            DataColumn Temp = new DataColumn();
            Temp.Caption = DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME;
            Temp.ColumnName = "ChannelName";
            Temp.ReadOnly = true;
            Temp.DataType = typeof(string);
            cci.DPs.Columns.Add(Temp);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID, true, true, true));
            Temp = new DataColumn();
            Temp.Caption = DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID;
            Temp.ColumnName = "DeviceId";
            Temp.ReadOnly = true;
            Temp.DataType = typeof(string);
            cci.DPs.Columns.Add(Temp);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, false, true, true));
            Temp = new DataColumn();
            Temp.Caption = DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS;
            Temp.ColumnName = "RegisterAddress";
            Temp.ReadOnly = true;
            Temp.DataType = typeof(string);
            cci.DPs.Columns.Add(Temp);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_FUNCTION, true, true, true));
            Temp = new DataColumn();
            Temp.Caption = DPTViewRes.DPTVIEW_MODBUS_FUNCTION;
            Temp.ColumnName = "Function";
            Temp.ReadOnly = true;
            Temp.DataType = typeof(string);
            cci.DPs.Columns.Add(Temp);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE, true, true, true));
            Temp = new DataColumn();
            Temp.Caption = DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE;
            Temp.ColumnName = "DataType"; ;
            Temp.ReadOnly = true;
            Temp.DataType = typeof(string);
            cci.DPs.Columns.Add(Temp);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX, true, true, true));
            Temp = new DataColumn();
            Temp.Caption = DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX;
            Temp.ColumnName = "ItemIndex";
            Temp.ReadOnly = true;
            Temp.DataType = typeof(int);
            cci.DPs.Columns.Add(Temp);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX, true, true, true));
            Temp = new DataColumn();
            Temp.Caption = DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX;
            Temp.ColumnName = "BitIndex";
            Temp.ReadOnly = true;
            Temp.DataType = typeof(int);
            cci.DPs.Columns.Add(Temp);

            // The SPID column holds the SharedPropertyID object itself, so each row carries the id
            // of the property it stands for.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, "SPID", false, false, false));
            Temp = new DataColumn();
            Temp.Caption = "SPID";
            Temp.ColumnName = "SPID";
            Temp.ReadOnly = true;
            Temp.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(Temp);
            #pragma warning restore S1121 // Assignments should not be made from within sub-expressions

            //Add datas
            foreach (ModbusChannel channel in component._Property_Channels.Values)
            {
                // String-typed channels get a single row under the channel name, with no item or
                // bit index and no factor or unit rows.
                if ((channel.ValueType == ModbusValueTypes.SPSTRING) || (channel.ValueType == ModbusValueTypes.EIBSTRING))
                {
                    String name = channel.Name;
                    AddExtraSPChannel(name, component, cci, channel, null, null);
                }
                else if (!channel.IsBitAccess())
                {
                    // A single-item channel looks up its value, factor and unit properties, using
                    // index 0 for the helper names and a null item index in the row. When Count is
                    // above one, items are numbered from 1 to Count. Example: Count 2 gives six
                    // lookups, three per item.
                    if (channel.Count == 1)
                    {
                        String name = channel.Name;
                        AddExtraSPChannel(name, component, cci, channel, null, null);
                        AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(name, 0), component, cci, channel, null, null);
                        AddExtraSPChannel(HelperFunctions.GetUnitSpName(name, 0), component, cci, channel, null, null);
                    }
                    else
                    {
                        for (int i2 = 1; i2 <= channel.Count; i2++)
                        {
                            String name = HelperFunctions.GetMultiCountChannelName(channel.Name, i2);
                            AddExtraSPChannel(name, component, cci, channel, i2, null);
                            AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(name, i2), component, cci, channel, i2, null);
                            AddExtraSPChannel(HelperFunctions.GetUnitSpName(name, i2), component, cci, channel, i2, null);
                        }
                    }
                }
                else
                {
                    // Bit-access channels are split into 16 bits, 0 to 15, per item. Example:
                    // Count 3 gives 3 × 16 = 48 name lookups, each carrying its item and bit
                    // index.
                    if (channel.Count == 1)
                    {
                        for (int bitindex = 0; bitindex < 16; bitindex++)
                        {
                            string name = HelperFunctions.GetBitAccessChannelName(channel.Name, bitindex);
                            AddExtraSPChannel(name, component, cci, channel, null, bitindex);
                        }
                    }
                    else
                    {
                        for (int i2 = 1; i2 <= channel.Count; i2++)
                        {
                            for (int bitindex = 0; bitindex < 16; bitindex++)
                            {
                                string name = HelperFunctions.GetMultiCountBitAccessChannelName(channel.Name, i2, bitindex);
                                AddExtraSPChannel(name, component, cci, channel, i2, bitindex);
                            }
                        }
                    }
                }
            }

            // Static properties are added after all channel rows. Their rows have empty strings in
            // the five text columns and null for both indexes.
            IEnumerator spe = component.GetSharedProperties();
            while (spe.MoveNext())
            {
                SharedProperty sp = (SharedProperty)spe.Current;
                if (sp.IsStatic)
                {
                    string DisplayName = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(new object[] { DisplayName, "", "", "", "", "", null, null, sp.SPID });
                }
            }

            return cci;
        }

        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string DisplayName = "<Not found>";
            // Create reads the list only through here, and reading lst.Value builds it on first
            // use, so it is not built unless at least one static property is present. The lookup
            // compares SPIDs and falls back to "<Not found>" when none matches.
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
            {
                DisplayName = spi.DisplayName;
            }
            return DisplayName;
        }

        /// <summary>
        /// Skips names with no matching property without error, so a channel only shows rows for
        /// properties that exist on the component. The row values follow the column order set up in
        /// Create.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName,
                                              ModbusUdpComponent component,
                                              ConnectionComponentInfo cci,
                                              ModbusChannel chan,
                                              int? itemIndex,
                                              int? bitIndex)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]
                {
                    sSPName,
                    chan.Name,
                    chan.DeviceID,
                    chan.Address,
                    chan.Function,
                    chan.ValueType,
                    itemIndex,
                    bitIndex,
                    sp.SPID
                });
            }
        }
    }
}
