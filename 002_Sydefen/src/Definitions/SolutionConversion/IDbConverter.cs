namespace Sydefen.Definitions.SolutionConversion
{
    /// <summary>
    /// Converts a database of a solution to the next format version.
    /// </summary>
    public interface IDbConverter
    {
        /// <summary>
        /// sDbFileOrName names the database; param is what the converter needs besides (e.g. the
        /// solution folder).
        /// </summary>
        void Convert(string sDbFileOrName, object param = null);
    }
}
