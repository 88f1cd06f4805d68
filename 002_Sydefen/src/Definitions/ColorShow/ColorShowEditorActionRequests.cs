namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// What the colour show editor asks its component to do.
    /// </summary>
    public enum ColorShowEditorActionRequests
    {
        OpenEditor,
        CloseEditor
    }
}
