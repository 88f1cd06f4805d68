using System;
using System.ComponentModel;
using System.Reflection;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// Names of the ESPA-X host's shared properties and the texts of its enum values on the wire
    /// (their Description).
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A channel's shared property: the channel's name, "#", its folder (the folder key between
        /// underscores, e.g. "_FolderProcessStart_", none when empty) and "#", and the suffix (the
        /// part after the last "#" is the display text's resource key).
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string folder, string suffix)
        {
            string folderName = string.IsNullOrEmpty(folder) ? string.Empty : folder.Trim('_') + "#";
            return channelName + "#" + folderName + suffix;
        }

        /// <summary>
        /// The channel's name of one of its shared properties (the part before the first "#").
        /// </summary>
        public static string GetChannelNameFromSpName(string spName)
        {
            if (string.IsNullOrEmpty(spName))
            {
                return string.Empty;
            }
            int index = spName.IndexOf('#');
            return index < 0 ? spName : spName.Substring(0, index);
        }

        /// <summary>
        /// The text of an enum value (its Description), else its name.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// The enum value whose text (Description, else name) is the given one, any case; the
        /// type's default value (its first) when none is.
        /// </summary>
        public static T GetEnumFromDescription<T>(string description) where T : struct
        {
            if (description != null)
            {
                foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                    string text = attribute == null ? field.Name : attribute.Description;
                    if (string.Equals(text, description.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
            return default(T);
        }

        public static string GetLogoutReason(LogoutReason reason)
        {
            return GetEnumDescription(reason);
        }

        public static string GetShutdownReason(ShutdownReasons reason)
        {
            return GetEnumDescription(reason);
        }

        public static string GetShutdownMode(ShutdownModes mode)
        {
            return GetEnumDescription(mode);
        }
    }
}
