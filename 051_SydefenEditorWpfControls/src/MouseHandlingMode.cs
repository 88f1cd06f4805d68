namespace Sydefen.Editor.WpfControls
{
    /// <summary>
    /// The mouse operation in progress on the editor's page container. None means none is active.
    /// </summary>
    public enum MouseHandlingMode
    {
        None,
        Panning,
    }
}
