namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// Whether the component model holds a solution.
    /// </summary>
    public enum SolutionState
    {
        NO_SOLUTION,
        NEW_SOLUTION,
        SOLUTION_LOADED,

        /// <summary>
        /// The editor's name of NO_SOLUTION.
        /// </summary>
        NotOpen = NO_SOLUTION
    }
}
