/*
 * Builds the connection view table for a Denon HEOS component. It defines a column layout in
 * ColumnList and a matching typed DataTable in DPs, then adds one row per shared property in three
 * passes: properties bound to a player, properties bound to a group, and finally the component's
 * static properties. Every row array must list its seven values in the same order as the columns
 * defined here. A dynamic row is added only when the component holds a shared property under the
 * composed internal name, so a player or group without such properties adds nothing. Static rows
 * take their display names from the lazily loaded info list, while dynamic row names are partly
 * localized through resource keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DenonHeos;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.DenonHeos
{
	public class DenonHeosConnectionComponentInfoCreator
	{
		public static ConnectionComponentInfo Create(DenonHeosComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();

			// iColumnIndex is post-incremented for each ColumnInfo, so the columns get indexes 0
			// to 6 in the order they are added. That order is also the DataColumn order in DPs and
			// the order of values in every row array below, so a column inserted here must be
			// inserted in all row arrays at the same position.
			int iColumnIndex = 0;

			// Column configuration for component
			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false,
			                                  true, true, null));

			// Each ColumnInfo is paired with a DataColumn that has the same caption. Every
			// DataColumn is marked ReadOnly, so a cell cannot be changed through the DataTable
			// once its row has been added.
			DataColumn colName = new DataColumn();
			colName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			colName.ColumnName = "Name";
			colName.ReadOnly = true;
			colName.DataType = typeof(string);
			cci.DPs.Columns.Add(colName);

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_DENONHEOS_PLAYERNAME,
			                                  true, true, true, null));

			DataColumn colPlayerName = new DataColumn();
			colPlayerName.Caption = DPTViewRes.DPTVIEW_DENONHEOS_PLAYERNAME;
			colPlayerName.ColumnName = "PlayerName";
			colPlayerName.ReadOnly = true;
			colPlayerName.DataType = typeof(string);
			cci.DPs.Columns.Add(colPlayerName);

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_DENONHEOS_PLAYERID,
			                                  true, true, true, null));

			// PlayerId and GroupId are typed int, so rows without a player or group put 0 there
			// instead of "n.a.". A DataTable would reject "n.a." for an int column and throw when
			// the row is added.
			DataColumn colPlayerId = new DataColumn();
			colPlayerId.Caption = DPTViewRes.DPTVIEW_DENONHEOS_PLAYERID;
			colPlayerId.ColumnName = "PlayerId";
			colPlayerId.ReadOnly = true;
			colPlayerId.DataType = typeof(int);
			cci.DPs.Columns.Add(colPlayerId);

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_DENONHEOS_GROUPNAME, true,
			                                  true, true, null));

			DataColumn colGroup = new DataColumn();
			colGroup.Caption = DPTViewRes.DPTVIEW_DENONHEOS_GROUPNAME;
			colGroup.ColumnName = "Group";
			colGroup.ReadOnly = true;
			colGroup.DataType = typeof(string);
			cci.DPs.Columns.Add(colGroup);

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_DENONHEOS_GROUPID, true,
			                                  true, true, null));

			DataColumn colGroupId = new DataColumn();
			colGroupId.Caption = DPTViewRes.DPTVIEW_DENONHEOS_GROUPID;
			colGroupId.ColumnName = "GroupId";
			colGroupId.ReadOnly = true;
			colGroupId.DataType = typeof(int);
			cci.DPs.Columns.Add(colGroupId);

			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, DPTViewRes.DPTVIEW_DENONHEOS_SPTYPE, true,
			                                  true, true, null));

			DataColumn colSpType = new DataColumn();
			colSpType.Caption = DPTViewRes.DPTVIEW_DENONHEOS_SPTYPE;
			colSpType.ColumnName = "SPType";
			colSpType.ReadOnly = true;
			colSpType.DataType = typeof(string);
			cci.DPs.Columns.Add(colSpType);

			// The SPID column holds the shared property ID itself as a typed value. Its ColumnInfo
			// passes false for all three flags, where every other column passes true for at least
			// two of them, and its caption is a literal rather than a resource string.
			cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, int.MaxValue, "SPID", false, false, false, null));

			DataColumn colSPID = new DataColumn();
			colSPID.Caption = "SPID";
			colSPID.ColumnName = "SPID";
			colSPID.ReadOnly = true;
			colSPID.DataType = typeof(SharedPropertyID);
			cci.DPs.Columns.Add(colSPID);

			//add extra shared properties of type channel player
			foreach (DenonHeosPlayer oPlayer in component._Property_Player.Values)
			{
				// For each player, the same set of suffixes is tried. GetSpNameFromPlayerName
				// builds the internal property name from the player's name and the suffix. The
				// second string is the resource key used both for the translated row name and for
				// the SPType cell. A call whose property does not exist adds nothing, so each
				// player gets one row per property the component really holds.
				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingAlbum"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingAlbum", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingAlbumId"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingAlbumId", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingArtist"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingArtist", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingImageUrl"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingImageUrl", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingMediaId"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingMediaId", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingQueueId"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingQueueId", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingSong"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingSong", component, cci,
				                        oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingSourceId"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingSourceId", component, cci,
				                        oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingStation"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingStation", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingType"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingType", component, cci,
				                        oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerPlayModeRepeatAll"),
				                        "DenonHeos.SpSuffix_PlayerPlayModeRepeatAll",
				                        component, cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerPlayModeRepeatOff"),
				                        "DenonHeos.SpSuffix_PlayerPlayModeRepeatOff",
				                        component, cci, oPlayer);

				AddExtraSPChannelPlayer(
					HelperFunctions.GetSpNameFromPlayerName(
						oPlayer.Name, "SpSuffix_PlayerPlayModeRepeatOne"),
					"DenonHeos.SpSuffix_PlayerPlayModeRepeatOne",
					component, cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerPlayModeShuffle"),
				                        "DenonHeos.SpSuffix_PlayerPlayModeShuffle",
				                        component, cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerPlayNext"),
				                        "DenonHeos.SpSuffix_PlayerPlayNext", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerPlayPrevious"),
				                        "DenonHeos.SpSuffix_PlayerPlayPrevious",
				                        component, cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "PlayerPlayStatePause"),
				                        "DenonHeos.SpSuffix_PlayerPlayStatePause", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "PlayerPlayStatePlay"),
				                        "DenonHeos.SpSuffix_PlayerPlayStatePlay", component, cci,
				                        oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(oPlayer.Name,
				                                                                "PlayerPlayStateStop"),
				                        "DenonHeos.SpSuffix_PlayerPlayStateStop",
				                        component, cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "PlayerVolume"),
				                        "DenonHeos.SpSuffix_PlayerVolume", component, cci,
				                        oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerVolumeDown"),
				                        "DenonHeos.SpSuffix_PlayerVolumeDown", component,
				                        cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerVolumeMute"),
				                        "DenonHeos.SpSuffix_PlayerVolumeMute", component, cci,
				                        oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerVolumeMuteToggle"),
				                        "DenonHeos.SpSuffix_PlayerVolumeMuteToggle",
				                        component, cci, oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerVolumeUp"),
				                        "DenonHeos.SpSuffix_PlayerVolumeUp", component, cci,
				                        oPlayer);

				AddExtraSPChannelPlayer(HelperFunctions.GetSpNameFromPlayerName(
					                        oPlayer.Name, "SpSuffix_PlayerNowPlayingProgress"),
				                        "DenonHeos.SpSuffix_PlayerNowPlayingProgress",
				                        component, cci, oPlayer);

				AddExtraSPChannelPlayer(
					HelperFunctions.GetSpNameFromPlayerName(
						oPlayer.Name, "SpSuffix_PlayerNowPlayingProgressTotal"),
					"DenonHeos.SpSuffix_PlayerNowPlayingProgressTotal",
					component, cci, oPlayer);
			}

			// add extra shared properties of type channel group
			foreach (DenonHeosGroup oGroup in component._Property_Group.Values)
			{
				// Groups use the same scheme through GetSpNameFromGroupName. Their rows fill the
				// group columns and leave the player columns as "n.a." and 0.
				AddExtraSPChannelGroup(HelperFunctions.GetSpNameFromGroupName(
					                       oGroup.Name, "GroupVolume"),
				                       "DenonHeos.SpSuffix_GroupVolume", component,
				                       cci, oGroup);

				AddExtraSPChannelGroup(HelperFunctions.GetSpNameFromGroupName(
					                       oGroup.Name, "SpSuffix_GroupVolumeDown"),
				                       "DenonHeos.SpSuffix_GroupVolumeDown", component,
				                       cci, oGroup);

				AddExtraSPChannelGroup(HelperFunctions.GetSpNameFromGroupName(
					                       oGroup.Name, "SpSuffix_GroupVolumeMute"),
				                       "DenonHeos.SpSuffix_GroupVolumeMute", component,
				                       cci, oGroup);

				AddExtraSPChannelGroup(HelperFunctions.GetSpNameFromGroupName(
					                       oGroup.Name, "SpSuffix_GroupVolumeMuteToggle"),
				                       "DenonHeos.SpSuffix_GroupVolumeMuteToggle",
				                       component, cci, oGroup);

				AddExtraSPChannelGroup(HelperFunctions.GetSpNameFromGroupName(
					                       oGroup.Name, "SpSuffix_GroupVolumeUp"),
				                       "DenonHeos.SpSuffix_GroupVolumeUp", component,
				                       cci, oGroup);
			}

			// The enumerator walks all shared properties of the component, but only static ones
			// get a row in this loop. Non-static properties appear in the table only through the
			// player and group passes above.
			IEnumerator iEnum = component.GetSharedProperties();

			while (iEnum.MoveNext())
			{
				// The cast assumes every enumerated item is a SharedProperty; any other item would
				// throw InvalidCastException and end Create.
				SharedProperty sp = (SharedProperty) iEnum.Current;

				if (sp.IsStatic)
				{
					string sDisplayName = GetDisplayName(sp.SPID, lst);
					// A static property has no player, group or type, so its string columns get
					// "n.a." and its int columns 0. Its name comes from the info list, not from
					// the internal property name.
					cci.DPs.Rows.Add(new object[]
					{
						sDisplayName, "n.a.", 0, "n.a.", 0, "n.a.", sp.SPID
					});
				}
			}

			return cci;
		}

		/// <summary>
		/// Resolves the user-facing name of a shared property by searching the info list for an
		/// entry with the same SPID, and returns "&lt;Not found&gt;" when none matches. Create
		/// reads lst.Value only through this method, so building the table forces the list to load
		/// only when a static property is present.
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
		/// Adds one row for a player-bound property, but only if the component has a property with
		/// internal name sSPName; otherwise it does nothing. The row carries the player's HEOS name
		/// and ID, fills the group columns with "n.a." and 0, and uses the localized text for
		/// suffixResKey both in the translated name and in the SPType column.
		/// </summary>
		private static void AddExtraSPChannelPlayer(string sSPName, string suffixResKey, DenonHeosComponent component,
		                                            ConnectionComponentInfo cci, DenonHeosPlayer chan)
		{
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

			if (sp != null)
			{
				// Values follow the column order: Name, PlayerName, PlayerId, Group, GroupId,
				// SPType, SPID.
				cci.DPs.Rows.Add(new object[]
				{
					TranslateDynSpName(sSPName, suffixResKey), chan.HeosName, chan.HeosPlayerId, "n.a.", 0,
					PDRes.GetString(suffixResKey), sp.SPID
				});
			}
		}

		/// <summary>
		/// Group counterpart of AddExtraSPChannelPlayer, with the same lookup and row shape. It
		/// puts the group's HEOS name and ID into the group columns, and "n.a." and 0 into the
		/// player columns.
		/// </summary>
		private static void AddExtraSPChannelGroup(string sSPName, string suffixResKey, DenonHeosComponent component,
		                                           ConnectionComponentInfo cci, DenonHeosGroup chan)
		{
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

			if (sp != null)
			{
				cci.DPs.Rows.Add(new object[]
				{
					TranslateDynSpName(sSPName, suffixResKey), "n.a.", 0, chan.HeosGroupName, chan.HeosGroupId,
					PDRes.GetString(suffixResKey), sp.SPID
				});
			}
		}

		/// <summary>
		/// Keeps the internal name up to and including its last '#' and replaces the rest with the
		/// localized text for resKey. For example, "A#B#x" becomes "A#B#" followed by
		/// PDRes.GetString(resKey).
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKey)
		{
			string res;

			try
			{
				// If the name has no '#', pos is -1 and Substring(0, -1) throws
				// ArgumentOutOfRangeException. The catch below logs any such exception, including
				// one from the resource lookup, and falls back to the untranslated name, so the
				// row still gets a name.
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
