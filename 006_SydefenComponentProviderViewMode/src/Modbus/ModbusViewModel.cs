/*
 * View model whose only override, InitStaticProperties, just forwards to the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Modbus
{
    public class ModbusViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public ModbusViewModel() { }
    }
}
