namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// Names of the load management's shared properties: the channel's base name, "#", the
    /// suffix's key and, for a phase or connector above 0, its number (e.g.
    /// "Garage#SpSuffix_CurrentInMeassured2"); index 0 and no index give the same name.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string name, string suffix, int index = 0)
        {
            return name + "#" + suffix + (index > 0 ? index.ToString() : "");
        }

        /// <summary>
        /// The channel's base name of a shared property's name: all before its last "#".
        /// </summary>
        public static string GetChannelNameFromSpName(string spName)
        {
            int pos = spName.LastIndexOf('#');
            return pos < 0 ? spName : spName.Substring(0, pos);
        }

        public static string GetSpNameFromChannelName(string name, SpSuffixDef.SpSuffix suffix, int index = 0)
        {
            return GetSpNameFromChannelName(name, SpSuffixDef.GetKey(suffix), index);
        }
    }
}
