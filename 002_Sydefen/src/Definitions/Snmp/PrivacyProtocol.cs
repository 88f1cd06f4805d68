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
        AES256
    }
}
