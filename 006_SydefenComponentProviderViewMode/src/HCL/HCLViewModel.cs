/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.HCL
{
    public class HCLViewModel : InvisibleComponentViewModel
    {
        public HCLViewModel() { }
    }
}
