using System;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// The fault manager's message definitions after a change, sent to its displays.
    /// </summary>
    [Serializable]
    public class FaultManagerMessageDefinitionChanged
    {
        public FaultManagerMessageDefinitionList FmMsgDefs { get; set; }
    }
}
