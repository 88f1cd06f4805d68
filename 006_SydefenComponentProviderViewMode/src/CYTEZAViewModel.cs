using Sydefen.Definitions.Paths;
namespace Sydefen.ComponentProvider.ViewModelInvisible
{
    /// <summary>
    /// CYTEZA connector view model; relies entirely on the shared invisible base.
    /// </summary>
    public class CYTEZAViewModel : InvisibleComponentViewModel
    {
        /// <summary>
        /// Empty constructor; properties come from the base class.
        /// </summary>
        public CYTEZAViewModel() { }
    }
}
