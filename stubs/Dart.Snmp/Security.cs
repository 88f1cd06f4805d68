// Stand-in for Dart PowerSNMP (Dart.Snmp): users and engines of SNMPv3 (kept as settings: this stand-in sends
// and accepts v1 and v2c only) and the security settings of a message or a session.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dart.Snmp
{
    [Serializable]
    public class User
    {
        public User() : this(string.Empty) { }
        public User(string name) : this(name, null, AuthenticationProtocol.None) { }
        public User(string name, string authenticationPassword, AuthenticationProtocol authenticationProtocol)
            : this(name, authenticationPassword, authenticationProtocol, null, PrivacyProtocol.None) { }
        public User(string name, string authenticationPassword, AuthenticationProtocol authenticationProtocol, string privacyPassword, PrivacyProtocol privacyProtocol)
        {
            Name = name ?? string.Empty;
            AuthenticationPassword = authenticationPassword;
            AuthenticationProtocol = authenticationProtocol;
            PrivacyPassword = privacyPassword;
            PrivacyProtocol = privacyProtocol;
        }

        public string Name { get; set; }
        public string AuthenticationPassword { get; set; }
        public AuthenticationProtocol AuthenticationProtocol { get; set; }
        public string PrivacyPassword { get; set; }
        public PrivacyProtocol PrivacyProtocol { get; set; }
    }

    /// <summary>A user of another engine whose traps are accepted.</summary>
    [Serializable]
    public class TrapUser : User
    {
        public TrapUser(byte[] engineId, string name, string authenticationPassword, AuthenticationProtocol authenticationProtocol, string privacyPassword, PrivacyProtocol privacyProtocol)
            : base(name, authenticationPassword, authenticationProtocol, privacyPassword, privacyProtocol)
        {
            EngineId = engineId;
        }

        public byte[] EngineId { get; set; }
    }

    /// <summary>The local SNMP engine: its id, boots, time and users.</summary>
    [Serializable]
    public class AuthoritativeEngine
    {
        private readonly DateTime _Start = DateTime.UtcNow;

        public AuthoritativeEngine() : this(Guid.NewGuid().ToByteArray()) { }
        public AuthoritativeEngine(byte[] id) { Id = id; }

        public byte[] Id { get; set; }
        public int Boots { get; set; } = 1;
        /// <summary>Seconds since the engine was made.</summary>
        public int Time { get { return (int)(DateTime.UtcNow - _Start).TotalSeconds; } }
        public Dictionary<string, User> Users { get; set; } = new Dictionary<string, User>();
    }

    /// <summary>The security of a manager or agent session.</summary>
    [Serializable]
    public class SessionSecurity
    {
        public AuthoritativeEngine AuthoritativeEngine { get; set; } = new AuthoritativeEngine();
        public List<TrapUser> TrapUsers { get; set; } = new List<TrapUser>();
    }

    /// <summary>The security of one message (its v3 user and engine).</summary>
    [Serializable]
    public class Security
    {
        public User User { get; set; }
        public byte[] EngineId { get; set; }

        /// <summary>Bytes of hex text ("80001F88...", with or without "0x", spaces or colons); empty for null.</summary>
        public static byte[] ParseHexString(string text)
        {
            text = (text ?? string.Empty).Replace(" ", "").Replace(":", "").Replace("-", "");
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) text = text.Substring(2);
            if (text.Length % 2 == 1) text = "0" + text;
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return bytes;
        }
    }
}
