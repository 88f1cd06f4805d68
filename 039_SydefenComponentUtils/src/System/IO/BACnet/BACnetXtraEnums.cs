/*
 * Adds two BACnet enums of disable reasons, each starting with NONE = 0 and with every value fixed
 * explicitly.
 */
namespace System.IO.BACnet
{
    public enum BACnetAccessAuthenticationFactorDisable
    {
        NONE = 0,
        DISABLED = 1,
        DISABLED_LOST = 2,
        DISABLED_STOLEN = 3,
        DISABLED_DAMAGED = 4,
        DISABLED_DESTROYED = 5
    }

    public enum BACnetAccessCredentialDisable
    {
        NONE = 0,
        DISABLE = 1,
        DISABLE_MANUAL = 2,
        DISABLE_LOCKOUT = 3
    }
}
