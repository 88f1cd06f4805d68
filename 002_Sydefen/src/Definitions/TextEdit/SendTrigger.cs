namespace Sydefen.Definitions.TextEdit
{
    /// <summary>
    /// Which value on the text field's trigger input makes its views send the text: true, false,
    /// or either (in the order of the editor's labels).
    /// </summary>
    public enum SendTrigger
    {
        SendAfterWriteTrue,
        SendAfterWriteFalse,
        SendAfterFocusLosted
    }
}
