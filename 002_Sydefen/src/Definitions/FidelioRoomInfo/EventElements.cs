namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// Field names of an event in queries and replies of the room info interface.
    /// </summary>
    public static class EventElements
    {
        public const string EventID = "EventID";
        public const string EventName = "EventName";
        public const string EventStartDate = "EventStartDate";
        public const string EventStartTime = "EventStartTime";
        public const string EventEndDate = "EventEndDate";
        public const string EventEndTime = "EventEndTime";
        public const string EventInfoBoard = "EventInfoBoard";
        public const string EventProfileName = "EventProfileName";
        public const string EventPax = "EventPax";
        public const string TimeStamp = "TimeStamp";
        public const string EventStatus = "EventStatus";
        public const string EventRoomID = "EventRoomID";
        /// <summary>The flag of a definite (confirmed) event, "1" when definite.</summary>
        public const string EventStatusIsDEF = "EventStatusIsDEF";
    }
}
