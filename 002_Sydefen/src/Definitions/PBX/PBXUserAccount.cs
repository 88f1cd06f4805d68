using System;

namespace Sydefen.Definitions.PBX
{
    /// <summary>
    /// A phone of the exchange: the SIP user name it registers with and its password.
    /// </summary>
    [Serializable]
    public class PBXUserAccount
    {
        public string UserName { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public override string ToString()
        {
            return UserName;
        }
    }
}
