// Stand-in for SharpSnmpLib (Lextm.SharpSnmpLib.Security): the user-based security model of SNMPv3 (RFC 3414):
// password-to-key and key localization, HMAC authentication (MD5 and SHA-1 per RFC 3414, SHA-2 per RFC 7860),
// privacy with DES-CBC (RFC 3414), 3DES-EDE (key extension after Reeder), AES-128 CFB (RFC 3826) and AES-192/256
// (key extension after Blumenthal), and the registry of users a receiver knows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace Lextm.SharpSnmpLib.Security
{
    public interface IAuthenticationProvider
    {
        /// <summary>Bytes of the authentication parameters field (0 without authentication).</summary>
        int DigestLength { get; }
        /// <summary>Localized key (RFC 3414 A.2) of a password for an engine.</summary>
        byte[] PasswordToKey(byte[] password, byte[] engineId);
        /// <summary>Truncated HMAC of a whole message (with zeroed authentication parameters) for an engine.</summary>
        byte[] ComputeHash(byte[] message, byte[] engineId);
        /// <summary>The hash function of the provider.</summary>
        byte[] Hash(byte[] data);
    }

    public interface IPrivacyProvider
    {
        IAuthenticationProvider AuthenticationProvider { get; }
        /// <summary>True if the scoped PDU is encrypted.</summary>
        bool IsPrivate { get; }
        byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters);
        byte[] Decrypt(byte[] encrypted, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters);
    }

    /// <summary>No authentication.</summary>
    public sealed class DefaultAuthenticationProvider : IAuthenticationProvider
    {
        private DefaultAuthenticationProvider() { }
        public static DefaultAuthenticationProvider Instance { get; } = new DefaultAuthenticationProvider();
        public int DigestLength { get { return 0; } }
        public byte[] PasswordToKey(byte[] password, byte[] engineId) { return new byte[0]; }
        public byte[] ComputeHash(byte[] message, byte[] engineId) { return new byte[0]; }
        public byte[] Hash(byte[] data) { return new byte[0]; }
    }

    /// <summary>HMAC authentication with a hash function.</summary>
    public abstract class HmacAuthenticationProvider : IAuthenticationProvider
    {
        private readonly byte[] _password;
        private readonly Dictionary<string, byte[]> _keys = new Dictionary<string, byte[]>();
        private byte[] _ku;

        protected HmacAuthenticationProvider(OctetString phrase)
        {
            if (phrase == null) throw new ArgumentNullException("phrase");
            _password = phrase.GetRaw();
            if (_password.Length < 8)
                throw new ArgumentException("An SNMPv3 password has at least 8 characters.", "phrase");
        }

        public abstract int DigestLength { get; }
        protected abstract HashAlgorithm CreateHash();
        protected abstract HMAC CreateHmac(byte[] key);

        public byte[] Hash(byte[] data)
        {
            using (HashAlgorithm h = CreateHash()) return h.ComputeHash(data);
        }

        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            byte[] ku;
            if (password == _password || password.SequenceEqual(_password))
                ku = _ku ?? (_ku = PasswordToKu(password));
            else
                ku = PasswordToKu(password);
            return Hash(ku.Concat(engineId).Concat(ku).ToArray());
        }

        /// <summary>RFC 3414 A.2.1: hash of 1 MB of the repeated password.</summary>
        private byte[] PasswordToKu(byte[] password)
        {
            using (HashAlgorithm h = CreateHash())
            {
                var block = new byte[64];
                int index = 0;
                for (int count = 0; count < 1048576; count += 64)
                {
                    for (int i = 0; i < 64; i++) block[i] = password[index++ % password.Length];
                    h.TransformBlock(block, 0, 64, null, 0);
                }
                h.TransformFinalBlock(new byte[0], 0, 0);
                return h.Hash;
            }
        }

        public byte[] ComputeHash(byte[] message, byte[] engineId)
        {
            string id = ByteTool.Convert(engineId);
            byte[] key;
            lock (_keys)
            {
                if (!_keys.TryGetValue(id, out key))
                    _keys[id] = key = PasswordToKey(_password, engineId);
            }
            using (HMAC hmac = CreateHmac(key))
                return hmac.ComputeHash(message).Take(DigestLength).ToArray();
        }
    }

    public sealed class MD5AuthenticationProvider : HmacAuthenticationProvider
    {
        public MD5AuthenticationProvider(OctetString phrase) : base(phrase) { }
        public override int DigestLength { get { return 12; } }
        protected override HashAlgorithm CreateHash() { return MD5.Create(); }
        protected override HMAC CreateHmac(byte[] key) { return new HMACMD5(key); }
    }

    public sealed class SHA1AuthenticationProvider : HmacAuthenticationProvider
    {
        public SHA1AuthenticationProvider(OctetString phrase) : base(phrase) { }
        public override int DigestLength { get { return 12; } }
        protected override HashAlgorithm CreateHash() { return SHA1.Create(); }
        protected override HMAC CreateHmac(byte[] key) { return new HMACSHA1(key); }
    }

    public sealed class SHA256AuthenticationProvider : HmacAuthenticationProvider
    {
        public SHA256AuthenticationProvider(OctetString phrase) : base(phrase) { }
        public override int DigestLength { get { return 24; } }
        protected override HashAlgorithm CreateHash() { return SHA256.Create(); }
        protected override HMAC CreateHmac(byte[] key) { return new HMACSHA256(key); }
    }

    public sealed class SHA384AuthenticationProvider : HmacAuthenticationProvider
    {
        public SHA384AuthenticationProvider(OctetString phrase) : base(phrase) { }
        public override int DigestLength { get { return 32; } }
        protected override HashAlgorithm CreateHash() { return SHA384.Create(); }
        protected override HMAC CreateHmac(byte[] key) { return new HMACSHA384(key); }
    }

    public sealed class SHA512AuthenticationProvider : HmacAuthenticationProvider
    {
        public SHA512AuthenticationProvider(OctetString phrase) : base(phrase) { }
        public override int DigestLength { get { return 48; } }
        protected override HashAlgorithm CreateHash() { return SHA512.Create(); }
        protected override HMAC CreateHmac(byte[] key) { return new HMACSHA512(key); }
    }

    /// <summary>No privacy (with or without authentication).</summary>
    public sealed class DefaultPrivacyProvider : IPrivacyProvider
    {
        public DefaultPrivacyProvider(IAuthenticationProvider auth) { AuthenticationProvider = auth ?? DefaultAuthenticationProvider.Instance; }

        /// <summary>No authentication and no privacy (noAuthNoPriv).</summary>
        public static DefaultPrivacyProvider DefaultPair { get; } = new DefaultPrivacyProvider(DefaultAuthenticationProvider.Instance);

        public IAuthenticationProvider AuthenticationProvider { get; private set; }
        public bool IsPrivate { get { return false; } }

        public byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = new byte[0];
            return scopedPdu;
        }

        public byte[] Decrypt(byte[] encrypted, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            return encrypted;
        }
    }

    /// <summary>Privacy with a key localized from the privacy password by the authentication provider's hash.</summary>
    public abstract class KeyedPrivacyProvider : IPrivacyProvider
    {
        private static long _salt = DateTime.UtcNow.Ticks;
        private readonly byte[] _phrase;

        protected KeyedPrivacyProvider(OctetString phrase, IAuthenticationProvider auth)
        {
            if (phrase == null) throw new ArgumentNullException("phrase");
            if (auth == null || auth is DefaultAuthenticationProvider)
                throw new ArgumentException("Privacy needs authentication.", "auth");
            _phrase = phrase.GetRaw();
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }
        public bool IsPrivate { get { return true; } }

        protected static long NextSalt() { return Interlocked.Increment(ref _salt); }

        /// <summary>Localized key of the privacy password, extended to at least <paramref name="length"/> bytes.</summary>
        protected byte[] Key(byte[] engineId, int length, bool reeder)
        {
            byte[] key = AuthenticationProvider.PasswordToKey(_phrase, engineId);
            while (key.Length < length)
                key = key.Concat(reeder ? AuthenticationProvider.PasswordToKey(key, engineId) : AuthenticationProvider.Hash(key)).ToArray();
            return key;
        }

        public abstract byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters);
        public abstract byte[] Decrypt(byte[] encrypted, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters);

        protected static byte[] Pad(byte[] data, int block)
        {
            int length = (data.Length + block - 1) / block * block;
            var padded = new byte[length];
            Array.Copy(data, padded, data.Length);
            return padded;
        }

        protected static byte[] Cbc(SymmetricAlgorithm algorithm, byte[] key, byte[] iv, byte[] data, bool encrypt)
        {
            using (algorithm)
            {
                algorithm.Mode = CipherMode.CBC;
                algorithm.Padding = PaddingMode.None;
                using (ICryptoTransform t = encrypt ? algorithm.CreateEncryptor(key, iv) : algorithm.CreateDecryptor(key, iv))
                    return t.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>Salt of DES and 3DES: engine boots and a counter, 4 bytes each.</summary>
        protected static byte[] BootsSalt(int engineBoots)
        {
            long counter = NextSalt();
            return new[] { (byte)(engineBoots >> 24), (byte)(engineBoots >> 16), (byte)(engineBoots >> 8), (byte)engineBoots,
                (byte)(counter >> 24), (byte)(counter >> 16), (byte)(counter >> 8), (byte)counter };
        }
    }

    /// <summary>DES-CBC privacy (RFC 3414 8.1.1).</summary>
    public sealed class DESPrivacyProvider : KeyedPrivacyProvider
    {
        public DESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth) : base(phrase, auth) { }

        public static bool IsSupported { get { return true; } }

        public override byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            byte[] key = Key(engineId, 16, false);
            privacyParameters = BootsSalt(engineBoots);
            byte[] iv = Xor(key.Skip(8).Take(8).ToArray(), privacyParameters);
            return Cbc(DES.Create(), key.Take(8).ToArray(), iv, Pad(scopedPdu, 8), true);
        }

        public override byte[] Decrypt(byte[] encrypted, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (privacyParameters.Length != 8 || encrypted.Length % 8 != 0)
                throw new SnmpException("Bad DES privacy parameters.");
            byte[] key = Key(engineId, 16, false);
            byte[] iv = Xor(key.Skip(8).Take(8).ToArray(), privacyParameters);
            return Cbc(DES.Create(), key.Take(8).ToArray(), iv, encrypted, false);
        }

        internal static byte[] Xor(byte[] a, byte[] b)
        {
            var result = new byte[a.Length];
            for (int i = 0; i < a.Length; i++) result[i] = (byte)(a[i] ^ b[i]);
            return result;
        }
    }

    /// <summary>3DES-EDE CBC privacy: 24 key bytes and an 8-byte pre-IV from the extended localized key.</summary>
    public sealed class TripleDESPrivacyProvider : KeyedPrivacyProvider
    {
        public TripleDESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth) : base(phrase, auth) { }

        public static bool IsSupported { get { return true; } }

        public override byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            byte[] key = Key(engineId, 32, true);
            privacyParameters = BootsSalt(engineBoots);
            byte[] iv = DESPrivacyProvider.Xor(key.Skip(24).Take(8).ToArray(), privacyParameters);
            return Cbc(TripleDES.Create(), key.Take(24).ToArray(), iv, Pad(scopedPdu, 8), true);
        }

        public override byte[] Decrypt(byte[] encrypted, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (privacyParameters.Length != 8 || encrypted.Length % 8 != 0)
                throw new SnmpException("Bad 3DES privacy parameters.");
            byte[] key = Key(engineId, 32, true);
            byte[] iv = DESPrivacyProvider.Xor(key.Skip(24).Take(8).ToArray(), privacyParameters);
            return Cbc(TripleDES.Create(), key.Take(24).ToArray(), iv, encrypted, false);
        }
    }

    /// <summary>AES CFB-128 privacy (RFC 3826): IV = engine boots, engine time, 8-byte salt.</summary>
    public class AESPrivacyProvider : KeyedPrivacyProvider
    {
        private readonly int _keyBytes;

        public AESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth) : this(phrase, auth, 16) { }

        protected AESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth, int keyBytes) : base(phrase, auth)
        {
            _keyBytes = keyBytes;
        }

        public static bool IsSupported { get { return true; } }

        public override byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            long salt = NextSalt();
            privacyParameters = BitConverter.GetBytes(salt).Reverse().ToArray();
            return Cfb(Key(engineId, _keyBytes, false).Take(_keyBytes).ToArray(), Iv(engineBoots, engineTime, privacyParameters), scopedPdu, true);
        }

        public override byte[] Decrypt(byte[] encrypted, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (privacyParameters.Length != 8)
                throw new SnmpException("Bad AES privacy parameters.");
            return Cfb(Key(engineId, _keyBytes, false).Take(_keyBytes).ToArray(), Iv(engineBoots, engineTime, privacyParameters), encrypted, false);
        }

        private static byte[] Iv(int engineBoots, int engineTime, byte[] salt)
        {
            return new[] { (byte)(engineBoots >> 24), (byte)(engineBoots >> 16), (byte)(engineBoots >> 8), (byte)engineBoots,
                (byte)(engineTime >> 24), (byte)(engineTime >> 16), (byte)(engineTime >> 8), (byte)engineTime }.Concat(salt).ToArray();
        }

        /// <summary>CFB with 128-bit segments, built on the AES block function (no padding).</summary>
        private static byte[] Cfb(byte[] key, byte[] iv, byte[] data, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                using (ICryptoTransform block = aes.CreateEncryptor(key, new byte[16]))
                {
                    var result = new byte[data.Length];
                    byte[] feedback = (byte[])iv.Clone();
                    var stream = new byte[16];
                    for (int offset = 0; offset < data.Length; offset += 16)
                    {
                        block.TransformBlock(feedback, 0, 16, stream, 0);
                        int n = Math.Min(16, data.Length - offset);
                        for (int i = 0; i < n; i++)
                            result[offset + i] = (byte)(data[offset + i] ^ stream[i]);
                        Array.Copy(encrypt ? result : data, offset, feedback, 0, n);
                    }
                    return result;
                }
            }
        }
    }

    public sealed class AES192PrivacyProvider : AESPrivacyProvider
    {
        public AES192PrivacyProvider(OctetString phrase, IAuthenticationProvider auth) : base(phrase, auth, 24) { }
    }

    public sealed class AES256PrivacyProvider : AESPrivacyProvider
    {
        public AES256PrivacyProvider(OctetString phrase, IAuthenticationProvider auth) : base(phrase, auth, 32) { }
    }

    /// <summary>The users a receiver accepts, with their security (by user name).</summary>
    public sealed class UserRegistry
    {
        private readonly Dictionary<OctetString, IPrivacyProvider> _users = new Dictionary<OctetString, IPrivacyProvider>();

        public UserRegistry() { }

        public int Count { get { lock (_users) return _users.Count; } }

        public UserRegistry Add(OctetString userName, IPrivacyProvider privacy)
        {
            if (userName == null) throw new ArgumentNullException("userName");
            lock (_users) _users[userName] = privacy ?? DefaultPrivacyProvider.DefaultPair;
            return this;
        }

        /// <summary>The security of a user, null if unknown.</summary>
        public IPrivacyProvider Find(OctetString userName)
        {
            IPrivacyProvider privacy;
            lock (_users) return _users.TryGetValue(userName ?? OctetString.Empty, out privacy) ? privacy : null;
        }
    }
}
