namespace NorneRel
{
    using System;

    /// <summary>
    /// This exception is thrown when ChangesNotCommitted exceptions occur.
    /// </summary>
    public class ChangesNotCommittedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangesNotCommittedException"/> class.
        /// </summary>
        public ChangesNotCommittedException()
            : base("CommitChanges must be called prior to this")
        {
        }
    }
}
