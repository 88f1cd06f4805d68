/*
 * View model with no state of its own. Its InitStaticProperties override only calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ModbusUdp
{
    public class ModbusUdpViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public ModbusUdpViewModel() { }
    }
}
