/*
 * View model whose only override, InitStaticProperties, just calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Weather
{
    public class WeatherViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public WeatherViewModel() { }
    }
}
