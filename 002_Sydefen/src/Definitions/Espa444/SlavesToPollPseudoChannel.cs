using System;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// The addresses an ESPA 4.4.4 master polls: PollSlaves[address] is 1 for a slave that is
    /// polled (addresses 0 to 9).
    /// </summary>
    [Serializable]
    public class SlavesToPollPseudoChannel
    {
        public int[] PollSlaves { get; set; } = new int[10];
    }
}
