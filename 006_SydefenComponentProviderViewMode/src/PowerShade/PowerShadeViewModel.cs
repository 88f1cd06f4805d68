/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.PowerShade
{
    public class PowerShadeViewModel : InvisibleComponentViewModel
    {
        public PowerShadeViewModel() { }
    }
}
