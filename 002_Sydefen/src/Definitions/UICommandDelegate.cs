namespace Sydefen.Definitions
{
    /// <summary>
    /// Tells the user interface to update; Value carries what the command needs (a text, a state).
    /// </summary>
    public delegate void UICommandDelegate(UIUpdateCommand Cmd, object Value);
}
