namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// Asks the user what loading a solution needs from him.
    /// </summary>
    public interface ILoadSolutionUserReply
    {
        /// <summary>
        /// Asks for user name and password; OK when the user entered them.
        /// </summary>
        UserAnswer Login(ref string sUserName, ref string sPassword);
    }
}
