/*
 * Undoable command contract: Do, Undo and Redo report success, and the facade is set-only.
 */
namespace Sydefen.Editor.Definitions.Commands
{
    public interface IEditorCommand
    {
        ulong CommandID { get; set; }

        bool Do(EditorCommandSender CmdSender);

        bool Redo();

        bool Undo();

        IEditorCommandFacade CmdFacade { set; }

        string Text { get; }
    }
}
