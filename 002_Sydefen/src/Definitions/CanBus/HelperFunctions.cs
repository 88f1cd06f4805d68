namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// Names of the shared properties of a CAN channel and their parts: "Name_Suffix" for the
    /// channel, "Name[k]_Suffix" for byte k (from 1) of a multi-byte channel, "Name.Bitb" and
    /// "Name[k].Bitb" for bit b of the value or of byte k.
    /// </summary>
    public static class HelperFunctions
    {
        private const string BitMark = ".Bit";

        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "_" + suffix;
        }

        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            string end = "_" + suffix;
            return spName.EndsWith(end) ? spName.Substring(0, spName.Length - end.Length) : spName;
        }

        public static string GetMultiByteChannelName(string channelName, int byteNumber, string suffix)
        {
            return channelName + "[" + byteNumber + "]_" + suffix;
        }

        public static string GetBitAccessChannelName(string channelName, int bit)
        {
            return channelName + BitMark + bit;
        }

        public static string GetMultiByteBitAccessChannelName(string channelName, int byteNumber, int bit)
        {
            return channelName + "[" + byteNumber + "]" + BitMark + bit;
        }

        /// <summary>The channel's name of a byte's point ("Name[k]_Suffix", "Name[k].Bitb").</summary>
        public static string GetChannelNameFromByteArraySpName(string spName)
        {
            int pos = spName.LastIndexOf('[');
            return pos > 0 ? spName.Substring(0, pos) : spName;
        }

        /// <summary>The byte number k of "Name[k]...", -1 without one.</summary>
        public static int GetByteNumberFromByteArraySpName(string spName)
        {
            int start = spName.LastIndexOf('[');
            int end = spName.LastIndexOf(']');
            int number;
            if (start < 0 || end <= start || !int.TryParse(spName.Substring(start + 1, end - start - 1), out number))
                return -1;
            return number;
        }

        /// <summary>The channel's name of a bit's point ("Name.Bitb", "Name[k].Bitb").</summary>
        public static string GetChannelNameFromBitAccessSpName(string spName)
        {
            int pos = spName.LastIndexOf(BitMark);
            string name = pos > 0 ? spName.Substring(0, pos) : spName;
            return name.EndsWith("]") ? GetChannelNameFromByteArraySpName(name) : name;
        }

        /// <summary>The bit number b of "....Bitb", -1 without one.</summary>
        public static int GetBitNumberFromBitAccessSpName(string spName)
        {
            int pos = spName.LastIndexOf(BitMark);
            int number;
            if (pos < 0 || !int.TryParse(spName.Substring(pos + BitMark.Length), out number))
                return -1;
            return number;
        }
    }
}
