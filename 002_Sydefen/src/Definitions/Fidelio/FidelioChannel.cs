using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A room that a Fidelio component serves: its number in the hotel system and how many guests
    /// it takes (the guest points made for it); the entry's Name names its points. At run time it
    /// carries the room's state, its message queue and the values last sent.
    /// </summary>
    [Serializable]
    public class FidelioChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        public int RoomNumber { get; set; }

        public int MaxGuestsInRoom { get; set; } = 1;

        [XmlIgnore]
        public RoomInfo RoomInfo;

        [XmlIgnore]
        public FidelioMessage _currentMessage;

        [XmlIgnore]
        public Queue<FidelioMessage> _messageQueue = new Queue<FidelioMessage>();

        [XmlIgnore]
        public bool AtLeastOneGuestCheckedInTriggered;

        [XmlIgnore]
        public bool? LastDnd;

        [XmlIgnore]
        public ClassOfService? LastCos;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            FidelioChannel other = isc as FidelioChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            RoomNumber = other.RoomNumber;
            MaxGuestsInRoom = other.MaxGuestsInRoom;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            FidelioChannel clone = (FidelioChannel)MemberwiseClone();
            clone._messageQueue = new Queue<FidelioMessage>(_messageQueue);
            return clone;
        }
    }
}
