using System;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A message the hotel system left for a guest: its number, room, reservation, receiver, text,
    /// when it came, whether the guest confirmed it and its database row.
    /// </summary>
    public class FidelioMessage
    {
        public int messageID;
        public int roomNumber;
        public int reservationNumber;
        public string channelName = "";
        public string receiverName = "";
        public string message = "";
        public DateTime receivedDateTime;
        public bool confirmed;
        public long dbId = -1;
    }
}
