/*
 * Declared without an access modifier, so internal. It adds nothing to its base.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
namespace Sydefen.ComponentProvider.ViewModelInvisible.DmxConnection
{
    class DmxConnectionViewModel : InvisibleComponentViewModel
    {
        public DmxConnectionViewModel() { }
    }
}
