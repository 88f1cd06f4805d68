/*
 * Builds a table-style description of the shared properties a ZigbeeLightLink component exposes,
 * with one row per property. Create defines eleven columns twice, once as ColumnInfo entries in
 * ColumnList and once as typed DataColumns in the DPs table. It then walks the component's
 * channels, sensors, groups and scenes, generating candidate internal property names and adding a
 * row only when the component returns a property for that name. The four AddExtraSP helpers write
 * rows in the same column order, fill in their own item's name and number, use placeholders
 * elsewhere, and pass the display text through TranslateDynSpName. Static shared properties are
 * added last, named through the lazily loaded SharedPropertyInfoList.
 */
using System;
using System.Data;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
	/// <summary>
	/// Factory klasse zum erzeugen von ConnectionComponenInfo Objekten
	/// </summary>
	public class ZigbeeLightLinkConnectionComponentInfoCreator
	{
		/// <summary>
		/// Erzeugt eine ConnectionComponentInfo anhand der &uuml;bergebenen Komponente mit ID.
		/// Desweitern werden die ID's mit ihrer Beschreibung (Vom Kommunikations-Paket ermittelt) aus SharedPropertyInfo anhand der kompletten Liste, aufgelöst.
		/// </summary>
		/// <param name="component">Die Instanz der Komponente</param>
		/// <param name="lst">Lazy-SharedPropertyInfoList</param>
		/// <returns>Die erzeugte ConnectionComponentInfo</returns>
		public static Sydefen.Definitions.Info.ConnectionComponentInfo Create(Sydefen.ComponentProvider.Components.ZigbeeLightLink.ZigbeeLightLinkComponent component, System.Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
		{
			// ColumnList and the DPs table are filled side by side and must stay in the same
			// order. Rows are added as positional object arrays, so the Nth DataColumn receives
			// the Nth array element.
			var ret = new Sydefen.Definitions.Info.ConnectionComponentInfo();

			// Post-increment numbering: Name gets index 0, LightName 1, and so on up to SPID at
			// 10. This matches the order in which the DataColumns are added below.
			var curIndex = 0;
			// The Name column is the only display column whose first flag is false; the other
			// display columns below pass true, true, true.
			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
			// Name receives the translated property name for dynamic rows or the
			// SharedPropertyInfo display name for static rows.
			var colName = new DataColumn();
			colName.Caption = Resources.DPTViewRes.DPTVIEW_NAME_NAME;
			colName.ColumnName = "Name";
			// DataColumn.ReadOnly only blocks changes after a row is in the table. The Rows.Add
			// calls below can still set every value.
			colName.ReadOnly = true;
			colName.DataType = typeof(string);
			ret.DPs.Columns.Add(colName);

			// The lamp columns are filled only by AddExtraSPChannel; all other row kinds put
			// "n.a." and -1 here.
			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNAME, true, true, true, null));
			var colLampName = new DataColumn();
			colLampName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNAME;
			colLampName.ColumnName = "LightName";
			colLampName.ReadOnly = true;
			colLampName.DataType = typeof(string);
			ret.DPs.Columns.Add(colLampName);

			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNUMBER, true, true, true, null));
			var colLampNumber = new DataColumn();
			colLampNumber.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_LIGHTNUMBER;
			colLampNumber.ColumnName = "LightNumber";
			colLampNumber.ReadOnly = true;
			// Typed as int, so every row must supply an integer here; the non-lamp rows use -1 for
			// that reason.
			colLampNumber.DataType = typeof(int);
			ret.DPs.Columns.Add(colLampNumber);

			// The sensor name and number columns are filled only by AddExtraSPSensor.
			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNAME, true, true, true, null));
			var colSensorName = new DataColumn();
			colSensorName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNAME;
			colSensorName.ColumnName = "SensorName";
			colSensorName.ReadOnly = true;
			colSensorName.DataType = typeof(string);
			ret.DPs.Columns.Add(colSensorName);

			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNUMBER, true, true, true, null));
			var colSensorNumber = new DataColumn();
			colSensorNumber.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SENSORNUMBER;
			colSensorNumber.ColumnName = "SensorNumber";
			colSensorNumber.ReadOnly = true;
			colSensorNumber.DataType = typeof(int);
			ret.DPs.Columns.Add(colSensorNumber);

			// The group name and number columns are filled only by AddExtraSPGroup.
			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNAME, true, true, true, null));
			var colGroupName = new DataColumn();
			colGroupName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNAME;
			colGroupName.ColumnName = "GroupName";
			colGroupName.ReadOnly = true;
			colGroupName.DataType = typeof(string);
			ret.DPs.Columns.Add(colGroupName);

			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNUMBER, true, true, true, null));
			var colGroupNumber = new DataColumn();
			colGroupNumber.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_GROUPNUMBER;
			colGroupNumber.ColumnName = "GroupNumber";
			colGroupNumber.ReadOnly = true;
			colGroupNumber.DataType = typeof(int);
			ret.DPs.Columns.Add(colGroupNumber);

			// The scene columns are filled only by AddExtraSPScene.
			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENENAME, true, true, true, null));
			var colSceneName = new DataColumn();
			colSceneName.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENENAME;
			colSceneName.ColumnName = "SceneName";
			colSceneName.ReadOnly = true;
			colSceneName.DataType = typeof(string);
			ret.DPs.Columns.Add(colSceneName);

			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENEID, true, true, true, null));
			var colSceneId = new DataColumn();
			colSceneId.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_SCENEID;
			colSceneId.ColumnName = "SceneId";
			colSceneId.ReadOnly = true;
			// Unlike the other three number columns, SceneId is a string column, because
			// AddExtraSPScene stores scene.SceneId here rather than an int.
			colSceneId.DataType = typeof(string);
			ret.DPs.Columns.Add(colSceneId);

			// Type holds a translated category label (lamps, sensors, groups or scenes) taken from
			// PDRes, or "n.a." for static properties.
			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_DEVICETYPE, true, true, true, null));
			var colType = new DataColumn();
			colType.Caption = Resources.DPTViewRes.DPTVIEW_PHILLIPSHUE_DEVICETYPE;
			colType.ColumnName = "Type";
			colType.ReadOnly = true;
			colType.DataType = typeof(string);
			ret.DPs.Columns.Add(colType);

			// SPID is the only column that passes false for all three flags.
			ret.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(curIndex++, int.MaxValue, "SPID", false, false, false, null));
			var colSPID = new DataColumn();
			colSPID.Caption = "SPID";
			colSPID.ColumnName = "SPID";
			colSPID.ReadOnly = true;
			// Typed as SharedPropertyID, so the last element of every row array must be an SPID
			// value.
			colSPID.DataType = typeof(SharedPropertyID);
			ret.DPs.Columns.Add(colSPID);



			// Each channel gets sixteen unconditional name lookups. A lookup the component cannot
			// resolve adds no row, so a channel yields between zero and sixteen rows, or up to
			// twenty-one with colour support.
			foreach (var kvp in component._Property_Channels.Values)
			{
				// The first argument is the internal name built by the helper and used for the
				// lookup. The second is a PDRes key used only to translate the part after the last
				// '#'.
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixOnOff"), "ZigbeeLightLink.SPSuffix_OnOff", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixBrightness"), "ZigbeeLightLink.SPSuffix_Brightness", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixStateAlert"), "ZigbeeLightLink.SpNameSuffixStateAlert", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixStateLastEffect"), "ZigbeeLightLink.SpNameSuffixStateLastEffect", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixStateColorMode"), "ZigbeeLightLink.SpNameSuffixStateColorMode", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixColorTemperature"), "ZigbeeLightLink.SpNameSuffixColorTemperature", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixLampStateReachable"), "ZigbeeLightLink.SpNameSuffixStateReachable", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixLampType"), "ZigbeeLightLink.SpNameSuffixType", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixModelId"), "ZigbeeLightLink.SpNameSuffixCommonModelId", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixManufacturerName"), "ZigbeeLightLink.SpNameSuffixCommonManufacturerName", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixSwVersion"), "ZigbeeLightLink.SpNameSuffixCommonSwVersion", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixUniqueId"), "ZigbeeLightLink.SpNameSuffixCommonUniqueId", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixAlertLSelect"), "ZigbeeLightLink.SpNameSuffixAlertLSelect", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixAlertNone"), "ZigbeeLightLink.SpNameSuffixAlertNone", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixAlertSelect"), "ZigbeeLightLink.SpNameSuffixAlertSelect", component, ret, kvp);
				AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixEffectColorloop"), "ZigbeeLightLink.SpNameSuffixEffectColorloop", component, ret, kvp);
				// Colour channels get five more lookups (hue, saturation, red, green, blue);
				// channels without colour support never try these names.
				if (kvp.SupportColor)
				{
					AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixHue"), "ZigbeeLightLink.SPSuffix_Hue", component, ret, kvp);
					AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixSatturation"), "ZigbeeLightLink.SPSuffix_Saturation", component, ret, kvp);
					AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixRed"), "ZigbeeLightLink.SPSuffix_Red", component, ret, kvp);
					AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixGreen"), "ZigbeeLightLink.SPSuffix_Green", component, ret, kvp);
					AddExtraSPChannel(HelperFunctions.GetLampSpName(kvp, "SpNameSuffixBlue"), "ZigbeeLightLink.SPSuffix_Blue", component, ret, kvp);
				}
			}
			// Exactly one branch below runs, chosen by SensorType. A type that matches no branch,
			// other than Unknown, still gets the four common rows added after the chain.
			foreach (var kvp in component._Property_Sensors.Values)
			{
				// The non-generic helper calls pass -1 for both index arguments; only the
				// ZHASwitchGenric loops pass real button and switch numbers.
				if (kvp.SensorType == SensorTypes.ZHASwitch)
				{
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "TapButton1", -1, -1), "ZigbeeLightLink.SPSuffix_Tap1", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "TapButton2", -1, -1), "ZigbeeLightLink.SPSuffix_Tap2", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "TapButton3", -1, -1), "ZigbeeLightLink.SPSuffix_Tap3", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "TapButton4", -1, -1), "ZigbeeLightLink.SPSuffix_Tap4", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.DimmSwitch)
				{
					// DimmSwitch sensors get eleven lookups: seven dimm-switch names followed by
					// four ZHA switch names.
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOnShortReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOnShortReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOffShortReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOffShortReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOnLongReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOnLongReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOffLongReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOffLongReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "DimmSwitchButtonIncrease", -1, -1), "ZigbeeLightLink.SPSuffix_DimmSwitchIncrease", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "DimmSwitchButtonDecrease", -1, -1), "ZigbeeLightLink.SPSuffix_DimmSwitchDecrease", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "DimmSwitchBattery", -1, -1), "ZigbeeLightLink.SPSuffix_DimmSwitchBattery", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_Switch", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Switch", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_Dimm", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Dimm", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_MoveUpDown", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_MoveUpDown", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_StopAngle", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_StopAngle", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.ZHASwitchGenric)
				{
					// Both loops count from 1 inclusive. Example: NumberOfButtons 2 and
					// NumberOfSwitchesPerButton 3 give six (i, j) pairs × 20 names = 120 lookups,
					// plus 7 after the loops and 4 common ones. A count of zero or less skips the
					// inner lookups entirely.
					for (var i = 1; i <= kvp.NumberOfButtons; i++)
					{
						for (var j = 1; j <= kvp.NumberOfSwitchesPerButton; j++)
						{
							// All pairs share the same resource key, so every pair gets the same
							// translated suffix. Whatever GetSensorSpName places before the last
							// '#' survives translation and keeps the rows apart.
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_InitialPress", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_InitialPress", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_Hold", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Hold", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_DoublePress", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_DoublePress", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_QuadruplePress", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_QuadruplePress", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_Shake", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Shake", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_Drop", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Drop", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_Tilt", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Tilt", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_ManyPress", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ManyPress", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ShortPressedToggle", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_LongPressActive", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_LongPressActive", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_SwitchOn", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_SwitchOn", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_SwitchOff", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_SwitchOff", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_DimmUp", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_DimmUp", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_DimmDown", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_DimmDown", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_MoveUp", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_MoveUp", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_MoveDown", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_MoveDown", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_StopAngleUp", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_StopAngleUp", component, ret, kvp);
							AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorZhaSwitch_StopAngleDown", i, j), "ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_StopAngledown", component, ret, kvp);
						}
					}
					// After the per-button lookups, generic switches try the same seven
					// dimm-switch names that the DimmSwitch branch starts with, again with -1
					// indices.
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOnShortReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOnShortReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOffShortReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOffShortReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOnLongReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOnLongReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSensorDimmswitchOffLongReleased", -1, -1), "ZigbeeLightLink.SpNameSuffixSensorDimmswitchOffLongReleased", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "DimmSwitchButtonIncrease", -1, -1), "ZigbeeLightLink.SPSuffix_DimmSwitchIncrease", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "DimmSwitchButtonDecrease", -1, -1), "ZigbeeLightLink.SPSuffix_DimmSwitchDecrease", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "DimmSwitchBattery", -1, -1), "ZigbeeLightLink.SPSuffix_DimmSwitchBattery", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.ZHAAlarm)
				{
					// From here on, the branches pass string literals directly as the internal
					// name instead of building them through GetSensorSpName. A row appears only if
					// the component has a property with exactly that name.
					AddExtraSPSensor("SpNameSuffixSensorZhaAlarm_Alarm", "ZigbeeLightLink.SpNameSuffixSensorZhaAlarm_Alarm", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaAlarm_LowBat", "ZigbeeLightLink.SpNameSuffixSensorZhaAlarm_LowBat", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaAlarm_Tampared", "ZigbeeLightLink.SpNameSuffixSensorZhaAlarm_Tampared", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CarbonMonoxide)
				{
					// The alarm row is translated with its own carbon monoxide key, like its two
					// neighbours.
					AddExtraSPSensor("SpNameSuffixSensorZhaCarbonMonixide_Alarm", "ZigbeeLightLink.SpNameSuffixSensorZhaCarbonMonixide_Alarm", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaCarbonMonixide_LowBat", "ZigbeeLightLink.SpNameSuffixSensorZhaCarbonMonixide_LowBat", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaCarbonMonixide_Tampared", "ZigbeeLightLink.SpNameSuffixSensorZhaCarbonMonixide_Tampared", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Consumption)
				{
					// Consumption sensors try two literal names: consumption and power.
					AddExtraSPSensor("SpNameSuffixSensorZhaConsumption_Consumption", "ZigbeeLightLink.SpNameSuffixSensorZhaConsumption_Consumption", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaConsumption_Power", "ZigbeeLightLink.SpNameSuffixSensorZhaConsumption_Power", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Fire)
				{
					// Fire sensors try the same three-name pattern as the alarm branch.
					AddExtraSPSensor("SpNameSuffixSensorZhaFire_Fire", "ZigbeeLightLink.SpNameSuffixSensorZhaFire_Fire", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaFire_LowBat", "ZigbeeLightLink.SpNameSuffixSensorZhaFire_LowBat", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaFire_Tampared", "ZigbeeLightLink.SpNameSuffixSensorZhaFire_Tampared", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Humidity)
				{
					// Humidity sensors get a single lookup.
					AddExtraSPSensor("SpNameSuffixSensorZha_Humidity_Humidity", "ZigbeeLightLink.SpNameSuffixSensorZhaHumidity_Humidity", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.ZHALightLevel)
				{
					// Light-level sensors try four literal names.
					AddExtraSPSensor("SpNameSuffixSensorZhaLightLevel_Dark", "ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Dark", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaLightLevel_Daylight", "ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Daylight", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaLightLevel_Level", "ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Level", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaLightLevel_Lux", "ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Lux", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.OpenClose)
				{
					// Open/close sensors get a single lookup.
					AddExtraSPSensor("SpNameSuffixSensorZhaOpenClose_Open", "ZigbeeLightLink.SpNameSuffixSensorZhaOpenClose_Open", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.ZHAPower)
				{
					// ZHAPower sensors try current, power and voltage.
					AddExtraSPSensor("SpNameSuffixSensorZhaPower_Current", "ZigbeeLightLink.SpNameSuffixSensorZhaPower_Current", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaPower_Power", "ZigbeeLightLink.SpNameSuffixSensorZhaPower_Power", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaPower_Voltage", "ZigbeeLightLink.SpNameSuffixSensorZhaPower_Voltage", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Presence)
				{
					// Presence sensors get a single lookup.
					AddExtraSPSensor("SpNameSuffixSensorZhaPresence_Presence", "ZigbeeLightLink.SpNameSuffixSensorZhaPresence_Presence", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Preassure)
				{
					// Pressure sensors get a single lookup.
					AddExtraSPSensor("SpNameSuffixSensorZhaPreassure_Pressure", "ZigbeeLightLink.SpNameSuffixSensorZhaPreassure_Pressure", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Temperature)
				{
					// Temperature sensors get a single lookup.
					AddExtraSPSensor("SpNameSuffixSensorZhaTemperature_Temperature", "ZigbeeLightLink.SpNameSuffixSensorZhaTemperature_Temperature", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Thermostat)
				{
					// Thermostat sensors try four literal names.
					AddExtraSPSensor("SpNameSuffixSensorZhaThermostat_On", "ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_On", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaThermostat_Temperature", "ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_Temperature", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaThermostat_Valve", "ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_Valve", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaThermostat_WindowOpen", "ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_WindowOpen", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Vibration)
				{
					// Vibration sensors try six literal names: three orientation axes, tilt angle,
					// vibration and its strength.
					AddExtraSPSensor("SpNameSuffixSensorZhaVibration_OrientationX", "ZigbeeLightLink.SpNameSuffixSensorZhaVibration_OrientationX", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaVibration_OrientationY", "ZigbeeLightLink.SpNameSuffixSensorZhaVibration_OrientationY", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaVibration_OrientationZ", "ZigbeeLightLink.SpNameSuffixSensorZhaVibration_OrientationZ", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaVibration_TiltAngle", "ZigbeeLightLink.SpNameSuffixSensorZhaVibration_TiltAngle", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaVibration_Vibration", "ZigbeeLightLink.SpNameSuffixSensorZhaVibration_Vibration", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaVibration_VibrationStrength", "ZigbeeLightLink.SpNameSuffixSensorZhaVibration_VibrationStrength", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Water)
				{
					// Water sensors try low battery, tampered and water.
					AddExtraSPSensor("SpNameSuffixSensorZhaWater_LowBat", "ZigbeeLightLink.SpNameSuffixSensorZhaWater_LowBat", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaWater_Tampared", "ZigbeeLightLink.SpNameSuffixSensorZhaWater_Tampared", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorZhaWater_Water", "ZigbeeLightLink.SpNameSuffixSensorZhaWater_Water", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.Daylight)
				{
					// Daylight sensors try four literal names.
					AddExtraSPSensor("SpNameSuffixSensorDaylight_Dark", "ZigbeeLightLink.SpNameSuffixSensorDaylight_Dark", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorDaylight_Daylight", "ZigbeeLightLink.SpNameSuffixSensorDaylight_Daylight", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorDaylight_Sunrise", "ZigbeeLightLink.SpNameSuffixSensorDaylight_Sunrise", component, ret, kvp);
					AddExtraSPSensor("SpNameSuffixSensorDaylight_Sunset", "ZigbeeLightLink.SpNameSuffixSensorDaylight_Sunset", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CLIPGenericFlag)
				{
					// Each CLIP sensor type below tries exactly one literal name.
					AddExtraSPSensor("SpNameSuffixSensorCLIP_Flag", "ZigbeeLightLink.SpNameSuffixSensorCLIP_Flag", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CLIPGenricStatus)
				{
					AddExtraSPSensor("SpNameSuffixSensorCLIP_Status", "ZigbeeLightLink.SpNameSuffixSensorCLIP_Status", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CLIPHumidity)
				{
					AddExtraSPSensor("SpNameSuffixSensorCLIP_Humidity", "ZigbeeLightLink.SpNameSuffixSensorCLIP_Humidity", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CLIPOpenClose)
				{
					AddExtraSPSensor("SpNameSuffixSensorCLIP_OpenClose", "ZigbeeLightLink.SpNameSuffixSensorCLIP_OpenClose", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CLIPPresence)
				{
					AddExtraSPSensor("SpNameSuffixSensorCLIP_Presence", "ZigbeeLightLink.SpNameSuffixSensorCLIP_Presence", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CLIPSwitch)
				{
					AddExtraSPSensor("SpNameSuffixSensorCLIP_ButtonEvent", "ZigbeeLightLink.SpNameSuffixSensorCLIP_ButtonEvent", component, ret, kvp);
				}
				else if (kvp.SensorType == SensorTypes.CLIPTemperature)
				{
					AddExtraSPSensor("SpNameSuffixSensorCLIP_Temperature", "ZigbeeLightLink.SpNameSuffixSensorCLIP_Temperature", component, ret, kvp);
				}
				// Every sensor type except Unknown gets the four common lookups, so Unknown
				// sensors produce no rows at all.
				if (kvp.SensorType != SensorTypes.Unknown)
				{
					// Sensors translate these with the SPSuffix_Common keys, while channels use
					// the SpNameSuffixCommon keys. Changing one set of resources does not affect
					// the other.
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixModelId", -1, -1), "ZigbeeLightLink.SPSuffix_CommonModelId", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixManufacturerName", -1, -1), "ZigbeeLightLink.SPSuffix_CommonManufacturerName", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixSwVersion", -1, -1), "ZigbeeLightLink.SPSuffix_CommonSwVersion", component, ret, kvp);
					AddExtraSPSensor(HelperFunctions.GetSensorSpName(kvp, "SpNameSuffixUniqueId", -1, -1), "ZigbeeLightLink.SPSuffix_CommonUniqueId", component, ret, kvp);
				}
			}
			// Each group gets twenty lookups with no colour check, unlike channels, so the colour
			// names are always tried. Unresolved names are skipped as usual.
			foreach (var kvp in component._Property_Groups.Values)
			{
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixOnOff"), "ZigbeeLightLink.SPSuffix_OnOff", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixBrightness"), "ZigbeeLightLink.SPSuffix_Brightness", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixHue"), "ZigbeeLightLink.SPSuffix_Hue", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixSatturation"), "ZigbeeLightLink.SPSuffix_Saturation", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixRed"), "ZigbeeLightLink.SPSuffix_Red", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixGreen"), "ZigbeeLightLink.SPSuffix_Green", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixBlue"), "ZigbeeLightLink.SPSuffix_Blue", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixColorTemperature"), "ZigbeeLightLink.SpNameSuffixColorTemperature", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixStateAlert"), "ZigbeeLightLink.SpNameSuffixStateAlert", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixStateLastEffect"), "ZigbeeLightLink.SpNameSuffixStateLastEffect", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixStateColorMode"), "ZigbeeLightLink.SpNameSuffixtateColorMode", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixAlertLSelect"), "ZigbeeLightLink.SpNameSuffixAlertLSelect", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixAlertNone"), "ZigbeeLightLink.SpNameSuffixAlertNone", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixAlertSelect"), "ZigbeeLightLink.SpNameSuffixAlertSelect", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixEffectColorloop"), "ZigbeeLightLink.SpNameSuffixEffectColorloop", component, ret, kvp);
				// The last six lookups are group-specific and have no counterpart in the channel
				// loop.
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixGroupName"), "ZigbeeLightLink.SpNameSuffixGroupName", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixGroupLights"), "ZigbeeLightLink.SpNameSuffixGroupLights", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixGroupType"), "ZigbeeLightLink.SpNameSuffixGroupType", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixGroupActiveScene"), "ZigbeeLightLink.SpNameSuffixGroupActiveScene", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixGroupAllLightsOn"), "ZigbeeLightLink.SpNameSuffixGroupAllLightsOn", component, ret, kvp);
				AddExtraSPGroup(HelperFunctions.GetGroupSpName(kvp, "SpNameSuffixGroupAnyLightOn"), "ZigbeeLightLink.SpNameSuffixGroupAnyLightOn", component, ret, kvp);
			}
			// Each scene gets two lookups. The scene name helper also receives the full group
			// collection from the component.
			foreach (var kvp in component._Property_Scenes.Values)
			{
				AddExtraSPScene(HelperFunctions.GetSceneSpName(kvp, "SpNameSuffixSceneCall", component._Property_Groups), "ZigbeeLightLink.SpNameSuffixSceneCall", component, ret, kvp);
				AddExtraSPScene(HelperFunctions.GetSceneSpName(kvp, "SpNameSuffixSceneActive", component._Property_Groups), "ZigbeeLightLink.SpNameSuffixSceneActive", component, ret, kvp);
			}
			// Dynamic properties are reached only through the name lookups above. This pass scans
			// all shared properties but keeps only the static ones.
			var spEnumerator = component.GetSharedProperties();
			while (spEnumerator.MoveNext())
			{
				// An explicit cast: any enumerated item that is not a SharedProperty throws
				// InvalidCastException here and aborts Create.
				var sp = (Component.Definitions.Communication.SharedProperty)spEnumerator.Current;
				// A non-static property that none of the generated names matched gets no row at
				// all.
				if (sp.IsStatic == true)
				{
					// The first static property forces the Lazy list to load. If the component has
					// no static properties, the list is never built.
					string name = GetDisplayName(sp.SPID, lst);
					// Static rows use the untranslated display name, and all item columns,
					// including Type, are "n.a." or -1. The eleven values still follow the column
					// order exactly.
					ret.DPs.Rows.Add(new object[] { name, "n.a.", -1, "n.a.", -1, "n.a.", -1, "n.a.", "n.a.", "n.a.", sp.SPID });
				}
			}


			// Rows appear in this order: channels, sensors, groups, scenes, then static
			// properties. Within each block, the order follows the enumeration of the component's
			// collections.
			return ret;
		}
		/// <summary>
		/// Linear search by SPID, run once per static property, so the cost grows with both the
		/// number of static properties and the list length.
		/// </summary>
		private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			// Fallback text shown in the Name column when the list holds no entry for this SPID.
			var ret = "<Not found>";
			// Find is evaluated against the loaded list; the predicate compares SPIDs with ==.
			var spi = lst.Value.Find(x => x.SPID == spid);
			//Dieser Wert ist i.d.R. nicht NULL. Der Fall bezieht sich auf unbekannte Protokolle, also Kommunikationspakete.
			//Diese werden z.B. der einer anderen DLL ausgeliefert, oder bei fehlerhaftem Laden überhaupt nicht referenziert.
			if (spi != null)
			{
				// DisplayName is used exactly as stored, without translation.
				ret = spi.DisplayName;
			}

			return ret;
		}

		/// <summary>
		/// Adds a lamp row only when the component resolves sSPName to a property; otherwise it
		/// does nothing.
		/// </summary>
		private static void AddExtraSPChannel(string sSPName, string suffixResKey, ZigbeeLightLinkComponent component, Sydefen.Definitions.Info.ConnectionComponentInfo cci, ZigbeeLightLinkChannel chan)
		{
			// Every row helper starts with this same lookup, and a null result means the row is
			// skipped.
			var sp = component.GetSharedPropertyByInternalName(sSPName);
			if (sp != null)
			{
				// Lamp row layout: translated name, lamp name and number, then placeholders for
				// the sensor, group and scene columns, the lamp category label from PDRes, and the
				// SPID.
				cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.LampName, chan.Number, "n.a.", -1, "n.a.", -1, "n.a.", "n.a.", PDRes.GetString("ZigbeeLightLink.Lamps"), sp.SPID });
			}
		}
		/// <summary>
		/// Same pattern as AddExtraSPChannel, but it fills the sensor columns.
		/// </summary>
		private static void AddExtraSPSensor(string sSPName, string suffixResKey, ZigbeeLightLinkComponent component, Sydefen.Definitions.Info.ConnectionComponentInfo cci, ZigbeeLightLinkSensor sensor)
		{
			var sp = component.GetSharedPropertyByInternalName(sSPName);
			if (sp != null)
			{
				// Sensor name and number go to positions 3 and 4. The lamp, group and scene
				// positions get placeholders, and Type gets the sensors label.
				cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), "n.a.", -1, sensor.SensorName, sensor.Number, "n.a.", -1, "n.a.", "n.a.", PDRes.GetString("ZigbeeLightLink.Sensors"), sp.SPID });
			}
		}
		/// <summary>
		/// Same pattern as AddExtraSPChannel, but it fills the group columns.
		/// </summary>
		private static void AddExtraSPGroup(string sSPName, string suffixResKey, ZigbeeLightLinkComponent component, Sydefen.Definitions.Info.ConnectionComponentInfo cci, ZigbeeLightLinkGroup group)
		{
			var sp = component.GetSharedPropertyByInternalName(sSPName);
			if (sp != null)
			{
				// GroupsName and Number go to positions 5 and 6, which are the GroupName and
				// GroupNumber columns.
				cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), "n.a.", -1, "n.a.", -1, group.GroupsName, group.Number, "n.a.", "n.a.", PDRes.GetString("ZigbeeLightLink.Groups"), sp.SPID });
			}
		}
		/// <summary>
		/// Same pattern as AddExtraSPChannel, but it fills the scene columns.
		/// </summary>
		private static void AddExtraSPScene(string sSPName, string suffixResKey, ZigbeeLightLinkComponent component, Sydefen.Definitions.Info.ConnectionComponentInfo cci, ZigbeeLightLinkScene scene)
		{
			var sp = component.GetSharedPropertyByInternalName(sSPName);
			if (sp != null)
			{
				// SceneName and SceneId go to positions 7 and 8. SceneId lands in the string-typed
				// SceneId column.
				cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), "n.a.", -1, "n.a.", -1, "n.a.", -1, scene.SceneName, scene.SceneId, PDRes.GetString("ZigbeeLightLink.Scenes"), sp.SPID });
			}
		}
		/// <summary>
		/// Replaces everything after the last '#' with the translated text for resKey. Example:
		/// "A#B#C" has its last '#' at index 3, Substring(0, 3) gives "A#B", the '#' is re-added,
		/// and the result is "A#B#" followed by the translation.
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKey)
		{
			string newSpName;
			try
			{
				//Kuerze erstmal das Ende damit wir die ResKeys sicher zuordnen können!
				int lastIndexNotch = spName.LastIndexOf("#", StringComparison.Ordinal);
				// If spName contains no '#', LastIndexOf returns -1 and Substring throws
				// ArgumentOutOfRangeException. That exception lands in the catch below.
				newSpName = spName.Substring(0, lastIndexNotch) + "#";

				//Uebersetze den Suffix
				newSpName += PDRes.GetString(resKey);
			}
			catch (Exception ex)
			{
				// Any failure, including an exception from PDRes.GetString, is logged as the full
				// exception text rather than rethrown.
				SimpleTrace.Error(ex.ToString());
				// Falls back to the untranslated internal name, so the caller still adds its row.
				newSpName = spName;
			}
			// Returns either the translated name or, after a failure, the original spName.
			return newSpName;
		}
	}
}
