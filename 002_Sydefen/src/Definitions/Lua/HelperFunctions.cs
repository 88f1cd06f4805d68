namespace Sydefen.Definitions.Lua
{
    public static class HelperFunctions
    {
        /// <summary>
        /// Name of the shared property of a channel: its name, or for an element of an array
        /// channel its name with the element's index, e.g. "Level[2]" (the way the script
        /// addresses it).
        /// </summary>
        public static string GetSpNameFromChannelName(LuaChannel channel, int index = -1)
        {
            return index < 0 ? channel.Name : channel.Name + "[" + index + "]";
        }
    }
}
