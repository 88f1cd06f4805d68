/*
 * Adds a parameterless constructor with an empty body to the partial trimmer class.
 */
namespace Sydefen.ComponentProvider.Components.Loxone
{
    public partial class LoxoneControlsSharedPropertyCandidateListTrimmer
    {
        #region Initialization

        public LoxoneControlsSharedPropertyCandidateListTrimmer()
        {
        }

        #endregion Initialization
    }
}
