using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// The message definitions of a fault manager, by the definition's ID as text (a message's
    /// DefinitionId).
    /// </summary>
    [Serializable]
    public class FaultManagerMessageDefinitionList : Dictionary<string, FaultManagerMessageDefinition>
    {
        public FaultManagerMessageDefinitionList()
        {
        }

        protected FaultManagerMessageDefinitionList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
