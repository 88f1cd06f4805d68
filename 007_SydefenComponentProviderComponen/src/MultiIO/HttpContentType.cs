/*
 * Two content kinds, Binary (0) and Text (1), so Binary is the default.
 */
namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public enum HttpContentType
    {
        Binary,
        Text
    }
}
