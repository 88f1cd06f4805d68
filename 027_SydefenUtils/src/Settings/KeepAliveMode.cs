/*
 * Three keep-alive choices; NONE is zero, the default value.
 */
namespace Sydefen.Utils.Settings
{
    public enum KeepAliveMode
    {
        NONE,
        REGISTER,
        OPTIONS
    }
}
