namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// Names of the Fidelio component's room points: "channel#suffix" for a room's points and
    /// "channel#Guest_N#suffix" for the points of the room's guest N; the suffix is the key
    /// ("SpSuffixGuestName", ...) the component translates for display.
    /// </summary>
    public static class HelperFunctions
    {
        private const string Separator = "#";
        private const string GuestPart = "Guest_";

        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + Separator + suffix;
        }

        public static string GetGuestSpecificSpNameFromChannelName(string channelName, int guestIndex, string suffix)
        {
            return channelName + Separator + GuestPart + guestIndex + Separator + suffix;
        }

        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            string end = Separator + suffix;
            return spName.EndsWith(end) ? spName.Substring(0, spName.Length - end.Length) : spName;
        }

        public static string GetGuestSpecificChannelNameFromSpName(string spName, string suffix)
        {
            string channelAndGuest = GetChannelNameFromSpName(spName, suffix);
            int pos = channelAndGuest.LastIndexOf(Separator + GuestPart);
            return pos >= 0 ? channelAndGuest.Substring(0, pos) : channelAndGuest;
        }

        /// <summary>
        /// The guest index N of "channel#Guest_N#suffix"; 0 when the name holds none.
        /// </summary>
        public static int GetGuestIndexFromSpName(string spName)
        {
            string[] parts = spName.Split('#');
            if (parts.Length >= 2 && parts[parts.Length - 2].StartsWith(GuestPart))
            {
                int index;
                if (int.TryParse(parts[parts.Length - 2].Substring(GuestPart.Length), out index))
                {
                    return index;
                }
            }
            return 0;
        }
    }
}
