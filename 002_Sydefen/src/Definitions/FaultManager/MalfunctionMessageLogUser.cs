namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Which user a confirmation is logged for.
    /// </summary>
    public enum MalfunctionMessageLogUser
    {
        /// <summary>
        /// The user logged in at the client that confirms.
        /// </summary>
        LoggedIn
    }
}
