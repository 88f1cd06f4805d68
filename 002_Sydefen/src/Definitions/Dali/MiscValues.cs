using System;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Fixed values of the DALI test history.
    /// </summary>
    public static class MiscValues
    {
        /// <summary>
        /// The date stored for a time that is not known yet (a test not finished): 0001-01-01,
        /// which the history's queries and export compare against.
        /// </summary>
        public static readonly DateTime NullDateTime = DateTime.MinValue;
    }
}
