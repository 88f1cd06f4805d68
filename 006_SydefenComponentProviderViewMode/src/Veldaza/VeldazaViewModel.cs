using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Veldaza
{
    /// <summary>
    /// Veldaza view model with no members of its own.
    /// </summary>
    public class VeldazaViewModel : InvisibleComponentViewModel
    {
        /// <summary>
        /// Empty constructor; everything is inherited from the base.
        /// </summary>
        public VeldazaViewModel() { }
    }
}
