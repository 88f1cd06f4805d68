/*
 * View model with no properties of its own. InitStaticProperties only forwards to the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ModbusNew
{
    public class ModbusNewViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public ModbusNewViewModel() { }
    }
}
