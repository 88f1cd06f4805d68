namespace Sydefen.Definitions.Gnuplot
{
    /// <summary>
    /// Names of a plotter channel's shared properties: the channel's name and the suffix (a resource
    /// key); a formula parameter's as "channel#Parameter#name" (the component finds the channel by
    /// the prefix and the parameter after the last "#").
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string name, string suffix)
        {
            return name + suffix;
        }

        public static string GetParamSpNameFromChannelName(string name, string parameter)
        {
            return name + "#Parameter#" + parameter;
        }
    }
}
