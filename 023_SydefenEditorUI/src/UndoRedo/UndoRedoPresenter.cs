using System.Collections.Generic;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Resources;

namespace Sydefen.Editor.UI.UndoRedo
{
    /// <summary>
    /// The undo and redo lists of the main form: the commands that can be undone and redone, the
    /// last one first. Picking entries of a list undoes (redoes) them and every later one.
    /// </summary>
    public class UndoRedoPresenter : IUndoRedoPresenter
    {
        #region Attributes
        private readonly List<IEditorCommand> _Undo = new List<IEditorCommand>();
        private readonly List<IEditorCommand> _Redo = new List<IEditorCommand>();
        private IUndoRedoView _UndoView;
        private IUndoRedoView _RedoView;
        #endregion Attributes

        #region IUndoRedoPresenter
        public void Initialize(UndoRedoPopUpContainer upc, UndoRedoPopUpContainer rpc)
        {
            _UndoView = upc;
            _RedoView = rpc;
            _UndoView.Initialize("Undo");
            _RedoView.Initialize("Redo");
            _UndoView.OnTriggerSelectedCommands += ids => Repeat(ids.Count, EditorCommandFacade.Singleton.Undo);
            _RedoView.OnTriggerSelectedCommands += ids => Repeat(ids.Count, EditorCommandFacade.Singleton.Redo);
        }

        /// <summary>
        /// A command was done or redone (bUndo: it can be undone now) or undone (it can be
        /// redone).
        /// </summary>
        public void AddCommand(IEditorCommand ec, bool bUndo)
        {
            _Undo.Remove(ec);
            _Redo.Remove(ec);
            (bUndo ? _Undo : _Redo).Add(ec);
            Refill();
        }

        public void Clear()
        {
            _Undo.Clear();
            _Redo.Clear();
            Refill();
        }

        public void ClearUndo()
        {
            _Undo.Clear();
            Refill();
        }

        public void ClearRedo()
        {
            _Redo.Clear();
            Refill();
        }

        public void Dispose()
        {
            Clear();
        }
        #endregion IUndoRedoPresenter

        private static void Repeat(int nTimes, System.Action step)
        {
            for (int i = 0; i < nTimes; i++)
            {
                step();
            }
        }

        private void Refill()
        {
            Refill(_UndoView, _Undo);
            Refill(_RedoView, _Redo);
        }

        private static void Refill(IUndoRedoView view, List<IEditorCommand> commands)
        {
            if (view == null)
            {
                return;
            }
            view.Clear();
            for (int i = commands.Count - 1; i >= 0; i--)
            {
                view.AddCommand(commands[i]);
            }
        }
    }
}
