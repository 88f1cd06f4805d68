/*
 * RSA helpers built on BouncyCastle PEM reading and PKCS#1 v1.5 padding, a holder for the
 * session's crypto material, and static helpers for hex conversion and for parsing JSON replies
 * into the data-contract classes. Keys arrive as PEM text, encrypted output leaves as Base64, and
 * GetResponseObject turns raw reply text into whichever Root type the caller names.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using System.Linq;
using System.Text.Json;

namespace Sydefen.ComponentUtils.Loxone
{
    public class EncryptionClass
    {
        /// <summary>
        /// Returns true only when both key loading and encryption succeed. An unreadable PEM sets
        /// error and leaves the engine uninitialised, so ProcessBlock then throws and the method
        /// returns false; clear text longer than PKCS#1 padding allows (245 bytes for a 2048-bit
        /// key) also returns false, with error left empty.
        /// </summary>
        public bool RsaEncryptWithPublic(string clearText, string publicKey, out string encrypted, out string error)
        {
            error = "";
            encrypted = "";
            var retval = false;

            var toEncryptBytes = Encoding.UTF8.GetBytes(clearText);

            var engine = new Pkcs1Encoding(new RsaEngine());
            using (var txtreader = new StringReader(publicKey))
            {
                try
                {
                    var pemReader = new PemReader(txtreader);

                    if (pemReader != null)
                    {
                        var keyParameter = (AsymmetricKeyParameter)pemReader.ReadObject();
                        engine.Init(true, keyParameter);
                    }
                }
                catch (Exception exc)
                {
                    error = "Can not encrypt (RSA) message with the given public key: " + exc.Message;
                }
            }

            if (engine != null)
            {
                try
                {
                    encrypted = Convert.ToBase64String(engine.ProcessBlock(toEncryptBytes, 0, toEncryptBytes.Length));
                    retval = true;
                }
                catch
                {

                }
            }

            return retval;

        }

        /// <summary>
        /// Expects a PEM key pair; the cast throws if the PEM holds anything else, and nothing is
        /// caught here.
        /// </summary>
        public string RsaEncryptWithPrivate(string clearText, string privateKey)
        {
            var toEncryptBytes = Encoding.UTF8.GetBytes(clearText);

            var engine = new Pkcs1Encoding(new RsaEngine());
            using (var txtreader = new StringReader(privateKey))
            {
                var keyPair = (AsymmetricCipherKeyPair)new PemReader(txtreader).ReadObject();

                engine.Init(true, keyPair.Public);
            }

            return Convert.ToBase64String(engine.ProcessBlock(toEncryptBytes, 0, toEncryptBytes.Length));
        }

        /// <summary>
        /// Input is the Base64 of one RSA block; the private half of the PEM key pair decrypts it
        /// and the padding is stripped before UTF-8 decoding. Bad Base64, a wrong key or corrupt
        /// padding throw to the caller.
        /// </summary>
        public string RsaDecrypt(string base64Input, string privateKey)
        {
            var bytesToDecrypt = Convert.FromBase64String(base64Input);

            //Pkcs1Encoding + RSA
            var decryptEngine = new Pkcs1Encoding(new RsaEngine());
            using (var txtreader = new StringReader(privateKey))
            {
                var keyPair = (AsymmetricCipherKeyPair)new PemReader(txtreader).ReadObject();

                decryptEngine.Init(false, keyPair.Private);
            }

            return Encoding.UTF8.GetString(decryptEngine.ProcessBlock(bytesToDecrypt, 0, bytesToDecrypt.Length));

        }
    }

    /// <summary>
    /// Per-session crypto material: the server's public key, salts, the AES key and IV in both byte
    /// and hex form, and the session token.
    /// </summary>
    public class SecurityData
    {
        public GetTokenValue SessionToken;
        public string ServerPublicKey;
        public string UserKeyOrOneTimeSaltFromServer;
        public string UserSaltFromServer;
        public byte[] AesKey;
        public byte[] AesIv;
        public string AesKeyHex;
        public string AesIvHex;
        public string SessionKey;
        private string _Salt;
        private int SaltTimeStamp;
        /// <summary>
        /// Reading regenerates the salt once IsTimeoutEllapsed reports 3600000 ms (one hour) since
        /// SaltTimeStamp: two random non-zero bytes, Base64-encoded to four characters ending in
        /// one '='. Setting stores the value and restarts the hour.
        /// </summary>
        public string Salt
        {
            get
            {
                if (Utils.TimeFunctions.IsTimeoutEllapsed(SaltTimeStamp, 3600000))
                {
                    var rngcsp = new RNGCryptoServiceProvider();
                    var randomBytes = new byte[2];
                    rngcsp.GetNonZeroBytes(randomBytes);
                    _Salt = Convert.ToBase64String(randomBytes);
                    SaltTimeStamp = Environment.TickCount;
                }
                return _Salt;
            }
            set
            {
                _Salt = value;
                SaltTimeStamp = Environment.TickCount;
            }
        }
    }

    public static class Tools
    {
        /// <summary>
        /// Lowercase, two digits per byte: {0x0A, 0xFF} gives "0aff"; an empty array gives an empty
        /// string.
        /// </summary>
        public static string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Parses the pair starting at each even index: "0aff" gives {0x0A, 0xFF}. Both letter
        /// cases parse; an odd length makes the last Substring throw.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// Returns null instead of throwing when the text is not valid JSON for the type. The text
        /// is encoded as UTF-16 LE, which the serializer detects itself; callers cast the result to
        /// the type they passed.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            var serializer = new DataContractJsonSerializer(responseobjectType);

            object common = null;
            try
            {
                using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    common = serializer.ReadObject(ms);
                }
            }
            catch (Exception)
            {

            }
            return common;
        }
    }
}
