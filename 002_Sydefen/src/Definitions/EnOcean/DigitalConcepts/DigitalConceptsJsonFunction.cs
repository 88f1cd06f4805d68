namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// A function's value in a telegram or a device's state: its key and value (text or number).
    /// </summary>
    public class DigitalConceptsJsonFunction
    {
        public string key;
        public object value;
    }
}
