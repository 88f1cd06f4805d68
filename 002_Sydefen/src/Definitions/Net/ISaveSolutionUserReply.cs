namespace Sydefen.Definitions.Net
{
    /// <summary>
    /// Asks the user what saving a solution needs from him (the user interface implements it with
    /// its file questions).
    /// </summary>
    public interface ISaveSolutionUserReply
    {
    }
}
