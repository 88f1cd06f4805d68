namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// An equipment profile of a device the gateway knows (e.g. "A5-02-05").
    /// </summary>
    public class DeviceEep
    {
        public string eep;
    }
}
