/*
 * Builds the data point table that describes a Modbus component's connections. Nine columns are
 * declared twice, once as ColumnInfo entries and once as read-only DataTable columns. One row is
 * then added for each shared property that the component's channels map to, followed by one row
 * for each static shared property. Channel rows carry the channel's device, address, function and
 * value type plus optional item and bit indexes, while static rows leave those fields empty.
 * Candidate names are derived from each channel's name and count, and a name yields a row only
 * when the component has a shared property under it.
 */
using System;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using System.Data;
using Sydefen.Definitions.Modbus;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Modbus
{
    public class ModbusConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create( ModbusComponent component, Lazy<SharedPropertyInfoList> lst)
        {                
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // Running column index: each ColumnInfo takes the next value, giving 0 for Name
            // through 8 for SPID, in the same order the DataColumns are added to DPs.
            int i = 0;
            // The row arrays built for static properties below and in AddExtraSPChannel are
            // positional and follow this column order, so a new column needs a matching slot in
            // both arrays.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
            DataColumn coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            coldef.ColumnName = "Name";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(string);
            cci.DPs.Columns.Add(coldef);
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME, true, true, true));
            coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME;
            coldef.ColumnName = "ChannelName";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(string);
            cci.DPs.Columns.Add(coldef);
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID, true, true, true));
            coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID;
            coldef.ColumnName = "DeviceId";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(string);
            cci.DPs.Columns.Add(coldef);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, false, true, true));
            coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS;
            coldef.ColumnName = "RegisterAddress";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(string);
            cci.DPs.Columns.Add(coldef);
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_FUNCTION, true, true, true));
            coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_MODBUS_FUNCTION;
            coldef.ColumnName = "Function";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(string);
            cci.DPs.Columns.Add(coldef);
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE, true, true, true));
            coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE;
            coldef.ColumnName = "DataType";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(string);
            cci.DPs.Columns.Add(coldef);

            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX, true, true, true));
            coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX;
            coldef.ColumnName = "ItemIndex";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(int);
            cci.DPs.Columns.Add(coldef);
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX, true, true, true));
            coldef = new DataColumn();
            coldef.Caption = DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX;
            coldef.ColumnName = "BitIndex";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(int);
            cci.DPs.Columns.Add(coldef);
            // Unlike the other columns, all three flags are false and the caption is the raw
            // identifier; this column holds the SharedPropertyID that links each row back to its
            // shared property.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, "SPID", false, false, false));
            coldef = new DataColumn();
            coldef.Caption = "SPID";
            coldef.ColumnName = "SPID";
            coldef.ReadOnly = true;
            coldef.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
            cci.DPs.Columns.Add(coldef);
            foreach (ModbusChannel chan in component._Property_Channels.Values)
            {
                // Hex string and coil read channels map to a single shared property named exactly
                // as the channel, with no factor, unit, item or bit rows.
                if ((chan.ValueType == ModbusValueTypes.MV_REG_HEX_STRING) || (chan.ValueType == ModbusValueTypes.MV_COILS_READ))
                {
                    String sSPName = chan.Name;
                    AddExtraSPChannel(sSPName, component, cci, chan, null, null);
                    continue;
                }
                if (chan.IsBitAccess() == false) 
                {
                    // A single-item channel uses the plain channel name for its value and index 0
                    // for the derived factor and unit names, and its item index column stays null.
                    if (chan.Count == 1)
                    {
                        String sSPName = chan.Name;
                        AddExtraSPChannel(sSPName, component, cci, chan, null, null);
                        AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(sSPName, 0), component, cci, chan, null, null);
                        AddExtraSPChannel(HelperFunctions.GetUnitSpName(sSPName, 0), component, cci, chan, null, null);
                    }
                    else
                    {
                        // Multi-item channels are numbered from 1 to Count, and the same number
                        // goes into the helper names and the item index column; for example, Count
                        // 3 yields up to nine candidate rows.
                        for (int j = 1; j <= chan.Count; j++)
                        {
                            String sSPName = HelperFunctions.GetMultiCountChannelName(chan.Name, j);
                            AddExtraSPChannel(sSPName, component, cci, chan, j, null);
                            AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(sSPName, j), component, cci, chan, j, null);
                            AddExtraSPChannel(HelperFunctions.GetUnitSpName(sSPName, j), component, cci, chan, j, null);
                        }
                    }
                }
                else
                {
                    // Bit-access channels produce 16 candidates per item, with bit indexes 0 to
                    // 15; Count 2 yields 32 names with item indexes 1 and 2.
                    if (chan.Count == 1)
                    {
                        for (int i_ = 0; i_ < 16; i_++)
                        {
                            String sSPName = HelperFunctions.GetBitAccessChannelName(chan.Name, i_);
                            AddExtraSPChannel(sSPName, component, cci, chan, null, i_);
                        }
                    }
                    else
                    {
                        for (int j = 1; j <= chan.Count; j++)
                        {
                            for (int k = 0; k < 16; k++)
                            {
                                String sSPName = HelperFunctions.GetMultiCountBitAccessChannelName(chan.Name, j, k);
                                AddExtraSPChannel(sSPName, component, cci, chan, j, k);
                            }
                        }
                    }
                }
            }
            // Static shared properties have no channel, so they get a display name from the info
            // list and empty channel fields; non-static ones are skipped here.
            System.Collections.IEnumerator enumerator = component.GetSharedProperties(); 
            while (enumerator.MoveNext())
            {
                SharedProperty sp = (SharedProperty)enumerator.Current;
                if (sp.IsStatic == true)
                {
                    String sDispName = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(new Object[] { sDispName, "", "", "", "", "", null, null, sp.SPID });
                }
            }
            return cci;
        }

        /// <summary>
        /// Looks up the display name by SPID in the shared info list. Reading lst.Value creates the
        /// list on first use, and the result is the literal "&lt;Not found&gt;" when no entry
        /// matches.
        /// </summary>
        private static String GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            String TempReturnValue = "<Not found>";
            SharedPropertyInfo spi = ((System.Collections.Generic.List<SharedPropertyInfo>)lst.Value).Find(x => x.SPID == spid);
            if (spi != null)
                TempReturnValue = spi.DisplayName;
            return TempReturnValue;
        }

        /// <summary>
        /// Adds a row only if the component has a shared property with the given internal name, so
        /// candidate names that don't exist are skipped silently.
        /// </summary>
        private static void AddExtraSPChannel(String sSPName, ModbusComponent component, ConnectionComponentInfo cci, ModbusChannel chan, int? itemIndex, int? bitIndex)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new Object[] { sSPName, chan.Name, chan.DeviceID, chan.Address, chan.Function, chan.ValueType, itemIndex, bitIndex, sp.SPID });
            }
        }
    }
}
