namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// The editor's names of MalfunctionMessageLogUser's values.
    /// </summary>
    public enum eMalfunctionMessageLogUser
    {
        LoggedUser = MalfunctionMessageLogUser.LoggedIn,
        RequestedUser = MalfunctionMessageLogUser.REQUEST
    }
}
