using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SimpleStringParser
{
    /// <summary>
    /// One output of the string parser: a shared property named Name that sends SendValue each
    /// time the text received contains ReferenceValue.
    /// </summary>
    [Serializable]
    public class SimpleStringParserOutput : SharedPropertyCandidateEntry
    {
        /// <summary>
        /// The text looked for in the received text.
        /// </summary>
        public string ReferenceValue { get; set; } = string.Empty;

        /// <summary>
        /// The value the output sends on a match.
        /// </summary>
        public DataPointValue SendValue { get; set; }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            SimpleStringParserOutput other = (SimpleStringParserOutput)isc;
            Name = other.Name;
            ReferenceValue = other.ReferenceValue;
            SendValue = other.SendValue;
        }

        public override Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        /// <summary>
        /// An output receives nothing.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
