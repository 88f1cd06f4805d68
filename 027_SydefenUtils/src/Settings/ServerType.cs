/*
 * Two server roles; Master is zero, so the default.
 */
namespace Sydefen.Utils.Settings
{
    public enum ServerType
    {
        Master,
        Slave
    }
}
