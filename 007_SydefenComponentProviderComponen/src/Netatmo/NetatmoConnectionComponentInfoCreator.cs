/*
 * Builds the table model for the Netatmo connection page: a ConnectionComponentInfo whose
 * ColumnList and DPs DataTable get the same four columns (name, device name, device type, SPID) in
 * the same order. Create then walks every device of the component and, for each measurement group
 * the device reports, adds one row per shared property that actually exists. AddExtraSPChannel
 * does the lookup and builds the row, and TranslateDynSpName turns the internal name into a
 * display name. Finally the component's static shared properties are appended, named through the
 * lazily loaded SharedPropertyInfoList via GetDisplayName. Every row's object array must follow
 * the column order set up at the start.
 */
using System;
using System.Data;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Netatmo;
using PDRes = Sydefen.Resources.PDRes;

namespace Sydefen.ComponentProvider.Components.Netatmo
{
	/// <summary>
	/// Creates the connection view page content
	/// </summary>
	public class NetatmoConnectionComponentInfoCreator
	{
		/// <summary>
		/// Returns the info to create the connection page
		/// </summary>
		public static ConnectionComponentInfo Create(NetatmoComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			var result = new ConnectionComponentInfo();

			// Column index counter. It is post-incremented, so the four columns get indexes 0, 1,
			// 2 and 3. Adding, removing or reordering a column here also means changing the object
			// arrays built in AddExtraSPChannel and in the static-property loop, because DataTable
			// rows are filled by position.
			var row = 0;

			// Create Columns
			result.ColumnList.Add(new ColumnInfo(row++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
			result.DPs.Columns.Add(
				new DataColumn
				{
					Caption = Resources.DPTViewRes.DPTVIEW_NAME_NAME,
					ColumnName = "Name",
					ReadOnly = true,
					DataType = typeof(string)
				});

			result.ColumnList.Add(new ColumnInfo(row++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_NETATMO_DEVICENAME, true, true, true));
			result.DPs.Columns.Add(
				new DataColumn
				{
					Caption = Resources.DPTViewRes.DPTVIEW_NETATMO_DEVICENAME,
					ColumnName = "DeviceName",
					ReadOnly = true,
					DataType = typeof(string)
				});

			result.ColumnList.Add(new ColumnInfo(row++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_NETATMO_DEVICETYPE, true, true, true));
			result.DPs.Columns.Add(
				new DataColumn
				{
					Caption = Resources.DPTViewRes.DPTVIEW_NETATMO_DEVICETYPE,
					ColumnName = "DeviceType",
					ReadOnly = true,
					DataType = typeof(string)
				});

			// The SPID column uses a literal caption instead of a resource string. Its DataType is
			// SharedPropertyID, so rows hold the ID object itself and not text.
			result.ColumnList.Add(new ColumnInfo(row++, Int32.MaxValue, "SPID", false, false, false));
			result.DPs.Columns.Add(
				new DataColumn
				{
					Caption = "SPID",
					ColumnName = "SPID",
					ReadOnly = true,
					DataType = typeof(SharedPropertyID)
				});

			// Create Modules
			foreach (var device in component._Property_Devices.Values)
			{
				// Each DataTypes entry selects a group of property suffixes, and a device that
				// lists several types gets rows for every matching group. A suffix with no
				// matching property on the component adds nothing, because AddExtraSPChannel skips
				// names that do not resolve.
				if (device.DataTypes.Contains("Temperature"))
				{
					// SPSuffix_Temperature
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_Temperature"),
						"Netatmo.SPSuffix_Temperature", component, result, device);

					// SPSuffix_TemperatureMax
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_TemperatureMax"),
						"Netatmo.SPSuffix_TemperatureMax", component, result, device);

					// SPSuffix_TemperatureMaxDate
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_TemperatureMaxDate"),
						"Netatmo.SPSuffix_TemperatureMaxDate", component, result, device);

					// SPSuffix_TemperatureMin
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_TemperatureMin"),
						"Netatmo.SPSuffix_TemperatureMin", component, result, device);

					// SPSuffix_TemperatureMinDate
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_TemperatureMinDate"),
						"Netatmo.SPSuffix_TemperatureMinDate", component, result, device);

