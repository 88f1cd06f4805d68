/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.DenonHeos
{
    public class DenonHeosViewModel : InvisibleComponentViewModel
    {
        public DenonHeosViewModel() { }
    }
}
