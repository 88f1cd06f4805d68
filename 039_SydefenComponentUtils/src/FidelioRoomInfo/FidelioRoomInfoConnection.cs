/*
 * Holds the user, password, URL and timeout settings as public mutable fields with defaults.
 */
namespace Sydefen.ComponentUtils.FidelioRoomInfo
{
    public class FidelioRoomInfoConnection
    {
        public string User = "";
        public string Password = "";
        public string Url = "";
        public int Timeout = 1000;
    }
}
