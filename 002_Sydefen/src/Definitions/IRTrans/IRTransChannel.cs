using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.IRTrans
{
    /// <summary>
    /// An infrared command of the IRTrans component: a value received on the channel's shared
    /// property sends the command (remote, command, transmitter address); a channel marked
    /// Receive instead sends its Value when the transceiver receives that command.
    /// </summary>
    [Serializable]
    public class IRTransChannel : ISharedPropertyCandidate
    {
        private bool _InUse;

        /// <summary>
        /// Number of the channel; its key in the list is the number as text.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Name of the remote control in the IRTrans database.
        /// </summary>
        public string Remote { get; set; } = string.Empty;

        /// <summary>
        /// Name of the command of that remote.
        /// </summary>
        public string Command { get; set; } = string.Empty;

        /// <summary>
        /// Transmitter (LED) address the command is sent on or received from.
        /// </summary>
        public uint Address { get; set; }

        /// <summary>
        /// The channel reports received commands instead of sending them.
        /// </summary>
        public bool Receive { get; set; }

        /// <summary>
        /// The value a receive channel sends when its command arrives.
        /// </summary>
        public bool Value { get; set; } = true;

        public SharedPropertyID SPID { get; set; }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID.ToString();
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            IRTransChannel other = (IRTransChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Remote = other.Remote;
            Command = other.Command;
            Address = other.Address;
            Receive = other.Receive;
            Value = other.Value;
        }

        /// <summary>
        /// A receive channel sends its value; a send channel sends nothing.
        /// </summary>
        public Type GetTypeSending()
        {
            return Receive ? typeof(bool) : null;
        }

        /// <summary>
        /// A send channel takes the trigger (any value sends the command); a receive channel
        /// takes nothing.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return Receive ? null : new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointValue) };
        }

        #endregion
    }
}
