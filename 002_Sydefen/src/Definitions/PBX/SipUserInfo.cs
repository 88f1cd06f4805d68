namespace Sydefen.Definitions.PBX
{
    /// <summary>
    /// A user the SIP exchange accepts: user name and password, as read from the PBX user table.
    /// </summary>
    public class SipUserInfo
    {
        public SipUserInfo(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }

        public string Password { get; private set; }
    }
}
