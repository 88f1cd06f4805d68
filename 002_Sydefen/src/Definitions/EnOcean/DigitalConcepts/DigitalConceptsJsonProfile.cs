namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// The gateway's answer to GET /devices/{id}/profile.
    /// </summary>
    public class DigitalConceptsJsonProfile
    {
        public Header header;
        public Profile profile;
    }
}
