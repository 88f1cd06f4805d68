namespace SELDATRO.Editor.Interfaces
{
    /// <summary>
    /// Interface for content of a graphical element
    /// </summary>
    public interface IGraphicalElementContent
    {
        /// <summary>
        /// Returns short name of given point
        /// </summary>
        string ShortPointName(LorviTor.IElementPoint point);

        /// <summary>
        /// Returns logical symbol of given element
        /// </summary>
        string LogicalSymbolFor(LorviTor.IElement element);

        /// <summary>
        /// Returns logical symbol of given element template
        /// </summary>
        string LogicalSymbolFor(LorviTor.IElementTemplate template);

        /// <summary>
        /// Returns text for graphical element
        /// </summary>
        string TextFor(LorviTor.IElementTemplate template);

        /// <summary>
        /// Returns text for graphical element
        /// </summary>
        string TextFor(LorviTor.IElement element);

        /// <summary>
        /// Returns default name of an element to use
        /// </summary>
        string DefaultName(LorviTor.IElementTemplate template);
    }
}
