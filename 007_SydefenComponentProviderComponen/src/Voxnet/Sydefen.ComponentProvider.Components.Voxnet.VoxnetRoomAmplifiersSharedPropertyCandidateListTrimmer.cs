/*
 * Keeps the named shared properties of rooms, users and sources in step with a changed
 * configuration, reading the previous state from oldList and the target state from newList. Trim
 * first deletes the points of items that left, then calls
 * CompareListsAndUpdateEqualSharedProperties to copy new data into kept items, rename their points
 * and collect the new items, and then creates the points of those new items. Every point name is
 * built by a HelperFunctions call from an item, sometimes a second item, and a suffix key. oldList
 * is changed in place throughout and is the state the next Trim starts from. The static suffix
 * arrays are read only by the rename stage, while removal and creation spell the same suffixes out
 * call by call, so a point added to one stage must be added to the others or renames and deletions
 * will not find it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.DataPackets; // the file named Sydefen.ComponentProvider.DataPackets, which no file holds; nothing of it is used, and a namespace of that name would hide Sydefen.DataPackets from the components that call it DataPackets
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Voxnet;
using Sydefen.Definitions.Voxnet.AsyncWrapper;
using ManagedUPnP;
using Sydefen.Definitions.Common;


namespace Sydefen.ComponentProvider.Components.Voxnet
{
    /// <summary>
    /// Holds no state of its own: every member is static, and all state lives in the caller's
    /// lists, the shared property bag and the communication facade passed to each call.
    /// </summary>
    public class VoxnetRoomAmplifiersSharedPropertyCandidateListTrimmer
    {
        // The suffixes of the sound setting points that Trim gives rooms and users, and the zones
        // trimmer zones, in the order they are created; the renames walk them.
        internal static readonly string[] SoundSettingSuffixes = { "SpNameSuffixVolumeSet", "SpNameSuffixVolumeSave", "SpNameSuffixVolumeLoad", "SpNameSuffixVolumePlus", "SpNameSuffixVolumeMinus",
            "SpNameSuffixBalanceSet", "SpNameSuffixBalanceSave", "SpNameSuffixBalanceLoad", "SpNameSuffixBalancePlus", "SpNameSuffixBalanceMinus",
            "SpNameSuffixBassSet", "SpNameSuffixBassSave", "SpNameSuffixBassLoad", "SpNameSuffixBassPlus", "SpNameSuffixBassMinus",
            "SpNameSuffixTrebleSet", "SpNameSuffixTrebleSave", "SpNameSuffixTrebleLoad", "SpNameSuffixTreblePlus", "SpNameSuffixTrebleMinus",
            "SpNameSuffixMute", "SpNameSuffixMuteToggle", "SpNameSuffixRevertSource", "SpNameSuffixSelectByText", "SpNameSuffixRevertByText",
            "SpNameSuffixReferRoomByText", "SpNameSuffixReferUserByText" };
        // The suffixes of a room's or zone's points for each user, and for each other room.
        internal static readonly string[] UserSuffixes = { "SpNameSuffixSelect", "SpNameSuffixRevertSourceIfUserSelected", "SpNameSuffixReferToRoom", "SpNameSuffixReferToUser" };
        /// <summary>
        /// Used in both directions when a room is renamed: the room's points toward each other
        /// room, and that room's points back toward it. These two entries are also the last two of
        /// UserSuffixes. Creation gives a room both points for every room in the new list, the room
        /// itself included.
        /// </summary>
        internal static readonly string[] OtherRoomSuffixes = { "SpNameSuffixReferToRoom", "SpNameSuffixReferToUser" };

        /// <summary>
        /// This brings the network points of the amplifier into line with the new configuration.
        /// Handlers are passed in one by one, and each is attached to the matching point as it is
        /// created. The run order is fixed: first delete the points of removed items, then compare
        /// and rename, then create the points of new ones. At the end, oldList matches the new
        /// configuration.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_onOff,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate system_onOff,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_volumeSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_volumeSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_volumeLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_volumePlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_volumeMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_balanceSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_balanceSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_balanceLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_balancePlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_balanceMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_bassSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_bassSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_bassLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_bassPlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_bassMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_trebleSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_trebleSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_trebleLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_treblePlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_trebleMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_mute,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_muteToggle,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_revert,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_selectByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_revertByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_referRoomByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_referUserByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_selectSource,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_selectUser,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_selectCurrentUserSource,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_selectLocalSource,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_selectCurrentUserLocalSourceFor,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playCurrentUserSourceFavorite,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playCurrentUserSourceRevoxRadio,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playCurrentUserSourceInternetRadio,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playCurrentUserSourceMusicServer,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playSourceFavorite,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playSourceRevoxRadio,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playSourceInternetRadio,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_playSourceMusicServer,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_revertIfSourceSelected,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_revertIfUserSelected,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_referUserSourceToRoom,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_referOtherRoomToRoom,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_referUserSourceToCurrentRoomUser,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_referOtherRoomSourceToCurrentRoomUser,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_off,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_volumeSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_volumeSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_volumeLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_volumePlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_volumeMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_balanceSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_balanceSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_balanceLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_balancePlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_balanceMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_bassSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_bassSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_bassLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_bassPlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_bassMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_trebleSet,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_trebleSave,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_trebleLoad,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_treblePlus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_trebleMinus,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_mute,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_muteToggle,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_revert,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_selectByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_revertByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_referRoomByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_referUserByText,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_selectSource,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_revertIfSourceSelected,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_playSourceFavorite,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_playSourceRevoxRadio,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_playSourceInternetRadio,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_playSourceMusicServer,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_referUserSourceToUser,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_referRoomSourceToUser,
        // Play Control
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_PlayCtrlPlay,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_PlayCtrlNext,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate room_PlayCtrlPrevious,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_PlayCtrlPlay,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_PlayCtrlNext,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate user_PlayCtrlPrevious,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate source_PlayCtrlPlay,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate source_PlayCtrlNext,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate source_PlayCtrlPrevious,
        // End
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // These two lists drive the removal and creation sections.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Both lists hold references only. RemoveCandidates holds entries of oldList and
            // NewCandidates holds entries of newList, and neither list is returned to the caller.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Items gone from the new list lose their points first, before a kept item can take over
            // their names. The old lists of sources, users and rooms below are read from oldList
            // before any rename, so they hold the names the existing points were made with.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));


            // new sources
            VoxnetResourceItemList newsourcelist = new VoxnetResourceItemList();
            // Each of the six lists below keeps one item type, keyed by Name. The old lists are
            // filled while oldList still holds the removed items, so a removed room also finds
            // itself in oldroomlist and its own room-to-room pair can be named for deletion.
            VoxnetResourceItemList oldsourcelist = new VoxnetResourceItemList();
            // Both casts require the candidate lists to be VoxnetResourceItemList instances; any
            // other implementation of ISharedPropertyCandidateList makes the cast throw
            // InvalidCastException before any point is touched.
            foreach (VoxnetResourceItem item in ((VoxnetResourceItemList)newList).Values)
            {
                if (item.ResourceItemType == ResourceItemType.Sources)
                {
                    // The key is the item's name as it stands in newList, so the new lists already
                    // carry the names that creation will use.
                    newsourcelist.Add(item.Name, item);
                }
            }
            foreach (VoxnetResourceItem item in ((VoxnetResourceItemList)oldList).Values)
            {
                if (item.ResourceItemType == ResourceItemType.Sources)
                {
                    // The old lists carry the names from before any rename, because CopyFrom has
                    // not yet run on oldList at this point.
                    oldsourcelist.Add(item.Name, item);
                }
            }

            // new user
            VoxnetResourceItemList newuserlist = new VoxnetResourceItemList();
            // Users are split out the same way as sources. Removal builds the per-user names it
            // deletes from olduserlist, and creation builds them from newuserlist.
            VoxnetResourceItemList olduserlist = new VoxnetResourceItemList();
            foreach (VoxnetResourceItem item in ((VoxnetResourceItemList)newList).Values)
            {
                if (item.ResourceItemType == ResourceItemType.User)
                {
                    newuserlist.Add(item.Name, item);
                }
            }
            foreach (VoxnetResourceItem item in ((VoxnetResourceItemList)oldList).Values)
            {
                if (item.ResourceItemType == ResourceItemType.User)
                {
                    olduserlist.Add(item.Name, item);
                }
            }

            // new rooms
            VoxnetResourceItemList newroomlist = new VoxnetResourceItemList();
            // Rooms are split out last. Both removal and creation walk these lists to build the
            // pair points between one room or user and every room.
            VoxnetResourceItemList oldroomlist = new VoxnetResourceItemList();
            foreach (VoxnetResourceItem item in ((VoxnetResourceItemList)newList).Values)
            {
                if (item.ResourceItemType == ResourceItemType.Room)
                {
                    newroomlist.Add(item.Name, item);
                }
            }
            foreach (VoxnetResourceItem item in ((VoxnetResourceItemList)oldList).Values)
            {
                if (item.ResourceItemType == ResourceItemType.Room)
                {
                    oldroomlist.Add(item.Name, item);
                }
            }



            #region remove outdated shared properties

            // Only items reported by GetRemovedCandidates are walked. For each one, the names are
            // rebuilt with the same helper calls creation used, so any name built differently from
            // creation is not found and only leads to a trace error in RemoveSp.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Each candidate is treated as a VoxnetResourceItem and the branch below is chosen
                // by ResourceItemType. An item of any other type loses no points here but still
                // leaves oldList at the end of the loop body.
                VoxnetResourceItem item = (VoxnetResourceItem)candidate;
                
                // A room owns 38 points of its own: on/off, system off, 27 sound settings, six
                // local source points and three play control points. It also owns 11 per source, 4
                // per user and 2 per room. With 3 sources, 2 users and 4 rooms, that is 38 + 33 +
                // 8 + 8 = 87 lookups.
                if(item.ResourceItemType == ResourceItemType.Room)
                {
                    // ROOMS
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixRoomAmplifierOnOff"));
                    // The order of these calls follows creation but is not required. Each RemoveSp
                    // call looks its point up by name on its own and does not depend on the
                    // earlier calls.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixSystemOff"));
                    // These 27 calls use the same suffixes, in the same order, as
                    // SoundSettingSuffixes, which the rename stage walks for the same points.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumePlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalancePlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassPlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTreblePlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixMute"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixMuteToggle"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixRevertSource"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixSelectByText"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixRevertByText"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixReferRoomByText"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(item, "SpNameSuffixReferUserByText"));
                    // The three local source suffixes are used twice: once through
                    // GetRoomLocalSourceSpName and once through
                    // GetRoomCurrentUserLocalSourceSpName. The two sets of names can differ only
                    // by the helper.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomLocalSourceSpName(item, "SpNameSuffixLocalSourceAnalog"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomLocalSourceSpName(item, "SpNameSuffixLocalSourceCoaxial"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomLocalSourceSpName(item, "SpNameSuffixLocalSourceOptical"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(item, "SpNameSuffixLocalSourceAnalog"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(item, "SpNameSuffixLocalSourceCoaxial"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(item, "SpNameSuffixLocalSourceOptical"));
                    // Play control points of a room come from their own helper,
                    // GetRoomPlayControlSpName, not from GetRoomSpName.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomPlayControlSpName(item, "SpNameSuffixPlayControlPlay"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomPlayControlSpName(item, "SpNameSuffixPlayControlNext"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomPlayControlSpName(item, "SpNameSuffixPlayControlPrevious"));
                    // Walks the sources of oldList, the set the names were built against, not
                    // newsourcelist. A source that has no point for this room only produces a
                    // trace error.
                    foreach (VoxnetResourceItem oldsource in oldsourcelist.Values)
                    {
                        // Eleven names per source. Six come from GetRoomSourceSpName and five
                        // current-user ones from GetRoomCurrentUserSourceSpName, which have no
                        // RevertSourceIsSourceSelected point.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSourceSpName(item, oldsource, "SpNameSuffixSelect"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSourceSpName(item, oldsource, "SpNameSuffixRevertSourceIsSourceSelected"));
                        // Select is used both here and through GetRoomSourceSpName with the same
                        // room and source, so only the helper tells the two names apart.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserSourceSpName(item, oldsource, "SpNameSuffixSelect"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSourceSpName(item, oldsource, "SpNameSuffixPlaySourceFavorite"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSourceSpName(item, oldsource, "SpNameSuffixPlaySourceInternetRadio"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSourceSpName(item, oldsource, "SpNameSuffixPlaySourceMusicServer"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSourceSpName(item, oldsource, "SpNameSuffixPlaySourceRevoxRadio"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceFavorite"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceInternetRadio"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceMusicServer"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomCurrentUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceRevoxRadio"));
                    }
                    // Four names per old user, matching the UserSuffixes array the rename stage
                    // walks for the same room-user points.
                    foreach (VoxnetResourceItem olduser in olduserlist.Values)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomUserSpName(item, olduser, "SpNameSuffixSelect"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomUserSpName(item, olduser, "SpNameSuffixRevertSourceIfUserSelected"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomUserSpName(item, olduser, "SpNameSuffixReferToRoom"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomUserSpName(item, olduser, "SpNameSuffixReferToUser"));
                    }
                    // Also includes the removed room itself, which deletes its self pair together
                    // with the points it holds toward every other room.
                    foreach (VoxnetResourceItem oldroom in oldroomlist.Values)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomOtherRoomsSpName(item, oldroom, "SpNameSuffixReferToRoom"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomOtherRoomsSpName(item, oldroom, "SpNameSuffixReferToUser"));
                    }
                    // END ROOMS
                    
                }
                else if(item.ResourceItemType == ResourceItemType.User)
                {
                    // USERS
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixUserOff"));
                    // A user owns 32 points of its own: user off, system off, 27 sound settings
                    // and three play control points. It also owns 6 per source, 1 per user and 1
                    // per room.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixSystemOff"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumePlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalancePlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassPlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleSet"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleSave"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleLoad"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixTreblePlus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleMinus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixMute"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixMuteToggle"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixRevertSource"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixSelectByText"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixRevertByText"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixReferRoomByText"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSpName(item, "SpNameSuffixReferUserByText"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserPlayControlSpName(item, "SpNameSuffixPlayControlPlay"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserPlayControlSpName(item, "SpNameSuffixPlayControlNext"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserPlayControlSpName(item, "SpNameSuffixPlayControlPrevious"));
                    // The same six source suffixes a room uses through GetRoomSourceSpName. A user
                    // has no current-user variants.
                    foreach (VoxnetResourceItem oldsource in oldsourcelist.Values)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSourceSpName(item, oldsource, "SpNameSuffixSelect"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSourceSpName(item, oldsource, "SpNameSuffixRevertSourceIsSourceSelected"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceFavorite"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceInternetRadio"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceMusicServer"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserSourceSpName(item, oldsource, "SpNameSuffixPlaySourceRevoxRadio"));                        
                    }
                    foreach (VoxnetResourceItem olduser in olduserlist.Values)
                    {
                        // GetUserReferUsersSpName takes no suffix, so each user pair yields a
                        // single name. The loop also covers the removed user itself.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserReferUsersSpName(item, olduser));                        
                    }
                    foreach (VoxnetResourceItem oldroom in oldroomlist.Values)
                    {
                        // One refer point per old room, likewise built without a suffix.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUserReferRoomsSpName(item, oldroom));
                    }
                    // END USERS
                }
                else if (item.ResourceItemType == ResourceItemType.Sources)
                {
                    // PLAY CONTROL
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSourcesPlayControlSpName(item, "SpNameSuffixPlayControlPlay"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSourcesPlayControlSpName(item, "SpNameSuffixPlayControlNext"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSourcesPlayControlSpName(item, "SpNameSuffixPlayControlPrevious"));
                }
                // Runs whether or not the RemoveSp calls found their points, because RemoveSp
                // catches and traces every failure. After this, oldList no longer lists the item,
                // so the compare stage never sees it.
                oldList.RemoveCandidate(candidate);
            }
            #endregion

            // Runs after the removals, so renamed points cannot collide with the points of removed
            // items. It fills NewCandidates and copies fresh data into the kept items.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            #region init all new shared properties

            // NewCandidates holds the newList entries that oldList did not contain after the
            // rename stage. Names are built from the new lists, so a new room gets points for
            // every source, user and room of the new configuration, other new items and itself
            // included.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // The type dispatch mirrors the removal section, and each branch creates the same
                // names that branch deletes.
                VoxnetResourceItem item = (VoxnetResourceItem)candidate;

                if(item.ResourceItemType == ResourceItemType.Room)
                {
                    // ROOMS
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixRoomAmplifierOnOff"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, room_onOff, null, false, false);
                    // The system_onOff handler is shared with every user's system off point. Here
                    // it accepts any object, while the user points accept bool.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixSystemOff"), null, new Type[] { typeof(object) }, system_onOff, null, false, false);
                    // Volume uses the unsigned 8-bit type. BalanceSet, BassSet and TrebleSet use
                    // DataPoint8BitSignedValue, yet their Save and Load points accept
                    // DataPoint8BitUnsignedValue like volume's.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeSet"), typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_volumeSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_volumeSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_volumeLoad, null, false, false);
                    // The Plus and Minus points of all four sound settings accept
                    // DataPointBooleanValue and pass null as the value type.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_volumePlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixVolumeMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_volumeMinus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, room_balanceSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_balanceSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_balanceLoad, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalancePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_balancePlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBalanceMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_balanceMinus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, room_bassSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_bassSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_bassLoad, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassPlus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_bassPlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixBassMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_bassMinus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, room_trebleSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_trebleSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, room_trebleLoad, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTreblePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_treblePlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixTrebleMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, room_trebleMinus, null, false, false);
                    // Mute and MuteToggle both accept DataPointBooleanValue but are bound to
                    // separate handlers.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixMute"), null, new Type[] { typeof(DataPointBooleanValue) }, room_mute, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixMuteToggle"), null, new Type[] { typeof(DataPointBooleanValue) }, room_muteToggle, null, false, false);
                    // RevertSource accepts any object, while the four ByText points that follow
                    // accept string only.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixRevertSource"), null, new Type[] { typeof(object) }, room_revert, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixSelectByText"), null, new Type[] { typeof(string) }, room_selectByText, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixRevertByText"), null, new Type[] { typeof(string) }, room_revertByText, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixReferRoomByText"), null, new Type[] { typeof(string) }, room_referRoomByText, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(item, "SpNameSuffixReferUserByText"), null, new Type[] { typeof(string) }, room_referUserByText, null, false, false);
                    // All three local source points share room_selectLocalSource, and the three
                    // current-user ones share room_selectCurrentUserLocalSourceFor. They differ
                    // only by name, so the handlers get no separate delegate per input.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomLocalSourceSpName(item, "SpNameSuffixLocalSourceAnalog"), null, new Type[] { typeof(object) }, room_selectLocalSource, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomLocalSourceSpName(item, "SpNameSuffixLocalSourceCoaxial"), null, new Type[] { typeof(object) }, room_selectLocalSource, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomLocalSourceSpName(item, "SpNameSuffixLocalSourceOptical"), null, new Type[] { typeof(object) }, room_selectLocalSource, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(item, "SpNameSuffixLocalSourceAnalog"), null, new Type[] { typeof(object) }, room_selectCurrentUserLocalSourceFor, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(item, "SpNameSuffixLocalSourceCoaxial"), null, new Type[] { typeof(object) }, room_selectCurrentUserLocalSourceFor, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(item, "SpNameSuffixLocalSourceOptical"), null, new Type[] { typeof(object) }, room_selectCurrentUserLocalSourceFor, null, false, false);
                    // Play accepts ushort, while Next and Previous accept any object. The same
                    // split holds for the user and source play control points.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomPlayControlSpName(item, "SpNameSuffixPlayControlPlay"), null, new Type[] { typeof(ushort) }, room_PlayCtrlPlay, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomPlayControlSpName(item, "SpNameSuffixPlayControlNext"), null, new Type[] { typeof(object) }, room_PlayCtrlNext, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomPlayControlSpName(item, "SpNameSuffixPlayControlPrevious"), null, new Type[] { typeof(object) }, room_PlayCtrlPrevious, null, false, false);
                    // Eleven points per source in the new configuration. Select and the revert
                    // point accept object, and the eight favorite, internet radio, music server
                    // and radio points accept ushort.
                    foreach (VoxnetResourceItem source in newsourcelist.Values)
                    {
                        // The same handler serves the select point of every source, so one
                        // delegate receives the calls of all these points.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSourceSpName(item, source, "SpNameSuffixSelect"), null, new Type[] { typeof(object) }, room_selectSource, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSourceSpName(item, source, "SpNameSuffixRevertSourceIsSourceSelected"), null, new Type[] { typeof(object) }, room_revertIfSourceSelected, null, false, false);
                        // The current-user variants reuse the Select and play suffixes through
                        // GetRoomCurrentUserSourceSpName and have their own handlers.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserSourceSpName(item, source, "SpNameSuffixSelect"), null, new Type[] { typeof(object) }, room_selectCurrentUserSource, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSourceSpName(item, source, "SpNameSuffixPlaySourceFavorite"), null, new Type[] { typeof(ushort) }, room_playSourceFavorite, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSourceSpName(item, source, "SpNameSuffixPlaySourceInternetRadio"), null, new Type[] { typeof(ushort) }, room_playSourceInternetRadio, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSourceSpName(item, source, "SpNameSuffixPlaySourceMusicServer"), null, new Type[] { typeof(ushort) }, room_playSourceMusicServer, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSourceSpName(item, source, "SpNameSuffixPlaySourceRevoxRadio"), null, new Type[] { typeof(ushort) }, room_playSourceRevoxRadio, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserSourceSpName(item, source, "SpNameSuffixPlaySourceFavorite"), null, new Type[] { typeof(ushort) }, room_playCurrentUserSourceFavorite, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserSourceSpName(item, source, "SpNameSuffixPlaySourceInternetRadio"), null, new Type[] { typeof(ushort) }, room_playCurrentUserSourceInternetRadio, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserSourceSpName(item, source, "SpNameSuffixPlaySourceMusicServer"), null, new Type[] { typeof(ushort) }, room_playCurrentUserSourceMusicServer, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomCurrentUserSourceSpName(item, source, "SpNameSuffixPlaySourceRevoxRadio"), null, new Type[] { typeof(ushort) }, room_playCurrentUserSourceRevoxRadio, null, false, false);
                    }
                    // Four points per user in the new configuration, all accepting object. These
                    // are the same four suffixes held in UserSuffixes.
                    foreach (VoxnetResourceItem user in newuserlist.Values)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomUserSpName(item, user, "SpNameSuffixSelect"), null, new Type[] { typeof(object) }, room_selectUser, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomUserSpName(item, user, "SpNameSuffixRevertSourceIfUserSelected"), null, new Type[] { typeof(object) }, room_revertIfUserSelected, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomUserSpName(item, user, "SpNameSuffixReferToRoom"), null, new Type[] { typeof(object) }, room_referUserSourceToRoom, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomUserSpName(item, user, "SpNameSuffixReferToUser"), null, new Type[] { typeof(object) }, room_referUserSourceToCurrentRoomUser, null, false, false);
                    }
                    // Walks newroomlist, which includes the room being created, so each room gets
                    // a pair of points that name itself.
                    foreach (VoxnetResourceItem oldroom in newroomlist.Values)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomOtherRoomsSpName(item, oldroom, "SpNameSuffixReferToRoom"), null, new Type[] { typeof(object) }, room_referOtherRoomToRoom, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomOtherRoomsSpName(item, oldroom, "SpNameSuffixReferToUser"), null, new Type[] { typeof(object) }, room_referOtherRoomSourceToCurrentRoomUser, null, false, false);
                    }
                    // END ROOMS
                    
                }
                else if(item.ResourceItemType == ResourceItemType.User)
                {
                    // USERS
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixUserOff"), null, new Type[] { typeof(bool) }, user_off, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixSystemOff"), null, new Type[] { typeof(bool) }, system_onOff, null, false, false);
                    // The sound setting points mirror the room's: the same suffixes, value types
                    // and accepted types, bound to the user_ handlers.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeSet"), typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_volumeSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_volumeSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_volumeLoad, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_volumePlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixVolumeMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_volumeMinus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, user_balanceSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_balanceSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_balanceLoad, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalancePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_balancePlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBalanceMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_balanceMinus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, user_bassSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_bassSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_bassLoad, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassPlus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_bassPlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixBassMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_bassMinus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, user_trebleSet, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_trebleSave, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, user_trebleLoad, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixTreblePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_treblePlus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixTrebleMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, user_trebleMinus, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixMute"), null, new Type[] { typeof(DataPointBooleanValue) }, user_mute, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixMuteToggle"), null, new Type[] { typeof(DataPointBooleanValue) }, user_muteToggle, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixRevertSource"), null, new Type[] { typeof(object) }, user_revert, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixSelectByText"), null, new Type[] { typeof(string) }, user_selectByText, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixRevertByText"), null, new Type[] { typeof(string) }, user_revertByText, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixReferRoomByText"), null, new Type[] { typeof(string) }, user_referRoomByText, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpName(item, "SpNameSuffixReferUserByText"), null, new Type[] { typeof(string) }, user_referUserByText, null, false, false);
                    // The user's play control points follow the room's type split: ushort for
                    // Play, and object for Next and Previous.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserPlayControlSpName(item, "SpNameSuffixPlayControlPlay"), null, new Type[] { typeof(ushort) }, user_PlayCtrlPlay, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserPlayControlSpName(item, "SpNameSuffixPlayControlNext"), null, new Type[] { typeof(object) }, user_PlayCtrlNext, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserPlayControlSpName(item, "SpNameSuffixPlayControlPrevious"), null, new Type[] { typeof(object) }, user_PlayCtrlPrevious, null, false, false);
                    // Six points per source: select and revert accept object, and the four play
                    // points accept ushort.
                    foreach (VoxnetResourceItem source in newsourcelist.Values)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSourceSpName(item, source, "SpNameSuffixSelect"), null, new Type[] { typeof(object) }, user_selectSource, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSourceSpName(item, source, "SpNameSuffixRevertSourceIsSourceSelected"), null, new Type[] { typeof(object) }, user_revertIfSourceSelected, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSourceSpName(item, source, "SpNameSuffixPlaySourceFavorite"), null, new Type[] { typeof(ushort) }, user_playSourceFavorite, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSourceSpName(item, source, "SpNameSuffixPlaySourceInternetRadio"), null, new Type[] { typeof(ushort) }, user_playSourceInternetRadio, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSourceSpName(item, source, "SpNameSuffixPlaySourceMusicServer"), null, new Type[] { typeof(ushort) }, user_playSourceMusicServer, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSourceSpName(item, source, "SpNameSuffixPlaySourceRevoxRadio"), null, new Type[] { typeof(ushort) }, user_playSourceRevoxRadio, null, false, false);
                    }
                    // One refer point per user in newuserlist, the user itself included, all bound
                    // to user_referUserSourceToUser.
                    foreach (VoxnetResourceItem olduser in newuserlist.Values)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserReferUsersSpName(item, olduser), null, new Type[] { typeof(object) }, user_referUserSourceToUser, null, false, false);
                    }
                    // One refer point per room in newroomlist. These are the same names the rename
                    // stage updates when either the user or the room is renamed.
                    foreach (VoxnetResourceItem oldroom in newroomlist.Values)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserReferRoomsSpName(item, oldroom), null, new Type[] { typeof(object) }, user_referRoomSourceToUser, null, false, false);
                    }
                    // END USERS

                }
                else if (item.ResourceItemType == ResourceItemType.Sources)
                {
                    // PLAY CONTROL
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSourcesPlayControlSpName(item, "SpNameSuffixPlayControlPlay"), null, new Type[] { typeof(ushort) }, source_PlayCtrlPlay, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSourcesPlayControlSpName(item, "SpNameSuffixPlayControlNext"), null, new Type[] { typeof(object) }, source_PlayCtrlNext, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSourcesPlayControlSpName(item, "SpNameSuffixPlayControlPrevious"), null, new Type[] { typeof(object) }, source_PlayCtrlPrevious, null, false, false);
                }
                // Adds the newList entry itself to oldList, so the next Trim compares and renames
                // this object. Kept entries stay as the old objects that CopyFrom updated in
                // place.
                oldList.AddCandidate(candidate);
            }
            #endregion
        }


        /// <summary>
        /// Deletes one point by its internal name. It looks the point up in the bag, deletes it
        /// from the network through the facade, then takes it out of the bag. A missing name and
        /// any exception are written to the trace and not rethrown, so the caller's long run of
        /// removals always reaches its end. candidate is used only for its name in those messages.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                // A null lookup result means no point carries this name, for example a name built
                // against an item the point was never created for. It is traced as an error below.
                if (sp != null)
                {
                    // Deletes from the network first. If DeleteSPFromNet throws, the catch runs
                    // before RemoveSharedProperty, and the point stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Revox Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                // The exception's message is logged and the exception is dropped, so Trim goes on
                // to the next name.
                SimpleTrace.Error("Revox - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Vergleicht die alte mit der neuen Liste. 
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Maps a point's current name to a SwapCandidate holding its SPID, that name and the
            // target name. Because the key is the current name, a later entry for the same point
            // replaces the earlier one.
            Hashtable swapList = new Hashtable();
            #region compare lists and update spwerte die in beiden Listen existieren

            //gleiche Werte alte Liste zuweisen!
            System.Collections.IEnumerator ienOldList = oldList.GetSharedPropertyCandidateListEnumerator();
            // The loop stops at the first MoveNext that returns false. An empty oldList goes
            // straight to SwapNames and the new-candidate scan.
            do
            {
                if (ienOldList.MoveNext() == false) break;
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)ienOldList.Current;
                // Finds the newList entry that corresponds to this old one. The rename path runs
                // exactly when the names differ, so the match cannot rest on the name alone. A
                // null result marks an item the new configuration lacks.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // Nur, wenn sich der Name geändert hat, muss der Name geändert werden.
                    VoxnetResourceItem oo = (VoxnetResourceItem)oldCandidate;
                    VoxnetResourceItem nn = (VoxnetResourceItem)newCandidate;
                    string oldname = oo.Name;
                    string newname = nn.Name;

                    // The clones are taken before CopyFrom overwrites oldCandidate. oldItem keeps
                    // the old name and builds the names the existing points carry, while newItem
                    // builds the target names.
                    VoxnetResourceItem oldItem = (VoxnetResourceItem)oo.Clone();
                    VoxnetResourceItem newItem = (VoxnetResourceItem)nn.Clone();

                    // Copies the new data into the old object in place, even when the name is
                    // unchanged. oldList then shows the new name and data for this entry.
                    oldCandidate.CopyFrom(newCandidate);
                    // Plain string comparison, so a change of case alone, such as Kitchen to
                    // kitchen, counts as a rename.
                    if(oldname != newname)
                    {
                        // oldNames and newNames are parallel: every Add to one is paired with an
                        // Add to the other, so index i holds the current and the target name of
                        // one point. An unpaired Add would shift every later pair onto the wrong
                        // point.
                        StringList oldNames = new StringList();
                        StringList newNames = new StringList();

                        // The other suffixes the creation in Trim gives the points of rooms, users and sources.
                        string[] localSourceSuffixes = { "SpNameSuffixLocalSourceAnalog", "SpNameSuffixLocalSourceCoaxial", "SpNameSuffixLocalSourceOptical" };
                        // The same three play control suffixes serve rooms, users and sources,
                        // each through its own helper.
                        string[] playControlSuffixes = { "SpNameSuffixPlayControlPlay", "SpNameSuffixPlayControlNext", "SpNameSuffixPlayControlPrevious" };
                        string[] sourceSuffixes = { "SpNameSuffixSelect", "SpNameSuffixRevertSourceIsSourceSelected", "SpNameSuffixPlaySourceFavorite",
                            "SpNameSuffixPlaySourceInternetRadio", "SpNameSuffixPlaySourceMusicServer", "SpNameSuffixPlaySourceRevoxRadio" };
                        // Lacks RevertSourceIsSourceSelected, matching the five current-user
                        // points that creation gives a room for each source.
                        string[] currentUserSourceSuffixes = { "SpNameSuffixSelect", "SpNameSuffixPlaySourceFavorite", "SpNameSuffixPlaySourceInternetRadio",
                            "SpNameSuffixPlaySourceMusicServer", "SpNameSuffixPlaySourceRevoxRadio" };

                        // The item's own points without a second item.
                        if (oldItem.ResourceItemType == ResourceItemType.Room)
                        {
                            // For a room, the own names come to 2 + 27 + 6 + 3 = 38 pairs, the
                            // same 38 points creation makes.
                            oldNames.Add(HelperFunctions.GetRoomSpName(oldItem, "SpNameSuffixRoomAmplifierOnOff"));
                            newNames.Add(HelperFunctions.GetRoomSpName(newItem, "SpNameSuffixRoomAmplifierOnOff"));
                            oldNames.Add(HelperFunctions.GetRoomSpName(oldItem, "SpNameSuffixSystemOff"));
                            newNames.Add(HelperFunctions.GetRoomSpName(newItem, "SpNameSuffixSystemOff"));
                            foreach (string suffix in SoundSettingSuffixes)
                            {
                                oldNames.Add(HelperFunctions.GetRoomSpName(oldItem, suffix));
                                newNames.Add(HelperFunctions.GetRoomSpName(newItem, suffix));
                            }
                            foreach (string suffix in localSourceSuffixes)
                            {
                                oldNames.Add(HelperFunctions.GetRoomLocalSourceSpName(oldItem, suffix));
                                newNames.Add(HelperFunctions.GetRoomLocalSourceSpName(newItem, suffix));
                                oldNames.Add(HelperFunctions.GetRoomCurrentUserLocalSourceSpName(oldItem, suffix));
                                newNames.Add(HelperFunctions.GetRoomCurrentUserLocalSourceSpName(newItem, suffix));
                            }
                            foreach (string suffix in playControlSuffixes)
                            {
                                oldNames.Add(HelperFunctions.GetRoomPlayControlSpName(oldItem, suffix));
                                newNames.Add(HelperFunctions.GetRoomPlayControlSpName(newItem, suffix));
                            }
                        }
                        else if (oldItem.ResourceItemType == ResourceItemType.User)
                        {
                            // For a user, 2 + 27 + 3 = 32 own name pairs, the same 32 points
                            // creation makes.
                            oldNames.Add(HelperFunctions.GetUserSpName(oldItem, "SpNameSuffixUserOff"));
                            newNames.Add(HelperFunctions.GetUserSpName(newItem, "SpNameSuffixUserOff"));
                            oldNames.Add(HelperFunctions.GetUserSpName(oldItem, "SpNameSuffixSystemOff"));
                            newNames.Add(HelperFunctions.GetUserSpName(newItem, "SpNameSuffixSystemOff"));
                            foreach (string suffix in SoundSettingSuffixes)
                            {
                                oldNames.Add(HelperFunctions.GetUserSpName(oldItem, suffix));
                                newNames.Add(HelperFunctions.GetUserSpName(newItem, suffix));
                            }
                            foreach (string suffix in playControlSuffixes)
                            {
                                oldNames.Add(HelperFunctions.GetUserPlayControlSpName(oldItem, suffix));
                                newNames.Add(HelperFunctions.GetUserPlayControlSpName(newItem, suffix));
                            }
                        }
                        else if (oldItem.ResourceItemType == ResourceItemType.Sources)
                        {
                            // A source has only its three play control points of its own.
                            foreach (string suffix in playControlSuffixes)
                            {
                                oldNames.Add(HelperFunctions.GetSourcesPlayControlSpName(oldItem, suffix));
                                newNames.Add(HelperFunctions.GetSourcesPlayControlSpName(newItem, suffix));
                            }
                        }

                        // The points that pair the item with another item, its own and those of the
                        // other item. The other items are taken from oldList, where those already
                        // walked carry their new names, so a point named by two renamed items is
                        // renamed in two steps. The item itself already carries its new name there,
                        // so for it the clones give the old and the new name.
                        foreach (VoxnetResourceItem listed in ((VoxnetResourceItemList)oldList).Values)
                        {
                            // For the entry that is the item itself, oldListed and newListed are
                            // the two clones. For any other entry both are the same object, so its
                            // part of each name is equal on both sides and only the renamed item's
                            // part changes.
                            VoxnetResourceItem oldListed = listed == oldCandidate ? oldItem : listed;
                            VoxnetResourceItem newListed = listed == oldCandidate ? newItem : listed;
                            if (oldItem.ResourceItemType == ResourceItemType.Room)
                            {
                                // Eleven pairs per source: six through GetRoomSourceSpName and
                                // five through GetRoomCurrentUserSourceSpName, as in creation.
                                if (listed.ResourceItemType == ResourceItemType.Sources)
                                {
                                    foreach (string suffix in sourceSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetRoomSourceSpName(oldItem, oldListed, suffix));
                                        newNames.Add(HelperFunctions.GetRoomSourceSpName(newItem, newListed, suffix));
                                    }
                                    foreach (string suffix in currentUserSourceSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetRoomCurrentUserSourceSpName(oldItem, oldListed, suffix));
                                        newNames.Add(HelperFunctions.GetRoomCurrentUserSourceSpName(newItem, newListed, suffix));
                                    }
                                }
                                else if (listed.ResourceItemType == ResourceItemType.User)
                                {
                                    // The room's four points toward this user, one for each suffix
                                    // in UserSuffixes.
                                    foreach (string suffix in UserSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetRoomUserSpName(oldItem, oldListed, suffix));
                                        newNames.Add(HelperFunctions.GetRoomUserSpName(newItem, newListed, suffix));
                                    }
                                    // The user's refer point toward this room also carries the
                                    // room's name, so it is renamed from the room's side too.
                                    oldNames.Add(HelperFunctions.GetUserReferRoomsSpName(oldListed, oldItem));
                                    newNames.Add(HelperFunctions.GetUserReferRoomsSpName(newListed, newItem));
                                }
                                else if (listed.ResourceItemType == ResourceItemType.Room)
                                {
                                    foreach (string suffix in OtherRoomSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetRoomOtherRoomsSpName(oldItem, oldListed, suffix));
                                        newNames.Add(HelperFunctions.GetRoomOtherRoomsSpName(newItem, newListed, suffix));
                                        // For the room itself only one direction is added, since
                                        // both directions name the same point. With R1 renamed and
                                        // one other room R2, the walk adds 2 pairs for R1 with
                                        // itself and 4 for R1 with R2.
                                        if (listed != oldCandidate)
                                        {
                                            oldNames.Add(HelperFunctions.GetRoomOtherRoomsSpName(oldListed, oldItem, suffix));
                                            newNames.Add(HelperFunctions.GetRoomOtherRoomsSpName(newListed, newItem, suffix));
                                        }
                                    }
                                }
                            }
                            else if (oldItem.ResourceItemType == ResourceItemType.User)
                            {
                                // Six pairs per source, the same suffixes creation uses for a
                                // user's source points.
                                if (listed.ResourceItemType == ResourceItemType.Sources)
                                {
                                    foreach (string suffix in sourceSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetUserSourceSpName(oldItem, oldListed, suffix));
                                        newNames.Add(HelperFunctions.GetUserSourceSpName(newItem, newListed, suffix));
                                    }
                                }
                                else if (listed.ResourceItemType == ResourceItemType.User)
                                {
                                    oldNames.Add(HelperFunctions.GetUserReferUsersSpName(oldItem, oldListed));
                                    newNames.Add(HelperFunctions.GetUserReferUsersSpName(newItem, newListed));
                                    // As with rooms, the self pair is added once and every other
                                    // user adds both directions: 1 pair for the user itself and 2
                                    // for each other user.
                                    if (listed != oldCandidate)
                                    {
                                        oldNames.Add(HelperFunctions.GetUserReferUsersSpName(oldListed, oldItem));
                                        newNames.Add(HelperFunctions.GetUserReferUsersSpName(newListed, newItem));
                                    }
                                }
                                else if (listed.ResourceItemType == ResourceItemType.Room)
                                {
                                    // The user's refer point toward the room, plus the room's four
                                    // points toward this user, 5 pairs per room.
                                    oldNames.Add(HelperFunctions.GetUserReferRoomsSpName(oldItem, oldListed));
                                    newNames.Add(HelperFunctions.GetUserReferRoomsSpName(newItem, newListed));
                                    foreach (string suffix in UserSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetRoomUserSpName(oldListed, oldItem, suffix));
                                        newNames.Add(HelperFunctions.GetRoomUserSpName(newListed, newItem, suffix));
                                    }
                                }
                            }
                            else if (oldItem.ResourceItemType == ResourceItemType.Sources)
                            {
                                // A renamed source changes the names of the 11 points each room
                                // holds for it, with the source as the second item.
                                if (listed.ResourceItemType == ResourceItemType.Room)
                                {
                                    foreach (string suffix in sourceSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetRoomSourceSpName(oldListed, oldItem, suffix));
                                        newNames.Add(HelperFunctions.GetRoomSourceSpName(newListed, newItem, suffix));
                                    }
                                    foreach (string suffix in currentUserSourceSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetRoomCurrentUserSourceSpName(oldListed, oldItem, suffix));
                                        newNames.Add(HelperFunctions.GetRoomCurrentUserSourceSpName(newListed, newItem, suffix));
                                    }
                                }
                                else if (listed.ResourceItemType == ResourceItemType.User)
                                {
                                    // Each user holds six points for the source. These are renamed
                                    // here too, since the source's name is part of them.
                                    foreach (string suffix in sourceSuffixes)
                                    {
                                        oldNames.Add(HelperFunctions.GetUserSourceSpName(oldListed, oldItem, suffix));
                                        newNames.Add(HelperFunctions.GetUserSourceSpName(newListed, newItem, suffix));
                                    }
                                }
                            }
                        }

                        // Pairs whose names come out equal are skipped below, so each point is
                        // touched at most once per entry in this list.
                        for (int i = 0; i < oldNames.Count; i++)
                        {
                            // if the old id was equal the new id, then this communication variable should not be updated
                            if (oldNames[i] != newNames[i])
                            {
                                // Looked up by the old name. Because earlier renames in this walk
                                // have already run, a point named by two renamed items is found
                                // under the name the first rename gave it.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldNames[i]);
                                if (sp != null)
                                {
                                    // A direct rename here would clash with a point that already
                                    // holds the target name. For example, when two rooms swap
                                    // names A and B, A's points want B's names while B's points
                                    // still exist. Such cases are queued for SwapNames.
                                    if (spbag.ExistSharedProperty(newNames[i]))
                                    {
                                        // wir brechen nicht ab, wir benutzen den SwapManager
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newNames[i]);
                                        swapList[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // No point holds the target name, so the point is renamed
                                        // at once by SPID and current name.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newNames[i]);
                                    }
                                }
                                else
                                {
                                    // A missing point is only logged as a warning, and the
                                    // remaining pairs are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old candidates without a match are only collected here. Trim deletes the
                    // points of such items and takes them out of oldList before it calls this.
                    RemoveCandidates.Add(oldCandidate);
                }
            } while (true);
            // Runs once, after every old candidate has been walked, so all direct renames are done
            // before the queued ones are handed over.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapList);


            //neue Einträge an alte Liste hängen!
            System.Collections.IEnumerator ienNewList = newList.GetSharedPropertyCandidateListEnumerator();
            // After the walk, every kept old entry holds its new data, so Contains decides which
            // newList entries are new. Those go to NewCandidates for Trim to create.
            while (ienNewList.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)ienNewList.Current;
                if (oldList.Contains(newCandidate) == false)
                    NewCandidates.Add(newCandidate);
            }
            #endregion
        }
    }
}
