namespace Sydefen.Definitions.Login
{
    /// <summary>
    /// What the logged-in user's keys allow. SecureKeysPresent: secure keys are installed, which
    /// hides the drivers' statistics and debug shared properties. No keys are installed unless set.
    /// </summary>
    public static class UserProperties
    {
        public static bool SecureKeysPresent { get; set; }
    }
}
