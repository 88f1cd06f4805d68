namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// SNMPv3 authentication (HMAC) protocol; None (also written NONE) sends without authentication.
    /// </summary>
    public enum AuthenticationProtocol
    {
        None,
        NONE = None,
        MD5,
        SHA1,
        SHA256,
        SHA384,
        SHA512,
        // the Dart implementations' names
        Md5 = MD5,
        Sha = SHA1,
        SHA = SHA1
    }
}
