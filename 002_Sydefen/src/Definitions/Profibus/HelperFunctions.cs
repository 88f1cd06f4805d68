namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// Names of the shared properties of a Profibus channel: "Name#Suffix" for the value,
    /// "Name[k]#Suffix" for object k (from 1) of a channel of several objects, "Name.Bitb" and
    /// "Name[k].Bitb" for bit b of the value or of object k. The part after '#' is translated
    /// for the display name.
    /// </summary>
    public static class HelperFunctions
    {
        private const string BitMark = ".Bit";

        public static string GetSpNameFromChannelName(this string channelName, string suffix)
        {
            return channelName + "#" + suffix;
        }

        public static string GetChannelNameFromSpName(this string spName, string suffix)
        {
            string end = "#" + suffix;
            string name = spName.EndsWith(end) ? spName.Substring(0, spName.Length - end.Length) : spName;
            return name.EndsWith("]") ? GetChannelNameFromByteArraySpName(name) : name;
        }

        public static string GetMultiByteChannelName(this string channelName, int objectNumber, string suffix)
        {
            return channelName + "[" + objectNumber + "]#" + suffix;
        }

        public static string GetBitAccessChannelName(this string channelName, int bit)
        {
            return channelName + BitMark + bit;
        }

        public static string GetMultiByteBitAccessChannelName(this string channelName, int objectNumber, int bit)
        {
            return channelName + "[" + objectNumber + "]" + BitMark + bit;
        }

        private static string GetChannelNameFromByteArraySpName(string spName)
        {
            int pos = spName.LastIndexOf('[');
            return pos > 0 ? spName.Substring(0, pos) : spName;
        }

        /// <summary>The object number k of "Name[k]...", 0 for a name without one, -1 when k is no number.</summary>
        public static int GetByteNumberFromByteArraySpName(this string spName)
        {
            int start = spName.LastIndexOf('[');
            if (start < 0)
                return 0;
            int end = spName.IndexOf(']', start);
            int number;
            if (end <= start || !int.TryParse(spName.Substring(start + 1, end - start - 1), out number))
                return -1;
            return number;
        }

        /// <summary>The channel's name of a bit's point ("Name.Bitb", "Name[k].Bitb").</summary>
        public static string GetChannelNameFromBitAccessSpName(this string spName)
        {
            int pos = spName.LastIndexOf(BitMark);
            string name = pos > 0 ? spName.Substring(0, pos) : spName;
            return name.EndsWith("]") ? GetChannelNameFromByteArraySpName(name) : name;
        }

        /// <summary>The bit number b of "....Bitb", -1 without one.</summary>
        public static int GetBitNumberFromBitAccessSpName(this string spName)
        {
            int pos = spName.LastIndexOf(BitMark);
            int number;
            if (pos < 0 || !int.TryParse(spName.Substring(pos + BitMark.Length), out number))
                return -1;
            return number;
        }
    }
}
