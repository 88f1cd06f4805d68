using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// A function group of a device's profile as the gateway gives it: its direction ("from" the
    /// device, "to" it, or "both") and its functions.
    /// </summary>
    [Serializable]
    public class FunctionGroup
    {
        public string direction;
        public List<Function> functions = new List<Function>();
    }
}
