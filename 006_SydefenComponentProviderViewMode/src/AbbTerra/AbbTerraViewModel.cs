using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.AbbTerra
{
    /// <summary>
    /// ABB Terra view model with no members of its own.
    /// </summary>
    public class AbbTerraViewModel : InvisibleComponentViewModel
    {
        /// <summary>
        /// Empty constructor; everything is inherited from the base.
        /// </summary>
        public AbbTerraViewModel() { }
    }
}