					// SPSuffix_TemperatureTrend
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_TemperatureTrend"),
						"Netatmo.SPSuffix_TemperatureTrend", component, result, device);
				}

				// Humidity, CO2 and Noise each map to a single property, while the Temperature,
				// Pressure, Wind and Rain groups add several.
				if (device.DataTypes.Contains("Humidity"))
				{
					// SPSuffix_Humidity
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_Humidity"),
						"Netatmo.SPSuffix_Humidity", component, result, device);
				}

				if (device.DataTypes.Contains("CO2"))
				{
					// SPSuffix_CO2
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_CO2"),
						"Netatmo.SPSuffix_CO2", component, result, device);
				}

				if (device.DataTypes.Contains("Noise"))
				{
					// SPSuffix_Noise
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_Noise"),
						"Netatmo.SPSuffix_Noise", component, result, device);
				}

				if (device.DataTypes.Contains("Pressure"))
				{
					// SPSuffix_Pressure
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_Pressure"),
						"Netatmo.SPSuffix_Pressure", component, result, device);

					// SPSuffix_PressureTrend
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_PressureTrend"),
						"Netatmo.SPSuffix_PressureTrend", component, result, device);

					// SPSuffix_PressureAbsolute
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_PressureAbsolute"),
						"Netatmo.SPSuffix_PressureAbsolute", component, result, device);
				}

				if (device.DataTypes.Contains("Wind"))
				{
					// SPSuffix_WindAngle
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_WindAngle"),
						"Netatmo.SPSuffix_WindAngle", component, result, device);

					// SPSuffix_WindAngleMax
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_WindAngleMax"),
						"Netatmo.SPSuffix_WindAngleMax", component, result, device);

					// SPSuffix_WindStrength
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_WindStrength"),
						"Netatmo.SPSuffix_WindStrength", component, result, device);

					// SPSuffix_WindStrengthMax
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_WindStrengthMax"),
						"Netatmo.SPSuffix_WindStrengthMax", component, result, device);

					// SPSuffix_WindStrengthMaxDate
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_WindStrengthMaxDate"),
						"Netatmo.SPSuffix_WindStrengthMaxDate", component, result, device);

					// SPSuffix_GustAngle
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_GustAngle"),
						"Netatmo.SPSuffix_GustAngle", component, result, device);

					// SPSuffix_GustStrength
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_GustStrength"),
						"Netatmo.SPSuffix_GustStrength", component, result, device);
				}

				if (device.DataTypes.Contains("Rain"))
				{
					// SPSuffix_Rain
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_Rain"),
						"Netatmo.SPSuffix_Rain", component, result, device);

					// SPSuffix_RainSum1
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_RainSum1"),
						"Netatmo.SPSuffix_RainSum1", component, result, device);

					// SPSuffix_RainSum24
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_RainSum24"),
						"Netatmo.SPSuffix_RainSum24", component, result, device);
				}

				// An empty BaseStationId marks the device as a base station, and any other value,
				// including null, takes the module branch. SPSuffix_Firmware is requested in both
				// branches, so every device can get a firmware row.
				if (device.BaseStationId == "")
				{
					// Base station properties

					// SPSuffix_Firmware
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_Firmware"),
						"Netatmo.SPSuffix_Firmware", component, result, device);

					// SPSuffix_LastUpgrade
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_LastUpgrade"),
						"Netatmo.SPSuffix_LastUpgrade", component, result, device);

					// SPSuffix_WifiStatus
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_WifiStatus"),
						"Netatmo.SPSuffix_WifiStatus", component, result, device);
				}
				else
				{
					// Additional module properties

					// SPSuffix_LastSeen
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_LastSeen"),
						"Netatmo.SPSuffix_LastSeen", component, result, device);

					// SPSuffix_BatteryVp
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_BatteryVp"),
						"Netatmo.SPSuffix_BatteryVp", component, result, device);

					// SPSuffix_BatteryPercent
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_BatteryPercent"),
						"Netatmo.SPSuffix_BatteryPercent", component, result, device);

					// SPSuffix_RfStatus
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_RfStatus"),
						"Netatmo.SPSuffix_RfStatus", component, result, device);

					// SPSuffix_Firmware
					AddExtraSPChannel(HelperFunctions.GetSpName(device, component._Property_Devices, "SPSuffix_Firmware"),
						"Netatmo.SPSuffix_Firmware", component, result, device);
				}
			}

			// The enumerator is non-generic, so each element is cast explicitly. An element that
			// is not a SharedProperty would throw InvalidCastException and abort the whole page
			// build.
			var enumerator = component.GetSharedProperties();
			while (enumerator.MoveNext())
			{
				var sp = (SharedProperty)enumerator.Current;
				// Only static properties are added here. Their device name and device type cells
				// are left null because they are not tied to a device.
				if (sp.IsStatic)
				{
					// Prepare displayName
					var displayName = GetDisplayName(sp.SPID, lst);

					// Values are in column order: name, device name, device type, SPID.
					result.DPs.Rows.Add( new object[] {
						displayName,
						null,
						null,
						sp.SPID
					});
				}
			}

			return result;
		}

		/// <summary>
		/// Generate correct displayName for a SPID. If not exist, return string "&lt;Not found&gt;"
		/// </summary>
		private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			// Placeholder returned when the list has no entry for the SPID, so a row is still
			// shown instead of failing.
			var result = "<Not found>";
			// Reading lst.Value forces the lazy list to load on the first call. If the component
			// has no static properties, this method never runs and the list is never built.
			// Matching uses the == operator on SharedPropertyID.
			var found = lst.Value.Find(x => x.SPID == spid);

			if (found != null)
			{
				result = found.DisplayName;
			}
			return result;
		}

		/// <summary>
		/// Adds one row only when sSPName resolves to a shared property on the component; a missing
		/// property is skipped without logging. Row values follow the column order: translated
		/// name, device name, device type, SPID.
		/// </summary>
		private static void AddExtraSPChannel(string sSPName, string suffixResKey, NetatmoComponent component, ConnectionComponentInfo cci, NetatmoDevice device)
		{
			var sp = component.GetSharedPropertyByInternalName(sSPName);
			if (sp != null)
			{
				cci.DPs.Rows.Add(new object[] { 
					TranslateDynSpName(sSPName, suffixResKey), 
					device.Name,
					device.DeviceType,
					sp.SPID
				});
			}
		}

		/// <summary>
		/// Keeps everything up to and including the last '#' of the internal name and replaces the
		/// rest with the localized text for resKey. For example, "Outdoor#SPSuffix_Temperature"
		/// with key "Netatmo.SPSuffix_Temperature" becomes "Outdoor#" plus that resource text.
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKey)
		{
			string result;

			try
			{
				// With no '#' in the name, LastIndexOf returns -1 and the Substring call below
				// throws ArgumentOutOfRangeException, which lands in the catch block.
				var indexOfHashtag = spName.LastIndexOf("#", StringComparison.Ordinal);
				result = spName.Substring(0, indexOfHashtag) + "#";
				result += PDRes.GetString(resKey);
			}
			catch (Exception ex)
			{
				// Any failure, such as a missing '#', a null name or a resource lookup error, is
				// logged and the raw internal name is shown instead, so one bad name does not stop
				// the page from being built.
				SimpleTrace.Error(ex.ToString());
				result = spName;
			}
			return result;
		}

	}
}
