namespace Sydefen.Editor.Definitions.Commands
{
    /// <summary>
    /// Undoable command on the nets that join shared properties.
    /// </summary>
    public interface INetCommand : IEditorCommand
    {
    }
}
