namespace Sydefen.ComponentProvider.Components.SunForecast
{
    /// <summary>
    /// The component's files import both Sydefen.Definitions.Calendar and Sydefen.Definitions.SunForecast,
    /// each of which holds a HelperFunctions class; this one, in the component's own namespace, is the one
    /// their unqualified calls reach, and hands them to the SunForecast definitions.
    /// </summary>
    internal static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string spNameSuffix)
        {
            return Sydefen.Definitions.SunForecast.HelperFunctions.GetSpNameFromChannelName(channelName, spNameSuffix);
        }

        public static Sydefen.Definitions.SunForecast.EnergyPriceChannelList Import(string text, out int lineErrCounter)
        {
            return Sydefen.Definitions.SunForecast.HelperFunctions.Import(text, out lineErrCounter);
        }
    }
}
