using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Component.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible
{
    /// <summary>
    /// Shared base for every non-visual component; holds two plain auto-properties.
    /// </summary>
    public class InvisibleComponentViewModel : SydefenComponentViewModel
    {
        /// <summary>
        /// CornerRadius of the component
        /// </summary>
        public int CornerRadius { get; set; }
        /// <summary>
        /// Flag that determines if the reflection of the visual object is visible or not
        /// </summary>
        public bool IsReflectionVisible { get; set; }     
    }
}
