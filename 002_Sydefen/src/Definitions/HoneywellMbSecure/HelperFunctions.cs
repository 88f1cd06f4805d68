namespace Sydefen.Definitions.HoneywellMbSecure
{
    /// <summary>
    /// Names of the shared properties of the panel objects: the object IDs of the object and of
    /// the objects it belongs to, "#" between the parts, and the suffix last (the part after the
    /// last "#" is the resource key of the display text). An owner that is not known (null) adds
    /// no part.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The suffixes as the update code names them.
        /// </summary>
        public abstract class ChannelSpNameSuffixes : HoneywellMbSecureConstants
        {
        }

        public static string GetSpNameFromPartitionsChannelName(this HoneywellMbSecureChannel channel, string suffix)
        {
            return Part("Partition", channel) + suffix;
        }

        public static string GetSpNameFromPartitionMemberChannelName(this HoneywellMbSecureChannel channel, HoneywellMbSecureChannel partition, string suffix)
        {
            return Part("Partition", partition) + Part("Member", channel) + suffix;
        }

        /// <summary>
        /// A door's names under one of its access points (and the access point's partition): a
        /// door with two access points has its properties twice.
        /// </summary>
        public static string GetSpNameFromDoorChannelName(this HoneywellMbSecureChannel door, HoneywellMbSecureChannel accessPoint, HoneywellMbSecureChannel accessPointOwner, string suffix)
        {
            return Part("Partition", accessPointOwner) + Part("AccessPoint", accessPoint) + Part("Door", door) + suffix;
        }

        public static string GetSpNameFromPeripheralChannelName(this HoneywellMbSecureChannel channel, string suffix)
        {
            return Part("Peripheral", channel) + suffix;
        }

        public static string GetSpNameFromInputChannelName(this HoneywellMbSecureChannel channel, HoneywellMbSecureChannel owner, string suffix)
        {
            return Part("Owner", owner) + Part("Input", channel) + suffix;
        }

        public static string GetSpNameFromOutputChannelName(this HoneywellMbSecureChannel channel, HoneywellMbSecureChannel owner, string suffix)
        {
            return Part("Owner", owner) + Part("Output", channel) + suffix;
        }

        public static string GetSpNameFromPirChannelName(this HoneywellMbSecureChannel channel, HoneywellMbSecureChannel owner, string suffix)
        {
            return Part("Owner", owner) + Part("PIR", channel) + suffix;
        }

        public static string GetSpNameFromSmokeDetectorChannelName(this HoneywellMbSecureChannel channel, HoneywellMbSecureChannel owner, string suffix)
        {
            return Part("Owner", owner) + Part("SmokeDetector", channel) + suffix;
        }

        public static string GetSpNameFromMacroChannelName(this HoneywellMbSecureChannel channel, string suffix)
        {
            return Part("Macro", channel) + suffix;
        }

        private static string Part(string kind, HoneywellMbSecureChannel channel)
        {
            return channel == null ? string.Empty : kind + " " + channel.ObjectID + "#";
        }
    }
}
