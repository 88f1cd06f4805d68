namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// An event (function room booking) as the room info interface returns it: its fields as the
    /// reply gives them, as text.
    /// </summary>
    public class FidelioRoomInfoEvent
    {
        public string EventId { get; set; } = "";
        public string EventName { get; set; } = "";
        public string EventStartDate { get; set; } = "";
        public string EventStartTime { get; set; } = "";
        public string EventEndDate { get; set; } = "";
        public string EventEndTime { get; set; } = "";
        public string EventInfoBoard { get; set; } = "";
        public string EventProfileName { get; set; } = "";
        public string EventRoomID { get; set; } = "";
        public string EventPax { get; set; } = "";
        public string EventStatus { get; set; } = "";
        public string TimeStamp { get; set; } = "";
    }
}
