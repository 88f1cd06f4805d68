/*
 * View model whose InitStaticProperties override simply calls the base version, adding nothing.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ModbusSlave
{
    public class ModbusSlaveViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public ModbusSlaveViewModel() { }
    }
}
