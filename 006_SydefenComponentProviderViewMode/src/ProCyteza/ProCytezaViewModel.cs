using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ProCyteza
{
    /// <summary>
    /// CYTEZA view model with no members of its own.
    /// </summary>
    public class ProCytezaViewModel : InvisibleComponentViewModel
    {
        /// <summary>
        /// Empty constructor; everything is inherited from the base.
        /// </summary>
        public ProCytezaViewModel() { }
    }
}
