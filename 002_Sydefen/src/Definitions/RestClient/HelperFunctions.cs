using System.Collections.Generic;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.RestClient
{
    /// <summary>
    /// Names of the REST client's shared properties ("channel.kind", "channel.parameter field",
    /// "channel.response field[.kind]"), and the device profile helpers of Common under the names
    /// the component calls them by.
    /// </summary>
    public static class HelperFunctions
    {
        private const string Separator = ".";

        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + Separator + suffix;
        }

        public static string GetSpNameFromParameterField(Channel channel, string fieldName)
        {
            return channel.Name + Separator + SharedPropertyNames.SpNameFolderParameterFields + Separator + fieldName;
        }

        public static string GetSpNameFromResponseField(Channel channel, string fieldName)
        {
            return channel.Name + Separator + SharedPropertyNames.SpNameFolderResponseFields + Separator + fieldName;
        }

        public static string GetSpNameFromResponseField(Channel channel, string fieldName, string suffix)
        {
            return GetSpNameFromResponseField(channel, fieldName) + Separator + suffix;
        }

        public static Dictionary<int, DeviceProfile> DeviceProfiles_GetProflesById(DeviceProfileList profiles)
        {
            return CommonHelperFunctions.DeviceProfiles_GetProflesById(profiles);
        }

        public static Dictionary<string, DeviceProfile> DeviceProfiles_GetProflesByProfileId(DeviceProfileList profiles)
        {
            return CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId(profiles);
        }

        public static void DeviceProfiles_AddParentToNames(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, ref List<string> names)
        {
            CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, profilesById, ref names);
        }

        public static List<string> DeviceProfiles_GetAllSpNamesForProfileChannel(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, List<string> names = null)
        {
            return CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesById, names);
        }
    }
}
