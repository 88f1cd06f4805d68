namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// The header of each of the gateway's answers and stream messages: the HTTP status and
    /// what the message holds ("telegram", "states", ...).
    /// </summary>
    public class Header
    {
        public int httpStatus;
        public string content;
    }
}
