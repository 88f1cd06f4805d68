using System.Collections.Generic;

namespace Sydefen.Definitions.PBX
{
    /// <summary>
    /// The users of the SIP exchange by user name; a name given twice keeps the last password.
    /// </summary>
    public class SipUserInfoContainer
    {
        private readonly Dictionary<string, SipUserInfo> _Users = new Dictionary<string, SipUserInfo>();

        public void AddUserInfo(SipUserInfo userInfo)
        {
            _Users[userInfo.UserName] = userInfo;
        }

        /// <summary>
        /// The user of that name, or null.
        /// </summary>
        public SipUserInfo GetUserInfo(string userName)
        {
            SipUserInfo userInfo;
            return userName != null && _Users.TryGetValue(userName, out userInfo) ? userInfo : null;
        }

        public int Count
        {
            get { return _Users.Count; }
        }
    }
}
