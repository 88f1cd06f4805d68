namespace Sydefen.Definitions
{
    /// <summary>
    /// A recently used solution was picked from the editor's list; the argument is the full path of
    /// its solution file.
    /// </summary>
    public delegate void RecentBarLinkItemClickedDelegate(string FullPathToSolutionFile);
}
