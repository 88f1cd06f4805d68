namespace Sydefen.Definitions.EnOcean
{
    /// <summary>
    /// The gateway the EnOcean component talks to: none chosen yet, or the Digital Concepts
    /// EnOcean gateway (its HTTP API). The trimmer and the connection info name the same gateway
    /// ATTEMS: both names stand for the same value.
    /// </summary>
    public enum Driver
    {
        None,
        DigitalConcepts,
        ATTEMS = DigitalConcepts
    }
}
