namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// The user's answer to a question the program asks while it loads or saves a solution.
    /// </summary>
    public enum UserAnswer
    {
        OK,
        Ok = OK,
        Yes,
        No,
        Cancel
    }
}
