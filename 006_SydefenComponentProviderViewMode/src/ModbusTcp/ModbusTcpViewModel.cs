/*
 * View model registering no extra properties. InitStaticProperties just forwards to the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ModbusTcp
{
    public class ModbusTcpViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public ModbusTcpViewModel() { }
    }
}
