namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// SNMPv3 privacy (encryption) protocol; None (also written NONE) sends in plain text.
    /// </summary>
    public enum PrivacyProtocol
    {
        None,
        NONE = None,
        DES,
        _3DES,
        AES128,
        AES192,
        AES256,
        // the Dart implementations' names
        Aes128 = AES128,
        Aes192 = AES192,
        Aes256 = AES256,
        DesProtocol = DES,
        AesExtended = AES256 + 1,
        Unknown,
        // the trap editors' names
        Des = DES,
        TripleDES = _3DES,
        TripleDes = _3DES
    }
}
