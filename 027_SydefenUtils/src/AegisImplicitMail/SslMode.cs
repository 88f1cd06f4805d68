/*
 * Secure connection modes; None is -1, so Ssl, Tls and Auto are 0, 1 and 2.
 */
namespace AegisImplicitMail
{
    public enum SslMode
    {
        None = -1,
        Ssl,
        Tls,
        Auto
    }
}
