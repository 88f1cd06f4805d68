namespace Sydefen.Definitions.Nanoleaf
{
    /// <summary>
    /// Names of the Nanoleaf component's data points: an effect's and a panel's data points lie in
    /// their folder, named after the effect or panel, with the kind of data point as suffix
    /// (e.g. "FolderPanels#P1#Red").
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromEffectChannel(string effectName, string suffix)
        {
            return "FolderEffects#" + effectName + "#" + suffix;
        }

        public static string GetSpNameFromPanelChannel(string panelName, string suffix)
        {
            return "FolderPanels#" + panelName + "#" + suffix;
        }
    }
}
