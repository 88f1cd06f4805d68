namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// Names of the data points of the Torrito appliances: "&lt;type&gt; N#name#suffix", N the
    /// appliance type's number (the editor shows the type's name in its place). The actions stand
    /// in the "&lt;Actions&gt;" group; a value of a numbered action or slot follows the suffix after
    /// a space ("...#&lt;Actions&gt;#&lt;Process&gt; 3"), the handlers read it from there.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(int deviceTypeRaw, string channelName, string suffix)
        {
            return "<type> " + deviceTypeRaw + "#" + channelName + "#" + suffix;
        }

        /// <summary>
        /// A data point of one of several slots (e.g. the plates of a hob).
        /// </summary>
        public static string GetSpNameFromChannelName(int deviceTypeRaw, string channelName, string suffix, int index)
        {
            return GetSpNameFromChannelName(deviceTypeRaw, channelName, suffix + " " + index);
        }

        public static string GetVentilationChannelName(int deviceTypeRaw, string channelName, int step)
        {
            return GetSpNameFromChannelName(deviceTypeRaw, channelName, "<Actions>#<Ventilation> " + step);
        }

        public static string GetProcessActionSpNameFromChannelName(int deviceTypeRaw, string channelName, int processAction)
        {
            return GetSpNameFromChannelName(deviceTypeRaw, channelName, "<Actions>#<Process> " + processAction);
        }

        public static string GetProgramIdSpNameFromChannelName(int deviceTypeRaw, string channelName, int programId)
        {
            return GetSpNameFromChannelName(deviceTypeRaw, channelName, "<Actions>#ProgramId " + programId);
        }
    }
}
