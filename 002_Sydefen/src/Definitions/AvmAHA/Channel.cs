using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AvmAHA
{
    /// <summary>
    /// A device of the home automation interface: its ID and identifier (AIN), the functions it
    /// has (bitmask as the router gives it), the number of its buttons, and the values the
    /// component keeps for it.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry, ICloneable
    {
        private Dictionary<int, DateTime> _LastTimeStamps = new Dictionary<int, DateTime>();

        /// <summary>
        /// Key of the channel in its list; stays when the channel is renamed.
        /// </summary>
        public int ID { get; set; }

        public string AvmId { get; set; } = string.Empty;

        /// <summary>
        /// The device's AIN, by which the router's commands address it.
        /// </summary>
        public string AvmIdentifier { get; set; } = string.Empty;

        /// <summary>
        /// The function bitmask as decimal text.
        /// </summary>
        public string AvmFunctionBitmask { get; set; } = "0";

        public int NumberOfSubitems { get; set; }

        public uint LastHue { get; set; }

        public uint LastSaturation { get; set; }

        /// <summary>
        /// true if the device has the function (its bit is set in the bitmask).
        /// </summary>
        public bool SupportsFunction(Functions function)
        {
            long mask;
            return long.TryParse(AvmFunctionBitmask, out mask) && (mask & (1L << (int)function)) != 0;
        }

        /// <summary>
        /// When the button (sub item) was last seen pressed; null before the first poll.
        /// </summary>
        public DateTime? GetLastTimeStamp(int subitem)
        {
            DateTime time;
            lock (_LastTimeStamps)
            {
                return _LastTimeStamps.TryGetValue(subitem, out time) ? time : (DateTime?)null;
            }
        }

        public void SetLastTimeStamp(int subitem, DateTime time)
        {
            lock (_LastTimeStamps)
            {
                _LastTimeStamps[subitem] = time;
            }
        }

        /// <summary>
        /// The shared property of this device for one of its values (HelperFunctions).
        /// </summary>
        public string GetSpNameFromChannelName(string resKeySuffix)
        {
            return HelperFunctions.GetSpNameFromChannelName(Name, resKeySuffix);
        }

        public string GetSpNameFromChannelName(string resKeySuffix, int subitem)
        {
            return HelperFunctions.GetSpNameFromChannelName(Name, resKeySuffix, subitem);
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            ID = other.ID;
            Name = other.Name;
            AvmId = other.AvmId;
            AvmIdentifier = other.AvmIdentifier;
            AvmFunctionBitmask = other.AvmFunctionBitmask;
            NumberOfSubitems = other.NumberOfSubitems;
            SPID = other.SPID;
        }

        public object Clone()
        {
            Channel clone = (Channel)MemberwiseClone();
            clone._LastTimeStamps = new Dictionary<int, DateTime>();
            return clone;
        }

        /// <summary>
        /// The device's values are sent on the shared properties of its functions (HelperFunctions);
        /// the channel itself sends nothing.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
