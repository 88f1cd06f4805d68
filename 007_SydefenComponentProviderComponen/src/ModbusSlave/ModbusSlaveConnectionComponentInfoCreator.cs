/*
 * Builds the table behind a connection view of a Modbus slave component. It sets up nine column
 * descriptions in ColumnList and a matching DataTable in DPs. It then adds one row for each
 * channel point the component holds and one row for each static shared property. Channel rows are
 * named with the same helpers that create the points, and each expected name is looked up so that
 * a row is added only if the component really has that point. Static rows carry only a display
 * name, taken from the lazily built info list, and the SPID.
 */
using System;
using System.Collections;
using Sydefen.Definitions.Modbus;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.Components.ModbusSlave
{
    public class ModbusSlaveConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(ModbusSlaveComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // icounter gives each ColumnInfo its position, 0 to 8, in the same order as the
            // DataTable columns, so both lists must be extended together.
            int icounter = 0;

            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_NAME_NAME, ColumnName = "Name", ReadOnly = true, DataType = typeof(System.String) });
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME, true, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME, ColumnName = "ChannelName", ReadOnly = true, DataType = typeof(System.String) });
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, false, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, ColumnName = "RegisterAddress", ReadOnly = true, DataType = typeof(System.String) });
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_REGISTER_TYPE, true, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_MODBUS_REGISTER_TYPE, ColumnName = "RegisterType", ReadOnly = true, DataType = typeof(System.String) });
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_ACCESS_TYPE, true, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_MODBUS_ACCESS_TYPE, ColumnName = "AccessType", ReadOnly = true, DataType = typeof(System.String) });
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE, true, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE, ColumnName = "DataType", ReadOnly = true, DataType = typeof(System.String) });
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX, true, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX, ColumnName = "ItemIndex", ReadOnly = true, DataType = typeof(System.Int32) });
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX, true, true, true));
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX, ColumnName = "BitIndex", ReadOnly = true, DataType = typeof(System.Int32) });

            // here for sorting later
            cci.ColumnList.Add(new ColumnInfo(icounter++, int.MaxValue, "SPID", false, false, false));
            // The column is typed SharedPropertyID so rows hold the identifier itself rather than
            // text.
            cci.DPs.Columns.Add(new System.Data.DataColumn { Caption = "SPID", ColumnName = "SPID", ReadOnly = true, DataType = typeof(SharedPropertyID) });

            // Each channel yields one point for a string or a single register, Count points for a
            // multi-item register, 16 for a bit access register and Count × 16 for a multi-item
            // bit access channel.
            foreach (ModbusSlaveChannel chan in component._Property_Channels.Values)
            {
                if (chan.ValueType == ModbusValueTypes.DT_String16 || chan.ValueType == ModbusValueTypes.DT_String32)
                {
                    AddExtraSPChannel(HelperFunctions.Slave_GetChannelSpName(chan), component, cci, chan, null, null);
                }
                else if (!chan.IsBitAccess())
                {
                    if (chan.Count == 1)
                    {
                        // Null item and bit indexes leave those cells empty for single-point
                        // channels.
                        AddExtraSPChannel(HelperFunctions.Slave_GetChannelSpName(chan), component, cci, chan, null, null);
                    }
                    else
                    {
                        for (int i = 1; i <= chan.Count; i++)
                        {
                            string sname = HelperFunctions.Slave_GetMultiCountChannelName(chan, i);
                            // The item index is 1-based here, and the bit index stays null.
                            AddExtraSPChannel(sname, component, cci, chan, i, null);
                        }
                    }
                }
                else
                {
                    if (chan.Count == 1)
                    {
                        for (int j = 0; j < 16; j++)
                        {
                            string sname = HelperFunctions.Slave_GetBitAccessChannelName(chan, j);
                            AddExtraSPChannel(sname, component, cci, chan, null, j);
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= chan.Count; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                string sname = HelperFunctions.Slave_GetMultiCountBitAccessChannelName(chan, i, j);
                                // Count 2 gives rows for items 1 and 2, each with bits 0 to 15.
                                AddExtraSPChannel(sname, component, cci, chan, i, j);
                            }
                        }
                    }
                }
            }

            // find static sp and their channel name
            IEnumerator e = component.GetSharedProperties();
            while (e.MoveNext())
            {
                SharedProperty sp = (SharedProperty)e.Current;
                if (sp.IsStatic)
                {
                    // Reading the display name forces the Lazy list, so the list is built only
                    // when a static property exists.
                    string sname = GetDisplayName(sp.SPID, lst);
                    // Seven nulls fill the channel columns so the SPID lands in the ninth column.
                    cci.DPs.Rows.Add(new object[]
                    {
                        sname, null, null, null, null, null, null, null,
                        sp.SPID
                    });
                }
            }
            return cci;
        }

        /// <summary>
        /// Returns the DisplayName of the first entry with this SPID, or "&lt;Not found&gt;" when
        /// none matches.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string name = "<Not found>";
            SharedPropertyInfo spi = lst.Value.Find(delegate(SharedPropertyInfo x) { return x.SPID == spid; });
            if (spi != null)
            {
                name = spi.DisplayName;
            }
            return name;
        }

        /// <summary>
        /// A name with no matching property in the component adds no row, so a point that was never
        /// created is left out. Values are given in the column order set up in Create.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, ModbusSlaveComponent component, ConnectionComponentInfo cci, ModbusSlaveChannel chan, int? itemIndex, int? bitIndex)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]
                {
                    sSPName, chan.Name, chan.Address, chan.RegisterType, chan.AccessType,
                    chan.ValueType, itemIndex, bitIndex,
                    sp.SPID
                });
            }
        }
    }
}
