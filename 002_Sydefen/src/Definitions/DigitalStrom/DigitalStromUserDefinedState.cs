using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// A user-defined state of the dSS (system-addon-user-defined-states): its name, by which the component sets it, and the name it shows.
    /// </summary>
    [Serializable]
    public class DigitalStromUserDefinedState : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// The state's name at the dSS.
        /// </summary>
        public string UdsName { get; set; } = "";

        public string UdsDisplayName { get; set; } = "";

        /// <summary>
        /// The texts the component shows for the state set and reset.
        /// </summary>
        public string UdsSetName { get; set; } = "";

        public string UdsResetName { get; set; } = "";

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DigitalStromUserDefinedState other = (DigitalStromUserDefinedState)isc;
            Name = other.Name;
            UdsName = other.UdsName;
            UdsDisplayName = other.UdsDisplayName;
            UdsSetName = other.UdsSetName;
            UdsResetName = other.UdsResetName;
        }

        public object Clone()
        {
            DigitalStromUserDefinedState copy = new DigitalStromUserDefinedState();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
