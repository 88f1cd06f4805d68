using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.AstroTimer
{
    /// <summary>
    /// Astro timer view model with no members of its own.
    /// </summary>
    public class AstroTimerViewModel : InvisibleComponentViewModel
    {
        /// <summary>
        /// Empty constructor; everything is inherited from the base.
        /// </summary>
        public AstroTimerViewModel() { }
    }
}
