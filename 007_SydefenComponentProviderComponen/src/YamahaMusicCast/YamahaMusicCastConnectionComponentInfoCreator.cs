/*
 * Builds the connection view table for a Yamaha MusicCast component, with Name, Zone and SPID
 * columns. It first adds a row for each per-zone input command property that exists for the
 * component's input channels. It then adds a row for every static shared property, whose zone is
 * inferred from its localized display name. Each row array lists its three values in the column
 * order set up here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.YamahaMusicCast;
using Sydefen.Resources;
using Sydefen.Utils.YamahaMusicCast;

namespace Sydefen.ComponentProvider.Components.YamahaMusicCast
{
	public class YamahaMusicCastConnectionComponentInfoCreator
	{
		public static ConnectionComponentInfo Create(YamahaMusicCastComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();

			int iColumnIndex = 0;

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false,
			                                  true, true, null));

			DataColumn colName = new DataColumn();
			colName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			colName.ColumnName = "Name";
			colName.ReadOnly = true;
			colName.DataType = typeof(string);
			cci.DPs.Columns.Add(colName);

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_YAMAHAMUSICCAST_ZONE, true,
			                                  true, true, null));

			DataColumn colZone = new DataColumn();
			colZone.Caption = DPTViewRes.DPTVIEW_YAMAHAMUSICCAST_ZONE;
			colZone.ColumnName = "Zone";
			colZone.ReadOnly = true;
			colZone.DataType = typeof(string);
			cci.DPs.Columns.Add(colZone);

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, "SPID", false, false, false, null));

			DataColumn colSPID = new DataColumn();
			colSPID.Caption = "SPID";
			colSPID.ColumnName = "SPID";
			colSPID.ReadOnly = true;
			colSPID.DataType = typeof(SharedPropertyID);
			cci.DPs.Columns.Add(colSPID);

			//add extra shared properties of type channel
			foreach (InputChannel chan in component._Property_Inputs.Values)
			{
				foreach (string sZone in Globals.Zones)
				{
					// For every input channel and every zone in Globals.Zones, the per-zone input
					// command property name is composed. AddExtraSPChannel adds a row only when
					// the component holds that property.
					AddExtraSPChannel(HelperFunctions.GetInputCommandSpNameFromZoneName(sZone, chan.Name),
					                  component, cci, sZone);
				}
			}

			IEnumerator iEnum = component.GetSharedProperties();

			// The localized zone labels are fetched once before the loop and are then matched
			// against each static property's display name.
			string sZoneMain = PDRes.GetString("YamahaMusicCast.ZoneMain");
			string sZone2 = PDRes.GetString("YamahaMusicCast.Zone2");
			string sZone3 = PDRes.GetString("YamahaMusicCast.Zone3");
			string sZone4 = PDRes.GetString("YamahaMusicCast.Zone4");

			while (iEnum.MoveNext())
			{
				SharedProperty sp = (SharedProperty) iEnum.Current;

				if (sp.IsStatic)
				{
					string sDisplayName = GetDisplayName(sp.SPID, lst);
					string sZone = "";

					// The first label found in the display name decides the zone, checked in the
					// order main, 2, 3, 4, so a name containing both the main and the zone 2 label
					// gets "main". If no label matches, the Zone cell stays empty.
					if (sDisplayName.Contains(sZoneMain))
					{
						sZone = "main";
					}
					else if (sDisplayName.Contains(sZone2))
					{
						sZone = "zone2";
					}
					else if (sDisplayName.Contains(sZone3))
					{
						sZone = "zone3";
					}
					else if (sDisplayName.Contains(sZone4))
					{
						sZone = "zone4";
					}

					cci.DPs.Rows.Add(new object[]
					{
						sDisplayName, sZone, sp.SPID
					});
				}
			}

			return cci;
		}

		/// <summary>
		/// Finds the info entry whose SPID matches and returns its display name, or "&lt;Not
		/// found&gt;" when there is none. The zone checks above then simply find no label in that
		/// fallback.
		/// </summary>
		private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			string res = "<Not found>";

			SharedPropertyInfo info = lst.Value.Find(x => x.SPID == spid);

			if (info != null)
			{
				res = info.DisplayName;
			}

			return res;
		}

		/// <summary>
		/// The row shows the raw internal property name, not a translated one, together with the
		/// zone name taken from Globals.Zones. Nothing is added when the property does not exist.
		/// </summary>
		private static void AddExtraSPChannel(string sSPName, YamahaMusicCastComponent component,
		                                      ConnectionComponentInfo cci, string zone)
		{
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

			if (sp != null)
			{
				cci.DPs.Rows.Add(new object[]
				{
					sSPName, zone, sp.SPID
				});
			}
		}

		private static void AddExtraSPZone(string sSPName, string suffixResKey, YamahaMusicCastComponent component,
		                                   ConnectionComponentInfo cci, string zone)
		{
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

			if (sp != null)
			{
				cci.DPs.Rows.Add(new object[]
				{
					TranslateDynSpName(sSPName, suffixResKey), zone, sp.SPID
				});
			}
		}

		private static string TranslateDynSpName(string spName, string resKey)
		{
			string res;

			try
			{
				int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
				res = spName.Substring(0, pos) + "#";
				res += PDRes.GetString(resKey);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				res = spName;
			}

			return res;
		}
	}
}
