namespace Sydefen.Definitions
{
    /// <summary>
    /// Paste from a context menu in the editor; pasteDestination is the mouse position on the screen.
    /// </summary>
    public delegate void ContextMenuPasteActionDelegate(System.Drawing.Point pasteDestination);
}
