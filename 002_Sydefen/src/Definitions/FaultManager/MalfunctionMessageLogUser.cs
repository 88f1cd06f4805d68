namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Who a confirmation is logged for: the user logged in, or a name asked for.
    /// </summary>
    public enum MalfunctionMessageLogUser
    {
        LoggedIn = 0,
        LOGGED_IN = LoggedIn,
        REQUEST = 1
    }
}
