namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Answer to a good login: the session token (sent back as "Authorization: Bearer token")
    /// and what the gateway is.
    /// </summary>
    public class LoginResponse
    {
        public string token { get; set; }
        public GatewayInfo gatewayInfo { get; set; }
    }
}
