using System;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// The password that guards the editing of a component's code or logic (multiconverter,
    /// graphical logic, script, macro panel). The component keeps it encrypted in a string
    /// property of its own and hands the plain text to its code data.
    /// </summary>
    [Serializable]
    public class AuthPwd
    {
        private string _pwd = string.Empty;

        /// <summary>
        /// The password in plain text; empty means none.
        /// </summary>
        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value; }
        }

        /// <summary>
        /// A copy the password dialog edits, so a cancelled dialog leaves the original as it was.
        /// </summary>
        public AuthPwd Clone()
        {
            AuthPwd copy = new AuthPwd();
            copy._pwd = _pwd;
            return copy;
        }
    }
}
