/*
 * Marks whether a message came from or went to the backend; FromBackend is 0, so it is the default
 * value.
 */
namespace Sydefen.ComponentUtils.OcppClient
{
    public enum MessageDirection
    {
        FromBackend,
        ToBackend,
        Undefined
    }
}
