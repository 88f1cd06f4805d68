namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// What a FrogBlue message entry sends: a message of the project, or a type (of a room or of
    /// the whole project).
    /// </summary>
    public enum CommandType
    {
        Message,
        Type
    }
}
