using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A rename of a shared property whose new name is still held by another shared property of
    /// the same bag (for example two channels that trade names). Trimmers collect them in a
    /// table keyed by the current name and apply them together with
    /// SharedPropertyCandidateUtils.SwapNames.
    /// </summary>
    public class SwapCandidate
    {
        #region Properties
        /// <summary>
        /// ID of the shared property to rename.
        /// </summary>
        public SharedPropertyID SPID { get; private set; }

        /// <summary>
        /// Internal name before the rename.
        /// </summary>
        public string OldName { get; private set; }

        /// <summary>
        /// Internal name after the rename.
        /// </summary>
        public string NewName { get; private set; }
        #endregion Properties

        #region Methods
        public static SwapCandidate Create(SharedPropertyID spid, string oldName, string newName)
        {
            return new SwapCandidate { SPID = spid, OldName = oldName, NewName = newName };
        }
        #endregion Methods
    }
}
