namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Common type of all ids that name a node of a solution (the solution itself, a project, a
    /// page or a component). Tree nodes and property values hold an id through this type and cast
    /// it back to the concrete id.
    /// </summary>
    public interface SydefenID
    {
        /// <summary>
        /// True when the id names nothing.
        /// </summary>
        bool IsEmpty();
    }
}
