using Sydefen.Editor.Definitions.Commands;
using Sydefen.UI.AutoScrollableListView;

namespace Sydefen.Editor.UI.UndoRedo
{
    /// <summary>
    /// Defines an undo redo view.
    /// </summary>
    public interface IUndoRedoView
    {
        /// <summary>
        /// Initializes this view with the specified title.
        /// </summary>
        /// <param name="sTitle">The title.</param>
        void Initialize(string sTitle);
        /// <summary>
        /// Adds the specified command.
        /// </summary>
        /// <param name="ec">The command to add.</param>
        void AddCommand(IEditorCommand ec);
        /// <summary>
        /// Clears this view.
        /// </summary>
        void Clear();
        /// <summary>
        /// Occurs when selected commands needs to be triggered due to a user action.
        /// </summary>
        event AutoScrollableListView.TriggerSelectedCommandsDelegate OnTriggerSelectedCommands;
    }
}
