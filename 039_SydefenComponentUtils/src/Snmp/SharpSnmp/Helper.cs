/*
 * Translates the project's own SNMP enums and pass phrases into SharpSnmpLib types: version codes
 * in both directions, authentication providers, and a privacy provider that pairs a cipher with an
 * authentication provider. GetPrivacyProvider keeps its own copy of the authentication mapping
 * rather than calling GetAuthenticationProviderByName, so a protocol added to one switch must also
 * be added to the other. All methods are static and hold no state.
 */
namespace Sydefen.ComponentUtils.Snmp.SharpSnmp
{
    using Sydefen.Definitions.Snmp;
    using Lextm.SharpSnmpLib;
    using Lextm.SharpSnmpLib.Security;
    public static class Helper
    {
        /// <summary>
        /// Builds the privacy provider for a complete security setting. For Ver1 and Ver2 both
        /// switches are skipped and DefaultPair is returned. Example: Ver3 with SHA256 and AES128
        /// gives an AESPrivacyProvider keyed by privPass that wraps a SHA256 provider keyed by
        /// authPass.
        /// </summary>
        public static IPrivacyProvider GetPrivacyProvider(SnmpVersion version, AuthenticationProtocol authProt, string authPass, PrivacyProtocol privProt, string privPass)
        {
            // Stays null for AuthenticationProtocol.None or any value the switch below does not
            // list, and that null decides the privacy branch taken.
            IAuthenticationProvider authenticationProvider = null;
            // Also the result when privProt matches no case below, whatever the authentication
            // setting is.
            IPrivacyProvider privacyProvider = DefaultPrivacyProvider.DefaultPair;
            if (version == SnmpVersion.Ver3)
            {
                switch (authProt)
                {
                    case AuthenticationProtocol.MD5:
                        authenticationProvider = new MD5AuthenticationProvider(new OctetString(authPass));
                        break;
                    case AuthenticationProtocol.SHA1:
                        authenticationProvider = new SHA1AuthenticationProvider(new OctetString(authPass));
                        break;
                    case AuthenticationProtocol.SHA256:
                        authenticationProvider = new SHA256AuthenticationProvider(new OctetString(authPass));
                        break;
                    case AuthenticationProtocol.SHA384:
                        authenticationProvider = new SHA384AuthenticationProvider(new OctetString(authPass));
                        break;
                    case AuthenticationProtocol.SHA512:
                        authenticationProvider = new SHA512AuthenticationProvider(new OctetString(authPass));
                        break;
                }

                // Each cipher needs an authentication provider. With no authentication, every
                // cipher case yields null instead of throwing, so callers must check the result.
                switch (privProt)
                {
                    case PrivacyProtocol.None:
                        // With no authentication either, this is the no-auth, no-privacy pair.
                        // Otherwise the auth provider is wrapped, so messages are signed but not
                        // encrypted.
                        privacyProvider = authenticationProvider == null ? DefaultPrivacyProvider.DefaultPair : new DefaultPrivacyProvider(authenticationProvider);
                        break;
                    case PrivacyProtocol.DES:
                        privacyProvider = authenticationProvider != null ? new DESPrivacyProvider(new OctetString(privPass), authenticationProvider) : null;
                        break;
                    case PrivacyProtocol._3DES:
                        privacyProvider = authenticationProvider != null ? new TripleDESPrivacyProvider(new OctetString(privPass), authenticationProvider) : null;
                        break;
                    case PrivacyProtocol.AES128:
                        privacyProvider = authenticationProvider != null ? new AESPrivacyProvider(new OctetString(privPass), authenticationProvider) : null;
                        break;
                    case PrivacyProtocol.AES192:
                        privacyProvider = authenticationProvider != null ? new AES192PrivacyProvider(new OctetString(privPass), authenticationProvider) : null;
                        break;
                    case PrivacyProtocol.AES256:
                        privacyProvider = authenticationProvider != null ? new AES256PrivacyProvider(new OctetString(privPass), authenticationProvider) : null;
                        break;
                    
                }
            }

            return privacyProvider;
        }

        /// <summary>
        /// Unmapped values fall back to V1 instead of throwing. The overload below mirrors this.
        /// </summary>
        public static VersionCode GetVersion(SnmpVersion version)
        {

            switch (version)
            {
                case SnmpVersion.Ver1:
                    return VersionCode.V1;
                case SnmpVersion.Ver2:
                    return VersionCode.V2;
                case SnmpVersion.Ver3:
                    return VersionCode.V3;
                default:
                    return VersionCode.V1;
            }
        }

        /// <summary>
        /// Inverse of the overload above, with the same V1 fallback for unmapped codes.
        /// </summary>
        public static SnmpVersion GetVersion(VersionCode version)
        {

            switch (version)
            {
                case VersionCode.V1:
                    return SnmpVersion.Ver1;
                case VersionCode.V2:
                    return SnmpVersion.Ver2;
                case VersionCode.V3:
                    return SnmpVersion.Ver3;
                default:
                    return SnmpVersion.Ver1;
            }
        }

        /// <summary>
        /// Returns null, not a default provider, for None and for unmapped protocols. The trap
        /// sender calls this only when its Authentication flag is set.
        /// </summary>
        public static IAuthenticationProvider GetAuthenticationProviderByName(AuthenticationProtocol authProt, string phrase)
        {

            switch (authProt)
            {
                case AuthenticationProtocol.SHA1:
                    return new SHA1AuthenticationProvider(new OctetString(phrase));
                case AuthenticationProtocol.MD5:
                    return new MD5AuthenticationProvider(new OctetString(phrase));
                case AuthenticationProtocol.SHA256:
                    return new SHA256AuthenticationProvider(new OctetString(phrase));
                case AuthenticationProtocol.SHA384:
                    return new SHA384AuthenticationProvider(new OctetString(phrase));
                case AuthenticationProtocol.SHA512:
                    return new SHA512AuthenticationProvider(new OctetString(phrase));
                case AuthenticationProtocol.None:
                default:
                    return null;
            }
        }

    }
}
