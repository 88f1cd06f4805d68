namespace Sydefen.ComponentUtils.EnOcean.DigitalConcepts.DeviceState
{
    /// <summary>
    /// A function of a state to set: its key and new value (as text).
    /// </summary>
    public class Function
    {
        public string key;
        public string value;
    }
}
