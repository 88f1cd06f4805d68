/*
 * Authentication choices; UseDefaultCredentials is -1, so Base64 is 0 and PlainText 1.
 */
namespace AegisImplicitMail
{
    public enum AuthenticationType
    {
        UseDefaultCredentials = -1,
        Base64,
        PlainText
    }
}
