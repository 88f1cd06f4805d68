/*
 * Component type whose behavior comes entirely from its SydefenComponent base.
 */
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Functions
{
    public class LogicComponent : SydefenComponent
    {
        public LogicComponent() : base() { }
    }
}
