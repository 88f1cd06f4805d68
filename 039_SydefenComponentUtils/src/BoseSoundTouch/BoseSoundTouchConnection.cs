/*
 * Holds the host, port and timeout that every control call receives.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    public class BoseSoundTouchConnection
    {
        public string Server    = "";
        public int    Port      = 8090;
        public int    Timeout   = 1000;
    }
}
