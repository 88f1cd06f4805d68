/*
 * Lists the websocket client request kinds, with GetLVRequest as its only member and value 0.
 */
namespace Sydefen.Utils
{
    public enum WebsocketClientRequestType
    {
        GetLVRequest = 0
    }
}
