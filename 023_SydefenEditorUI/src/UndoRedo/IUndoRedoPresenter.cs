using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.UndoRedo
{
    /// <summary>
    /// Defines an undo redo presenter.
    /// </summary>
    public interface IUndoRedoPresenter : System.IDisposable
    {
        /// <summary>
        /// Initializes this presenter with the given undo and redo pop-up container.
        /// </summary>
        /// <param name="upc">The undo pop-up container.</param>
        /// <param name="rpc">The redo pop-up container.</param>
        void Initialize(UndoRedoPopUpContainer upc, UndoRedoPopUpContainer rpc);
        /// <summary>
        /// Adds the given command.
        /// </summary>
        /// <param name="ec">The command to add.</param>
        /// <param name="bUndo">If true, add it to undo else to redo.</param>
        void AddCommand(IEditorCommand ec, bool bUndo);
        /// <summary>
        /// Clears both undo and redo.
        /// </summary>
        void Clear();
        /// <summary>
        /// Clears undo.
        /// </summary>
        void ClearUndo();
        /// <summary>
        /// Clears redo.
        /// </summary>
        void ClearRedo();
    }
}
