/*
 * View model registering no extra properties. InitStaticProperties only forwards to the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SiemensLogo
{
    public class SiemensLogoViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public SiemensLogoViewModel() { }
    }
}
