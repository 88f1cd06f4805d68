namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// Names of the Loxone component's shared properties. A name is a path of '#'-separated parts:
    /// the folder keywords (SpNameFolderRooms, ...), which the component translates for display,
    /// the UUIDs in angle brackets, which it replaces by the names of the structure file, and the
    /// suffix, state or command keyword at the end, e.g.
    /// "SpNameFolderRooms#&lt;room&gt;#SpNameFolderCategories#&lt;cat&gt;#SpNameFolderControls#&lt;control&gt;#SpNameFolderCommands#SpNameCommandSwitchOnOff".
    /// A state of a control is named "&lt;controlUuid*stateId&gt;".
    /// </summary>
    public static class HelperFunctions
    {
        public const string FolderGlobalStates = "SpNameFolderGlobalStates";
        public const string FolderRooms = "SpNameFolderRooms";
        public const string FolderCategories = "SpNameFolderCategories";
        public const string FolderControls = "SpNameFolderControls";
        public const string FolderStates = "SpNameFolderStates";
        public const string FolderCommands = "SpNameFolderCommands";

        public static string GetGlobalStateSpName(string stateId)
        {
            return FolderGlobalStates + "#<" + stateId + ">";
        }

        public static string GetRoomSpName(string roomUuid, string suffix)
        {
            return FolderRooms + "#<" + roomUuid + ">#" + suffix;
        }

        public static string GetCategorySpName(string roomUuid, string categoryUuid, string suffix)
        {
            return FolderRooms + "#<" + roomUuid + ">#" + FolderCategories + "#<" + categoryUuid + ">#" + suffix;
        }

        public static string GetControlSpName(LoxoneControl control, string suffix)
        {
            return ControlPath(control) + "#" + suffix;
        }

        public static string GetControlStatesSpName(LoxoneControl control, string stateId)
        {
            return ControlPath(control) + "#" + FolderStates + "#<" + control.UUID + "*" + stateId + ">";
        }

        public static string GetControlCommandsSpName(LoxoneControl control, string command)
        {
            return ControlPath(control) + "#" + FolderCommands + "#" + command;
        }

        /// <summary>
        /// The control's UUID from the name of one of its points (the part after the controls
        /// folder, without its brackets); empty when the name holds none.
        /// </summary>
        public static string GetControlUuidFromCommandSpName(string spName)
        {
            string[] parts = (spName ?? "").Split('#');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (parts[i] == FolderControls)
                {
                    return parts[i + 1].Trim('<', '>');
                }
            }
            return "";
        }

        private static string ControlPath(LoxoneControl control)
        {
            return FolderRooms + "#<" + control.RoomUUID + ">#" + FolderCategories + "#<" + control.CategoryUUID + ">#"
                + FolderControls + "#<" + control.UUID + ">";
        }
    }
}
