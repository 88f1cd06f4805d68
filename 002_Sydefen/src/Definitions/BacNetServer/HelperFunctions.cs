using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// Names of the BACnet server's shared properties ("Name_Suffix" for a channel or property)
    /// and its default property list.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "_" + suffix;
        }

        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            string end = "_" + suffix;
            return spName.EndsWith(end, StringComparison.Ordinal) ? spName.Substring(0, spName.Length - end.Length) : spName;
        }

        /// <summary>A property list holding a copy of each given property.</summary>
        public static BacNetServerPropertyList CreatePropertyList(IEnumerable<BacNetServerProperty> properties)
        {
            BacNetServerPropertyList list = new BacNetServerPropertyList();
            foreach (BacNetServerProperty property in properties)
            {
                BacNetServerProperty copy = new BacNetServerProperty();
                copy.CopyFrom(property);
                list.Add(copy.Name, copy);
            }
            return list;
        }
    }
}
