namespace Sydefen.Definitions
{
    /// <summary>
    /// Command line of a program: each program parses its own switches; an argument that is no
    /// switch names the project to open.
    /// </summary>
    public abstract class AProgramArguments
    {
        /// <summary>
        /// The project named on the command line; null if none was named.
        /// </summary>
        public string Project { get; set; }

        /// <summary>
        /// Reads the arguments as given to Main.
        /// </summary>
        public abstract void Parse(string[] args);
    }
}
