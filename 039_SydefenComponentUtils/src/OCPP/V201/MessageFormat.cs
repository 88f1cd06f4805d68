/*
 * Names the text format of a display message: ASCII, HTML, URI or UTF-8.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum MessageFormat
    {
        ASCII,
        HTML,
        URI,
        UTF8
    }
}
