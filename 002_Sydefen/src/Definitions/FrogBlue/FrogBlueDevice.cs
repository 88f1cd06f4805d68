using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// A FrogBlue device of the component, by its ID, as the editor imports it from the project's
    /// device list: its number, internal name, room, type ("frogLink" for the stick itself, which
    /// gets no data points), network address ("0x..." as the status messages name their source)
    /// and MAC address, and whether it is a shutter.
    /// </summary>
    [Serializable]
    public class FrogBlueDevice : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public int Number { get; set; }

        public string InternalName { get; set; } = "";

        public string Room { get; set; } = "";

        public string Type { get; set; } = "";

        public string NetworkAddress { get; set; } = "";

        public string MacAddress { get; set; } = "";

        public bool IsShutter { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            FrogBlueDevice other = (FrogBlueDevice)isc;
            ID = other.ID;
            Name = other.Name;
            Number = other.Number;
            InternalName = other.InternalName;
            Room = other.Room;
            Type = other.Type;
            NetworkAddress = other.NetworkAddress;
            MacAddress = other.MacAddress;
            IsShutter = other.IsShutter;
        }

        /// <summary>
        /// A device's data points only report its state.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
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
