/*
 * Lists the two values an attachment location can take: Attachmed or Inline.
 */
namespace AegisImplicitMail
{
    public enum AttachmentLocation
    {
        Attachmed,
        Inline
    }
}
