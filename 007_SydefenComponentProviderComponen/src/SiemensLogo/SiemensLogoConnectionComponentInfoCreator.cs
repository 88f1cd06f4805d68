/*
 * Builds the table model that lists a SiemensLogo component's shared properties as rows for a
 * connection view. Create defines five columns twice: once as ColumnInfo metadata in ColumnList
 * and once as DataColumns of the DPs table. It then calls AddSps for eight object types to add
 * rows per register index, and finally appends a row for each static shared property. AddSps
 * derives internal names, and AddExtraSPChannel looks each name up on the component and adds a row
 * only when the property exists. Two helpers turn the object type and data type into localized
 * text. Every row array must follow the column order Name, ObjectType, Number, DataType, SPID.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.SiemensLogo;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.SiemensLogo;
using Sydefen.Definitions.Modbus;
using Sydefen.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Sydefen.ComponentProvider.Components.SiemensLogo
{
	public class SiemensLogoConnectionComponentInfoCreator
	{
		public static ConnectionComponentInfo Create(SiemensLogoComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			var connInfo = new Sydefen.Definitions.Info.ConnectionComponentInfo();

			// iColumnOrder is read and then incremented on each use, so the five columns get
			// orders 0 through 4 in the sequence they are added here.
			int iColumnOrder = 0;
			connInfo.ColumnList.Add(new ColumnInfo(iColumnOrder++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
			// Each ColumnInfo is paired with a DataColumn that has the same caption. Adding
			// columns in another order would misalign the positional row arrays built below.
			DataColumn colName = new DataColumn();
			colName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			colName.ColumnName = "Name";
			colName.ReadOnly = true;
			colName.DataType = typeof(string);
			connInfo.DPs.Columns.Add(colName);

			connInfo.ColumnList.Add(new ColumnInfo(iColumnOrder++, int.MaxValue, DPTViewRes.DPTVIEW_SIEMENSLOGO_TYPE, true, true, true, null));
			DataColumn colObjectType = new DataColumn();
			colObjectType.Caption = DPTViewRes.DPTVIEW_SIEMENSLOGO_TYPE;
			colObjectType.ColumnName = "ObjectType";
			colObjectType.ReadOnly = true;
			colObjectType.DataType = typeof(string);
			connInfo.DPs.Columns.Add(colObjectType);

			connInfo.ColumnList.Add(new ColumnInfo(iColumnOrder++, int.MaxValue, DPTViewRes.DPTVIEW_SIEMENSLOGO_NUMBER, false, true, true, null));
			DataColumn colNumber = new DataColumn();
			colNumber.Caption = DPTViewRes.DPTVIEW_SIEMENSLOGO_NUMBER;
			colNumber.ColumnName = "Number";
			colNumber.ReadOnly = true;
			colNumber.DataType = typeof(System.Int32);
			connInfo.DPs.Columns.Add(colNumber);

			connInfo.ColumnList.Add(new ColumnInfo(iColumnOrder++, int.MaxValue, DPTViewRes.DPTVIEW_SIEMENSLOGO_DATATYPE, true, true, true, null));
			DataColumn colDataType = new DataColumn();
			colDataType.Caption = DPTViewRes.DPTVIEW_SIEMENSLOGO_DATATYPE;
			colDataType.ColumnName = "DataType";
			colDataType.ReadOnly = true;
			colDataType.DataType = typeof(string);
			connInfo.DPs.Columns.Add(colDataType);

			// SPID is added last, so it sits at index 4 of every row array. Its three ColumnInfo
			// flags are all false, unlike those of the other four columns.
			connInfo.ColumnList.Add(new ColumnInfo(iColumnOrder++, int.MaxValue, "SPID", false, false, false, null));
			DataColumn colSPID = new DataColumn();
			colSPID.Caption = "SPID";
			colSPID.ColumnName = "SPID";
			colSPID.ReadOnly = true;
			colSPID.DataType = typeof(SharedPropertyID);
			connInfo.DPs.Columns.Add(colSPID);

			// Each register count property bounds the index loop in AddSps, so a count of 0 adds
			// no rows for that type.
			AddSps(ObjectType.Slm_AnalogInput, component._Property_RegCountAnalogInput, component, connInfo);
			AddSps(ObjectType.Slm_AnalogMerker, component._Property_RegCountAnalogMerker, component, connInfo);
			AddSps(ObjectType.Slm_AnalogOutput, component._Property_RegCountAnalogOutput, component, connInfo);

			AddSps(ObjectType.Slm_DigitalInput, component._Property_RegCountDigitalInput, component, connInfo);
			AddSps(ObjectType.Slm_DigitalMerker, component._Property_RegCountDigitalMerker, component, connInfo);
			AddSps(ObjectType.Slm_DigitalOutput, component._Property_RegCountDigitalOutput, component, connInfo);

			AddSps(ObjectType.Slm_VariableBit, component._Property_RegCountVariableBit, component, connInfo);
			AddSps(ObjectType.Slm_VariableWord, component._Property_RegCountVariableWord, component, connInfo);

			// After the register rows, each shared property flagged IsStatic is appended with an
			// empty object type, an empty data type and Number -1, so it is not tied to any
			// register index.
			IEnumerator ie = component.GetSharedProperties();
			while (ie.MoveNext())
			{
				SharedProperty sp = (SharedProperty)ie.Current;
				if (sp.IsStatic)
				{
					// lst is only evaluated here. The list behind the Lazy is therefore built on
					// the first static property and never built if there is none.
					string displayName = GetDisplayName(sp.SPID, lst);
					connInfo.DPs.Rows.Add(new object[] { displayName, "", -1, "", sp.SPID });
				}
			}

			return connInfo;
		}

		/// <summary>
		/// Finds the first entry whose SPID matches and falls back to "&lt;Not found&gt;" when none
		/// does.
		/// </summary>
		private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			string sDisplayname = "<Not found>";
			SharedPropertyInfo spi = lst.Value.Find(delegate (SharedPropertyInfo x) { return x.SPID == spid; });
			if (spi != null) { sDisplayname = spi.DisplayName; }
			return sDisplayname;
		}

		/// <summary>
		/// For each index from 0 to count-1, adds the base channel row. For analog and variable
		/// word types it adds three more rows for the Int16, HighByte and LowByte views of the same
		/// register. For example, count 2 for Slm_AnalogInput covers indexes 0 and 1 and gives up
		/// to eight rows, fewer when some named properties do not exist.
		/// </summary>
		private static void AddSps(ObjectType objectType, int count, SiemensLogoComponent component, ConnectionComponentInfo cci)
		{
			for (ushort i = 0; i < count; i++)
			{
				string spName = HelperFunctions.GetSpName(objectType, i);
				bool additionalSpsRequired = AreAdditionalSpsRequired(objectType);
				AddExtraSPChannel(spName, component, cci, objectType, i);

				if (additionalSpsRequired)
				{
					AddExtraSPChannel(HelperFunctions.GetSpName(objectType, i, "Int16"), component, cci, objectType, i, "Int16");
					AddExtraSPChannel(HelperFunctions.GetSpName(objectType, i, "HighByte"), component, cci, objectType, i, "HighByte");
					AddExtraSPChannel(HelperFunctions.GetSpName(objectType, i, "LowByte"), component, cci, objectType, i, "LowByte");
				}
			}
		}

		/// <summary>
		/// Lists the object types that get the extra Int16, HighByte and LowByte rows. The digital
		/// types and Slm_VariableBit get only the base row.
		/// </summary>
		private static bool AreAdditionalSpsRequired(ObjectType objectType)
		{
			if (objectType == ObjectType.Slm_AnalogInput
				|| objectType == ObjectType.Slm_AnalogMerker
				|| objectType == ObjectType.Slm_AnalogOutput
				|| objectType == ObjectType.Slm_VariableWord)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Adds one row for the shared property named sSPName, or nothing when the component has no
		/// property with that internal name. An empty dataType marks a base channel: it becomes
		/// "Bit" for the three digital types and Slm_VariableBit, and "UInt16" for all others.
		/// </summary>
		private static void AddExtraSPChannel(string sSPName, SiemensLogoComponent component, ConnectionComponentInfo cci, ObjectType objectType, int number, string dataType = "")
		{
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

			if (dataType == "")
			{
				dataType = "UInt16";
				if (objectType == ObjectType.Slm_DigitalInput
					|| objectType == ObjectType.Slm_DigitalMerker
					|| objectType == ObjectType.Slm_DigitalOutput
					|| objectType == ObjectType.Slm_VariableBit)
				{
					dataType = "Bit";
				}
			}

			string sObjectTyp = GetObjectTypeString(objectType);
			string sDataType = GetDataTypeString(dataType);

			if (sp != null)
			{
				// The display name starts as the internal name. At most one type token is replaced
				// by its localized text, then at most one suffix; a name with no known token stays
				// unchanged.
				string sDisplayName = sSPName;

				if (sDisplayName.Contains("AnalogInput")) { sDisplayName = sDisplayName.Replace("AnalogInput", PDRes.GetString("SiemensLogo.AnalogInput")); }
				else if (sDisplayName.Contains("AnalogMerker")) { sDisplayName = sDisplayName.Replace("AnalogMerker", PDRes.GetString("SiemensLogo.AnalogMerker")); }
				else if (sDisplayName.Contains("AnalogOutput")) { sDisplayName = sDisplayName.Replace("AnalogOutput", PDRes.GetString("SiemensLogo.AnalogOutput")); }
				else if (sDisplayName.Contains("DigitalInput")) { sDisplayName = sDisplayName.Replace("DigitalInput", PDRes.GetString("SiemensLogo.DigitalInput")); }
				else if (sDisplayName.Contains("DigitalMerker")) { sDisplayName = sDisplayName.Replace("DigitalMerker", PDRes.GetString("SiemensLogo.DigitalMerker")); }
				else if (sDisplayName.Contains("DigitalOutput")) { sDisplayName = sDisplayName.Replace("DigitalOutput", PDRes.GetString("SiemensLogo.DigitalOutput")); }
				else if (sDisplayName.Contains("VariableAnalogValue")) { sDisplayName = sDisplayName.Replace("VariableAnalogValue", PDRes.GetString("SiemensLogo.VariableAnalogValue")); }
				else if (sDisplayName.Contains("VariableDigitalValue")) { sDisplayName = sDisplayName.Replace("VariableDigitalValue", PDRes.GetString("SiemensLogo.VariableDigitalValue")); }

				// "UInt16" is tested before "Int16" because a name ending in UInt16 also ends in
				// Int16 and would otherwise get the Int16 text.
				if (sDisplayName.EndsWith("UInt16")) { sDisplayName = sDisplayName.Replace("UInt16", PDRes.GetString("SiemensLogo.SpSuffixValueUInt16")); }
				else if (sDisplayName.EndsWith("Int16")) { sDisplayName = sDisplayName.Replace("Int16", PDRes.GetString("SiemensLogo.SpSuffixValueInt16")); }
				else if (sDisplayName.EndsWith("HighByte")) { sDisplayName = sDisplayName.Replace("HighByte", PDRes.GetString("SiemensLogo.SpSuffixValueHighByte")); }
				else if (sDisplayName.EndsWith("LowByte")) { sDisplayName = sDisplayName.Replace("LowByte", PDRes.GetString("SiemensLogo.SpSuffixValueLowByte")); }

				// number is the register index from AddSps, so the rows of one register share a
				// Number and differ only in DataType and name.
				cci.DPs.Rows.Add(new object[] { sDisplayName, sObjectTyp, number, sDataType, sp.SPID });
			}
		}

		/// <summary>
		/// Maps the object type to its localized label. Any type not handled by the switch yields
		/// an empty string.
		/// </summary>
		private static string GetObjectTypeString(ObjectType objectType)
		{
			string sObjectType = "";

			switch (objectType)
			{
				case ObjectType.Slm_AnalogInput: sObjectType = PDRes.GetString("SiemensLogo.AnalogInput"); break;
				case ObjectType.Slm_AnalogMerker: sObjectType = PDRes.GetString("SiemensLogo.AnalogMerker"); break;
				case ObjectType.Slm_AnalogOutput: sObjectType = PDRes.GetString("SiemensLogo.AnalogOutput"); break;
				case ObjectType.Slm_DigitalInput: sObjectType = PDRes.GetString("SiemensLogo.DigitalInput"); break;
				case ObjectType.Slm_DigitalMerker: sObjectType = PDRes.GetString("SiemensLogo.DigitalMerker"); break;
				case ObjectType.Slm_DigitalOutput: sObjectType = PDRes.GetString("SiemensLogo.DigitalOutput"); break;
				case ObjectType.Slm_VariableWord: sObjectType = PDRes.GetString("SiemensLogo.VariableAnalogValue"); break;
				case ObjectType.Slm_VariableBit: sObjectType = PDRes.GetString("SiemensLogo.VariableDigitalValue"); break;
			}

			return sObjectType;
		}

		/// <param name="dataType"> Bit, UInt16, Int16, HighByte, LowByte</param>
		private static string GetDataTypeString(string dataType)
		{
			// Unmatched input, including an empty string, returns an empty string rather than
			// throwing.
			string sDataType = "";

			if (dataType == "UInt16") { sDataType = PDRes.GetString("SiemensLogo.SpSuffixValueUInt16"); }
			else if (dataType == "Int16") { sDataType = PDRes.GetString("SiemensLogo.SpSuffixValueInt16"); }
			else if (dataType == "HighByte") { sDataType = PDRes.GetString("SiemensLogo.SpSuffixValueHighByte"); }
			else if (dataType == "LowByte") { sDataType = PDRes.GetString("SiemensLogo.SpSuffixValueLowByte"); }
			else if (dataType == "Bit") { sDataType = PDRes.GetString("SiemensLogo.SpSuffixValueBit"); }

			return sDataType;
		}
	}
}
