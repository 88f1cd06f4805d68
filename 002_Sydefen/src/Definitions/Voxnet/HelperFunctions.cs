using System.Collections.Generic;

namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// Names of the Voxnet component's shared properties, and the parts read back from them. A name
    /// is a path of '#'-separated parts: the group of its owner (RoomAmplifier, User, Sources or
    /// Zones), the owner's channel name, for points that concern a second resource item a folder
    /// word (Sources, RoomSources, CurrentUserSources, User, ReferRooms, ReferUsers, PlayControl)
    /// with that item's channel name, and at the end a suffix of VoxnetComponentConstants, e.g.
    /// "RoomAmplifier#Kitchen#Sources#Radio#SpNameSuffixSelect". The component translates the group
    /// and folder words for display (Voxnet.Rooms, Voxnet.RoomSources, ...). The refer points of
    /// users and the zones' current user source points end with the second name, without suffix.
    /// </summary>
    public static class HelperFunctions
    {
        public const string GroupRooms = "RoomAmplifier";
        public const string GroupUsers = "User";
        public const string GroupSources = "Sources";
        public const string GroupZones = "Zones";

        public const string FolderPlayControl = "PlayControl";
        public const string FolderRoomSources = "RoomSources";
        public const string FolderSources = "Sources";
        public const string FolderCurrentUserSources = "CurrentUserSources";
        public const string FolderUser = "User";
        public const string FolderReferRooms = "ReferRooms";
        public const string FolderReferUsers = "ReferUsers";

        /// <summary>
        /// Every suffix starts so (VoxnetComponentConstants); a last part without it is a name.
        /// </summary>
        private const string SuffixStart = "SpNameSuffix";

        private static readonly string[] Folders =
        {
            FolderPlayControl, FolderRoomSources, FolderSources, FolderCurrentUserSources, FolderUser,
            FolderReferRooms, FolderReferUsers
        };

        #region Names of rooms (amplifiers)
        public static string GetRoomSpName(VoxnetResourceItem room, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + suffix;
        }

        public static string GetRoomPlayControlSpName(VoxnetResourceItem room, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + FolderPlayControl + "#" + suffix;
        }

        public static string GetRoomLocalSourceSpName(VoxnetResourceItem room, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + FolderRoomSources + "#" + suffix;
        }

        public static string GetRoomCurrentUserLocalSourceSpName(VoxnetResourceItem room, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + FolderCurrentUserSources + "#" + suffix;
        }

        public static string GetRoomSourceSpName(VoxnetResourceItem room, VoxnetResourceItem source, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + FolderSources + "#" + source.Name + "#" + suffix;
        }

        public static string GetRoomCurrentUserSourceSpName(VoxnetResourceItem room, VoxnetResourceItem source, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + FolderCurrentUserSources + "#" + source.Name + "#" + suffix;
        }

        public static string GetRoomUserSpName(VoxnetResourceItem room, VoxnetResourceItem user, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + FolderUser + "#" + user.Name + "#" + suffix;
        }

        public static string GetRoomOtherRoomsSpName(VoxnetResourceItem room, VoxnetResourceItem otherRoom, string suffix)
        {
            return GroupRooms + "#" + room.Name + "#" + FolderReferRooms + "#" + otherRoom.Name + "#" + suffix;
        }
        #endregion

        #region Names of users
        public static string GetUserSpName(VoxnetResourceItem user, string suffix)
        {
            return GroupUsers + "#" + user.Name + "#" + suffix;
        }

        public static string GetUserPlayControlSpName(VoxnetResourceItem user, string suffix)
        {
            return GroupUsers + "#" + user.Name + "#" + FolderPlayControl + "#" + suffix;
        }

        public static string GetUserSourceSpName(VoxnetResourceItem user, VoxnetResourceItem source, string suffix)
        {
            return GroupUsers + "#" + user.Name + "#" + FolderSources + "#" + source.Name + "#" + suffix;
        }

        public static string GetUserReferUsersSpName(VoxnetResourceItem user, VoxnetResourceItem otherUser)
        {
            return GroupUsers + "#" + user.Name + "#" + FolderReferUsers + "#" + otherUser.Name;
        }

        public static string GetUserReferRoomsSpName(VoxnetResourceItem user, VoxnetResourceItem room)
        {
            return GroupUsers + "#" + user.Name + "#" + FolderReferRooms + "#" + room.Name;
        }
        #endregion

        #region Names of sources
        public static string GetSourcesPlayControlSpName(VoxnetResourceItem source, string suffix)
        {
            return GroupSources + "#" + source.Name + "#" + FolderPlayControl + "#" + suffix;
        }
        #endregion

        #region Names of zones
        public static string GetZoneSpName(VoxnetZone zone, string suffix)
        {
            return GroupZones + "#" + zone.Name + "#" + suffix;
        }

        public static string GetZoneSourceSpName(VoxnetZone zone, VoxnetResourceItem source, string suffix)
        {
            return GroupZones + "#" + zone.Name + "#" + FolderSources + "#" + source.Name + "#" + suffix;
        }

        public static string GetZoneCurrentUserSourceSpName(VoxnetZone zone, VoxnetResourceItem source)
        {
            return GroupZones + "#" + zone.Name + "#" + FolderCurrentUserSources + "#" + source.Name;
        }

        public static string GetZoneUserSpName(VoxnetZone zone, VoxnetResourceItem user, string suffix)
        {
            return GroupZones + "#" + zone.Name + "#" + FolderUser + "#" + user.Name + "#" + suffix;
        }

        public static string GetZoneRoomsSpName(VoxnetZone zone, VoxnetResourceItem room, string suffix)
        {
            return GroupZones + "#" + zone.Name + "#" + FolderReferRooms + "#" + room.Name + "#" + suffix;
        }
        #endregion

        #region Parts read back from a name
        /// <summary>
        /// The owner's channel name of "Group#name#suffix"; a name that does not end with the
        /// suffix gives the owner as GetOwnerName finds it.
        /// </summary>
        public static string GetBaseResourceItemNameFromSpName(string spName, string suffix, IDictionary<string, string> resourceIdToChannelName)
        {
            string tail = "#" + suffix;
            int start = (spName ?? "").IndexOf('#') + 1;
            if (start > 0 && spName.EndsWith(tail) && spName.Length - tail.Length >= start)
            {
                return spName.Substring(start, spName.Length - tail.Length - start);
            }
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetZoneNameFromBaseSpName(string spName, string suffix)
        {
            return GetBaseResourceItemNameFromSpName(spName, suffix, null);
        }

        public static string GetRoomAmplifierNameFromSourceSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetRoomAmplifierNameFromRoomUserSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetRoomAmplifierNameFromRoomUserSourceSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetRoomAmplifierNameFromRoomOtherRoomsSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetRoomAmplifierNameFromPlayCtrlSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetUserNameFromSourceSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetUserNameFromPlayCtrlSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetUserNameFromUsersSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetUserNameFromRoomsSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetSourceNameFromPlayCtrlSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            return GetOwnerName(spName, resourceIdToChannelName);
        }

        public static string GetZoneNameFromSourceSpName(string spName)
        {
            return GetOwnerName(spName, null);
        }

        public static string GetZoneNameFromRoomUserSpName(string spName)
        {
            return GetOwnerName(spName, null);
        }

        public static string GetZoneNameFromRoomUserSourceSpName(string spName)
        {
            return GetOwnerName(spName, null);
        }

        public static string GetZoneNameFromRoomOtherRoomsSpName(string spName)
        {
            return GetOwnerName(spName, null);
        }

        /// <summary>
        /// The second resource item's channel name: the part after the folder word, without the
        /// suffix where one follows. Empty when the name has no folder part.
        /// </summary>
        public static string GetTailingResourceNameFromSpName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            if (string.IsNullOrEmpty(spName))
            {
                return "";
            }
            string owner = GetOwnerName(spName, resourceIdToChannelName);
            int folderStart = spName.IndexOf('#') + 1 + owner.Length;
            foreach (string folder in Folders)
            {
                string marker = "#" + folder + "#";
                if (string.CompareOrdinal(spName, folderStart, marker, 0, marker.Length) == 0)
                {
                    string tail = spName.Substring(folderStart + marker.Length);
                    int last = tail.LastIndexOf('#');
                    if (last >= 0 && tail.Substring(last + 1).StartsWith(SuffixStart))
                    {
                        tail = tail.Substring(0, last);
                    }
                    return tail;
                }
            }
            return "";
        }

        /// <summary>
        /// The last part of the name (the suffix, e.g. "SpNameSuffixPlaySourceFavorite").
        /// </summary>
        public static string GetSuffixFromSpName(string spName)
        {
            string name = spName ?? "";
            return name.Substring(name.LastIndexOf('#') + 1);
        }

        /// <summary>
        /// The owner's channel name, the part after the group word. Where the channel names are
        /// given, the longest of them that stands there whole wins (a channel name may hold '#');
        /// else it ends at the first folder word or at the suffix.
        /// </summary>
        private static string GetOwnerName(string spName, IDictionary<string, string> resourceIdToChannelName)
        {
            if (string.IsNullOrEmpty(spName) || spName.IndexOf('#') < 0)
            {
                return "";
            }
            string rest = spName.Substring(spName.IndexOf('#') + 1);

            string found = null;
            if (resourceIdToChannelName != null)
            {
                foreach (string channelName in resourceIdToChannelName.Values)
                {
                    if (!string.IsNullOrEmpty(channelName) && rest.StartsWith(channelName + "#")
                        && (found == null || channelName.Length > found.Length))
                    {
                        found = channelName;
                    }
                }
            }
            if (found != null)
            {
                return found;
            }

            int end = -1;
            foreach (string folder in Folders)
            {
                int idx = rest.IndexOf("#" + folder + "#");
                if (idx >= 0 && (end < 0 || idx < end))
                {
                    end = idx;
                }
            }
            if (end < 0)
            {
                end = rest.LastIndexOf('#');
            }
            return end < 0 ? rest : rest.Substring(0, end);
        }
        #endregion
    }
}
