/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Voxnet
{
    public class VoxnetViewModel : InvisibleComponentViewModel
    {
        public VoxnetViewModel() { }
    }
}
