/*
 * Builds a ConnectionComponentInfo that lists a Modbus TCP component's data points as table rows.
 * Create first defines nine columns twice: once as ColumnInfo entries in ColumnList, and once as
 * DataColumns in the DPs table. Both use the same order, so each ColumnInfo index matches a
 * DataColumn position. It then walks every channel, derives the internal shared property names
 * that channel can expose, and lets AddExtraSPChannel add a row for each name the component
 * actually has. Finally it adds a row for each static shared property, named through
 * GetDisplayName.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.BuildingComponents.ConfigurationComponent;
using Sydefen.Definitions.DataPoints;
using Sydefen.Definitions.Display;
using Sydefen.Definitions.Filter;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.Sorter;
using Sydefen.Resources;
using Sydefen.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Sydefen.ComponentProvider.Components.ModbusTcp
{
    public class ModbusTcpConnectionComponentInfoCreator
    {
        /// <summary>
        /// The info list is lazy and is only read when a static shared property needs a display
        /// name, so with no static properties lst.Value is never evaluated.
        /// </summary>
        public static ConnectionComponentInfo Create(ModbusTcpComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Counts up from 0 as each ColumnInfo is added, so Name is 0 and SPID is 8. A column
            // inserted here must also be inserted in the DataColumn sequence and in every row
            // array below.
            int iColumIndex = 0;

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));


            {
                DataColumn colName = new DataColumn();
                colName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
                colName.ColumnName = "Name";
                colName.ReadOnly = true;
                colName.DataType = typeof(String);

                cci.DPs.Columns.Add(colName);
            }

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME, true, true, true));

            {
                DataColumn colChannelName = new DataColumn();
                colChannelName.Caption = DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME;
                colChannelName.ColumnName = "ChannelName";
                colChannelName.ReadOnly = true;
                colChannelName.DataType = typeof(String);

                cci.DPs.Columns.Add(colChannelName);
            }

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID, true, true, true));

            {
                DataColumn colDeviceID = new DataColumn();
                colDeviceID.Caption = DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID;
                colDeviceID.ColumnName = "DeviceId";
                colDeviceID.ReadOnly = true;
                colDeviceID.DataType = typeof(String);

                cci.DPs.Columns.Add(colDeviceID);
            }

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, false, true, true));

            {
                DataColumn colAdress = new DataColumn();
                colAdress.Caption = DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS;
                colAdress.ColumnName = "RegisterAddress";
                colAdress.ReadOnly = true;
                colAdress.DataType = typeof(String);

                cci.DPs.Columns.Add(colAdress);
            }

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MODBUS_FUNCTION, true, true, true));

            {
                DataColumn colFunction = new DataColumn();
                colFunction.Caption = DPTViewRes.DPTVIEW_MODBUS_FUNCTION;
                colFunction.ColumnName = "Function";
                colFunction.ReadOnly = true;
                colFunction.DataType = typeof(String);

                cci.DPs.Columns.Add(colFunction);
            }

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE, true, true, true));

            {
                DataColumn colDataType = new DataColumn();
                colDataType.Caption = DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE;
                colDataType.ColumnName = "DataType";
                colDataType.ReadOnly = true;
                colDataType.DataType = typeof(String);

                cci.DPs.Columns.Add(colDataType);
            }

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX, true, true, true));

            {
                // ItemIndex and BitIndex are the only Int32 columns; they receive the nullable
                // indexes from AddExtraSPChannel, and null where an index does not apply.
                DataColumn colItemIndex = new DataColumn();
                colItemIndex.Caption = DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX;
                colItemIndex.ColumnName = "ItemIndex";
                colItemIndex.ReadOnly = true;
                colItemIndex.DataType = typeof(Int32);

                cci.DPs.Columns.Add(colItemIndex);
            }

            // Modbus Bit Access Gruppe
            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX, true, true, true));

            {
                DataColumn colBitIndex = new DataColumn();
                colBitIndex.Caption = DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX;
                colBitIndex.ColumnName = "BitIndex";
                colBitIndex.ReadOnly = true;
                colBitIndex.DataType = typeof(Int32);

                cci.DPs.Columns.Add(colBitIndex);
            }

            cci.ColumnList.Add(new ColumnInfo(iColumIndex++, Int32.MaxValue, "SPID", false, false, false));

            {
                // Holds the ID tying each row back to its shared property; every row added below
                // puts the SPID last.
                DataColumn colSPID = new DataColumn();
                colSPID.Caption = "SPID";
                colSPID.ColumnName = "SPID";
                colSPID.ReadOnly = true;
                colSPID.DataType = typeof(SharedPropertyID);

                cci.DPs.Columns.Add(colSPID);
            }



            // Each channel's value type and bit access flag select which name patterns are tried.
            foreach (ModbusChannel chan in component._Property_Channels.Values)
            {
                // Float channels get a single row under the plain channel name, with no factor
                // value or unit rows and no item or bit index, whatever Count is.
                if (chan.ValueType == ModbusValueTypes.MTE_IEEE_FLOAT || chan.ValueType == ModbusValueTypes.MTE_N2_FLOAT)
                {
                    // Normal channel
                    string sSPName = chan.Name;
                    AddExtraSPChannel(sSPName, component, cci, chan, null, null);
                }
                else if (!chan.IsBitAccess())
                {
                    // A single 16-bit item yields up to three names: the channel name, its factor
                    // value name and its unit name. Index 0 goes to the name helpers while the
                    // row's item index stays null.
                    if (chan.Count == 1)
                    {// Normal 16bit read : <Channel_Name>
                        string sSPName = chan.Name;
                        AddExtraSPChannel(sSPName, component, cci, chan, null, null);

                        // Factor Value: <Channel_Name>.FactorValue
                        AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(sSPName, 0), component, cci, chan, null, null);

                        // Unit <Channel_Name>.Unit
                        AddExtraSPChannel(HelperFunctions.GetUnitSpName(sSPName, 0), component, cci, chan, null, null);
                    }
                    else
                    {// Multi count
                     // Channels: <Channel_Name>_1
                        for (int i = 1; i <= chan.Count; ++i)
                        {
                            // Items are numbered from 1 to Count inclusive, so a Count of 3 tries
                            // nine names, three per item, each row carrying its item index.
                            string sSPName = HelperFunctions.GetMultiCountChannelName(chan.Name, i);
                            AddExtraSPChannel(sSPName, component, cci, chan, i, null);

                            // Factor Value: <Channel_Name>_1.FactorValue
                            AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(sSPName, i), component, cci, chan, i, null);

                            // Unit <Channel_Name>_1.Unit
                            AddExtraSPChannel(HelperFunctions.GetUnitSpName(sSPName, i), component, cci, chan, i, null);
                        }
                    }
                }
                else
                {
                    if (chan.Count == 1)
                    {// BitAccess <Channel_Name>_<Bit_Index>
                        // Bit access on one item tries bits 0 through 15, giving up to sixteen
                        // rows with the bit index set and the item index null.
                        for (int i = 0; i < 16; ++i)
                        {
                            string sSPName = HelperFunctions.GetBitAccessChannelName(chan.Name, i);
                            AddExtraSPChannel(sSPName, component, cci, chan, null, i);
                        }
                    }
                    else
                    {// Multi and bit access <Channel_Name>_<Multi_Index>_<Bit_Index>
                        // Combines both indexes: a Count of 2 tries 2 × 16 = 32 names, with items
                        // counted from 1 and bits from 0.
                        for (int j = 1; j <= chan.Count; ++j)
                        {
                            for (int i = 0; i < 16; ++i)
                            {
                                string sSPName = HelperFunctions.GetMultiCountBitAccessChannelName(chan.Name, j, i);
                                AddExtraSPChannel(sSPName, component, cci, chan, j, i);
                            }
                        }
                    }
                }
            }




            // Second pass over all of the component's shared properties. Non-static ones are
            // skipped here, so they appear only if a channel-derived name matched them above.
            IEnumerator enumerator = component.GetSharedProperties();
            while (enumerator.MoveNext())
            {
                SharedProperty sp = (SharedProperty)enumerator.Current;

                if (sp.IsStatic)
                {
                    string sDisplayName = GetDisplayName(sp.SPID, lst);

                    // Static rows carry the looked-up display name, empty strings for the five
                    // channel text columns, null for both indexes and the SPID last, keeping the
                    // nine-column order.
                    cci.DPs.Rows.Add(new object[] { sDisplayName, "", "", "", "", "", null, null, sp.SPID });
                }
            }
            return cci;
        }

        /// <summary>
        /// Searches the list linearly for the first entry with a matching SPID and returns its
        /// display name, or "&lt;Not found&gt;" when none matches. Reading Value builds the lazy
        /// list on first use, and the cast needs that object to be a
        /// List&lt;SharedPropertyInfo&gt;.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sName = "<Not found>";

            SharedPropertyInfo spi = ((List<SharedPropertyInfo>)lst.Value).Find(x =>
            {
                return x.SPID == spid;
            });

            if (spi != null)
            {
                sName = spi.DisplayName;
            }

            return sName;
        }
        /// <summary>
        /// Adds a row only when the component has a shared property under the given internal name,
        /// so names generated for items or bits the component lacks are skipped silently. The row
        /// repeats the channel's fields and stores the found property's SPID last.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, ModbusTcpComponent component, ConnectionComponentInfo cci,
            ModbusChannel chan, int? itemIndex, int? bitIndex)
        {
            SharedProperty spF32 = component.GetSharedPropertyByInternalName(sSPName);

            if (spF32 != null)
            {
                cci.DPs.Rows.Add(new object[] { sSPName, chan.Name, chan.DeviceID, chan.Address, chan.Function, chan.ValueType, itemIndex, bitIndex, spF32.SPID });
            }
        }

    }
}
