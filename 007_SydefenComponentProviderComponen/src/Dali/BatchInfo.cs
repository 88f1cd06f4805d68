using System;
using System.Collections.Generic;
using Sydefen.Definitions.Dali;

namespace Sydefen.ComponentProvider.Components.Dali
{
    /// <summary>
    /// One batch test of a test group as it runs: the test, whether each device of the group has
    /// finished it, how many failed, and the batch's row in the history.
    /// </summary>
    internal class BatchInfo
    {
        public DaliTestCommands TestType { get; set; }

        /// <summary>
        /// Device name to finished.
        /// </summary>
        public Dictionary<string, bool> DevicesOfBatchGroup { get; } = new Dictionary<string, bool>();

        public int FailCount { get; set; }

        public bool Stopped { get; set; }

        /// <summary>
        /// Row of the batch in the history; -1 while it has none.
        /// </summary>
        public long DbId { get; set; } = -1;
    }
}
