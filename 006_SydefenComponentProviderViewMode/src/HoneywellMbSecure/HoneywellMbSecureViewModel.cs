/*
 * View model with no state of its own. Its InitStaticProperties override only defers to the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.HoneywellMbSecure
{
    public class HoneywellMbSecureViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public HoneywellMbSecureViewModel() { }

    }
}
