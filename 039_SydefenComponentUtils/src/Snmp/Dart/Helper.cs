using Sydefen.Definitions.Snmp;
using Dart.Snmp;

using System.IO;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    public static class Helper
    {
        /// <summary>
        /// Any unmapped or Unknown value falls back to no privacy instead of throwing.
        /// </summary>
        public static global::Dart.Snmp.PrivacyProtocol GetPrivProtocol(Sydefen.Definitions.Snmp.PrivacyProtocol privProt)
        {
            return privProt switch
            {
                Sydefen.Definitions.Snmp.PrivacyProtocol.Aes128 => global::Dart.Snmp.PrivacyProtocol.Aes128,
                Sydefen.Definitions.Snmp.PrivacyProtocol.Aes192 => global::Dart.Snmp.PrivacyProtocol.Aes192,
                Sydefen.Definitions.Snmp.PrivacyProtocol.Aes256 => global::Dart.Snmp.PrivacyProtocol.Aes256,
                Sydefen.Definitions.Snmp.PrivacyProtocol.AesExtended => global::Dart.Snmp.PrivacyProtocol.AesExtended,
                Sydefen.Definitions.Snmp.PrivacyProtocol.DesProtocol => global::Dart.Snmp.PrivacyProtocol.DESProtocol,
                Sydefen.Definitions.Snmp.PrivacyProtocol.Unknown => global::Dart.Snmp.PrivacyProtocol.None,
                _ => global::Dart.Snmp.PrivacyProtocol.None,
            };
        }

        /// <summary>
        /// Unmapped values fall back to no authentication.
        /// </summary>
        public static global::Dart.Snmp.AuthenticationProtocol GetAuthProtocoll(Sydefen.Definitions.Snmp.AuthenticationProtocol authProt)
        {
            return authProt switch
            {
                Sydefen.Definitions.Snmp.AuthenticationProtocol.Md5 => global::Dart.Snmp.AuthenticationProtocol.MD5,
                Sydefen.Definitions.Snmp.AuthenticationProtocol.None => global::Dart.Snmp.AuthenticationProtocol.None,
                Sydefen.Definitions.Snmp.AuthenticationProtocol.Sha => global::Dart.Snmp.AuthenticationProtocol.SHA,
                _ => global::Dart.Snmp.AuthenticationProtocol.None,
            };
        }
        /// <summary>
        /// Unrecognised versions fall back to V1, in both directions of the mapping.
        /// </summary>
        public static global::Dart.Snmp.SnmpVersion GetVersion(Sydefen.Definitions.Snmp.SnmpVersion version)
        {
            return version switch
            {
                Sydefen.Definitions.Snmp.SnmpVersion.V1 => global::Dart.Snmp.SnmpVersion.V1,
                Sydefen.Definitions.Snmp.SnmpVersion.V2C => global::Dart.Snmp.SnmpVersion.V2C,
                Sydefen.Definitions.Snmp.SnmpVersion.V3 => global::Dart.Snmp.SnmpVersion.V3,
                _ => global::Dart.Snmp.SnmpVersion.V1,
            };
        }

        public static Sydefen.Definitions.Snmp.SnmpVersion GetVersion(global::Dart.Snmp.SnmpVersion version)
        {
            return version switch
            {
                global::Dart.Snmp.SnmpVersion.V1 => Sydefen.Definitions.Snmp.SnmpVersion.V1,
                global::Dart.Snmp.SnmpVersion.V2C => Sydefen.Definitions.Snmp.SnmpVersion.V2C,
                global::Dart.Snmp.SnmpVersion.V3 => Sydefen.Definitions.Snmp.SnmpVersion.V3,
                _ => Sydefen.Definitions.Snmp.SnmpVersion.V1,
            };
        }
        /// <summary>
        /// Unrecognised access values fall back to ReadWrite, in both directions of the mapping.
        /// </summary>
        public static global::Dart.Snmp.Access GetAccess(Sydefen.Definitions.Snmp.Access version)
        {
            return version switch
            {
                Sydefen.Definitions.Snmp.Access.Create => global::Dart.Snmp.Access.Create,
                Sydefen.Definitions.Snmp.Access.NotifyOnly => global::Dart.Snmp.Access.NotifyOnly,
                Sydefen.Definitions.Snmp.Access.NotifyRead => global::Dart.Snmp.Access.NotifyRead,
                Sydefen.Definitions.Snmp.Access.NotifyReadCreate => global::Dart.Snmp.Access.NotifyReadCreate,
                Sydefen.Definitions.Snmp.Access.NotifyReadWrite => global::Dart.Snmp.Access.NotifyReadWrite,
                Sydefen.Definitions.Snmp.Access.Read => global::Dart.Snmp.Access.Read,
                Sydefen.Definitions.Snmp.Access.ReadWrite => global::Dart.Snmp.Access.ReadWrite,
                _ => global::Dart.Snmp.Access.ReadWrite,
            };
        }
        public static Sydefen.Definitions.Snmp.Access GetAccess(global::Dart.Snmp.Access version)
        {
            return version switch
            {
                global::Dart.Snmp.Access.Create => Sydefen.Definitions.Snmp.Access.Create,
                global::Dart.Snmp.Access.NotifyOnly => Sydefen.Definitions.Snmp.Access.NotifyOnly,
                global::Dart.Snmp.Access.NotifyRead => Sydefen.Definitions.Snmp.Access.NotifyRead,
                global::Dart.Snmp.Access.NotifyReadCreate => Sydefen.Definitions.Snmp.Access.NotifyReadCreate,
                global::Dart.Snmp.Access.NotifyReadWrite => Sydefen.Definitions.Snmp.Access.NotifyReadWrite,
                global::Dart.Snmp.Access.Read => Sydefen.Definitions.Snmp.Access.Read,
                global::Dart.Snmp.Access.ReadWrite => Sydefen.Definitions.Snmp.Access.ReadWrite,
                _ => Sydefen.Definitions.Snmp.Access.ReadWrite,
            };
        }

        /// <summary>
        /// The writer is left undisposed on purpose, because disposing it would close the returned
        /// stream. The position is rewound so readers start at byte 0.
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
