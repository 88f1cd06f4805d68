using System;
using System.Linq;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Rights
{
    /// <summary>
    /// A user of a project's user management. The password is kept only as its hash.
    /// </summary>
    [Serializable]
    public class EiSUser : ICloneable
    {
        private byte[] _UserHash;

        public GuidID ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The page shown after the user logged in, the empty id for the project's start page.
        /// </summary>
        public PPCID StartPage { get; set; }

        /// <summary>
        /// The stored password hash (public for the serializer; use GetUserHash / SetUserHash).
        /// </summary>
        public byte[] UserHash
        {
            get { return _UserHash; }
            set { _UserHash = value; }
        }

        /// <summary>
        /// True when the user has no password.
        /// </summary>
        public bool PasswordEmpty
        {
            get { return _UserHash == null || _UserHash.Length == 0; }
        }

        public byte[] GetUserHash()
        {
            return _UserHash;
        }

        public void SetUserHash(byte[] Hash)
        {
            _UserHash = Hash;
        }

        /// <summary>
        /// True when the name is this user's and the password hash is his. A user without a
        /// password matches no hash or the hash of the empty password.
        /// </summary>
        public bool IsMe(string sName, byte[] byPwdHash)
        {
            if (sName != Name)
            {
                return false;
            }
            if (_UserHash == null)
            {
                return byPwdHash == null || UserManagerDef.ComputeHash(string.Empty).SequenceEqual(byPwdHash);
            }
            return byPwdHash != null && _UserHash.SequenceEqual(byPwdHash);
        }

        public object Clone()
        {
            EiSUser result = (EiSUser)MemberwiseClone();
            result._UserHash = _UserHash == null ? null : (byte[])_UserHash.Clone();
            return result;
        }
    }
}
