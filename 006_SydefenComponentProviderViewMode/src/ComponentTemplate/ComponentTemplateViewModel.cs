/*
 * Template view model: InitStaticProperties is overridden but only calls the base, adding nothing.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ComponentTemplate
{
    public class ComponentTemplateViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public ComponentTemplateViewModel() { }
    }
}
