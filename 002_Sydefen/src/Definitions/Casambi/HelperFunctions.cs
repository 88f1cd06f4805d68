using System;

namespace Sydefen.Definitions.Casambi
{
    /// <summary>
    /// Names of the Casambi shared properties: the channel's hierarchical name, "#" and the
    /// suffix (e.g. "Site#Net (4)#Lamp (7)#SpNameSuffixDimLevel").
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string hierarchicalName, string suffix)
        {
            return hierarchicalName + "#" + suffix;
        }
    }
}
