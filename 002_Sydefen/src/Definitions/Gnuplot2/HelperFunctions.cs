namespace Sydefen.Definitions.Gnuplot2
{
    /// <summary>
    /// Names of the second plotter's shared properties: those of the first plotter's channels.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string name, string suffix)
        {
            return Gnuplot.HelperFunctions.GetSpNameFromChannelName(name, suffix);
        }
    }
}
