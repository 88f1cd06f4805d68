/*
 * Request holding a collection of SetVariableData entries; it starts as an empty Collection, so
 * items can be added at once.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SetVariablesRequest : RequestBase<SetVariablesRequest>
    {
        public CustomData CustomData { get; }

        public ICollection<SetVariableData> SetVariableData { get; set; } = new Collection<SetVariableData>();
    }
}
