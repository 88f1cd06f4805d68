namespace Sydefen.Definitions
{
    /// <summary>
    /// Folders of the solution that is loaded: the solution folder and the active project's
    /// folder. The loader sets them.
    /// </summary>
    public class LoadedSolutionProperties
    {
        private static readonly LoadedSolutionProperties _Singleton = new LoadedSolutionProperties();

        public static LoadedSolutionProperties Singleton
        {
            get { return _Singleton; }
        }

        public string SolutionPath { get; set; } = string.Empty;

        public string ProjectPath { get; set; } = string.Empty;
    }
}
