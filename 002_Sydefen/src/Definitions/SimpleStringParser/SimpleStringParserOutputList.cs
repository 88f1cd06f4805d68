using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SimpleStringParser
{
    /// <summary>
    /// The outputs of the string parser, by name, in the order they were added.
    /// </summary>
    [Serializable]
    public class SimpleStringParserOutputList : SharedPropertyCandidateDictionary<SimpleStringParserOutput>
    {
    }
}
