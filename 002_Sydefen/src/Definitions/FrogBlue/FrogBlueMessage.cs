using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// A message or type the FrogBlue component sends to the stick, by its ID: its name on the
    /// stick, the room of a room's type (empty for the whole project) and whether it moves a
    /// shutter (position and slats instead of on/off and value).
    /// </summary>
    [Serializable]
    public class FrogBlueMessage : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string Room { get; set; } = "";

        public CommandType Type { get; set; }

        public bool IsShutter { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            FrogBlueMessage other = (FrogBlueMessage)isc;
            ID = other.ID;
            Name = other.Name;
            Room = other.Room;
            Type = other.Type;
            IsShutter = other.IsShutter;
        }

        /// <summary>
        /// A message only takes commands.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The name (the editor sorts its rows by it).
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
