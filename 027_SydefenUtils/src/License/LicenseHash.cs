/*
 * Builds a license fingerprint from dispatcher and component GUID tables and checks RSA-signed
 * keys against it. GenerateHash writes the new and total counts of both kinds, compared with an
 * optional previous LicenseHash, followed by a Base64 MD5 digest of every GUID. Register rebuilds
 * the signed text from the key's first three parts plus that fingerprint and verifies the
 * signature in the fourth part with the embedded public key. On success it stores the permitted
 * numbers of new dispatchers and components, and IsDifferenceWithinScope later uses those stored
 * limits on an old instance to judge a changed setup.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

namespace Sydefen.Utils.License
{
    [Serializable]
    public class LicenseHash
    {
        /// <summary>
        /// GUIDs are stored as the Hashtable keys; the values are not read by this class.
        /// </summary>
        private readonly Hashtable _DispatcherGuids;
        private readonly Hashtable _ComponentGuids;

        /// <summary>
        /// The RSA provider is not serialized, so after deserialization the field is null and the
        /// RSA property rebuilds it from PublicKey.
        /// </summary>
        [NonSerialized()]
        private RSACryptoServiceProvider _RSA;

        protected string PublicKey = "<RSAKeyValue><Modulus>0Bw44iGazbOMoDY60hBq5zO5E7pMZIs2xymQ7h33MASQBTb7CuXnNwYOjM94MdVB5WszmdeQuar1Xwz1JkZiHXtXvCzycHUM7j3zbEZA5VW/0Fq4oFteVMqogj/D+SVFGfdfnm1hSZXjJ2vwLqXno19bnsnIx9vwLZOihfi7qas=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Both limits stay 0 until Register succeeds on this instance, and they are serialized
        /// with it.
        /// </summary>
        private int _PermittedNumberOfNewComponents;
        private int _PermittedNumberOfNewDispatchers;


        /// <summary>
        /// Created lazily on first use and then reused; it holds only the public key, so it can
        /// verify signatures but cannot create them.
        /// </summary>
        private RSACryptoServiceProvider RSA
        {
            get
            {
                if (_RSA != null) return _RSA;

                _RSA = new RSACryptoServiceProvider();
                _RSA.FromXmlString(PublicKey);

                return _RSA;
            }
        }

        /// <summary>
        /// A null table in any argument throws a plain Exception.
        /// </summary>
        public LicenseHash(Hashtable dispatcherGuidsInKeys, Hashtable dispatcherNamesInKeys, Hashtable componentGuidsInKeys)
        {
            if (
                dispatcherNamesInKeys == null ||
                dispatcherGuidsInKeys == null ||
                componentGuidsInKeys == null)
                throw new Exception("License Constructor, alle Parameter null");

            _DispatcherGuids = dispatcherGuidsInKeys;
            _ComponentGuids = componentGuidsInKeys;
        }

        public string GenerateHash(LicenseHash oldLicense)
        {
            int DiffComponents = 0;
            int DiffDispatchers = 0;

            int countComponents = _ComponentGuids.Keys.Count;
            int countDispatchers = _DispatcherGuids.Keys.Count;


            // Without a previous license, every GUID counts as new.
            if (oldLicense == null)
            {
                DiffComponents = _ComponentGuids.Keys.Count;
                DiffDispatchers = _DispatcherGuids.Keys.Count;
            }
            else
            {
                //Avoid Dispatchernames because they can have different spelling in Lee and Ebi!

                foreach (string dispGuid in _DispatcherGuids.Keys)
                    if (!oldLicense._DispatcherGuids.ContainsKey(dispGuid))
                        DiffDispatchers++;

                foreach(string mcGuid in _ComponentGuids.Keys)
                    if (!oldLicense._ComponentGuids.ContainsKey(mcGuid))
                        DiffComponents++;
            }

            //Generate One Stringfor all components
            var sb1 = new StringBuilder();

            // The digest covers dispatcher GUIDs first and then component GUIDs, each in the
            // table's enumeration order and with no separator.
            foreach (var element in _DispatcherGuids.Keys)
                sb1.Append(element);


            foreach (var element in _ComponentGuids.Keys)
                sb1.Append(element);

            //hash it
            var s = sb1.ToString();

            // Example: 3 dispatchers with 1 new and 5 components with 2 new give "1/3/2/5*"
            // followed by the Base64 digest.
            var License = DiffDispatchers.ToString() + "/" + countDispatchers + "/" + DiffComponents.ToString() + "/" + countComponents.ToString() + "*" + ComputeHashStringBase64(s);

            return License;
        }

        /// <summary>
        /// An MD5 digest is 16 bytes, so the returned Base64 string is always 24 characters, ending
        /// in "==".
        /// </summary>
        protected string ComputeHashStringBase64(string plainText)
        {
            // Hash String, than convert Hash-Bytes to Base-64 String; More characters, many different combinations possible (62 * 62*2*4)
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            var md5CSP = new MD5CryptoServiceProvider();
            byte[] hash = md5CSP.ComputeHash(plainBytes);
            string s = Convert.ToBase64String(hash);
            return s;
        }


        public bool IsDifferenceWithinScope(LicenseHash oldLicense)
        {
            // A missing previous license is never within scope.
            if (oldLicense == null) return false;
            int DiffComponents = 0;
            int DiffDispatchers = 0;

            foreach (string dispGuid in _DispatcherGuids.Keys)
                if (!oldLicense._DispatcherGuids.ContainsKey(dispGuid))
                    DiffDispatchers++;

            foreach (string mcGuid in _ComponentGuids.Keys)
                if (!oldLicense._ComponentGuids.ContainsKey(mcGuid))
                    DiffComponents++;

            // The limits come from the old instance, so it must have been registered successfully,
            // or any new GUID exceeds its limit of 0.
            if (DiffComponents > oldLicense.PermittedNumberOfNewComponents) return false;
                if (DiffDispatchers > oldLicense.PermittedNumberOfNewDispatchers) return false;

            return true;

        }

        public int PermittedNumberOfNewComponents { get { return _PermittedNumberOfNewComponents; } }
        public int PermittedNumberOfNewDispatchers { get { return _PermittedNumberOfNewDispatchers; } }

        /// <returns>true wenn key gültig ist</returns>
        public bool Register(LicenseHash oldLicense, string key)
        {
            try
            {
                // The key needs at least four '*'-separated parts; any later parts are ignored.
                string[] keyElements = key.Split('*');

                // The signed text is parts 0 to 2 joined by '*' and followed by this instance's
                // fingerprint, so the key only verifies for the same GUID sets and the same
                // previous license.
                byte[] data = Encoding.UTF8.GetBytes(keyElements[0] + "*" + keyElements[1] + "*" + keyElements[2] + "*" + this.GenerateHash(oldLicense));

                byte[] signature = Convert.FromBase64String(keyElements[3]);
                // The signature must be an SHA-1 RSA signature over the UTF-8 bytes of that text.
                bool result = this.RSA.VerifyData(data, new SHA1CryptoServiceProvider(), signature);

                if (result == false)
                {
                    return false;
                }

                //MasterLicense: Set ChangedLicense Information
                _PermittedNumberOfNewDispatchers = int.Parse(keyElements[0]);
                // Part 0 sets the dispatcher limit and part 2 sets the component limit; part 1 is
                // only covered by the signature.
                _PermittedNumberOfNewComponents = int.Parse(keyElements[2]);

                return true;
            }
            catch (Exception)
            {
                // A null key, too few parts, invalid Base64 or a non-numeric limit all return
                // false here without changing the stored limits.
                return false;

            }
        }
    }
}
