using System.Collections.Generic;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// The state of a room: its guests (at most MaxGuestsInRoom, each holding a guest index
    /// 1..MaxGuestsInRoom while in the room), room status, do-not-disturb and class of service.
    /// </summary>
    public class RoomInfo
    {
        public string Name;
        public int RoomNumber;
        public int MaxGuestsInRoom;
        public List<GuestInfos> Guests = new List<GuestInfos>();
        public Dictionary<int, GuestInfos> GuestIndicesInUse = new Dictionary<int, GuestInfos>();
        public RoomMaidStatus roomMaidStatus;
        public bool doNotDisturb;
        public ClassOfService ClassOfService;

        public RoomInfo(string name, int roomNumber, int maxGuestsInRoom)
        {
            Name = name;
            RoomNumber = roomNumber;
            MaxGuestsInRoom = maxGuestsInRoom;
        }

        /// <summary>
        /// Adds the guest with the lowest free guest index; false (the guest not added) when the
        /// room is full.
        /// </summary>
        public bool AddGuest(GuestInfos guest)
        {
            for (int index = 1; index <= MaxGuestsInRoom; index++)
            {
                if (!GuestIndicesInUse.ContainsKey(index))
                {
                    guest.GuestIndex = index;
                    GuestIndicesInUse[index] = guest;
                    Guests.Add(guest);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the guest and frees its guest index.
        /// </summary>
        public void RemoveGuest(GuestInfos guest)
        {
            Guests.Remove(guest);
            GuestInfos holder;
            if (GuestIndicesInUse.TryGetValue(guest.GuestIndex, out holder) && holder == guest)
            {
                GuestIndicesInUse.Remove(guest.GuestIndex);
            }
        }
    }
}
