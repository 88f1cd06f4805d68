using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// A function of a profile's function group: its key and the values it takes.
    /// </summary>
    [Serializable]
    public class Function
    {
        public string key;
        public List<FunctionValue> values = new List<FunctionValue>();
    }
}
