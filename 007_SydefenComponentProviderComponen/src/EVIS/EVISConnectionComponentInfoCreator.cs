/*
 * Builds a ConnectionComponentInfo that lists an EVIS component's data points. Column metadata in
 * ColumnList is paired with matching columns in the DPs table. Create then adds one row per static
 * shared property, holding its display name and SPID. The lazily built info list is only evaluated
 * through GetDisplayName, so it is never built when no static property exists.
 */
using System;
using System.Data;
using System.Collections;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IO;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;
using Sydefen.Definitions.Network;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Definitions.EVIS;

namespace Sydefen.ComponentProvider.Components.EVIS
{
	public class EVISConnectionComponentInfoCreator
	{
		public static ConnectionComponentInfo Create(EVISComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();
			
			// Post-incremented for each column, so Name gets index 0 and SPID gets index 1,
			// matching the order of the DPs columns.
			int iColIndex = 0;

            // Datapunkte
			cci.ColumnList.Add(
				new ColumnInfo(iColIndex++,
                               int.MaxValue,
                               DPTViewRes.DPTVIEW_NAME_NAME,
                               /* IsEditable */ false,  
                               /* Visible per Default */ true,
                               /* supported */ true,
                               null)
				
			);
            DataColumn DPC_NAME = new DataColumn();
			DPC_NAME.Caption		= DPTViewRes.DPTVIEW_NAME_NAME;
			DPC_NAME.ColumnName		= "Name";
			DPC_NAME.ReadOnly		= true;
			DPC_NAME.DataType		= typeof(String);
			cci.DPs.Columns.Add(DPC_NAME);
			
			
			// SPID is hidden by default and flagged unsupported, but its column is still added to
			// the table so each row can carry the property's identifier.
			cci.ColumnList.Add(
				new ColumnInfo(iColIndex++,
                               int.MaxValue,
                               "SPID",
                               /* IsEditable */ false,  
                               /* Visible per Default */ false,
                               /* supported */ false,
                               null)
				
			);
			DataColumn DPC_SPID = new DataColumn();
			DPC_SPID.Caption	= "SPID";
			DPC_SPID.ColumnName	= "SPID";
			DPC_SPID.ReadOnly	= true;
			DPC_SPID.DataType	= typeof(SharedPropertyID);
			cci.DPs.Columns.Add(DPC_SPID);

			// Non-static properties are skipped, so a component with no static ones yields a table
			// with both columns and no rows.
			IEnumerator iterator = component.GetSharedProperties();
			while(iterator.MoveNext())
			{
				SharedProperty sp = (SharedProperty)iterator.Current;
                if (sp.IsStatic)
                {
                    string sSPName = GetDisplayName(sp.SPID, lst);

                    // The array order must match the column order (Name, then SPID), because
                    // DataRowCollection.Add maps values by position.
                    cci.DPs.Rows.Add(new object[]{ sSPName, sp.SPID });
                }
			}


			return cci;
		}

		private static String GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			String sSPName = "<Not found>";

			// Find returns the first entry whose SPID matches; if none matches, the "<Not found>"
			// placeholder is returned instead.
			SharedPropertyInfo info = lst.Value.Find(x => x.SPID == spid);

			if (null != info)
			{
                sSPName = info.DisplayName;
			}

            return sSPName;
		}

        private static void AddExtraSPChannelFinger(String sSPName, String suffixResKey, EVISComponent component, ConnectionComponentInfo cci, EVISScanner chan)
        {

        }
        private static void AddExtraSPChannel(String sSPName, String suffixResKey, EVISComponent component, ConnectionComponentInfo cci, EVISScanner chan)
        {

        }
        private static String TranslateDynSpName(String spName, String resKey)
        {
			String ret;

			try
			{

				Int32 iLastIndex = spName.LastIndexOf("#", StringComparison.Ordinal);

				ret = spName.Substring(0, iLastIndex) + "#";

                ret += PDRes.GetString(resKey);

			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());

				ret = spName;
			}

			return ret;
        }
	}
}
