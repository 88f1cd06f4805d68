namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// What the gateway is, told with a login's answer.
    /// </summary>
    public class GatewayInfo
    {
        public string manufacturer { get; set; }
        public string deviceType { get; set; }
        public string deviceVersion { get; set; }
        public string veldazaAPIVersion { get; set; }
    }
}
