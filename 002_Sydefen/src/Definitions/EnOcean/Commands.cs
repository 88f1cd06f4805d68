namespace Sydefen.Definitions.EnOcean
{
    /// <summary>
    /// The command a CommandDetails describes (the component's debugging class names it; no
    /// command is named anywhere).
    /// </summary>
    public enum Commands
    {
    }
}
