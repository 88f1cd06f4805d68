using System;

namespace Sydefen.Definitions
{
    /// <summary>
    /// An error whose message is meant for the user as it is: the editor shows it in a plain
    /// message box (not the exception dialog) when it arrives as the inner exception.
    /// </summary>
    [Serializable]
    public class UserMessageException : Exception
    {
        public UserMessageException(string sMessage)
            : base(sMessage)
        {
        }
    }
}
