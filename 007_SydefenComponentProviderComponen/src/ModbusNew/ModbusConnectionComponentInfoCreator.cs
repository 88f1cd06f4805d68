/*
 * Builds the data-point table for a Modbus connection component. Nine columns are described twice,
 * once as ColumnInfo entries and once as DataColumns, in the same order. The table gets one row
 * per shared property the component exposes for its channels, followed by one row per static
 * shared property. Each channel is expanded into the internal property names it may own, and only
 * names the component resolves to a shared property become rows. Row arrays are positional, so
 * they must keep the column order Name, ChannelName, DeviceId, RegisterAddress, Function,
 * DataType, ItemIndex, BitIndex, SPID.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Modbus;
using Sydefen.Resources;
using System;
using System.Data;

namespace Sydefen.ComponentProvider.Components.ModbusNew
{
	public class ModbusConnectionComponentInfoCreator
	{
		public static ConnectionComponentInfo Create(ModbusNewComponent component, Lazy<SharedPropertyInfoList> lst)
        {
			ConnectionComponentInfo cci = new ConnectionComponentInfo();
			// The counter is incremented with each ColumnInfo, so its index matches the position
			// of the DataColumn added next to it.
			int iColIndex = 0;
			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
			var c1 = new DataColumn();
			c1.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			c1.ColumnName = "Name";
			c1.ReadOnly = true;
			c1.DataType = typeof(string);
			cci.DPs.Columns.Add(c1);
			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME, true, true, true));
            var c2 = new DataColumn();
			c2.Caption = DPTViewRes.DPTVIEW_MODBUS_CHANNELNAME;
			c2.ColumnName = "ChannelName";
			c2.ReadOnly = true;
			c2.DataType = typeof(string);
			cci.DPs.Columns.Add(c2);

			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID, true, true, true));
			var c3 = new DataColumn();
			c3.Caption = DPTViewRes.DPTVIEW_MODBUS_DEVICE_ID;
			c3.ColumnName = "DeviceId";
			c3.ReadOnly = true;
			c3.DataType = typeof(string);
			cci.DPs.Columns.Add(c3);

			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS, false, true, true));
			var c4 = new DataColumn();
			c4.Caption = DPTViewRes.DPTVIEW_MODBUS_REGISTER_ADDRESS;
			c4.ColumnName = "RegisterAddress";
			c4.ReadOnly = true;
			c4.DataType = typeof(string);
			cci.DPs.Columns.Add(c4);

			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_FUNCTION, true, true, true));
			var c5 = new DataColumn();
			c5.Caption = DPTViewRes.DPTVIEW_MODBUS_FUNCTION;
			c5.ColumnName = "Function";
			c5.ReadOnly = true;
			c5.DataType = typeof(string);
			cci.DPs.Columns.Add(c5);

			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE, true, true, true));
			var c6 = new DataColumn();
			c6.Caption = DPTViewRes.DPTVIEW_MODBUS_DATA_TYPE;
			c6.ColumnName = "DataType";
			c6.ReadOnly = true;
			c6.DataType = typeof(string);
			cci.DPs.Columns.Add(c6);

			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX, true, true, true));
			var c7 = new DataColumn();
			c7.Caption = DPTViewRes.DPTVIEW_MODBUS_ITEM_INDEX;
			c7.ColumnName = "ItemIndex";
			c7.ReadOnly = true;
			c7.DataType = typeof(int);
			cci.DPs.Columns.Add(c7);

			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX, true, true, true));
			var c8 = new DataColumn();
			c8.Caption = DPTViewRes.DPTVIEW_MODBUS_BIT_INDEX;
			c8.ColumnName = "BitIndex";
			c8.ReadOnly = true;
			c8.DataType = typeof(int);
			cci.DPs.Columns.Add(c8);


			// The SPID column is typed as SharedPropertyID rather than string and receives the
			// property id itself in every row.
			cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, "SPID", false, false,false));
			var c10 = new DataColumn();
			c10.Caption = "SPID";
			c10.ColumnName = "SPID";
			c10.ReadOnly = true;
			c10.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
			cci.DPs.Columns.Add(c10);

			foreach(ModbusChannel chan in component._Property_Channels.Values)
            {
				// Array value types map to a single property named after the channel, with no
				// factor or unit entries.
				if (ModbusValueTypes.ePlcDintArray == chan.ValueType || ModbusValueTypes.ePlcRealArray == chan.ValueType)
				{
					string name = chan.Name;
					AddExtraSPChannel(name, component, cci, chan, null, null);
				}
				else if(!chan.IsBitAccess())
				{
					// A single-item channel uses the plain name and index 0 for its factor and
					// unit names, and leaves ItemIndex null.
					if(chan.Count == 1)
					{
						string name = chan.Name;
						AddExtraSPChannel(name, component, cci, chan, null, null);
						AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(name, 0), component, cci, chan, null, null);
						AddExtraSPChannel(HelperFunctions.GetUnitSpName(name, 0), component, cci, chan, null, null);
					}
					else
					{
						// Multi-item channels are numbered from 1. For example, Count 3 looks up
						// three names, each with its factor and unit, for nine lookups in all,
						// with ItemIndex 1 to 3.
						for(int i = 1; i <= chan.Count; i++)
						{
							string name = HelperFunctions.GetMultiCountChannelName(chan.Name, i);
							AddExtraSPChannel(name, component, cci, chan, i);
							AddExtraSPChannel(HelperFunctions.GetFactorValueSpName(name, i), component, cci, chan, i);
							AddExtraSPChannel(HelperFunctions.GetUnitSpName(name, i), component, cci, chan, i);
						}
					}
				}
				else
                {
					if (chan.Count == 1)
					{
                        // Bit access expands to 16 names per item, bits 0 to 15; a Count of 2
                        // gives 32 lookups with ItemIndex 1 or 2.
                        for (int bitIndex = 0; bitIndex < 16; bitIndex++)
                        {
							var name = HelperFunctions.GetBitAccessChannelName(chan.Name, bitIndex);
							AddExtraSPChannel(name, component, cci, chan, null, bitIndex);
						}
					}
					else
					{
						for (int i = 1; i <= chan.Count; i++)
						{
							for(int bitIndex = 0; bitIndex < 16; bitIndex++)
                            {
								var name = HelperFunctions.GetMultiCountBitAccessChannelName(chan.Name, i, bitIndex);
								AddExtraSPChannel(name, component, cci, chan, i, bitIndex);
							}
						}
					}
				}
			}

			// Static shared properties are not tied to a channel. Their row shows the display name
			// from the info list, with empty channel fields and null indices.
			var PropClassEnum = component.GetSharedProperties() as System.Collections.IEnumerator;
			while (PropClassEnum.MoveNext())
			{
				SharedProperty s = PropClassEnum.Current as SharedProperty;

				if (s.IsStatic)
                {
					string dispName = GetDisplayName(s.SPID, lst);
					cci.DPs.Rows.Add(new object[] { dispName, "", "", "", "", "", null, null, s.SPID });
				}
			}

			return cci;
        }

        /// <summary>
        /// Reading lst.Value creates the list on first use. A SPID with no entry shows '&lt;Not
        /// found&gt;'.
        /// </summary>
        private static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
			string output = "<Not found>";
			SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
			if (spi != null)
				output = spi.DisplayName;
			return output;
		}

        /// <summary>
        /// Names the component does not resolve are skipped silently. This lets the channel
        /// expansion above try factor, unit and bit names that a given channel may not have.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, ModbusNewComponent component, ConnectionComponentInfo cci, ModbusChannel chan, int? itemIndex, int? bitIndex = null)
        {
			var spc = component.GetSharedPropertyByInternalName(sSPName);
			if (spc != null)
			{
				cci.DPs.Rows.Add(new object[] { sSPName, chan.Name, chan.DeviceID, chan.Address, chan.Function, chan.ValueType, itemIndex, bitIndex, spc.SPID });
			}
		}
	}
}
