using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SlidingSwitch
{
    /// <summary>
    /// One position of the sliding switch: an output named Name that sends OnValue when the
    /// position is chosen and OffValue when another one is chosen after it.
    /// </summary>
    [Serializable]
    public class SlidingSwitchOutput : SharedPropertyCandidateEntry
    {
        public SlidingSwitchOutput()
        {
        }

        public SlidingSwitchOutput(string name)
        {
            Name = name;
        }

        public DataPointValue OnValue { get; set; }

        public DataPointValue OffValue { get; set; }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            SlidingSwitchOutput other = (SlidingSwitchOutput)isc;
            Name = other.Name;
            OnValue = other.OnValue;
            OffValue = other.OffValue;
        }

        public override Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
