using System;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// A value a profile's function takes: its key, the value and what it means.
    /// </summary>
    [Serializable]
    public class FunctionValue
    {
        public string valueKey;
        public object value;
        public string meaning;
    }
}
