/*
 * View model registering no extra properties. InitStaticProperties simply calls the base version.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.GraphicalLogic
{
    public class GraphicalLogicViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public GraphicalLogicViewModel() { }
    }
}
