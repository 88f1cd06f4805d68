namespace Sydefen.ComponentUtils.EnOcean.DigitalConcepts.DeviceState
{
    /// <summary>
    /// The body of PUT /devices/{id}/state: the state to set.
    /// </summary>
    public class DigitalConceptsJsonState
    {
        public State state;
    }
}
