namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// How a solution is kept while loaded: as a zipped file, and whether and how often it is
    /// saved automatically.
    /// </summary>
    public class SolutionHandlingInfo
    {
        public bool ZipSolution { get; set; }

        public bool Autosave { get; set; }

        /// <summary>
        /// Minutes between automatic saves.
        /// </summary>
        public int AutosaveInterval { get; set; }
    }
}
