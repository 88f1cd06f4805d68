using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// A user-defined action of the dSS (system-addon-user-defined-actions): its id and name; the component calls it by its id.
    /// </summary>
    [Serializable]
    public class DigitalStromUserDefinedAction : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// The action's id at the dSS.
        /// </summary>
        public string UdaId { get; set; } = "";

        public string UdaName { get; set; } = "";

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DigitalStromUserDefinedAction other = (DigitalStromUserDefinedAction)isc;
            Name = other.Name;
            UdaId = other.UdaId;
            UdaName = other.UdaName;
        }

        public object Clone()
        {
            DigitalStromUserDefinedAction copy = new DigitalStromUserDefinedAction();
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
