using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SlidingSwitch
{
    /// <summary>
    /// The input of a position ("&lt;output&gt;_in"): a value received on it moves the views of the
    /// switch to that position.
    /// </summary>
    [Serializable]
    public class SlidingSwitchInput : SharedPropertyCandidateEntry
    {
        public SlidingSwitchInput()
        {
        }

        public SlidingSwitchInput(string name)
        {
            Name = name;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Name = ((SlidingSwitchInput)isc).Name;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
