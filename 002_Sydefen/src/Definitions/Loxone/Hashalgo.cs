namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// The hash the Miniserver asks for when a token is requested (its getkey2 answer names it).
    /// </summary>
    public enum Hashalgo
    {
        HMAC_SHA1,
        HMAC_SHA256
    }
}
