/*
 * View model whose InitStaticProperties override simply forwards to the base implementation.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.RemoteTerminal
{
    public class RemoteTerminalViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public RemoteTerminalViewModel() { }
    }
}
