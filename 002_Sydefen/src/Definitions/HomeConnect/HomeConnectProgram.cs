using System;

namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// A program of an appliance: its key and how it can be run.
    /// </summary>
    [Serializable]
    public class HomeConnectProgram
    {
        public string ProgramName { get; set; } = string.Empty;

        public ExecutionTypes Execution { get; set; }
    }
}
