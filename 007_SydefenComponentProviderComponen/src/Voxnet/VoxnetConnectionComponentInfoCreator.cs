/*
 * Builds the table of shared properties that a Voxnet component offers for connection. Create
 * declares five columns twice in parallel (ColumnInfo entries in ColumnList and DataColumns in
 * DPs). It then derives candidate internal property names for every room, user, source and zone
 * combination and adds a row for each name the component actually resolves, followed by rows for
 * its static properties. AddExtraSP and AddExtraZoneSP do the lookup and build the rows,
 * TranslateRootSpName turns an internal name into display text built from resource strings, and
 * TranslateResourceItemType fills the type column. Every object array passed to Rows.Add must
 * follow the column order set at the top of Create.
 */
using System;
using System.Collections;
using System.Data;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Voxnet;

using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
    /// <summary>
    /// Stateless helper: every member is static and all intermediate state lives in the
    /// ConnectionComponentInfo handed between them, so Create can be called any number of times
    /// without any reset.
    /// </summary>
    public class VoxnetConnectionComponentInfoCreator
    {
        /// <summary>
        /// Returns a new ConnectionComponentInfo on each call. Rows come in a fixed order:
        /// resource-item rows in the enumeration order of component._Property_ResourceItems, then
        /// zone rows, then static properties. lst is only evaluated if at least one static property
        /// is found, because GetDisplayName is the only reader of lst.Value.
        /// </summary>
        public static ConnectionComponentInfo Create(VoxnetComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo result = new ConnectionComponentInfo();
            // Post-incremented once per ColumnInfo, so the five descriptors get indices 0 to 4,
            // the same positions their DataColumns take in result.DPs.
            int col = 0;

            // Each column is declared as a ColumnInfo and then as a DataColumn, always in the same
            // order, so the ColumnInfo carrying index n describes column n of the DPs table;
            // adding or moving a column means changing both and every row array below.
            result.ColumnList.Add(new ColumnInfo(col++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, (IntegerList)null));
            DataColumn NameColumn = new DataColumn();
            NameColumn.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            // ColumnName is the key inside the DataTable, while Caption carries the resource text
            // for the header. This column receives the output of TranslateRootSpName for generated
            // rows and of GetDisplayName for static rows.
            NameColumn.ColumnName = "SpName";
            // ReadOnly blocks edits to a value once its row is in the table, but Rows.Add can
            // still supply it, which is the only way this class fills rows.
            NameColumn.ReadOnly = true;
            NameColumn.DataType = typeof(string);
            result.DPs.Columns.Add(NameColumn);

            // Receives chan.ResourceItemName for resource rows, the zone name for zone rows and
            // the literal "n.a." for static rows.
            result.ColumnList.Add(new ColumnInfo(col++, int.MaxValue, DPTViewRes.DPTVIEW_VOXNET_RESOURCE_NAME, true, true, true, (IntegerList)null));
            DataColumn ResourceNameColumn = new DataColumn();
            ResourceNameColumn.Caption = DPTViewRes.DPTVIEW_VOXNET_RESOURCE_NAME;
            ResourceNameColumn.ColumnName = "ResourceName";
            ResourceNameColumn.ReadOnly = true;
            ResourceNameColumn.DataType = typeof(string);
            result.DPs.Columns.Add(ResourceNameColumn);

            // Typed as string; resource rows put chan.ResourceItemId here, while zone and static
            // rows use "n.a." because they have no resource id.
            result.ColumnList.Add(new ColumnInfo(col++, int.MaxValue, DPTViewRes.DPTVIEW_VOXNET_RESOURCE_ID, true, true, true, (IntegerList)null));
            DataColumn ResourceIdColumn = new DataColumn();
            ResourceIdColumn.Caption = DPTViewRes.DPTVIEW_VOXNET_RESOURCE_ID;
            ResourceIdColumn.ColumnName = "ResourceId";
            ResourceIdColumn.ReadOnly = true;
            ResourceIdColumn.DataType = typeof(string);
            result.DPs.Columns.Add(ResourceIdColumn);

            // Filled through TranslateResourceItemType for resource and zone rows and with "n.a."
            // for static rows.
            result.ColumnList.Add(new ColumnInfo(col++, int.MaxValue, DPTViewRes.DPTVIEW_VOXNET_RESOURCE_TYPE, true, true, true, (IntegerList)null));
            DataColumn ResourceTypeColumn = new DataColumn();
            ResourceTypeColumn.Caption = DPTViewRes.DPTVIEW_VOXNET_RESOURCE_TYPE;
            ResourceTypeColumn.ColumnName = "ResourceType";
            ResourceTypeColumn.ReadOnly = true;
            ResourceTypeColumn.DataType = typeof(string);
            result.DPs.Columns.Add(ResourceTypeColumn);

            // The last column holds the SharedPropertyID itself rather than text. Its three
            // boolean flags are all false, unlike the four text columns, and its caption is a
            // literal instead of a resource string.
            result.ColumnList.Add(new ColumnInfo(col++, int.MaxValue, "SPID", false, false, false, (IntegerList)null));
            DataColumn SPIDColumn = new DataColumn();
            SPIDColumn.Caption = "SPID";
            SPIDColumn.ColumnName = "SPID";
            SPIDColumn.ReadOnly = true;
            // Every row must put sp.SPID in this fifth position; the first four positions take
            // strings.
            SPIDColumn.DataType = typeof(SharedPropertyID);
            result.DPs.Columns.Add(SPIDColumn);

            // calculate all extra SPs
            VoxnetResourceItemList roomsList = new VoxnetResourceItemList();
            // Three separate passes split the resource items by type into rooms, users and
            // sources, each keyed by the item's Name; items of any other type land in none of
            // them. The lists are complete before the row loop starts because every room, user and
            // zone needs all other sources, users and rooms, not just those enumerated so far.
            foreach (VoxnetResourceItem val in component._Property_ResourceItems.Values)
                if (val.ResourceItemType == ResourceItemType.Rooms)
                    roomsList.Add(val.Name, val);

            // Users are gathered the same way; each user later yields per-room, per-user and
            // per-zone candidate names.
            VoxnetResourceItemList userList = new VoxnetResourceItemList();
            foreach (VoxnetResourceItem val2 in component._Property_ResourceItems.Values)
                if (val2.ResourceItemType == ResourceItemType.User)
                    userList.Add(val2.Name, val2);

            // Sources are read by the room, user and zone loops to build one group of names per
            // source.
            VoxnetResourceItemList sourcesList = new VoxnetResourceItemList();
            foreach (VoxnetResourceItem val3 in component._Property_ResourceItems.Values)
                if (val3.ResourceItemType == ResourceItemType.Sources)
                    sourcesList.Add(val3.Name, val3);

            // fill rows
            foreach (VoxnetResourceItem val4 in component._Property_ResourceItems.Values)
            {
                // Only Rooms, User and Sources items get rows here. Each candidate name comes from
                // a HelperFunctions builder, and AddExtraSP keeps only names the component
                // resolves, so a name for a property that does not exist costs one lookup and adds
                // no row.
                if (val4.ResourceItemType == ResourceItemType.Rooms)
                {
                    // Add extra SPs for rooms
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixRoomAmplifierOnOff"), "SpNameSuffixRoomAmplifierOnOff", "Voxnet.SpNameSuffixRoomAmplifierOnOff", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixSystemOff"), "SpNameSuffixSystemOff", "Voxnet.SpNameSuffixSystemOff", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixVolumeSet"), "SpNameSuffixVolumeSet", "Voxnet.SpNameSuffixVolumeSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixVolumeSave"), "SpNameSuffixVolumeSave", "Voxnet.SpNameSuffixVolumeSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixVolumeLoad"), "SpNameSuffixVolumeLoad", "Voxnet.SpNameSuffixVolumeLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixVolumePlus"), "SpNameSuffixVolumePlus", "Voxnet.SpNameSuffixVolumePlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixVolumeMinus"), "SpNameSuffixVolumeMinus", "Voxnet.SpNameSuffixVolumeMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBalanceSet"), "SpNameSuffixBalanceSet", "Voxnet.SpNameSuffixBalanceSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBalanceSave"), "SpNameSuffixBalanceSave", "Voxnet.SpNameSuffixBalanceSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBalanceLoad"), "SpNameSuffixBalanceLoad", "Voxnet.SpNameSuffixBalanceLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBalancePlus"), "SpNameSuffixBalancePlus", "Voxnet.SpNameSuffixBalancePlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBalanceMinus"), "SpNameSuffixBalanceMinus", "Voxnet.SpNameSuffixBalanceMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBassSet"), "SpNameSuffixBassSet", "Voxnet.SpNameSuffixBassSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBassSave"), "SpNameSuffixBassSave", "Voxnet.SpNameSuffixBassSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBassLoad"), "SpNameSuffixBassLoad", "Voxnet.SpNameSuffixBassLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBassPlus"), "SpNameSuffixBassPlus", "Voxnet.SpNameSuffixBassPlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixBassMinus"), "SpNameSuffixBassMinus", "Voxnet.SpNameSuffixBassMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixTrebleSet"), "SpNameSuffixTrebleSet", "Voxnet.SpNameSuffixTrebleSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixTrebleSave"), "SpNameSuffixTrebleSave", "Voxnet.SpNameSuffixTrebleSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixTrebleLoad"), "SpNameSuffixTrebleLoad", "Voxnet.SpNameSuffixTrebleLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixTreblePlus"), "SpNameSuffixTreblePlus", "Voxnet.SpNameSuffixTreblePlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixTrebleMinus"), "SpNameSuffixTrebleMinus", "Voxnet.SpNameSuffixTrebleMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixMute"), "SpNameSuffixMute", "Voxnet.SpNameSuffixMute", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixMuteToggle"), "SpNameSuffixMuteToggle", "Voxnet.SpNameSuffixMuteToggle", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixRevertSource"), "SpNameSuffixRevertSource", "Voxnet.SpNameSuffixRevertSource", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixSelectByText"), "SpNameSuffixSelectByText", "Voxnet.SpNameSuffixSelectByText", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixRevertByText"), "SpNameSuffixRevertByText", "Voxnet.SpNameSuffixRevertByText", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixReferRoomByText"), "SpNameSuffixReferRoomByText", "Voxnet.SpNameSuffixReferRoomByText", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixReferUserByText"), "SpNameSuffixReferUserByText", "Voxnet.SpNameSuffixReferUserByText", component, result, val4);

                    // The three local-source inputs follow the same pattern; together with the 29
                    // controls above and the three play-control entries below, a room tries 35
                    // fixed names.
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixLocalSourceAnalog"), "SpNameSuffixLocalSourceAnalog", "Voxnet.SpNameSuffixLocalSourceAnalog", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixLocalSourceCoaxial"), "SpNameSuffixLocalSourceCoaxial", "Voxnet.SpNameSuffixLocalSourceCoaxial", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixLocalSourceOptical"), "SpNameSuffixLocalSourceOptical", "Voxnet.SpNameSuffixLocalSourceOptical", component, result, val4);

                    // Room play controls use GetRoomSpName like the other room entries, whereas
                    // users and sources have their own play-control name builders.
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixPlayControlPlay"), "SpNameSuffixPlayControlPlay", "Voxnet.SpNameSuffixPlayControlPlay", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixPlayControlNext"), "SpNameSuffixPlayControlNext", "Voxnet.SpNameSuffixPlayControlNext", component, result, val4);
                    AddExtraSP(HelperFunctions.GetRoomSpName(val4, "SpNameSuffixPlayControlPrevious"), "SpNameSuffixPlayControlPrevious", "Voxnet.SpNameSuffixPlayControlPrevious", component, result, val4);

                    // Add extra SPs for room sources
                    foreach (VoxnetResourceItem val5 in sourcesList.Values)
                    {
                        // For each source a room tries 11 names: two via GetRoomSourceSpName, the
                        // select entry again via GetRoomCurrentUserSourceSpName, then the four
                        // play-source entries via each builder. val4 is passed as chan, so the
                        // resource columns of these rows describe the room, not the source.
                        AddExtraSP(HelperFunctions.GetRoomSourceSpName(val4, val5, "SpNameSuffixSelect"), "SpNameSuffixSelect", "Voxnet.SpNameSuffixSelect", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomSourceSpName(val4, val5, "SpNameSuffixRevertSourceIsSourceSelected"), "SpNameSuffixRevertSourceIsSourceSelected", "Voxnet.SpNameSuffixRevertSourceIsSourceSelected", component, result, val4);

                        AddExtraSP(HelperFunctions.GetRoomCurrentUserSourceSpName(val4, val5, "SpNameSuffixSelect"), "SpNameSuffixSelect", "Voxnet.SpNameSuffixSelect", component, result, val4);

                        AddExtraSP(HelperFunctions.GetRoomSourceSpName(val4, val5, "SpNameSuffixPlaySourceFavorite"), "SpNameSuffixPlaySourceFavorite", "Voxnet.SpNameSuffixPlaySourceFavorite", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomSourceSpName(val4, val5, "SpNameSuffixPlaySourceInternetRadio"), "SpNameSuffixPlaySourceInternetRadio", "Voxnet.SpNameSuffixPlaySourceInternetRadio", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomSourceSpName(val4, val5, "SpNameSuffixPlaySourceMusicServer"), "SpNameSuffixPlaySourceMusicServer", "Voxnet.SpNameSuffixPlaySourceMusicServer", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomSourceSpName(val4, val5, "SpNameSuffixPlaySourceRevoxRadio"), "SpNameSuffixPlaySourceRevoxRadio", "Voxnet.SpNameSuffixPlaySourceRevoxRadio", component, result, val4);

                        AddExtraSP(HelperFunctions.GetRoomCurrentUserSourceSpName(val4, val5, "SpNameSuffixPlaySourceFavorite"), "SpNameSuffixPlaySourceFavorite", "Voxnet.SpNameSuffixPlaySourceFavorite", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomCurrentUserSourceSpName(val4, val5, "SpNameSuffixPlaySourceInternetRadio"), "SpNameSuffixPlaySourceInternetRadio", "Voxnet.SpNameSuffixPlaySourceInternetRadio", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomCurrentUserSourceSpName(val4, val5, "SpNameSuffixPlaySourceMusicServer"), "SpNameSuffixPlaySourceMusicServer", "Voxnet.SpNameSuffixPlaySourceMusicServer", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomCurrentUserSourceSpName(val4, val5, "SpNameSuffixPlaySourceRevoxRadio"), "SpNameSuffixPlaySourceRevoxRadio", "Voxnet.SpNameSuffixPlaySourceRevoxRadio", component, result, val4);
                    }

                    // Add extra SPs for room user
                    foreach (VoxnetResourceItem val6 in userList.Values)
                    {
                        // Four names per user: select, revert-if-user-selected and the two refer
                        // targets. The rows still carry the room's name, id and type.
                        AddExtraSP(HelperFunctions.GetRoomUserSpName(val4, val6, "SpNameSuffixSelect"), "SpNameSuffixSelect", "Voxnet.SpNameSuffixSelect", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomUserSpName(val4, val6, "SpNameSuffixRevertSourceIfUserSelected"), "SpNameSuffixRevertSourceIfUserSelected", "Voxnet.SpNameSuffixRevertSourceIfUserSelected", component, result, val4);

                        AddExtraSP(HelperFunctions.GetRoomUserSpName(val4, val6, "SpNameSuffixReferToRoom"), "SpNameSuffixReferToRoom", "Voxnet.SpNameSuffixReferToRoom", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomUserSpName(val4, val6, "SpNameSuffixReferToUser"), "SpNameSuffixReferToUser", "Voxnet.SpNameSuffixReferToUser", component, result, val4);
                    }

                    // Add extra SPs for other rooms
                    foreach (VoxnetResourceItem val7 in roomsList.Values)
                    {
                        // roomsList also contains val4 itself, so names for the room referring to
                        // itself are tried as well. Example: with 2 sources, 3 users and 4 rooms a
                        // room tries 35 + 2×11 + 3×4 + 4×2 = 77 names, and only those the
                        // component has become rows.
                        AddExtraSP(HelperFunctions.GetRoomOtherRoomsSpName(val4, val7, "SpNameSuffixReferToRoom"), "SpNameSuffixReferToRoom", "Voxnet.SpNameSuffixReferToRoom", component, result, val4);
                        AddExtraSP(HelperFunctions.GetRoomOtherRoomsSpName(val4, val7, "SpNameSuffixReferToUser"), "SpNameSuffixReferToUser", "Voxnet.SpNameSuffixReferToUser", component, result, val4);
                    }
                }
                else if (val4.ResourceItemType == ResourceItemType.User)
                {
                    // Add extra SPs for user
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixUserOff"), "SpNameSuffixUserOff", "Voxnet.SpNameSuffixUserOff", component, result, val4);
                    // The user set mirrors the room controls but starts with the user-off entry
                    // instead of the amplifier switch and has no local-source inputs: 29 names
                    // here plus three play-control names, 32 in all.
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixSystemOff"), "SpNameSuffixSystemOff", "Voxnet.SpNameSuffixSystemOff", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixVolumeSet"), "SpNameSuffixVolumeSet", "Voxnet.SpNameSuffixVolumeSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixVolumeSave"), "SpNameSuffixVolumeSave", "Voxnet.SpNameSuffixVolumeSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixVolumeLoad"), "SpNameSuffixVolumeLoad", "Voxnet.SpNameSuffixVolumeLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixVolumePlus"), "SpNameSuffixVolumePlus", "Voxnet.SpNameSuffixVolumePlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixVolumeMinus"), "SpNameSuffixVolumeMinus", "Voxnet.SpNameSuffixVolumeMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBalanceSet"), "SpNameSuffixBalanceSet", "Voxnet.SpNameSuffixBalanceSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBalanceSave"), "SpNameSuffixBalanceSave", "Voxnet.SpNameSuffixBalanceSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBalanceLoad"), "SpNameSuffixBalanceLoad", "Voxnet.SpNameSuffixBalanceLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBalancePlus"), "SpNameSuffixBalancePlus", "Voxnet.SpNameSuffixBalancePlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBalanceMinus"), "SpNameSuffixBalanceMinus", "Voxnet.SpNameSuffixBalanceMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBassSet"), "SpNameSuffixBassSet", "Voxnet.SpNameSuffixBassSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBassSave"), "SpNameSuffixBassSave", "Voxnet.SpNameSuffixBassSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBassLoad"), "SpNameSuffixBassLoad", "Voxnet.SpNameSuffixBassLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBassPlus"), "SpNameSuffixBassPlus", "Voxnet.SpNameSuffixBassPlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixBassMinus"), "SpNameSuffixBassMinus", "Voxnet.SpNameSuffixBassMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixTrebleSet"), "SpNameSuffixTrebleSet", "Voxnet.SpNameSuffixTrebleSet", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixTrebleSave"), "SpNameSuffixTrebleSave", "Voxnet.SpNameSuffixTrebleSave", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixTrebleLoad"), "SpNameSuffixTrebleLoad", "Voxnet.SpNameSuffixTrebleLoad", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixTreblePlus"), "SpNameSuffixTreblePlus", "Voxnet.SpNameSuffixTreblePlus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixTrebleMinus"), "SpNameSuffixTrebleMinus", "Voxnet.SpNameSuffixTrebleMinus", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixMute"), "SpNameSuffixMute", "Voxnet.SpNameSuffixMute", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixMuteToggle"), "SpNameSuffixMuteToggle", "Voxnet.SpNameSuffixMuteToggle", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixRevertSource"), "SpNameSuffixRevertSource", "Voxnet.SpNameSuffixRevertSource", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixSelectByText"), "SpNameSuffixSelectByText", "Voxnet.SpNameSuffixSelectByText", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixRevertByText"), "SpNameSuffixRevertByText", "Voxnet.SpNameSuffixRevertByText", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixReferRoomByText"), "SpNameSuffixReferRoomByText", "Voxnet.SpNameSuffixReferRoomByText", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserSpName(val4, "SpNameSuffixReferUserByText"), "SpNameSuffixReferUserByText", "Voxnet.SpNameSuffixReferUserByText", component, result, val4);

                    // User play controls come from GetUserPlayControlSpName rather than
                    // GetUserSpName, so their names follow that builder's pattern.
                    AddExtraSP(HelperFunctions.GetUserPlayControlSpName(val4, "SpNameSuffixPlayControlPlay"), "SpNameSuffixPlayControlPlay", "Voxnet.SpNameSuffixPlayControlPlay", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserPlayControlSpName(val4, "SpNameSuffixPlayControlNext"), "SpNameSuffixPlayControlNext", "Voxnet.SpNameSuffixPlayControlNext", component, result, val4);
                    AddExtraSP(HelperFunctions.GetUserPlayControlSpName(val4, "SpNameSuffixPlayControlPrevious"), "SpNameSuffixPlayControlPrevious", "Voxnet.SpNameSuffixPlayControlPrevious", component, result, val4);

                    // Add extra SPs for user room sources
                    foreach (VoxnetResourceItem val8 in sourcesList.Values)
                    {
                        // Six names per source for a user: select, revert-if-source-selected and
                        // the four play-source entries; unlike rooms, no current-user variants are
                        // tried.
                        AddExtraSP(HelperFunctions.GetUserSourceSpName(val4, val8, "SpNameSuffixSelect"), "SpNameSuffixSelect", "Voxnet.SpNameSuffixSelect", component, result, val4);
                        AddExtraSP(HelperFunctions.GetUserSourceSpName(val4, val8, "SpNameSuffixRevertSourceIsSourceSelected"), "SpNameSuffixRevertSourceIsSourceSelected", "Voxnet.SpNameSuffixRevertSourceIsSourceSelected", component, result, val4);

                        AddExtraSP(HelperFunctions.GetUserSourceSpName(val4, val8, "SpNameSuffixPlaySourceFavorite"), "SpNameSuffixPlaySourceFavorite", "Voxnet.SpNameSuffixPlaySourceFavorite", component, result, val4);
                        AddExtraSP(HelperFunctions.GetUserSourceSpName(val4, val8, "SpNameSuffixPlaySourceInternetRadio"), "SpNameSuffixPlaySourceInternetRadio", "Voxnet.SpNameSuffixPlaySourceInternetRadio", component, result, val4);
                        AddExtraSP(HelperFunctions.GetUserSourceSpName(val4, val8, "SpNameSuffixPlaySourceMusicServer"), "SpNameSuffixPlaySourceMusicServer", "Voxnet.SpNameSuffixPlaySourceMusicServer", component, result, val4);
                        AddExtraSP(HelperFunctions.GetUserSourceSpName(val4, val8, "SpNameSuffixPlaySourceRevoxRadio"), "SpNameSuffixPlaySourceRevoxRadio", "Voxnet.SpNameSuffixPlaySourceRevoxRadio", component, result, val4);
                    }

                    // Add extra SPs for room user and all rooms
                    foreach (VoxnetResourceItem resItem in userList.Values)
                    {
                        // One name per user, this user included. Suffix and resource key are
                        // empty, so TranslateRootSpName keeps everything from the first '#' to the
                        // end as the inner part and asks PDRes for the empty key.
                        AddExtraSP(HelperFunctions.GetUserReferUsersSpName(val4, resItem), "", "", component, result, val4);
                    }

                    // Add extra SPs for room user and all rooms
                    foreach (VoxnetResourceItem resItem in roomsList.Values)
                    {
                        // One name per room, with the same empty suffix and key handling as the
                        // user references above.
                        AddExtraSP(HelperFunctions.GetUserReferRoomsSpName(val4, resItem), "", "", component, result, val4);
                    }
                }
                else if (val4.ResourceItemType == ResourceItemType.Sources)
                {
                    // Add extra SPs for source
                    AddExtraSP(HelperFunctions.GetSourcesPlayControlSpName(val4, "SpNameSuffixPlayControlPlay"), "SpNameSuffixPlayControlPlay", "Voxnet.SpNameSuffixPlayControlPlay", component, result, val4);
                    // A source item gets only three play-control names; names combining a source
                    // with a room, user or zone come from those branches instead.
                    AddExtraSP(HelperFunctions.GetSourcesPlayControlSpName(val4, "SpNameSuffixPlayControlNext"), "SpNameSuffixPlayControlNext", "Voxnet.SpNameSuffixPlayControlNext", component, result, val4);
                    AddExtraSP(HelperFunctions.GetSourcesPlayControlSpName(val4, "SpNameSuffixPlayControlPrevious"), "SpNameSuffixPlayControlPrevious", "Voxnet.SpNameSuffixPlayControlPrevious", component, result, val4);
                }
            }

            // Fill zone rows
            foreach (VoxnetZone val8 in component._Property_Zones.Values)
            {
                // Add extra SPs for room
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixRoomAmplifierOnOff"), "SpNameSuffixRoomAmplifierOnOff", "Voxnet.SpNameSuffixRoomAmplifierOnOff", component, result, val8.Name);
                // Zone rows go through AddExtraZoneSP, which receives only the zone name. The
                // fixed zone set is the room control set without the system-off entry: 28 names,
                // with no local-source or play-control names.
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixVolumeSet"), "SpNameSuffixVolumeSet", "Voxnet.SpNameSuffixVolumeSet", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixVolumeSave"), "SpNameSuffixVolumeSave", "Voxnet.SpNameSuffixVolumeSave", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixVolumeLoad"), "SpNameSuffixVolumeLoad", "Voxnet.SpNameSuffixVolumeLoad", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixVolumePlus"), "SpNameSuffixVolumePlus", "Voxnet.SpNameSuffixVolumePlus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixVolumeMinus"), "SpNameSuffixVolumeMinus", "Voxnet.SpNameSuffixVolumeMinus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBalanceSet"), "SpNameSuffixBalanceSet", "Voxnet.SpNameSuffixBalanceSet", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBalanceSave"), "SpNameSuffixBalanceSave", "Voxnet.SpNameSuffixBalanceSave", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBalanceLoad"), "SpNameSuffixBalanceLoad", "Voxnet.SpNameSuffixBalanceLoad", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBalancePlus"), "SpNameSuffixBalancePlus", "Voxnet.SpNameSuffixBalancePlus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBalanceMinus"), "SpNameSuffixBalanceMinus", "Voxnet.SpNameSuffixBalanceMinus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBassSet"), "SpNameSuffixBassSet", "Voxnet.SpNameSuffixBassSet", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBassSave"), "SpNameSuffixBassSave", "Voxnet.SpNameSuffixBassSave", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBassLoad"), "SpNameSuffixBassLoad", "Voxnet.SpNameSuffixBassLoad", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBassPlus"), "SpNameSuffixBassPlus", "Voxnet.SpNameSuffixBassPlus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixBassMinus"), "SpNameSuffixBassMinus", "Voxnet.SpNameSuffixBassMinus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixTrebleSet"), "SpNameSuffixTrebleSet", "Voxnet.SpNameSuffixTrebleSet", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixTrebleSave"), "SpNameSuffixTrebleSave", "Voxnet.SpNameSuffixTrebleSave", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixTrebleLoad"), "SpNameSuffixTrebleLoad", "Voxnet.SpNameSuffixTrebleLoad", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixTreblePlus"), "SpNameSuffixTreblePlus", "Voxnet.SpNameSuffixTreblePlus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixTrebleMinus"), "SpNameSuffixTrebleMinus", "Voxnet.SpNameSuffixTrebleMinus", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixMute"), "SpNameSuffixMute", "Voxnet.SpNameSuffixMute", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixMuteToggle"), "SpNameSuffixMuteToggle", "Voxnet.SpNameSuffixMuteToggle", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixRevertSource"), "SpNameSuffixRevertSource", "Voxnet.SpNameSuffixRevertSource", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixSelectByText"), "SpNameSuffixSelectByText", "Voxnet.SpNameSuffixSelectByText", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixRevertByText"), "SpNameSuffixRevertByText", "Voxnet.SpNameSuffixRevertByText", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixReferRoomByText"), "SpNameSuffixReferRoomByText", "Voxnet.SpNameSuffixReferRoomByText", component, result, val8.Name);
                AddExtraZoneSP(HelperFunctions.GetZoneSpName(val8, "SpNameSuffixReferUserByText"), "SpNameSuffixReferUserByText", "Voxnet.SpNameSuffixReferUserByText", component, result, val8.Name);
                
                // Add extra SPs for room sources
                foreach (VoxnetResourceItem val9 in sourcesList.Values)
                {
                    // Per source a zone tries two suffixed names plus one current-user name,
                    // against the room branch's five suffixed current-user names.
                    AddExtraZoneSP(HelperFunctions.GetZoneSourceSpName(val8, val9, "SpNameSuffixSelect"), "SpNameSuffixSelect", "Voxnet.SpNameSuffixSelect", component, result, val8.Name);
                    AddExtraZoneSP(HelperFunctions.GetZoneSourceSpName(val8, val9, "SpNameSuffixRevertSourceIsSourceSelected"), "SpNameSuffixRevertSourceIsSourceSelected", "Voxnet.SpNameSuffixRevertSourceIsSourceSelected", component, result, val8.Name);

                    // Built with empty suffix and resource key, so the display text keeps the
                    // whole tail after the first '#' of the name.
                    AddExtraZoneSP(HelperFunctions.GetZoneCurrentUserSourceSpName(val8, val9), "", "", component, result, val8.Name);
                }

                // Add extra SPs for room user
                foreach (VoxnetResourceItem val10 in userList.Values)
                {
                    // Four names per user, the same set rooms use.
                    AddExtraZoneSP(HelperFunctions.GetZoneUserSpName(val8, val10, "SpNameSuffixSelect"), "SpNameSuffixSelect", "Voxnet.SpNameSuffixSelect", component, result, val8.Name);
                    AddExtraZoneSP(HelperFunctions.GetZoneUserSpName(val8, val10, "SpNameSuffixRevertSourceIfUserSelected"), "SpNameSuffixRevertSourceIfUserSelected", "Voxnet.SpNameSuffixRevertSourceIfUserSelected", component, result, val8.Name);

                    AddExtraZoneSP(HelperFunctions.GetZoneUserSpName(val8, val10, "SpNameSuffixReferToRoom"), "SpNameSuffixReferToRoom", "Voxnet.SpNameSuffixReferToRoom", component, result, val8.Name);
                    AddExtraZoneSP(HelperFunctions.GetZoneUserSpName(val8, val10, "SpNameSuffixReferToUser"), "SpNameSuffixReferToUser", "Voxnet.SpNameSuffixReferToUser", component, result, val8.Name);
                }

                // Add extra SPs for other rooms
                foreach (VoxnetResourceItem val11 in roomsList.Values)
                {
                    // Two names per room, the zone's own name list having no room of its own to
                    // skip. With R rooms, S sources and U users a zone tries 28 + 3S + 4U + 2R
                    // names.
                    AddExtraZoneSP(HelperFunctions.GetZoneRoomsSpName(val8, val11, "SpNameSuffixReferToRoom"), "SpNameSuffixReferToRoom", "Voxnet.SpNameSuffixReferToRoom", component, result, val8.Name);
                    AddExtraZoneSP(HelperFunctions.GetZoneRoomsSpName(val8, val11, "SpNameSuffixReferToUser"), "SpNameSuffixReferToUser", "Voxnet.SpNameSuffixReferToUser", component, result, val8.Name);
                }
            }

            // Add static entries
            IEnumerator e = component.GetSharedProperties();
            // GetSharedProperties yields a non-generic IEnumerator, so each element is cast to
            // SharedProperty; an element of any other type would throw InvalidCastException.
            while (e.MoveNext())
            {
                SharedProperty sp = (SharedProperty)e.Current;
                // Static properties belong to no resource item or zone, so the three resource
                // columns get "n.a." and the name comes from the shared property info list instead
                // of TranslateRootSpName.
                if (sp.IsStatic)
                {
                    // First read of lst.Value happens here, so the lazy list is only built when a
                    // static property exists; the value is the matching DisplayName or "<Not
                    // found>".
                    string roomName = GetDisplayName(sp.SPID, lst);

                    // Values are positional and must match the five columns declared at the top of
                    // Create.
                    result.DPs.Rows.Add(new object[] {
                        roomName,            // SpName
                        "n.a.",              // ResourceName
                        "n.a.",              // ResourceId
                        "n.a.",              // ResourceTypeString
                        sp.SPID              // SPID
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up the info entry whose SPID equals spid (using SharedPropertyID's == operator)
        /// and returns its DisplayName. The cast requires lst.Value to be a
        /// List&lt;SharedPropertyInfo&gt; or a subclass; Find scans linearly in list order and
        /// returns the first match, or null when none matches.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Fallback shown in the name column when the list has no entry for this SPID.
            string str = "<Not found>";
            SharedPropertyInfo spi = ((System.Collections.Generic.List<SharedPropertyInfo>)lst.Value).Find((x => x.SPID == spid));
            if (spi != null)
                str = spi.DisplayName;
            return str;
        }

        /// <summary>
        /// Resolves sSPName through GetSharedPropertyByInternalName and adds a row only when a
        /// property comes back, so unknown names are dropped without error. The resource columns
        /// always come from chan, which Create passes as the outer room, user or source even for
        /// names built from a second item.
        /// </summary>
        private static void AddExtraSP(string sSPName, string suffix, string suffixResKey, VoxnetComponent component, ConnectionComponentInfo cci, VoxnetResourceItem chan)
        {
            // This lookup is the filter for all candidate names generated in Create.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // Positional row: display name, item name, item id, type text and SPID, matching
                // the column order in Create.
                cci.DPs.Rows.Add(new object[] {
                TranslateRootSpName(sSPName, suffix, suffixResKey),
                chan.ResourceItemName,
                chan.ResourceItemId,
                TranslateResourceItemType(chan.ResourceItemType),
                sp.SPID
                });
            }
        }

        /// <summary>
        /// Zone counterpart of AddExtraSP with the same lookup and filter; the row takes the zone
        /// name, "n.a." as id and the Zones type text, because a zone has no resource item.
        /// </summary>
        private static void AddExtraZoneSP(string sSPName, string suffix, string suffixResKey, VoxnetComponent component, ConnectionComponentInfo cci, string zoneName)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] {
                TranslateRootSpName(sSPName, suffix, suffixResKey),
                zoneName,
                "n.a.",
                TranslateResourceItemType(ResourceItemType.Zones),
                sp.SPID
                });
            }
        }

        /// <summary>
        /// Maps the four handled types to their PDRes strings, using the same keys as
        /// TranslateRootSpName so both columns show the same word for a type. Declared as object,
        /// but every path returns a string, which fits the string-typed ResourceType column.
        /// </summary>
        private static object TranslateResourceItemType(ResourceItemType resourceItemType)
        {
            string str = "";

            switch (resourceItemType)
            {
                case ResourceItemType.Rooms:
                    str = PDRes.GetString("Voxnet.Rooms");
                    break;
                case ResourceItemType.Sources:
                    str = PDRes.GetString("Voxnet.Sources");
                    break;
                case ResourceItemType.User:
                    str = PDRes.GetString("Voxnet.User");
                    break;
                case ResourceItemType.Zones:
                    str = PDRes.GetString("Voxnet.Zones");
                    break;
                default:
                    // Any other enum value shows its identifier text.
                    str = resourceItemType.ToString();
                    break;
            }

            return str;
        }

        /// <summary>
        /// Builds display text in two stages. First the part before the first '#' becomes a
        /// resource word and the suffix at the end becomes the resString text, keeping the
        /// '#'-delimited middle; names with none of the four prefixes keep their text. Then known
        /// segment tokens inside the result are replaced by resource words.
        /// </summary>
        private static string TranslateRootSpName(string spName, string suffix, string resString)
        {
            string result = spName;

            // The name must contain '#': with IndexOf returning -1 the Substring below gets a
            // negative start and throws ArgumentOutOfRangeException.
            int idxIDStart = spName.IndexOf("#");
            int idxIDEnd = spName.Length;

            // With a non-empty suffix the inner part ends where the last occurrence of the suffix
            // begins; that occurrence must lie at or after the first '#', or the length passed to
            // Substring is negative and it throws. An empty suffix lets the inner part run to the
            // end.
            if (suffix != "")
            {
                idxIDEnd = spName.LastIndexOf(suffix);
            }

            // For a name such as "RoomAmplifier#12#SpNameSuffixVolumeSet" with that suffix,
            // idxIDStart is 13 and idxIDEnd is 17, so innerName is "#12#"; both delimiters are
            // kept so the words placed on either side stay separated.
            string innerName = spName.Substring(idxIDStart, idxIDEnd - idxIDStart);

            // Prefix checks run in this order and only the first match applies. Continuing the
            // example, the result is the Voxnet.Rooms text, then "#12#", then the text for
            // Voxnet.SpNameSuffixVolumeSet.
            if (spName.StartsWith("RoomAmplifier"))
            {
                result = PDRes.GetString("Voxnet.Rooms") + innerName + PDRes.GetString(resString);
            }
            else if (spName.StartsWith("Zones"))
            {
                result = PDRes.GetString("Voxnet.Zones") + innerName + PDRes.GetString(resString);
            }
            else if (spName.StartsWith("User"))
            {
                result = PDRes.GetString("Voxnet.User") + innerName + PDRes.GetString(resString);
            }
            else if (spName.StartsWith("Sources"))
            {
                result = PDRes.GetString("Voxnet.Sources") + innerName + PDRes.GetString(resString);
            }

            // The second stage works on the result of the first, so the '#' position is searched
            // again. If the result still starts with a raw prefix followed by '#', that prefix is
            // swapped for its resource word and everything from the first '#' is kept.
            idxIDStart = result.IndexOf("#");

            if (result.StartsWith("RoomAmplifier#"))
            {
                result = result = PDRes.GetString("Voxnet.Rooms") + result.Substring(idxIDStart, result.Length - idxIDStart);
            }

            if (result.StartsWith("User#"))
            {
                result = result = PDRes.GetString("Voxnet.User") + result.Substring(idxIDStart, result.Length - idxIDStart);
            }

            if (result.StartsWith("Zones#"))
            {
                result = result = PDRes.GetString("Voxnet.Zones") + result.Substring(idxIDStart, result.Length - idxIDStart);
            }

            // Segment tokens are matched including both '#', so only whole segments change, and
            // the replacement keeps the delimiters: "#PlayControl#" becomes "#", the
            // Voxnet.PlayControl text and "#". Replace changes every occurrence.
            if (result.Contains("#PlayControl#"))
            {
                result = result.Replace("#PlayControl#", "#" + PDRes.GetString("Voxnet.PlayControl") + "#");
            }

            if (result.Contains("#RoomSources#"))
            {
                result = result.Replace("#RoomSources#", "#" + PDRes.GetString("Voxnet.RoomSources") + "#");
            }

            // Because the token includes both '#', it does not match inside "#RoomSources#" or
            // "#CurrentUserSources#", which have their own checks.
            if (result.Contains("#Sources#"))
            {
                result = result.Replace("#Sources#", "#" + PDRes.GetString("Voxnet.Sources") + "#");
            }

            if (result.Contains("#CurrentUserSources#"))
            {
                result = result.Replace("#CurrentUserSources#", "#" + PDRes.GetString("Voxnet.CurrentUserSources") + "#");
            }

            if (result.Contains("#ReferRooms#"))
            {
                result = result.Replace("#ReferRooms#", "#" + PDRes.GetString("Voxnet.ReferRooms") + "#");
            }

            if (result.Contains("#ReferUsers#"))
            {
                result = result.Replace("#ReferUsers#", "#" + PDRes.GetString("Voxnet.ReferUsers") + "#");
            }

            // Checked last; a "User" at the very start has no leading '#', so this replacement
            // only affects inner segments and leaves the prefix to the stages above.
            if (result.Contains("#User#"))
            {
                result = result.Replace("#User#", "#" + PDRes.GetString("Voxnet.User") + "#");
            }

            return result;
        }


    }
}
