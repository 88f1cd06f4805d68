namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// Names of the Homematic component's data points: devices (with their channels, datapoints
    /// and master values by hierarchical name), programs (name and ise id in brackets, which the
    /// component reads back) and system variables each in their folder, the kind of data point as
    /// suffix after the last '#'.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannel(HomematicDeviceChannel channel, string suffix = null)
        {
            string name = "SpNameFolderDevices#" + channel.HierarchicalName;
            return string.IsNullOrEmpty(suffix) ? name : name + "#" + suffix;
        }

        public static string GetSpNameFromProgram(HomematicProgram program, string suffix)
        {
            return "SpNameFolderPrograms#" + program.Name + " (" + program.IseId + ")#" + suffix;
        }

        public static string GetSpNameFromSystemVariables(HomematicSystemVariable variable, string suffix)
        {
            return "SpNameFolderSystemVariables#" + variable.Name + "#" + suffix;
        }
    }
}
