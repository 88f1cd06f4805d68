using Sydefen.Definitions.Paths;
namespace Sydefen.ComponentProvider.ViewModelInvisible
{
    /// <summary>
    /// Player for CYTEZA data points; adds nothing beyond the shared invisible base.
    /// </summary>
    public class CYTEZADataPointPlayerViewModel : InvisibleComponentViewModel
    {
        /// <summary>
        /// Empty constructor; all setup comes from the base class.
        /// </summary>
        public CYTEZADataPointPlayerViewModel() { }
    }
}
