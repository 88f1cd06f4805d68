namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// An answer of the gateway read for its header only (the answer to a command).
    /// </summary>
    public class DigitalConceptsJsonHeader
    {
        public Header header;
    }
}
