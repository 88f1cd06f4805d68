using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// A system state of the dSS, by its name (the component sets it and publishes its value).
    /// </summary>
    [Serializable]
    public class DigitalStromState : SharedPropertyCandidateEntry, ICloneable
    {
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DigitalStromState other = (DigitalStromState)isc;
            Name = other.Name;
        }

        public object Clone()
        {
            DigitalStromState copy = new DigitalStromState();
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
