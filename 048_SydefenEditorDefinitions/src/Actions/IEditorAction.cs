/*
 * Contract for anything that can be run with no arguments and no result.
 */
namespace Sydefen.Editor.Definitions.Actions
{
    public interface IEditorAction
    {
        void Execute();
    }
}
