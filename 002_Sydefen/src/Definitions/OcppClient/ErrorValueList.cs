using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// The charger's error numbers for each OCPP error code (the OCPP client's "ErrorValues").
    /// </summary>
    [Serializable]
    public class ErrorValueList : ICloneable
    {
        public List<ErrorValue> Values { get; set; } = new List<ErrorValue>();

        public object Clone()
        {
            ErrorValueList copy = new ErrorValueList();
            foreach (ErrorValue v in Values)
            {
                copy.Values.Add(new ErrorValue() { ID = v.ID, Name = v.Name, Value = v.Value });
            }
            return copy;
        }
    }
}
