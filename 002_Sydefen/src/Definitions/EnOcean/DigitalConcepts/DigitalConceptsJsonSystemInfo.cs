namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// The gateway's answer to GET /system/info (its contents as the gateway gives them).
    /// </summary>
    public class DigitalConceptsJsonSystemInfo
    {
        public Header header;
        public object systemInfo;
    }
}
