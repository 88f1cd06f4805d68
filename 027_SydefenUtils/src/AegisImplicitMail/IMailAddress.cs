namespace AegisImplicitMail
{
    /// <summary>
    /// A mail address as the mailer's message builder takes it.
    /// </summary>
    public interface IMailAddress
    {
        string Address { get; }

        string DisplayName { get; }
    }
}
