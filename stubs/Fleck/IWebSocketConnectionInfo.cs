// Stand-in for Fleck (the fork used by 026): what the opening handshake of a client said.
namespace Fleck
{
    public interface IWebSocketConnectionInfo
    {
        string ClientIpAddress { get; }
    }
}
