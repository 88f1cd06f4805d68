using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FileLogger
{
    /// <summary>
    /// The channels of the file logger, by the number as text, in the order they were added.
    /// </summary>
    [Serializable]
    public class FileLoggerChannelList : SharedPropertyCandidateDictionary<FileLoggerChannel>
    {
    }
}
