namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// Fixed values of the MQTT broker: the pseudo users its statistics are reported for, the
    /// marker of a topic without restriction, the separators of the user and client lists and the
    /// ranges of the broker's limits.
    /// </summary>
    public static class MiscValues
    {
        /// <summary>
        /// Counts and limits of the component as a whole (not of one user).
        /// </summary>
        public const string COMPONENT_USER = "#component#";

        /// <summary>
        /// An event for every user at once.
        /// </summary>
        public const string ALL_USERS = "#allusers#";

        /// <summary>
        /// An access rule's user list that lets every user in.
        /// </summary>
        public const string NO_CLIENT_RESTRICTION = "*";

        public const char UserSeperator = ',';

        public const char ClientSeperator = ',';

        public const int MaxMessagesPerHour_Min = -1;

        public const int MaxMessagesPerHour_Max = int.MaxValue;

        public const int MaxNumberOfTopics_Min = -1;

        public const int MaxNumberOfTopics_Max = int.MaxValue;
    }
}
