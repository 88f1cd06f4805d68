/*
 * Builds a ConnectionComponentInfo that lists a DALI component's shared properties as a table.
 * Create first defines ten columns, both as ColumnInfo entries and as matching DataTable columns.
 * It then walks the channels and asks AddExtraSPChannel to add a row for each channel-level or
 * gateway-level property name that the component actually has. Last, it adds rows for static
 * shared properties. TranslateDynSpName replaces the "#suffix" part of a dynamic name with a
 * localized resource text, and GetDisplayName resolves static property names from the lazily
 * loaded info list.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

#endregion

namespace Sydefen.ComponentProvider.Components.Dali
{
	public class DaliConnectionComponentInfoCreator
	{
		
		public static ConnectionComponentInfo Create(DaliComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			var ret = new ConnectionComponentInfo();

			// idx increments so each ColumnInfo index matches the position of its DataColumn.
			// Rows.Add fills values by position, so this column order must match the value order
			// in AddExtraSPChannel and in the static-row Add below.
			int idx = 0;
			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_NAME_NAME,
				ColumnName = "Name",
				ReadOnly = true,
				DataType = typeof(String)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_GATEWAY_NAME, true, true, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_GATEWAY_NAME,
				ColumnName = "GatewayName",
				ReadOnly = true,
				DataType = typeof(String)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_GATEWAY_TYPE, true, true, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_GATEWAY_TYPE,
				ColumnName = "GatewayType",
				ReadOnly = true,
				DataType = typeof(String)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_ADDRESS, false, false, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_ADDRESS,
				ColumnName = "DaliAddress",
				ReadOnly = true,
				DataType = typeof(Byte)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_DEVICE_TYPE, false, false, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_DEVICE_TYPE,
				ColumnName = "DeviceType",
				ReadOnly = true,
				DataType = typeof(String)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_LUMINAIRE_MANUFACTURER_CODE, false, false, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_LUMINAIRE_MANUFACTURER_CODE,
				ColumnName = "LuminaireManufacturerCode",
				ReadOnly = true,
				DataType = typeof(String)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_FLOOR, true, true, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_FLOOR,
				ColumnName = "Floor",
				ReadOnly = true,
				DataType = typeof(String)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_POSITION, false, false, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_POSITION,
				ColumnName = "Position",
				ReadOnly = true,
				DataType = typeof(String)
			});

			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, DPTViewRes.DPTVIEW_DALI_TEST_GROUP, true, true, true));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = DPTViewRes.DPTVIEW_DALI_TEST_GROUP,
				ColumnName = "TestGroup",
				ReadOnly = true,
				DataType = typeof(Byte)
			});

			// The tenth column carries each row's SharedPropertyID, which links a row back to the
			// component property it describes.
			ret.ColumnList.Add(new ColumnInfo(idx++, Int32.MaxValue, "SPID", false, false, false));
			ret.DPs.Columns.Add(new DataColumn
			{
				Caption = "SPID",
				ColumnName = "SPID",
				ReadOnly = true,
				DataType = typeof(SharedPropertyID)
			});

			// Records gateways whose gateway-level properties were already added, so several
			// channels on one gateway produce those rows only once.
			var gatewayNamesHandeld = new List<string>();

			foreach (var channel in component._PropertyChannels.Values)
			{
				// Each candidate name is the channel name, "#", and a suffix. AddExtraSPChannel
				// skips names the component lacks, so a call here does not guarantee a row.
				AddExtraSPChannel(channel.GetName() + "#DeviceLastTestOk", "Dali.ChannelSuffixLastTestResult", component, ret, channel);
				AddExtraSPChannel(channel.GetName() + "#DeviceTestLog", "Dali.ChannelSuffixTestLog", component, ret, channel);
				AddExtraSPChannel(channel.GetName() + "#DevicePrintTestLog", "Dali.ChannelSuffixPrintTestLog", component, ret, channel);
				AddExtraSPChannel(channel.GetName() + "#DeviceUi", "Dali.GatewaySuffixDeviceUi", component, ret, channel);

				// Optional trigger and operating-time properties are only looked up when the
				// channel reports support for them.
				if (channel.SupportsFunctionTestTrigger())
					AddExtraSPChannel(channel.GetName() + "#DeviceTriggerFunctionalTest", "Dali.ChannelSuffixTriggerFunctionalTest", component, ret, channel);

				if (channel.SupportsDurationTestTrigger())
					AddExtraSPChannel(channel.GetName() + "#DeviceTriggerDurationTest", "Dali.ChannelSuffixTriggerDurationTest", component, ret, channel);

				if (channel.SupportsPartialDurationTestTrigger())
					AddExtraSPChannel(channel.GetName() + "#DeviceTriggerPartialDurationTest", "Dali.ChannelSuffixTriggerPartialDurationTest", component, ret, channel);

				if (channel.SupportsBatteryTestTrigger())
					AddExtraSPChannel(channel.GetName() + "#DeviceTriggerBattCheck", "Dali.ChannelSuffixTriggerBatStateCheck", component, ret, channel);
				
				if (channel.SupportsStopTestTrigger())
					AddExtraSPChannel(channel.GetName() + "#DeviceTriggerStop", "Dali.ChannelSuffixTriggerStop", component, ret, channel);
				
				if (channel.SupportsOperationTime())
					AddExtraSPChannel(channel.GetName() + "#DeviceOperatingTime", "Dali.ChannelSuffixOperatingTime", component, ret, channel);

				// The device-level communication properties depend on gateway type. cmEgw checks
				// five names, TPIbxGw checks two, and SecScan and BokuGw check only the response.
				// Any other type checks none.
				if (channel.GatewayType == DaliGatewayType.cmEgw)
				{
					AddExtraSPChannel(channel.GetName() + "#GatewaySendCmdToGateway", "Dali.DeviceSuffixTestTrigger", component, ret, channel);
					AddExtraSPChannel(channel.GetName() + "#GatewayResponseFromGateway", "Dali.DeviceSuffixTestResult", component, ret, channel);
					AddExtraSPChannel(channel.GetName() + "#GatewayTestState", "Dali.DeviceSuffixTestState", component, ret, channel);
					AddExtraSPChannel(channel.GetName() + "#SpSuffixDeviceBatteryInfo", "Dali.DeviceSuffixBatteryInfo", component, ret, channel);
					AddExtraSPChannel(channel.GetName() + "#SpSuffixDeviceConverterDataRequest", "Dali.DeviceSuffixConverterDataRequest", component, ret, channel);
				}
				else if (channel.GatewayType == DaliGatewayType.TPIbxGw)
				{
					AddExtraSPChannel(channel.GetName() + "#GatewaySendCmdToGateway", "Dali.DeviceSuffixTestTrigger", component, ret, channel);
					AddExtraSPChannel(channel.GetName() + "#GatewayResponseFromGateway", "Dali.DeviceSuffixTestResult", component, ret, channel);
				}
				else if (channel.GatewayType == DaliGatewayType.SecScan)
				{
					AddExtraSPChannel(channel.GetName() + "#GatewayResponseFromGateway", "Dali.DeviceSuffixTestResult", component, ret, channel);
				}
				
				else if (channel.GatewayType == DaliGatewayType.BokuGw)
				{
					AddExtraSPChannel(channel.GetName() + "#GatewayResponseFromGateway", "Dali.DeviceSuffixTestResult", component, ret, channel);
				}

				// Gateway-level names use the gateway name, not the channel name. The gateway is
				// only marked as handled when rows are attempted, so if the first channel needs
				// device-specific properties, a later channel on the same gateway can still add
				// them.
				if (!gatewayNamesHandeld.Contains(channel.GatewayName) && !channel.NeedsDeviceSpecificCommunicationSPs)
				{
					AddExtraSPChannel(channel.GatewayName + "#GatewaySendCmdToGateway", "Dali.GatewaySuffixTestTrigger", component, ret, channel);
					AddExtraSPChannel(channel.GatewayName + "#GatewayResponseFromGateway", "Dali.GatewaySuffixTestResult", component, ret, channel);
					AddExtraSPChannel(channel.GatewayName + "#GatewayTestState", "Dali.GatewaySuffixTestState", component, ret, channel);
					gatewayNamesHandeld.Add(channel.GatewayName);
				}
			}

			var spEnum = component.GetSharedProperties();
			while (spEnum.MoveNext())
			{
				// Each enumerated item is cast to SharedProperty, so an item of another type would
				// throw here.
				var sp = (SharedProperty)spEnum.Current;
				if (sp.IsStatic)
				{
					var name = GetDisplayName(sp.SPID, lst);
					// Static properties belong to no channel. The metadata columns get empty
					// strings, and the two Byte columns get 0 placeholders.
					ret.DPs.Rows.Add(name, "", "", 0, "", "", "", "", 0, sp.SPID);
				}
			}
			return ret;
		}

		/// <summary>
		/// Accessing lst.Value loads the list on first use; Find then scans it linearly for a
		/// matching SPID. The method returns "&lt;Not found&gt;" when nothing matches.
		/// </summary>
		private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			var ret = "<Not found>";
			var spInfo = lst.Value.Find((x) => { return x.SPID == spid; });
			if (spInfo != null)
				ret = spInfo.DisplayName;
			return ret;
		}

		/// <summary>
		/// Adds a row only when the component has a property with exactly this internal name. For
		/// example, "Ch1#DeviceTestLog" yields a row only if that property exists, and the name
		/// shown is translated with the given resource key.
		/// </summary>
		private static void AddExtraSPChannel(string sSPName, string suffix, DaliComponent component, ConnectionComponentInfo cci, DaliChannel chan)
		{
			var spName = sSPName;
			var sp = component.GetSharedPropertyByInternalName(spName);
			if (sp != null)
			{
				// Values follow the column order set up in Create, with chan.Address and
				// chan.TestGroup landing in the two Byte columns.
				cci.DPs.Rows.Add(TranslateDynSpName(spName, suffix), chan.GatewayName, chan.GatewayType.ToString(), chan.Address, 
					chan.DeviceType.ToString(), chan.LuminaireManufacturerCode, chan.Floor, chan.Position, chan.TestGroup, sp.SPID);
			}
		}

		private static string TranslateDynSpName(string spName, string resKey)
		{
			string ret;
			try
			{
				// Example: for "Ch1#DeviceUi" the index is 3 and ret becomes "Ch1#" before the
				// translation is appended. Only the part after the last "#" is replaced. If there
				// is no "#", the index is -1, Substring throws, and the catch below takes over.
				var suffixStartIdx = spName.LastIndexOf("#", StringComparison.Ordinal);
				ret = spName.Substring(0, suffixStartIdx) + "#";
				var translatedRes = PDRes.GetString(resKey);
				// When the resource is missing or empty, the untranslated internal name is kept
				// instead of a bare "prefix#".
				if (!string.IsNullOrEmpty(translatedRes))
				{
					ret += translatedRes;
				}
				else
					ret = spName;
			}
			catch (Exception ex)
			{
				// Any failure is logged and the raw name is used, so the caller still gets a
				// usable row label.
				SimpleTrace.Error(ex.ToString());
				ret = spName;
			}

			return ret;
		}
	}
}
