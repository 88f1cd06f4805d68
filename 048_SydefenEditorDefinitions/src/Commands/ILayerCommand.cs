namespace Sydefen.Editor.Definitions.Commands
{
    /// <summary>
    /// Undoable command on the drawing layers of a page.
    /// </summary>
    public interface ILayerCommand : IEditorCommand
    {
    }
}
