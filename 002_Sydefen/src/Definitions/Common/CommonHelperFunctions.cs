using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// Names and look-ups of device profiles. The shared property of a field is named after its
    /// path in the profile, the parts joined by '#' (the folder separator of shared property
    /// names); the root node adds no part, and an array node adds one part for each element.
    /// </summary>
    public static class CommonHelperFunctions
    {
        /// <summary>
        /// The character of a CSV separator.
        /// </summary>
        public static string GetSeperator(Seperators seperator)
        {
            switch (seperator)
            {
                case Seperators.Komma:
                    return ",";
                case Seperators.Tab:
                    return "\t";
                default:
                    return ";";
            }
        }

        /// <summary>
        /// The CultureInfo of a Cultures value.
        /// </summary>
        public static CultureInfo GetCultureInfo(Cultures culture)
        {
            switch (culture)
            {
                case Cultures.DE_DE:
                    return CultureInfo.GetCultureInfo("de-DE");
                case Cultures.EN_US:
                    return CultureInfo.GetCultureInfo("en-US");
                default:
                    return CultureInfo.InvariantCulture;
            }
        }

        private const string NAME_SEPARATOR = "#";

        /// <summary>
        /// The nodes of the list by their ID.
        /// </summary>
        public static Dictionary<int, DeviceProfile> DeviceProfiles_GetProflesById(DeviceProfileList profiles)
        {
            Dictionary<int, DeviceProfile> result = new Dictionary<int, DeviceProfile>();
            foreach (DeviceProfile profile in profiles.Values)
            {
                result[profile.ID] = profile;
            }
            return result;
        }

        /// <summary>
        /// The root nodes of the list by their ProfileId.
        /// </summary>
        public static Dictionary<string, DeviceProfile> DeviceProfiles_GetProflesByProfileId(DeviceProfileList profiles)
        {
            Dictionary<string, DeviceProfile> result = new Dictionary<string, DeviceProfile>();
            foreach (DeviceProfile profile in profiles.Values)
            {
                if (profile.ParentId == DeviceProfile.ROOT_PARENT_ID)
                {
                    result[profile.ProfileId] = profile;
                }
            }
            return result;
        }

        /// <summary>
        /// Puts the path of the node's parents in front of each name: "parent#name", for an array
        /// parent one name for each of its elements ("parent[0]#name", "parent[1]#name", ...).
        /// </summary>
        public static void DeviceProfiles_AddParentToNames(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, ref List<string> names)
        {
            DeviceProfile parent;
            if (!profilesById.TryGetValue(profile.ParentId, out parent) || parent.ParentId == DeviceProfile.ROOT_PARENT_ID)
            {
                return;
            }
            List<string> parentNames = parent.GetOwnNames();
            List<string> current = names;
            names = parentNames.SelectMany(p => current.Select(n => string.IsNullOrEmpty(n) ? p : p + NAME_SEPARATOR + n)).ToList();
            DeviceProfiles_AddParentToNames(parent, profilesById, ref names);
        }

        /// <summary>
        /// The names of all shared properties a field makes for one channel: its path, once for
        /// each element of the arrays on the way. names, when given, replaces the field's own
        /// name parts.
        /// </summary>
        public static List<string> DeviceProfiles_GetAllSpNamesForProfileChannel(this DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, List<string> names = null)
        {
            List<string> result = names == null ? profile.GetOwnNames() : new List<string>(names);
            DeviceProfiles_AddParentToNames(profile, profilesById, ref result);
            return result;
        }
    }
}
