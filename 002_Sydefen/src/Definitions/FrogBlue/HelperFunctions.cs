namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// Names of the FrogBlue component's data points. A name ends with "#" and the suffix that
    /// tells which value it carries; before it stands the entry's name and, before that, its
    /// folder: "SpFolderMessages" for messages, "SpFolderTypes#SpFolderGlobal" for types of the
    /// whole project, "SpFolderTypes#SpFolderRooms#&lt;room&gt;" for a room's types (the component
    /// finds the room after the "SpFolderRooms" marker), "SpFolderDevices" for devices.
    /// Creation, renaming, removal and the component's handlers all use this rule.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpName(FrogBlueMessage message, string suffix)
        {
            string folder = "SpFolderMessages";
            if (message.Type == CommandType.Type)
            {
                folder = string.IsNullOrEmpty(message.Room) ? "SpFolderTypes#SpFolderGlobal" : "SpFolderTypes#SpFolderRooms#" + message.Room;
            }
            return folder + "#" + message.Name + "#" + suffix;
        }

        public static string GetSpName(FrogBlueDevice device, string suffix)
        {
            return "SpFolderDevices#" + device.Name + "#" + suffix;
        }
    }
}
