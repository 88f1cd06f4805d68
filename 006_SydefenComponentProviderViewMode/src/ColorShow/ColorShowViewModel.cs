/*
 * View model with no properties of its own. InitStaticProperties only forwards to the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ColorShow
{
    public class ColorShowViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public ColorShowViewModel() { }
    }
}
