using System;
using Sydefen.Definitions.BacNet;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// Names of the BACnet client's shared properties: "Name_Suffix" for a channel,
    /// "DeviceId#Suffix" for a device; and which of its channels' object types it handles.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(this BacNetClientChannel channel, string suffix)
        {
            return channel.Name + "_" + suffix;
        }

        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            string end = "_" + suffix;
            return spName.EndsWith(end, StringComparison.Ordinal) ? spName.Substring(0, spName.Length - end.Length) : spName;
        }

        public static string GetSpNameFromDeviceName(uint deviceId, string suffix)
        {
            return deviceId + "#" + suffix;
        }

        /// <summary>The device id of "DeviceId#Suffix", -1 when it is no such name.</summary>
        public static int GetDeviceIdFromSpName(string spName, string suffix)
        {
            string end = "#" + suffix;
            int id;
            if (!spName.EndsWith(end, StringComparison.Ordinal) || !int.TryParse(spName.Substring(0, spName.Length - end.Length), out id))
                return -1;
            return id;
        }

        public static bool ObjectTypeCommandable(BacnetObjectTypes objectType) => CommonHelperFunctions.ObjectTypeCommandable(objectType);

        public static bool ObjectTypeSupportRead(int objectType) => CommonHelperFunctions.ObjectTypeSupportRead(objectType);

        public static bool ObjectTypeSupportWrite(BacnetObjectTypes objectType) => CommonHelperFunctions.ObjectTypeSupportWrite(objectType);

        /// <summary>
        /// True for the channels whose object the client reads or writes: those with a present
        /// value, and files and trend logs.
        /// </summary>
        public static bool ObjectTypeSupported(this BacNetClientChannel channel)
        {
            return ObjectTypeSupportRead((int)channel.ObjectType) || channel.ObjectType == BacnetObjectTypes.OBJECT_FILE
                || channel.ObjectType == BacnetObjectTypes.OBJECT_TRENDLOG;
        }
    }
}
