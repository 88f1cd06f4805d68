using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// The charger's state numbers for each OCPP state (the OCPP client's "StateValues").
    /// </summary>
    [Serializable]
    public class StateValueList : ICloneable
    {
        public List<StateValue> Values { get; set; } = new List<StateValue>();

        public object Clone()
        {
            StateValueList copy = new StateValueList();
            foreach (StateValue v in Values)
            {
                copy.Values.Add(new StateValue() { ID = v.ID, Name = v.Name, Value = v.Value });
            }
            return copy;
        }
    }
}
