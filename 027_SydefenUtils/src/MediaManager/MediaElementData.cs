/*
 * Serializable record pairing raw media bytes with a hash and a type-name string, written and read
 * under three fixed keys through ISerializable. Equality depends on the hash alone: == and !=
 * compare the Hash arrays with ByteArrayFunctions.Compare, so two instances with different Data or
 * NamespaceType but the same hash count as equal. Equals also requires the exact runtime type. The
 * arrays passed in are stored as references, so later changes by the caller show through Data and
 * Hash.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Sydefen.Utils.MediaManager
{
    [Serializable]
    public class MediaElementData : ISerializable
    {
        #region --- Variables ---
        private byte[] _baData;
        private byte[] _baHash;
        #endregion
        #region --- Properties ---
        public byte[] Data
        {
            get
            {
                return _baData;
            }
        }
        public byte[] Hash
        {
            get
            {
                return _baHash;
            }
        }
        public string NamespaceType
        {
            get { return _NamespaceType; }
        }
        private string _NamespaceType = string.Empty;
        #endregion
        #region --- Constructor ---
        /// <summary>
        /// Throws ArgumentException if either array is null or the type name is null or empty;
        /// empty arrays are accepted.
        /// </summary>
        public MediaElementData(string sNamespaceType, byte[] baData, byte[] pHashValue)
        {
            if (baData == null || pHashValue == null || String.IsNullOrEmpty(sNamespaceType))
            {
                throw new ArgumentException("null parameter");
            }
            _baData = baData;
            _baHash = pHashValue;
            _NamespaceType = sNamespaceType;
        }
        #endregion
        #region --- Serialization ---
        /// <summary>
        /// Reads back the keys written by GetObjectData; renaming a key on only one side makes
        /// previously serialized data unreadable.
        /// </summary>
        public MediaElementData(SerializationInfo info, StreamingContext context)
        {
            _baData = (byte[]) info.GetValue("_baData", typeof(byte[]));
            _baHash = (byte[]) info.GetValue("_baHash", typeof(byte[]));
            _NamespaceType = (string)info.GetValue("_NamespaceType", typeof(string));
        }
        #endregion
        #region --- Implements ---
        public virtual void GetObjectData(SerializationInfo info, StreamingContext contex)
        {
            info.AddValue("_baData", _baData);
            info.AddValue("_baHash", _baHash);
            info.AddValue("_NamespaceType", _NamespaceType);
        }

        /// <summary>
        /// Instances of derived types never compare equal here, even when their hashes match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (   (obj != null)
                    && (obj.GetType() == typeof(MediaElementData))
                    && (this == (MediaElementData)obj)
                   );
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
        #region --- Static members ---
        /// <summary>
        /// Null handling: both null gives true, exactly one null gives false, and only two non-null
        /// operands reach the hash comparison.
        /// </summary>
        public static bool operator == (MediaElementData a, MediaElementData b)
        {
            if ((ReferenceEquals(a, null) && !ReferenceEquals(b, null)) || (ReferenceEquals(b, null) && !ReferenceEquals(a, null)))
            {
                return false;
            }
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
            {
                return true;
            }
            return ByteArrayFunctions.Compare(a.Hash, b.Hash);
        }
        /// <summary>
        /// Exact negation of == for every combination of null and non-null operands.
        /// </summary>
        public static bool operator != (MediaElementData a, MediaElementData b)
        {
            if ((ReferenceEquals(a, null) && !ReferenceEquals(b, null)) || (ReferenceEquals(b, null) && !ReferenceEquals(a, null)))
            {
                return true;
            }
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
            {
                return false;
            }
            return (ByteArrayFunctions.Compare(a.Hash, b.Hash) == false);
        }

        #endregion
    }
}
