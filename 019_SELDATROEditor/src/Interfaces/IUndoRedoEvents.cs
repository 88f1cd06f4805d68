namespace SELDATRO.Editor.Interfaces
{
    /// <summary>
    /// Interface for undo and redo events.
    /// </summary>
    public interface IUndoRedoEvents
    {
        /// <summary>
        /// Called on undoing a element add
        /// </summary>
        /// <param name="element">Relevant element</param>
        void OnUndoAddElement(GraphicalElement element);

        /// <summary>
        /// Called on redoing a element add
        /// </summary>
        /// <param name="element">Relevant element</param>
        void OnRedoAddElement(GraphicalElement element);

        /// <summary>
        /// Called on undoing a link add
        /// </summary>
        /// <param name="link">Relevant link</param>
        void OnUndoAddLink(GraphicalLink link);

        /// <summary>
        /// Called on redoing a link add
        /// </summary>
        /// <param name="link">Relevant link</param>
        void OnRedoAddLink(GraphicalLink link);

        /// <summary>
        /// Called on undoing a element deletion
        /// </summary>
        /// <param name="element">Relevant element</param>
        void OnUndoDeleteElement(GraphicalElement element);

        /// <summary>
        /// Called on redoing a element deletion
        /// </summary>
        /// <param name="element">Relevant element</param>
        void OnRedoDeleteElement(GraphicalElement element);

        /// <summary>
        /// Called on undoing a link deletion
        /// </summary>
        /// <param name="link">Relevant link</param>
        void OnUndoDeleteLink(GraphicalLink link);

        /// <summary>
        /// Called on redoing a link deletion
        /// </summary>
        /// <param name="link">Relevant link</param>
        void OnRedoDeleteLink(GraphicalLink link);

        /// <summary>
        /// Called on undoing a element move
        /// </summary>
        /// <param name="element">Relevant element</param>
        void OnUndoMoveElement(GraphicalElement element);

        /// <summary>
        /// Called on redoing a element move
        /// </summary>
        /// <param name="element">Relevant element</param>
        void OnRedoMoveElement(GraphicalElement element);


    }
}
