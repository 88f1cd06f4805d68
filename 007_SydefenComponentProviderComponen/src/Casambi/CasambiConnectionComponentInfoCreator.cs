/*
 * Builds a connection-info table for a Casambi component, listing one row per data point. Create
 * first declares ten read-only columns, adding each one both as a ColumnInfo entry and as a
 * matching DataTable column. It then indexes the channels by ID, so that slider rows can name
 * their parent channel. Each channel's type and Casambi type choose a list of name suffixes, and
 * AddExtraSPChannel adds a row only for those suffixes whose shared property exists on the
 * component. Rows for static shared properties come last, named through the lazily loaded info
 * list.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Casambi;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using System.Data;

namespace Sydefen.ComponentProvider.Components.Casambi
{
	/// <summary>
	/// Creates a <see cref="ConnectionComponentInfo"/> based on the <see cref="CasambiComponent"/>.
	/// </summary>
	/// <remarks>
	/// The resulting <see cref="ConnectionComponentInfo"/> containes a <see cref="DataTable"/> that is filled with
	/// the channel related data points and the static shared properties of the component.
	/// </remarks>
	public class CasambiConnectionComponentInfoCreator
	{
		/// <summary>
		/// Creates a <see cref="ConnectionComponentInfo"/> based on the <see cref="CasambiComponent"/>.
		/// </summary>
		/// <param name="component">The component to export</param>
		/// <param name="lst">The list of <see cref="SharedPropertyInfo"/> objects to get the displaynames of the structure sharedproperties</param>
		/// <returns>The ConnectionComponentInfo. Never <see langword="null"/>.</returns>
		public static ConnectionComponentInfo Create(CasambiComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			// ColumnList and DPs.Columns are filled in step, so the column at position n of the
			// table matches the ColumnInfo with index n; colIndex counts 0 to 9 across the ten
			// columns.
			ConnectionComponentInfo cci = new ConnectionComponentInfo();
			int colIndex = 0;
			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

			var col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			col.ColumnName = "SpName";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_CHANNELNAME, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_CHANNELNAME;
			col.ColumnName = "ChannelName";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_CHANNELTYPE, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_CHANNELTYPE;
			col.ColumnName = "ChannelType";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_CASAMBINAME, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_CASAMBINAME;
			col.ColumnName = "CasambiName";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_CASAMBIID, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_CASAMBIID;
			col.ColumnName = "CasambiId";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_CASAMBITYPE, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_CASAMBITYPE;
			col.ColumnName = "CasambiType";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_NETWORK, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_NETWORK;
			col.ColumnName = "Network";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_DEVICE, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_DEVICE;
			col.ColumnName = "Device";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, DPTViewRes.DPTVIEW_CASAMBI_SPTYPE, true, true, true, null));
			col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_CASAMBI_SPTYPE;
			col.ColumnName = "SPType";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			// SPID is the only column whose ColumnInfo flags are all false, and the only one not
			// typed as string: it holds the SharedPropertyID object itself.
			cci.ColumnList.Add(new ColumnInfo(colIndex++, int.MaxValue, "SPID", false, false, false, null));
			col = new DataColumn();
			col.Caption = "SPID";
			col.ColumnName = "SPID";
			col.ReadOnly = true;
			col.DataType = typeof(SharedPropertyID);
			cci.DPs.Columns.Add(col);

			// Maps channel ID to channel so AddExtraSPChannel can resolve a slider's ParentId; a
			// duplicate channel ID makes Dictionary.Add throw ArgumentException and aborts the
			// whole export.
			Dictionary<int, CasambiChannel> ChannelsById = new Dictionary<int, CasambiChannel>();
			foreach (CasambiChannel chan in component._Property_Channels.Values) {
				ChannelsById.Add(chan.ID, chan);
			}
			// Each branch lists the suffixes to try for that kind of channel. A channel whose type
			// or Casambi type matches no branch adds no rows, and a listed suffix with no matching
			// shared property is skipped inside AddExtraSPChannel.
			foreach (CasambiChannel chan in component._Property_Channels.Values) {
				if (chan.ChannelType == ChannelType.MonostableSwitch) {
					AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixDimLevel", component, cci, chan, ChannelsById);
					AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandOnOff", component, cci, chan, ChannelsById);
					AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
				} else if (chan.ChannelType == ChannelType.FlaggedSlot) {
					// String.Equals here is an ordinal, case-sensitive match, so for example
					// "luminaire" falls through and adds nothing; a null CasambiType would throw
					// NullReferenceException.
					if (chan.CasambiType.Equals("Luminaire") ||
						chan.CasambiType.Equals("Driver")) {

						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixDimLevel", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixOnline", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixIsOn", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixStatus", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixActiveScene", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandOnOff", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
					}
				} else if (chan.ChannelType == ChannelType.Heartbeat) {
					AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandOnOff", component, cci, chan, ChannelsById);
					AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
				} else if (chan.ChannelType == ChannelType.Slider) {
					// Dimmer, Vertical and White sliders share the same two suffixes, while CCT
					// adds range and level entries, and Color adds the full set of colour readings
					// and commands.
					if (chan.CasambiType.Equals("Dimmer")) {
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixValue", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
					} else if (chan.CasambiType.Equals("Vertical")) {
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixValue", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
					} else if (chan.CasambiType.Equals("CCT")) {
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixTw", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixMin", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixMax", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixValue", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixLevel", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
					} else if (chan.CasambiType.Equals("Colorsource")) {
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorSource", component, cci, chan, ChannelsById);
					} else if (chan.CasambiType.Equals("Color")) {
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorX", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorY", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorRGB_String", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorRGB_R", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorRGB_G", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorRGB_B", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorHue", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorSaturation", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandHue", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandSaturation", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandX", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandY", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_R", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_G", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_B", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex", component, cci, chan, ChannelsById);
					} else if (chan.CasambiType.Equals("White")) {
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixValue", component, cci, chan, ChannelsById);
						AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
					}
				} else if (chan.ChannelType == ChannelType.Text) {
					AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandOnOff", component, cci, chan, ChannelsById);
					AddExtraSPChannel(chan.HierarchicalName, "SpNameSuffixCommandValue", component, cci, chan, ChannelsById);
				}
			}

			// Walks the component's shared properties with a bare enumerator, casting each Current
			// to SharedProperty; a different element type would throw InvalidCastException.
			var liscSPs = component.GetSharedProperties();
			while (liscSPs.MoveNext()) {
				var sp = (SharedProperty)liscSPs.Current;

				if (sp.IsStatic)
				{
					var spName = GetDisplayName(sp.SPID, lst);
					// Values are positional and follow the column order above: the display name,
					// then "n.a." for the eight channel-related columns, then the SPID.
					cci.DPs.Rows.Add(spName, "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", sp.SPID);
				}
			}


			return cci;
		}


		/// <summary>
		/// Looks up the info entry by SPID and returns its DisplayName, or "&lt;Not found&gt;" if
		/// no entry matches. Reading lst.Value here means the list is only built if at least one
		/// static shared property exists.
		/// </summary>
		private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			string ret = "<Not found>";
			SharedPropertyInfo info = lst.Value.Find(x => x.SPID == spid);
			if (info != null)
				ret = info.DisplayName;
			return ret;
		}


		#region private helper

		/// <summary>
		/// Derives the shared property's internal name from the channel's hierarchical name plus
		/// the suffix. It adds one row if the component has that property and otherwise does
		/// nothing.
		/// </summary>
		private static void AddExtraSPChannel(string hirachicalName, string suffix, CasambiComponent component, ConnectionComponentInfo cci, CasambiChannel chan, Dictionary<int, CasambiChannel> ChannelsById)
		{
			string desc = PDRes.GetString("Casambi." + suffix);
			// The suffix is a resource-style key rather than display text, and the same key with a
			// "Casambi." prefix is used for the SPType column text.
			string spName = HelperFunctions.GetSpNameFromChannelName(hirachicalName, suffix);
			var sp = component.GetSharedPropertyByInternalName(spName);
			if (sp != null) {
				// The Device column defaults to "n.a."; flagged slots show their own name, and
				// sliders show their parent's name if the parent ID is in the dictionary.
				string nameParent = "n.a.";
				if (chan.ChannelType == ChannelType.FlaggedSlot) {
					nameParent = chan.Name;
				} else if (chan.ChannelType == ChannelType.Slider) {
					if (ChannelsById.ContainsKey(chan.ParentId)) {
						// A null parent name becomes empty, and a non-empty parent CasambiId is
						// appended: for example, a parent with Name "Lamp" and CasambiId "12"
						// gives "Lamp (12)", while an empty CasambiId leaves just "Lamp".
						nameParent = ChannelsById[chan.ParentId].Name ?? "";
						if (!string.IsNullOrEmpty(ChannelsById[chan.ParentId].CasambiId)) {
							nameParent = nameParent + " (" + ChannelsById[chan.ParentId].CasambiId + ")";
						}
					}
				}

				// Values are positional and must follow the column order declared in Create: name,
				// channel name, channel type, Casambi name, ID, type, network ID, device, SP type
				// text and SPID.
				cci.DPs.Rows.Add(spName, chan.Name, chan.ChannelType, chan.CasambiName, chan.CasambiId, chan.CasambiType, chan.CasambiNetworkId, nameParent, PDRes.GetString("Casambi." + suffix), sp.SPID);
			}
		}

		/// <summary>
		/// Keeps everything up to and including the last '#' and appends the resource text for
		/// resKey. For example, "A#B#C" gives idx 3, and the result is "A#B#" followed by the
		/// resource text.
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKey)
		{
			string ret;
			// If spName has no '#', LastIndexOf returns -1 and Substring(0, -1) throws
			// ArgumentOutOfRangeException; a null spName throws as well. In both cases the handler
			// logs the exception and returns spName unchanged.
			try
			{
				int idx = spName.LastIndexOf("#", StringComparison.Ordinal);
				ret = spName.Substring(0, idx) + "#";
				ret += PDRes.GetString(resKey);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ret = spName;
			}

			return ret;
		}
		#endregion

	}
}
